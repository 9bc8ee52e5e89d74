-- Livestock (tests/LivestockTests.cs): rows changed on 2024-03-10 lie inside the sync window the
-- tests send (from 2024-03-01), rows changed on 2023-01-10 before it. Animals SI1001 (inside) and
-- SI1009 (outside) mark the animal tables; *-IN and *-OUT the others.
USE [PA_Demo];
INSERT INTO tFA_LiveStock (anQId, acSetOfAnimalType, acAnimal, acName, acSex, acGmid, acMoveKeyArrival, acMoveKeyElim, adTimeChg) VALUES
  (7001, '903', 'SI1001', 'Liska', 'F', 'G100', NULL, NULL, '2024-03-10'),
  (7002, '903', 'SI1009', 'Rudi', 'M', 'G100', NULL, NULL, '2023-01-10'),
  (7003, '903', 'SI3001', 'Mover', 'F', 'G300', NULL, NULL, '2023-01-10'),
  (7004, '903', 'SI3002', 'Seller', 'F', 'G300', NULL, NULL, '2023-01-10'),
  (7005, '903', 'SI3006', 'Auto', 'F', 'G300', NULL, NULL, '2023-01-10'),
  (7006, '903', 'SI3009', 'Sold', 'F', 'G300', NULL, 'EL-9', '2023-01-10'),
  (7007, '903', 'SI3010', 'Gone', 'F', 'G300', NULL, 'EL-10', '2023-01-10'),
  (7008, '903', 'SI300', 'Stayer', 'F', 'G300', NULL, NULL, '2023-01-10');
INSERT INTO tFA_LiveStockHealth (anQId, acIsGroupInput, acSetOfAnimalType, acAnimal, anNo, adDate, acType, acCode, acDiagnosis, adTimeChg) VALUES
  (7001, 'F', '903', 'SI1001', 1, '2024-03-09', 'V1', 'HS1', 'Cough', '2024-03-10'),
  (7002, 'F', '903', 'SI1009', 1, '2022-12-01', 'V1', 'HS1', 'Cough', '2023-01-10');
INSERT INTO tFA_LiveStockHealthMedical (anQId, acSetOfAnimalType, acAnimal, anNo, anSeqNo, acMedical, anQty, acUM, anRepetitions, adTimeChg) VALUES
  (7001, '903', 'SI1001', 1, 1, 'MED1', 2, 'ml', 1, '2024-03-10'),
  (7002, '903', 'SI1009', 1, 1, 'MED1', 2, 'ml', 1, '2023-01-10');
INSERT INTO tFA_LiveStockMovement (anQId, acSetOfAnimalType, acAnimal, anMoveDate, acMoveType, acFromLocation, acToLocation, adTimeChg) VALUES
  (7001, '903', 'SI1001', '2024-03-09', 'MV', 'G000', 'G100', '2024-03-10'),
  (7002, '903', 'SI1009', '2022-12-01', 'MV', 'G000', 'G100', '2023-01-10');
INSERT INTO tFA_LiveStockWeight (anQId, acSetOfAnimalType, acAnimal, anNo, adDate, anWeight, acUM, adTimeChg) VALUES
  (7001, '903', 'SI1001', 1, '2024-03-09', 410, 'kg', '2024-03-10'),
  (7002, '903', 'SI1009', 1, '2022-12-01', 520, 'kg', '2023-01-10');
INSERT INTO tFA_LiveStockLactation (anQId, acSetOfAnimalType, acAnimal, anNo, adDateCalving, anMilkDay, adTimeChg) VALUES
  (7001, '903', 'SI1001', 1, '2024-01-05', 64, '2024-03-10'),
  (7002, '903', 'SI1009', 1, '2022-01-05', 300, '2023-01-10');
INSERT INTO tFA_LiveStockReprod (anQId, acSetOfAnimalType, acAnimal, anNo, adDateStart, acNote, adTimeChg) VALUES
  (7001, '903', 'SI1001', 1, '2024-03-01', 'AI', '2024-03-10'),
  (7002, '903', 'SI1009', 1, '2022-11-01', 'AI', '2023-01-10');
INSERT INTO tFA_Pasture (anQId, anNo, adDate, acSetOfAnimalType, acNote, adTimeChg) VALUES
  (7001, 1, '2024-03-05', '903', 'P-IN', '2024-03-10'),
  (7002, 2, '2022-05-05', '903', 'P-OUT', '2023-01-10');
INSERT INTO tFA_EggProduction (anQId, acPackingItem, anQty, adTimeChg) VALUES
  (7001, 'EGG-IN', 30, '2024-03-10'),
  (7002, 'EGG-OUT', 30, '2023-01-10');
INSERT INTO tFA_BullRegister (anQId, acSireSemenID, acAnimal, acName, acIsActive, adTimeChg) VALUES
  (7001, 'SEM1', 'SI1001', 'Bull', 'T', '2024-03-10'),
  (7002, 'SEM9', 'SI1009', 'Bull', 'T', '2023-01-10');
INSERT INTO tFA_SetItemNutriType (anQId, acCode, acName, adTimeChg) VALUES (7001, 'NT-IN', 'Protein', '2024-03-10'), (7002, 'NT-OUT', 'Fibre', '2023-01-10');
INSERT INTO tFA_SetLiveStockBreed (anQId, acCode, acName, acAnimalType, adTimeChg) VALUES (7001, 'BR-IN', 'Simmental', '903', '2024-03-10'), (7002, 'BR-OUT', 'Holstein', '903', '2023-01-10');
INSERT INTO vFA_M_OurAnimalsGmidList (anQId, acGMID, acOwner, acIsGMID, acIsKMGMID, adTimeChg) VALUES (7001, 'G-IN', 'S1', 'T', 'F', '2024-03-10'), (7002, 'G-OUT', 'S1', 'T', 'F', '2023-01-10');
INSERT INTO tFA_Meal (anQId, acMeal, acMealName, acAnimalType, adTimeChg) VALUES (7001, 'M-IN', 'Winter', '903', '2024-03-10'), (7002, 'M-OUT', 'Summer', '903', '2023-01-10');
INSERT INTO tFA_MealItem (anQId, acMeal, anNo, acIdent, anQty, acUm, adTimeChg) VALUES (7001, 'M-IN', 1, 'FEED1', 2, 'kg', '2024-03-10');
INSERT INTO tHE_SetItem (acIdent, acName, acUM) VALUES ('FEED1', 'Hay', 'kg');
INSERT INTO tHE_Stock (acWarehouse, acIdent, anStock) VALUES ('WH1', 'FEED1', 60), ('WH2', 'FEED1', 40);
INSERT INTO tFA_SetLiveStockEstimatedPrice (acAnimalType, acSex, acOrientation, anAgeInDaysFrom, anAgeInDaysTo, anPrice) VALUES ('903', 'F', 'M', 0, 100000, 850.5);
INSERT INTO tFA_SetCalendarResource (acName, anResourceID) VALUES ('Vet', 701);
INSERT INTO tFA_AnimalGroupsFilter (anQId, acAnimalGroupFilterName, acSetOfAnimalType, acSex) VALUES (7001, 'Cows', '903', 'F');
