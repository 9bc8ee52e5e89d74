-- Third-party item import: the classifications of two of the breeds in stubs/CodeListService/tFA_FarmBreedCL.csv.
USE [PA_Demo];
INSERT INTO tHE_SetItemCateg (acClassif, acName, acSetOfItem, acType) VALUES ('BREED-CATTLE', 'Cattle breeds', 'B', 'P');
INSERT INTO tHE_SetItemCateg (acClassif, acName, acSetOfItem, acType) VALUES ('BREED-PIG', 'Pig breeds', 'B', 'P');
