-- Fattening (tests/FatteningTests.cs): the pig and poultry items the documents look their unit of
-- measure up by, the meal a feeding issues, and per job a pig group (G900 / <job herd> / FS100) and a
-- poultry group (G900 / <job herd>) that the feeding, weighing, treatment and disposal update; PIG-ERR for their refusals.
USE [PA_Demo];
INSERT INTO tHE_SetItem (anQId, acIdent, acName, acUM, adTimeChg) VALUES
  (9101, 'FAT-PIG', 'Fattening pig', 'KOS', '2024-03-10'),
  (9102, 'FAT-BROILER', 'Broiler', 'KOS', '2024-03-10'),
  (9103, 'FAT-MED', 'Coccidiostat', 'ML', '2024-03-10');
-- The pig arrival's warehouse holds 3 pigs before the arrival; the poultry arrival's holds none.
INSERT INTO tHE_Stock (anQId, anStock, acWarehouse, acIdent, adTimeChg) VALUES (9101, 3, 'PIG-NEW', 'FAT-PIG', '2023-01-10');
INSERT INTO tFA_Meal (acMeal, acMealName, acAnimalType, adTimeChg) VALUES ('FAT-MEAL', 'Grower', '906', '2024-03-10');
INSERT INTO tFA_MealItem (acMeal, anNo, acIdent, anQty, acUm, adTimeChg) VALUES ('FAT-MEAL', 1, 'FAT-FEED', 2.5, 'KG', '2024-03-10');
INSERT INTO tFA_PigGroups (anQId, acGMID, acSerialNo, acHerdCode, acWarehouse, acBreed, acIdent, acEventType, adDateOfArrival, anNoOfAnimalsArrival, anNoOfanimalsCurrent, anWeightArrival, anWeightCurrent, adTimeChg) VALUES
  (9101, 'G900', 'FS100', 'PIG-FEED', 'PIG-FEED', 'FAT-PIG', 'FAT-PIG', 'ARRIVAL', '2024-03-01', 40, 40, 1000, 1000, '2024-03-10'),
  (9102, 'G900', 'FS100', 'PIG-WEIGH', 'PIG-WEIGH', 'FAT-PIG', 'FAT-PIG', 'ARRIVAL', '2024-03-01', 40, 40, 1000, 1000, '2024-03-10'),
  (9103, 'G900', 'FS100', 'PIG-TREAT', 'PIG-TREAT', 'FAT-PIG', 'FAT-PIG', 'ARRIVAL', '2024-03-01', 40, 40, 1000, 1000, '2024-03-10'),
  (9104, 'G900', 'FS100', 'PIG-DISP', 'PIG-DISP', 'FAT-PIG', 'FAT-PIG', 'ARRIVAL', '2024-03-01', 40, 40, 1000, 1000, '2024-03-10'),
  (9105, 'G900', 'FS100', 'PIG-ERR', 'PIG-ERR', 'FAT-PIG', 'FAT-PIG', 'ARRIVAL', '2024-03-01', 40, 40, 1000, 1000, '2024-03-10');
INSERT INTO tFA_PoultryGroups (anQId, acGMID, acSetOfAnimalType, acHerdCode, acWarehouse, acBreed, acIdent, acEventType, adDateOfArrival, anNoOfAnimalsArrival, anNoOfanimalsCurrent, anWeightArrival, anWeightCurrent, adTimeChg) VALUES
  (9101, 'G900', '907', 'POULTRY-FEED', 'POULTRY-FEED', 'FAT-BROILER', 'FAT-BROILER', 'ARRIVAL', '2024-03-01', 40, 40, 1000, 1000, '2024-03-10'),
  (9102, 'G900', '907', 'POULTRY-WEIGH', 'POULTRY-WEIGH', 'FAT-BROILER', 'FAT-BROILER', 'ARRIVAL', '2024-03-01', 40, 40, 1000, 1000, '2024-03-10'),
  (9103, 'G900', '907', 'POULTRY-TREAT', 'POULTRY-TREAT', 'FAT-BROILER', 'FAT-BROILER', 'ARRIVAL', '2024-03-01', 40, 40, 1000, 1000, '2024-03-10'),
  (9104, 'G900', '907', 'POULTRY-DISP', 'POULTRY-DISP', 'FAT-BROILER', 'FAT-BROILER', 'ARRIVAL', '2024-03-01', 40, 40, 1000, 1000, '2024-03-10');
-- The feedlot herd PIG-DISP with the free pigs of FS100, as the pig disposal code book lists it.
INSERT INTO tFA_Herd (acSetOfAnimalType, acCode, acName, acIsFeedlots, acGmid, adTimeChg) VALUES ('906', 'PIG-DISP', 'Feedlot', 'T', 'G900', '2024-03-10');
INSERT INTO tHE_SetSubj (acSubject, acName2, acWarehouse, adTimeChg) VALUES ('PIG-DISP', 'Feedlot', 'T', '2024-03-10');
INSERT INTO tHE_CostDrv (anQId, acCostDrv, acName, adTimeChg) VALUES (9104, 'PIG-DISP', 'Feedlot', '2024-03-10');
INSERT INTO vFA_PigGroups (anQId, anWeightCurrent, acBreed, acGMID, acHerdCode, acIdent, acSerialNo, acEventType) VALUES (9104, 1000, 'FAT-PIG', 'G900', 'PIG-DISP', 'FAT-PIG', 'FS100', 'ARRIVAL');
INSERT INTO vHE_SerialNoFree (acSerialNo, anStock, acIdent) VALUES ('FS100', 40, 'FAT-PIG');
