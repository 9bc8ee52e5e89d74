-- Agriculture and fields (tests/AgricultureTests.cs, tests/FieldTests.cs). Code-list rows were changed on 2019-06-01,
-- before the sync windows of other tests; of the synced field rows 8101 was changed on 2024-06-15, inside the window
-- the tests send (from 2024-06-01), 8102 on 2019-06-01, before it.
USE [PA_Demo];
INSERT INTO tFA_Param (acSetOfItemAgroActivities) VALUES ('AGR');
INSERT INTO tHE_SetItem (acIdent, acName, acSetOfItem, acUM, acClassif, adTimeChg) VALUES
  ('AGPLOUGH', 'Ploughing', 'AGR', 'h', '', '2019-06-01'), ('AGNPK', 'NPK fertilizer', '100', 'kg', 'FERT', '2019-06-01');
INSERT INTO tHE_SetSubj (acSubject, acName2, acWarehouse, acStockInMinus, acActive, adTimeChg) VALUES
  ('AGWH', 'Field store', 'T', 'F', 'T', '2019-06-01'), ('AGF1', 'North meadow subject', 'F', 'F', 'T', '2019-06-01');
INSERT INTO tHE_Stock (anStock, acWarehouse, acIdent, adTimeChg) VALUES (500, 'AGWH', 'AGNPK', '2019-06-01');
INSERT INTO tHR_Prsn (acWorker, acSurname, acName, anUserId, adTimeChg) VALUES
  ('AGW1', 'Novak', 'Ana', 7, '2019-06-01'), ('AGW2', 'Kranjc', 'Bor', 8, '2019-06-01');
-- The signed-in login's user is 7 (tests/data/documents.sql makes the same contact).
INSERT INTO tHE_SetSubjContact (anUserID, acUserId) SELECT 7, 'farmer' WHERE NOT EXISTS (SELECT 1 FROM tHE_SetSubjContact WHERE acUserId = 'farmer');
INSERT INTO tHE_FA (acInventNum, acName, acIsWorkEquip, adTimeChg) VALUES ('AGT1', 'Tractor', 'T', '2019-06-01'), ('AGT2', 'Office desk', 'F', '2019-06-01');
INSERT INTO tFA_SetAgroTask (acType, acName, adTimeChg) VALUES ('AGS', 'Spraying', '2019-06-01');
INSERT INTO tFA_SetAgroTrmtType (acCode, acName, adTimeChg) VALUES ('AGFU', 'Fungicide', '2019-06-01');
INSERT INTO tFA_SetProtectOnForecast (acName, acDescription, adTimeChg) VALUES ('AGMILDEW', 'Downy mildew', '2019-06-01');
INSERT INTO tFA_SetEcoStatus (acCode, acName, adTimeChg) VALUES ('AGECO', 'Organic', '2019-06-01');
INSERT INTO tFA_SetCAOrientation (acOrientation, acName, adTimeChg) VALUES ('AGN', 'North', '2019-06-01');
INSERT INTO tFA_SetAgroProtectionType (anNo, acName, acIsChemical, adTimeChg) VALUES (81, 'Copper spray', 'T', '2019-06-01');
INSERT INTO tFA_SetLiveStockMoveType (acCode, acName, acGroupCode, adTimeChg) VALUES ('AGBUY', 'Bought in', 'IN', '2019-06-01'), ('AGSOLD', 'Sold', 'OUT', '2019-06-01');
-- Production cycles of module AGRO: AG24000000001 (closed) and AG24000000002 (new), their status in tHF_WOEx.
INSERT INTO tFA_WOAgroCycle (anQId, acWOKey, acCostDrv, acIdent, acModule, adDate) VALUES
  (8102, 'AG24000000002', 'AGC2', 'AGWHEAT', 'AGRO', '2024-05-01'), (8101, 'AG24000000001', 'AGC1', 'AGWHEAT', 'AGRO', '2024-03-01');
INSERT INTO tHF_WOEx (anQId, ACKEY, acCostDrv, acStatus, acStatusMF, adWOFinishDate, adTimeChg) VALUES
  (8101, 'AG24000000001', 'AGC1', 'Z', 'Z', '2024-06-01', '2019-06-01'), (8102, 'AG24000000002', 'AGC2', 'N', 'N', NULL, '2019-06-01');
INSERT INTO tFA_FieldCA (anQid, acCA, acField, acName, anArea, anQIdField, adValidFrom, acGeometryTransformed, acSetOfUse, acActive, adTimeChg) VALUES
  (8101, 'AGCA1', 'AGF1', 'North strip', 1.5, 8101, '2024-01-01', 'POLYGON ((0 0, 10 0, 10 10, 0 0))', 'AGC', 'T', '2024-06-15'),
  (8102, 'AGCA2', 'AGF1', 'South strip', 2, 8101, '2018-01-01', NULL, 'AGC', 'T', '2019-06-01');
