-- Fattening (tests/FatteningTests.cs): the pig and poultry items the arrival, weighing and disposal
-- documents look their unit of measure up by.
USE [PA_Demo];
INSERT INTO tHE_SetItem (anQId, acIdent, acName, acUM, adTimeChg) VALUES
  (9101, 'FAT-PIG', 'Fattening pig', 'KOS', '2024-03-10'),
  (9102, 'FAT-BROILER', 'Broiler', 'KOS', '2024-03-10');
