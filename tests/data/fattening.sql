-- Fattening (tests/FatteningTests.cs): the pig and poultry items the documents look their unit of
-- measure up by, a pig group (G900 / FH1 / FS100) and a poultry group (G900 / FH2) that the feeding,
-- weighing, treatment and disposal update, and the meal a feeding issues.
USE [PA_Demo];
INSERT INTO tHE_SetItem (anQId, acIdent, acName, acUM, adTimeChg) VALUES
  (9101, 'FAT-PIG', 'Fattening pig', 'KOS', '2024-03-10'),
  (9102, 'FAT-BROILER', 'Broiler', 'KOS', '2024-03-10'),
  (9103, 'FAT-MED', 'Coccidiostat', 'ML', '2024-03-10');
INSERT INTO tFA_Herd (acCode, acName, acGmid, acIsFeedlots, adTimeChg) VALUES
  ('FH1', 'Pig stall', 'G900', 'T', '2024-03-10'),
  ('FH2', 'Broiler house', 'G900', 'T', '2024-03-10');
INSERT INTO tFA_PigGroups (anQId, acGMID, acSerialNo, acHerdCode, acHerdName, acWarehouse, acBreed, acIdent, acEventType, adDateOfArrival, anNoOfAnimalsArrival, anNoOfanimalsCurrent, anWeightArrival, anWeightCurrent, adTimeChg) VALUES
  (9101, 'G900', 'FS100', 'FH1', 'Pig stall', 'FH1', 'FAT-PIG', 'FAT-PIG', 'ARRIVAL', '2024-03-01', 40, 40, 1000, 1000, '2024-03-10');
INSERT INTO tFA_PoultryGroups (anQId, acGMID, acSetOfAnimalType, acHerdCode, acHerdName, acWarehouse, acBreed, acIdent, acEventType, adDateOfArrival, anNoOfAnimalsArrival, anNoOfanimalsCurrent, anWeightArrival, anWeightCurrent, adTimeChg) VALUES
  (9101, 'G900', '907', 'FH2', 'Broiler house', 'FH2', 'FAT-BROILER', 'FAT-BROILER', 'ARRIVAL', '2024-03-01', 500, 500, 25, 25, '2024-03-10');
INSERT INTO tFA_Meal (acMeal, acMealName, acAnimalType, adTimeChg) VALUES ('FAT-MEAL', 'Grower', '906', '2024-03-10');
INSERT INTO tFA_MealItem (acMeal, anNo, acIdent, anQty, acUm, adTimeChg) VALUES ('FAT-MEAL', 1, 'FAT-FEED', 2.5, 'KG', '2024-03-10');