INSERT INTO tHE_CostDrv (acCostDrv, acName) VALUES ('AGCA1', 'North strip CA'), ('AGCA2', 'South strip CA');
INSERT INTO tFA_WOAgroCycleCAs (acWOKey, acCA, acField, anArea, anQId, anPlantCount, acOrientation) VALUES
  ('AG24000000001', 'AGCA1', 'AGF1', 1.5, 8101, 1200, 'AGN'), ('AG24000000001', 'AGCA2', 'AGF1', 2, 8102, 0, 'AGN');
-- Work item 1 of cycle AG24000000001 on crop area AGCA1, by worker AGW1, with NPK issued.
INSERT INTO vFA_AgroWOItems (acWOKey, anWONo, adDate, acTask, acOperation, acType, anProtectionType, acWorkersList, acWorkersListHrs, acNote) VALUES
  ('AG24000000001', 1, '2024-04-10', 'AGS', 'AGPLOUGH', 'AGFU', 81, 'AGW1', '6.5', 'First pass');
INSERT INTO tFA_WOItemCAs (acWOKey, anWONo, acCA, anShareAffected) VALUES ('AG24000000001', 1, 'AGCA1', 1);
INSERT INTO vFA_WOItemOperation (acWOKey, anWONo, acMoveKeyOperation, anMoveNoOperation) VALUES ('AG24000000001', 1, 'AGMOVE1', 1);
INSERT INTO tHE_MoveItemWork (acWorker, anTime, acKey, anNo) VALUES ('AGW1', 6.5, 'AGMOVE1', 1);
INSERT INTO vFA_WOItemIssuedMaterial (acWOKey, anLnkWONoOperation, acIdent, acIdentName, acIssuerWareHouse, anQty, acUM, acIsSelfProduced) VALUES
  ('AG24000000001', 1, 'AGNPK', 'NPK fertilizer', 'AGWH', 50, 'kg', 0);
-- Fields: AGF1 (crops, with geometry) and AGF2 (pasture: its set of use has type 5); pastures 81 and 82.
INSERT INTO tFA_Field (anQId, acField, acName, acActive, acGeometryTransformed, anLatitude, anLongitude, adTimeChg) VALUES
  (8101, 'AGF1', 'North meadow', 'T', 'POLYGON ((0 0, 20 0, 20 20, 0 0))', 46.05, 14.5, '2024-06-15'),
  (8102, 'AGF2', 'South pasture', 'T', NULL, NULL, NULL, '2019-06-01');
INSERT INTO tFA_FieldDetail (anQId, anQIdField, acName, acSetOfUse, anArea, acGeometry, acGeometryTransformed, adTimeChg) VALUES
  (8101, 8101, 'North meadow', 'AGC', 3.5, 'POLYGON ((0 0, 20 0, 20 20, 0 0))', 'POLYGON ((0 0, 20 0, 20 20, 0 0))', '2024-06-15'),
  (8102, 8102, 'South pasture', 'AGP', 4, NULL, NULL, '2019-06-01');
INSERT INTO tFA_LinkFieldCA (anQId, anQIdFieldDetail, anQIdCA, adTimeChg) VALUES (8101, 8101, 8101, '2024-06-15'), (8102, 8101, 8102, '2019-06-01');
INSERT INTO tFA_SetOfUse (anQId, acSetOfUse, acName, acIsPermCrop, anType, acActive, adTimeChg) VALUES
  (8101, 'AGC', 'Crops', 'F', 1, 'T', '2024-06-15'), (8102, 'AGP', 'Pasture', 'F', 5, 'T', '2019-06-01');
INSERT INTO vFA_SetOfUse (acSetOfUse, anType) VALUES ('AGC', 1), ('AGP', 5);
INSERT INTO vFA_FieldDetail (anQId, acField, acName, anArea, acActive, acSetOfUse) VALUES
  (8101, 'AGF1', 'North meadow', 3.5, 'T', 'AGC'), (8102, 'AGF2', 'South pasture', 4, 'T', 'AGP');
INSERT INTO tHE_SetItemCateg (acClassif, acName, adTimeChg) VALUES ('AGCOW', 'Dairy cows', '2019-06-01');
INSERT INTO tFA_Pasture (anQId, anNo, adDate, acSetOfAnimalType, acAnimalClassif, acCA, adTimeChg) VALUES
  (8101, 81, '2024-05-01', '903', 'AGCOW', 'AGF1' + CHAR(13) + 'AGF2', '2019-06-01'),
  (8102, 82, '2024-05-02', '903', 'AGCOW', 'AGF2', '2019-06-01');
