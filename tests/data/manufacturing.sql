-- Manufacturing (tests/ManufacturingTests.cs): in each table row 8001 was changed on 2024-05-01, inside the
-- sync window the tests send (from 2020-01-01), row 8002 on 2019-05-01, before it.
USE [PA_Demo];
INSERT INTO tHF_SetResurs (anQId, acKey, acName, acType, anNoOfShifts, anHourPerShift, acSetOfResurs, anMaxHourPerShift, adTimeChg) VALUES
  (8001, 'TRACTOR1', 'Tractor', 'M', 2, 8, 'ACT', 10, '2024-05-01'), (8002, 'TRACTOR9', 'Old tractor', 'M', 1, 8, 'ACT', 8, '2019-05-01');
INSERT INTO tHF_SetResursType (anQId, acSetOfResurs, acName, acResursTypeGroup, adTimeChg) VALUES
  (8001, 'ACT', 'Tractors', 'ACT', '2024-05-01'), (8002, 'LBR', 'Drivers', 'LBR', '2019-05-01');
INSERT INTO tHF_WOEx (anQId, ACKEY, anNo, anQIdCA, acDocType, ACIDENT, acUM, anPlanQty, acStatus, acName, adTimeChg) VALUES
  (8001, '2400000000001', 1, 8001, '6000', 'WHEAT', 't', 12, 'D', 'Wheat', '2024-05-01'),
  (8002, '1900000000001', 1, 8001, '6000', 'WHEAT', 't', 10, 'Z', 'Wheat', '2019-05-01');
INSERT INTO tHF_WOExItem (anQId, ACKEY, anNo, acIdent, acDescr, ADTIMECHG) VALUES
  (8001, '2400000000001', 1, 'PLOUGHING', 'Ploughing', '2024-05-01'), (8002, '1900000000001', 1, 'PLOUGHING', 'Ploughing', '2019-05-01');
INSERT INTO tHF_WOExItemResources (anQId, acKey, anNo, acResursID, anQty, anPlanQty, adStartDate, adEndDate, acResourceTypeGroup, adTimeChg) VALUES
  (8001, '2400000000001', 1, 'TRACTOR1', 1, 8, '2024-04-30 08:00', '2024-04-30 16:00', 'ACT', '2024-05-01'),
  (8002, '1900000000001', 1, 'TRACTOR9', 1, 8, '2019-04-30 08:00', '2019-04-30 16:00', 'ACT', '2019-05-01');
INSERT INTO tHF_WOExItemResourcesMaterial (anQId, anQIdMaterial, anPlanQty, anQty, anSubNo, anQIdRes, adTimeChg) VALUES
  (8001, 5, 100, 90, 1, 8001, '2024-05-01'), (8002, 5, 100, 100, 1, 8002, '2019-05-01');
INSERT INTO tHF_WOExItemResourcesCA (anQId, anQIdRes, anQIdCA, anPlanArea, anArea, adTimeChg) VALUES
  (8001, 8001, 8001, 2, 1.5, '2024-05-01'), (8002, 8002, 8001, 2, 2, '2019-05-01');
INSERT INTO tHF_SetHoldUp (anQId, acKey, acName, adTimeChg) VALUES (8001, 'RAIN', 'Rain', '2024-05-01'), (8002, 'REPAIR', 'Repair', '2019-05-01');
INSERT INTO tHF_LinkWoExItemResWoExItemRes (anQId, anQIdParentRes, anQIdChildRes, adTimeChg) VALUES (8001, 8001, 8003, '2024-05-01'), (8002, 8002, 8004, '2019-05-01');
INSERT INTO tHF_ResourceGroup (anQId, acKey, acDescription, acSetOfResurs, adTimeChg) VALUES
  (8001, 'FIELD', 'Field machines', 'ACT', '2024-05-01'), (8002, 'BARN', 'Barn machines', 'ACT', '2019-05-01');
-- The crop area of work order 2400000000001.
INSERT INTO tFA_FieldCA (anQid, acCA, acName, anArea, anQIdField, adTimeChg) VALUES (8001, 'CA-8001', 'North field', 2, 1, '2019-05-01');
