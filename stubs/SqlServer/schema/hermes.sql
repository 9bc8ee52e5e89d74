CREATE TABLE _Host_Databases (acDatabase varchar, anHostServerID int, ID int);
CREATE TABLE _Host_Db_Users (DatabaseId int, anBuildNo int, acUserId varchar, acFF varchar, acFV varchar, acFH varchar, acFM varchar, acFO varchar);
CREATE TABLE _HOST_Log (adDate datetime, acCommand varchar);
CREATE TABLE _Host_server (acHostIP varchar, ID int);
