-- Documents, Bluetooth filters, charts, GPS tracking, weather locations and the fertilisation plan
-- (tests/DocumentTests.cs). The farmer login is ERP user 7; rows changed now lie inside the tests' sync window.
USE [PA_Demo];
INSERT INTO tHE_SetSubjContact (anUserID, acUserId) VALUES (7, 'farmer');
INSERT INTO tPA_SetDocType (acDocType, acIssuer) VALUES ('3500', 'SHOP-1');
INSERT INTO vFA_Param (anQId, acActiveWorker, acSetOfItemNutrition, acNutriClassif, acNutriClassif2) VALUES (1, 'W-07', 'NUT', 'FEED-1', 'FEED-2');
INSERT INTO tFA_AnimalGroupsFilter (anQId, acAnimalGroupFilterName, acHerdCode, acSex, anAgeInDaysFrom, anAgeInDaysTo) VALUES (1, 'Heifers', 'H1', 'F', 300, 700);
INSERT INTO tZE_AnlyCaptions (anQId, acVarName, acCaption, acLangId) VALUES
  (1, 'sqlFAMilk', 'Mleko', 'SI'),
  (2, 'sqlFAMilk', 'Milk', 'EN'),
  (3, 'sqlCosts', 'Stroski', 'SI'),
  (4, 'sqlCosts', 'Costs', 'EN');
INSERT INTO tZE_SetDash (anQid, acKey, acType, acData, acItemDesc, acTitle, acFilterField, acPA, acSQL) VALUES
  (1, 'MILK', 'G', 'anLiters', 'Milk per month', 'Milk', 'anMonth', 'F', 'SELECT 1 AS anMonth, 250.5 AS anLiters UNION ALL SELECT 2, 270');
INSERT INTO tZE_SetDashLocal (acKey, acLangId, acTitle, acItemDesc) VALUES ('MILK', 'SI', 'Mleko', 'Mleko po mesecih');
INSERT INTO tZE_Dash (anNo, acName, acLangId, acPA) VALUES (1, 'Dairy', 'SI', 'F');
INSERT INTO tZE_DashPanel (anNo, acKey) VALUES (1, 'MILK');
INSERT INTO tFA_WeatherLocation (anQId, acLocation, anLat, anLon, anActive, anIsDefault, acOrderStatus, anIsTrial, anUtcTimeoffset, anIsOrdered) VALUES
  (1, 'Ptuj', 46.42, 15.87, 1, 1, 'ACTIVE', 0, 1, 1);
INSERT INTO tFA_FertPlanFertilizer (anSeqNo, acCA, anPlanNo, acCycleID, acFertilizer, adDateUse, anQtyFertilizer, acUMFertilizer) VALUES
  (3, 'CA-12', 1, 'C2024', 'NPK 15-15-15', '2024-04-02', 250, 'kg');
