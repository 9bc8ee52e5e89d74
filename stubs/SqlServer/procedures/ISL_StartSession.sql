-- Starts a remote support (ISL) session ([weblogins].[dbo].[ISL_StartSession]) for the host user @iUser_id:
-- a new session row in weblogins gets the next INT_ID, which comes back as iInt_id. The supporter who takes
-- the session is logged later in ISL_LOG.
CREATE PROCEDURE ISL_StartSession
  @iUser_id int = NULL, @cDescription varchar(255) = NULL, @iInt_id bigint = NULL OUTPUT
AS
BEGIN
  insert into [weblogins].[dbo].[ISL_SESSION] (INT_ID, USER_ID, DESCRIPTION)
  select ISNULL(MAX(INT_ID), 0) + 1, @iUser_id, @cDescription from [weblogins].[dbo].[ISL_SESSION]
  SELECT MAX(INT_ID) AS iInt_id FROM [weblogins].[dbo].[ISL_SESSION]
END
