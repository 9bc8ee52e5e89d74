-- Deletes field acField with its details. An unknown field is refused.
CREATE PROCEDURE pFA_DoDeleteField
  @acField varchar(30) = NULL, @acStatus varchar(1) = NULL OUTPUT, @acError varchar(1024) = NULL OUTPUT
AS
BEGIN
  IF NOT EXISTS (select anQId from tFA_Field where acField = @acField)
  BEGIN
    SELECT 'Field ' + ISNULL(@acField, '') + ' does not exist.' AS acError, 'F' AS acStatus
    RETURN
  END
  delete from tFA_FieldDetail where anQIdField in (select anQId from tFA_Field where acField = @acField)
  delete from vFA_FieldDetail where acField = @acField
  delete from tFA_Field where acField = @acField
  SELECT '' AS acError, 'T' AS acStatus
END
