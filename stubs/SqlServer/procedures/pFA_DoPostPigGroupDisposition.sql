-- Disposes of anQty pigs of the item acIdent from the warehouse acWarehouse (FatteningRepository.AddFatteningDisposal):
-- an issue document of type acDocType on adDate, issued by the warehouse to acIssuer, with the item at anPrice as its
-- one line. acKey is the new document's key.
CREATE PROCEDURE pFA_DoPostPigGroupDisposition
  @acIdent varchar(16) = NULL, @anQty int = NULL, @acWarehouse varchar(30) = NULL, @acUm varchar(3) = NULL,
  @acDocType varchar(4) = NULL, @acIssuer varchar(30) = NULL, @anPrice decimal(19,6) = NULL, @adDate datetime = NULL,
  @acStatus varchar(1) = NULL OUTPUT, @acError varchar(1024) = NULL OUTPUT, @acKey varchar(13) = NULL OUTPUT
AS
BEGIN
  DECLARE @anQId int
  SELECT @anQId = ISNULL(MAX(anQId), 0) + 1 FROM tHE_Move
  SET @acKey = RIGHT('0000000000000' + CAST(@anQId AS varchar(13)), 13)
  insert into tHE_Move (anQId, acKey, acDocType, adDate, acIssuer, acReceiver, adTimeChg)
  values (@anQId, @acKey, @acDocType, @adDate, @acWarehouse, @acIssuer, GETDATE())
  insert into tHE_MoveItem (anQId, acKey, anNo, acIdent, anQty, acUM, anPrice, adTimeChg)
  select ISNULL(MAX(anQId), 0) + 1, @acKey, 1, @acIdent, @anQty, @acUm, @anPrice, GETDATE() from tHE_MoveItem
  SELECT '' AS acError, 'T' AS acStatus, @acKey AS acKey
END
