-- Puts anQty of the item acIdent into the warehouse acWarehouse (FatteningRepository.PutIdentToWarehouse):
-- a receipt document of type acDocType on adDate from acIssuer to acWarehouse with the item as its one line.
-- acKey is the new document's key. anQty goes into acWarehouse's stock of the item (a new row where there is none)
-- and out of acIssuer's stock where the issuer holds the item. An item not in tHE_SetItem is refused.
CREATE PROCEDURE pFA_PutIdentToWarehouse
  @acIdent varchar(16) = NULL, @anQty int = NULL, @acWarehouse varchar(30) = NULL, @acUm varchar(3) = NULL,
  @acDocType varchar(4) = NULL, @acIssuer varchar(30) = NULL, @adDate datetime = NULL, @anPrice decimal(19,6) = NULL,
  @acStatus varchar(1) = NULL OUTPUT, @acError varchar(1024) = NULL OUTPUT, @acKey varchar(13) = NULL OUTPUT
AS
BEGIN
  IF NOT EXISTS (select acIdent from tHE_SetItem where acIdent = @acIdent)
  BEGIN
    SELECT 'Item ' + ISNULL(@acIdent, '') + ' does not exist.' AS acError, 'F' AS acStatus
    RETURN
  END
  DECLARE @anQId int
  SELECT @anQId = ISNULL(MAX(anQId), 0) + 1 FROM tHE_Move
  SET @acKey = RIGHT('0000000000000' + CAST(@anQId AS varchar(13)), 13)
  insert into tHE_Move (anQId, acKey, acDocType, adDate, acIssuer, acReceiver, adTimeChg)
  values (@anQId, @acKey, @acDocType, @adDate, @acIssuer, @acWarehouse, GETDATE())
  insert into tHE_MoveItem (anQId, acKey, anNo, acIdent, anQty, acUM, anPrice, adTimeChg)
  select ISNULL(MAX(anQId), 0) + 1, @acKey, 1, @acIdent, @anQty, @acUm, @anPrice, GETDATE() from tHE_MoveItem
  IF NOT EXISTS (select acIdent from tHE_Stock where acWarehouse = @acWarehouse and acIdent = @acIdent)
    insert into tHE_Stock (anQId, anStock, acWarehouse, acIdent, adTimeChg)
    select ISNULL(MAX(anQId), 0) + 1, 0, @acWarehouse, @acIdent, GETDATE() from tHE_Stock
  update tHE_Stock set anStock = anStock + @anQty, adTimeChg = GETDATE() where acWarehouse = @acWarehouse and acIdent = @acIdent
  update tHE_Stock set anStock = anStock - @anQty, adTimeChg = GETDATE() where acWarehouse = @acIssuer and acIdent = @acIdent
  SELECT '' AS acError, 'T' AS acStatus, @acKey AS acKey
END
