-- The ERP user id of the signed-in login: the contact whose acUserId is the login.
CREATE FUNCTION fPA_UserGetCurrentUserId() RETURNS int AS
BEGIN
  RETURN (select TOP 1 anUserID from tHE_SetSubjContact where acUserId = ORIGINAL_LOGIN())
END
