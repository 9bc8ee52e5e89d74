-- Remote support: the host user of the farmer login, and the supporter logged for session 9001.
USE [NEURO];
INSERT INTO _Host_Users (acUserId, anuserid) VALUES ('farmer', 7);
USE [weblogins];
INSERT INTO ISL_LOG (INT_ID, ISL_USR_CODE) VALUES (9001, 'SUP-ANA');
