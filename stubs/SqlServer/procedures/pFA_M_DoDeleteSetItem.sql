-- Deletes the item anQId from tHE_SetItem.
CREATE PROCEDURE pFA_M_DoDeleteSetItem
  @anQId int
AS
BEGIN
  delete from tHE_SetItem where anQId = @anQId
END
