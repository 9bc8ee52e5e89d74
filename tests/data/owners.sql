-- Owners, subjects, code books and authorisations (tests/OwnerTests.cs, tests/OfflineTests.cs): rows changed on
-- 2024-06-10 lie inside the sync window the tests send (from 2024-06-01), rows changed on 2023-06-10 before it.
USE [PA_Demo];
INSERT INTO tHE_SetSubj (anQId, acSubject, acName2, acSupplier, acBuyer, acWarehouse, acStockManage, acActive, acStockInMinus, adTimeChg) VALUES
  (5101, 'OWN-IN', 'Kmetija Novak', 'T', 'F', 'F', 'F', 'T', 'F', '2024-06-10'),
  (5102, 'OWN-OUT', 'Kmetija Kos', 'T', 'F', 'F', 'F', 'T', 'F', '2023-06-10'),
  (5103, 'WH-IN', 'Skladisce', 'F', 'F', 'T', 'R', 'T', 'T', '2024-06-10'),
  (5104, 'WH-OUT', 'Staro skladisce', 'F', 'F', 'T', 'R', 'T', 'F', '2023-06-10');
INSERT INTO tPA_SysParam (acOurCompany, acCompanyPrtTextA, acCompanyPrtTextB, acPrimCurrency, adTimeChg) VALUES
  ('Demo Farm d.o.o.', 'Vas 1', '1000 Ljubljana', 'EUR', '2024-06-10');
-- The farmer login is ERP user 7 (fPA_UserGetCurrentUserId); user 8 is someone else.
INSERT INTO tHE_SetSubjContact (anUserID, acUserId) SELECT 7, 'farmer' WHERE NOT EXISTS (SELECT 1 FROM tHE_SetSubjContact WHERE acUserId = 'farmer');
INSERT INTO tpa_setauthofunc (anQId, acFuncAbove, acFunction, acName, acLicences) VALUES
  (5201, 'FARMING', 'FARMING_LIVESTOCK', 'Livestock', 'PAFK'), (5202, 'FARMING', 'FARMING_WINE', 'Wine', 'PAVI'),
  (5203, '', 'INVOICES', 'Invoices', '');
INSERT INTO vpa_authorization_user_acquired_security (anUserId, acFunction, anDaysForCha, anPermissionSelect, anPermissionUpdate, anPermissionDelete, adTimeChg) VALUES
  (7, 'FARMING_LIVESTOCK', 30, 1, 1, 0, '2024-06-10'), (7, 'FARMING_WINE', 30, 0, 0, 0, '2024-06-10'),
  (7, 'INVOICES', 30, 1, 1, 1, '2024-06-10'), (8, 'FARMING_WINE', 30, 1, 1, 1, '2024-06-10');
INSERT INTO tHE_SetCountry (anQId, acCountry, acISOCode, adTimeChg) VALUES (5601, 'Slovenija', 'SI', '2024-06-10'), (5602, 'Hrvaska', 'HR', '2023-06-10');
INSERT INTO tFA_SetLiveStockInseminType (anQId, acName, acType, adTimeChg) VALUES (5611, 'Natural', 'N', '2024-06-10'), (5612, 'Artificial', 'A', '2023-06-10');
INSERT INTO tFA_SetOfOilQuality (anQId, acOilQuality, acOilQualityName, adTimeChg) VALUES (5621, 'EV', 'Extra virgin', '2024-06-10'), (5622, 'LA', 'Lampante', '2023-06-10');
-- Deleted through the API by tests/OfflineTests.cs after the device registered.
INSERT INTO tHE_SetSubj (anQId, acSubject, acName2, acActive, adTimeChg) VALUES (5105, 'OWN-DEL', 'Kmetija Vrh', 'T', '2024-06-10');
