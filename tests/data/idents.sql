-- Items, classifications, units, item types, stock and product structures (tests/IdentTests.cs): rows changed on
-- 2024-06-10 lie inside the sync window the tests send (from 2024-06-01), rows changed on 2023-06-10 before it.
-- The stock is kept in warehouse WH-IN of tests/data/owners.sql.
USE [PA_Demo];
INSERT INTO tHE_SetItem (anQId, acIdent, acName, acClassif, acSetOfItem, acUM, anRTPrice, anVat, adTimeChg) VALUES
  (5301, 'ID-IN', 'Seed maize', 'CL-IN', 'TI', 'KG', 12.2, 22, '2024-06-10'),
  (5302, 'ID-OUT', 'Seed barley', 'CL-IN', 'TI', 'KG', 10, 22, '2023-06-10'),
  (40000, 'ID-BIG', 'Seed wheat', 'CL-IN', 'TI', 'KG', 9, 22, '2023-06-10');
INSERT INTO tHE_SetItemCateg (anQId, acClassif, acName, acSetOfItem, acType, acUM, adTimeChg) VALUES
  (5311, 'CL-IN', 'Seeds', 'TI', 'P', 'KG', '2024-06-10'), (5312, 'CL-OUT', 'Old seeds', 'TI', 'P', 'KG', '2023-06-10');
INSERT INTO tHE_SetUM (anQId, acUM, acName, adTimeChg) VALUES (5321, 'LIT', 'Litre', '2024-06-10'), (5322, 'TON', 'Tonne', '2023-06-10');
INSERT INTO tHE_SetItemType (anQId, acSetOfItem, acType, acName, adTimeChg) VALUES (5331, 'TI', 'M', 'Seeds', '2024-06-10'), (5332, 'TO', 'M', 'Old', '2023-06-10');
INSERT INTO tHE_Stock (anQId, acWarehouse, acIdent, anStock, anValue, adTimeChg) VALUES
  (5341, 'WH-IN', 'ID-IN', 5, 61, '2024-06-10'), (5342, 'WH-IN', 'ID-OUT', 3, 30, '2023-06-10');
INSERT INTO tHE_SetProdSt (anQId, acIdent, anNo, acIdentChild, anQty, acUM, acNote, adTimeChg) VALUES
  (5351, 'ID-IN', 1, 'ID-OUT', 2, 'KG', 'in', '2024-06-10'), (5352, 'ID-OUT', 1, 'ID-IN', 1, 'KG', 'out', '2023-06-10');
