CREATE TABLE _Host_Databases (ID int, acSerialNo varchar);
CREATE TABLE _Host_Db_Users (acUserId varchar, DatabaseId int);
CREATE TABLE _Host_Users (acUserId varchar, anuserid int);
CREATE TABLE _mobileLogins (uid uniqueidentifier);
CREATE TABLE tHE_SetSubj (acCurrency varchar, acSubject varchar);
CREATE TABLE tHE_SetSubjContact (anUserID int, acSubject varchar);
