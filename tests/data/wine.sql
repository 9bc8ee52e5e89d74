-- Wine cellar (tests/WineTests.cs): cellar KLET1 with tank SOD1 (Malvazija lot L23-01, 400 of 1000 L) and the empty tank
-- SOD2; SOD9 is a warehouse not yet used as a container, SKL1 the store of grapes, yeast and bottled wine.
USE [PA_Demo];
INSERT INTO tFA_Param (acClassifGrape) SELECT 'GROZ' WHERE NOT EXISTS (SELECT 1 FROM tFA_Param);
UPDATE tFA_Param SET acClassifGrape = 'GROZ', acClassifWine = 'VINO', acClassifWineBottled = 'VINOBOT', acClassifWineMustBottled = 'MOSTBOT';
INSERT INTO tHE_SetSubj (acSubject, acName2, acWarehouse, anWarehouseCapacity, acWarehouseCapacityUM, acActive, acStockInMinus) VALUES
  ('KLET1', 'Main cellar', 'F', NULL, NULL, 'T', 'F'), ('SOD1', 'Tank 1', 'T', 1000, 'L', 'T', 'F'), ('SOD2', 'Tank 2', 'T', 500, 'L', 'T', 'F'),
  ('SOD9', 'Tank 9', 'T', 800, 'L', 'T', 'F'), ('SKL1', 'Main store', 'T', NULL, NULL, 'T', 'F');
INSERT INTO tFA_SetWineContainerType (acCode, acName, acType, acIsDouble, anImageID) VALUES ('INOX', 'Stainless tank', 'S', 'F', 7);
INSERT INTO tFA_WineCellar (anQID, acWineCellarSubject, acWineContainerSubject, anNo, acWineContainerType, anVintage, acWineType, anWineColor, acModule, acIdent, acSerialNo, acOriginCode) VALUES
  (9001, 'KLET1', 'SOD1', 1, 'INOX', 2023, '1', 1, '1', 'MALV', 'L23-01', 'IST'), (9002, 'KLET1', 'SOD2', 2, 'INOX', NULL, '2', 0, '1', NULL, NULL, NULL);
INSERT INTO tHE_SetItem (acIdent, acName, acUM, acClassif, acSetOfItem) VALUES
  ('MALV', 'Malvazija', 'L', 'VINO', '200'), ('GROZ1', 'Malvazija grapes', 'kg', 'GROZ', '100'), ('MALV075', 'Malvazija 0.75', 'kos', 'VINOBOT', '202'),
  ('BOCA075', 'Bottle 0.75', 'kos', 'EMB', '400'), ('KVASAC', 'Yeast', 'kg', 'ENO', '400'), ('PRETOK', 'Racking', 'h', 'USL', '600');
INSERT INTO tHE_Stock (acIdent, acWarehouse, anStock) VALUES
  ('MALV', 'SOD1', 400), ('GROZ1', 'SKL1', 2000), ('MALV075', 'SKL1', 120), ('BOCA075', 'SKL1', 500), ('KVASAC', 'SKL1', 10);
INSERT INTO tHE_StockSerialNo (acIdent, acWarehouse, acSerialNo, anStock) VALUES ('MALV', 'SOD1', 'L23-01', 400), ('MALV075', 'SKL1', 'B23-01', 120);
INSERT INTO vFA_SetWineSort (acIdent, acName, acUM, anWineType, anColor) VALUES ('MALV', 'Malvazija', 'L', 1, 1);
INSERT INTO tFA_SetWineBottle (acIdent, anCapacity, acUM) VALUES ('BOCA075', 0.75, 'L');
INSERT INTO tFA_SetWineYeast (acIdent, anDosageFrom, anDosageTo, acDosageUM) VALUES ('KVASAC', 10, 20, 'g/hL');
INSERT INTO tFA_SetOfWineScale (acSetOfWineScale, acName) VALUES ('OE', 'Oechsle');
INSERT INTO tFA_SetWineScale (anOechsle, anBaume, anBrix, anSugar, anAlcohol, anDensity) VALUES (80, 10.8, 19.2, 176, 10.5, 1.08);
INSERT INTO tFA_SetOfWineType (anWineType, acWineType) VALUES (1, 'Quality wine');
INSERT INTO tFA_SetOfWineOrigin (acOriginCode, acName) VALUES ('IST', 'Istria');
INSERT INTO tFA_SetOfWineQuality (acWineQuality, acWineQualityName) VALUES ('VRH', 'Top quality');
INSERT INTO tPA_SysIrisItem (ANHELPCONTEXT, anNo, ACCAPTION, ACDESCR) VALUES
  (1004157, 3, 'Bottling', 'Bottling of wine into bottles'), (1004381, 6, 'CHEM', 'Chemical analysis'), (1004381, 4, 'LAB', 'Laboratory');
INSERT INTO tHR_Prsn (acWorker, acSurname, acName) VALUES ('W01', 'Novak', 'Ana');
INSERT INTO tHE_FA (acInventNum, acName, acType, acIsWorkEquip) VALUES ('T001', 'Wine pump', 'O', 'T');
INSERT INTO vHE_SetProdStNode (acIdent, anNo, acIdentChild, acName, anQty, acUM, acType) VALUES
  ('MALV075', 1, 'MALV', 'Malvazija', 1, 'L', 'M'), ('MALV075', 2, 'BOCA075', 'Bottle 0.75', 1, 'kos', 'M');
INSERT INTO tFA_WineContainerTemp (anContainerQid, adDate, anTemp) VALUES (9001, '2024-05-01 08:00', 14.5);
-- Document 2440000000001 filled SOD1 for work order 2460000000001 (pressing).
INSERT INTO vHE_Move (acKey, acDocType, adDate, acReceiver, acIssuer) VALUES ('2440000000001', '4400', '2024-05-02', 'SOD1', 'SKL1');
INSERT INTO vHE_MoveItem (acKey, acIdent, anQty, acUM) VALUES ('2440000000001', 'MALV', 400, 'L');
INSERT INTO tHF_LinkMoveItemWOExItem (ACKEY, ACLNKKEY) VALUES ('2440000000001', '2460000000001');
INSERT INTO tHF_WOEx (anQId, ACKEY, anNo, ACIDENT, ADSCHEDSTARTTIME, ADSCHEDENDTIME, adTimeChg) VALUES (9001, '2460000000001', 1, 'PRESANJE', '2024-05-02 07:00', '2024-05-02 15:00', '2019-05-01');
-- Work order 2460000000001 issued the grapes from SKL1 at these parameter levels.
INSERT INTO tHF_WOExItem (anQId, ACKEY, anNo, acIdent, acIssuer, ANQTY, ADTIMECHG) VALUES (9001, '2460000000001', 2, 'GROZ1', 'SKL1', -500, '2019-05-01');
INSERT INTO tFA_WineParamLevels (acWoKey, anSugarLevel, acSugarLevelUM, adTimeChg) VALUES ('2460000000001', 19, 'Oe', '2019-05-01');
