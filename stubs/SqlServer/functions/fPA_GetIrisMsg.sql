-- The message (description) of the IRIS item at position anNo of the form anHelpContext.
CREATE FUNCTION fPA_GetIrisMsg(@anHelpContext int, @anNo varchar(10)) RETURNS varchar(1024) AS
BEGIN
  RETURN (select TOP 1 ACDESCR from tPA_SysIrisItem where ANHELPCONTEXT = @anHelpContext and anNo = @anNo)
END
