-- Sign-in: a login whose password is over 19 characters (the client sends the password derived from its first 19),
-- an ERP database the farmer login may not open, and one it may open whose licence code is not valid.
CREATE LOGIN [herdsman] WITH PASSWORD = 'a7F05BEA2A6HerdsmanLongPasswor';
CREATE DATABASE [PA_Other] WITH SCHEMA = erp;
USE [PA_Other];
INSERT INTO tPA_SysParamSys (anBuildNo, acLocalization, acSerialNo, acRegUser) VALUES (2000, 'HR', 'OTHER-0001', 'Other Farm');
USE [master];
CREATE DATABASE [PA_Licensed] WITH SCHEMA = erp;
USE [PA_Licensed];
CREATE USER [farmer] FOR LOGIN [farmer];
INSERT INTO tPA_SysParamSys (anBuildNo, acLocalization, acSerialNo, acRegUser) VALUES (3000, 'SI', 'LIC-0001', 'Licensed Farm');
INSERT INTO tPA_SysParamInst (acCode) VALUES ('00000000000000000000000000');
