-- The caption of the IRIS item at position anNo of the form anHelpContext.
CREATE FUNCTION fPA_GetIrisItemCaption(@anHelpContext int, @anNo varchar(10)) RETURNS varchar(255) AS
BEGIN
  RETURN (select TOP 1 ACCAPTION from tPA_SysIrisItem where ANHELPCONTEXT = @anHelpContext and anNo = @anNo)
END
