-- Default seed of a new data folder (read by the SQL Server stand-in).
-- CREATE DATABASE [name] WITH SCHEMA = kind   applies schema/<kind>.sql
-- CREATE LOGIN [name] WITH PASSWORD = '...'   password as the client sends it
-- USE [db]; CREATE USER [login] FOR LOGIN [login]   lets the login open that database

-- farmer / Farmer2026: the API sends SecurityUtil.GetChangedPassWord("Farmer2026")
CREATE LOGIN [farmer] WITH PASSWORD = 'aF41FA146071AB6BB123Farmer2026';
CREATE DATABASE [PA_Demo] WITH SCHEMA = erp;
USE [PA_Demo];
CREATE USER [farmer] FOR LOGIN [farmer];
INSERT INTO tPA_SysParamSys (anBuildNo, acLocalization, acSerialNo, acRegUser) VALUES (1000, 'SI', 'DEMO-0001', 'Demo Farm');

-- Catalogue databases of the dbNeuromancer connection string (login neuromancer / neuromancer, catalogue NEURO).
USE [master];
CREATE LOGIN [neuromancer] WITH PASSWORD = 'neuromancer';
CREATE DATABASE [NEURO] WITH SCHEMA = neuro;
CREATE DATABASE [Hermes] WITH SCHEMA = hermes;
CREATE DATABASE [weblogins] WITH SCHEMA = weblogins;
CREATE DATABASE [Kode] WITH SCHEMA = kode;
USE [NEURO]; CREATE USER [neuromancer] FOR LOGIN [neuromancer];
USE [Hermes]; CREATE USER [neuromancer] FOR LOGIN [neuromancer];
USE [weblogins]; CREATE USER [neuromancer] FOR LOGIN [neuromancer];
USE [Kode]; CREATE USER [neuromancer] FOR LOGIN [neuromancer];
