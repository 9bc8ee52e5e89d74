-- Posts the weighing of a pig group (FatteningRepository.AddFatteningWeighing): the group acGMID / acHerdCode /
-- acSerialNo weighs anWeight now, and a document of type acDocType on adDate into acWarehouse holds the anQty weighed
-- animals of the item acIdent. acKey is the new document's key. An item not in tHE_SetItem is refused.
CREATE PROCEDURE pFA_DoPostPigGroupWeight
  @acIdent varchar(16) = NULL, @anQty int = NULL, @acWarehouse varchar(30) = NULL, @acUM varchar(3) = NULL,
  @acDocType varchar(4) = NULL, @acIssuer varchar(30) = NULL, @adDate datetime = NULL, @anWeight decimal(19,6) = NULL,
  @anNoOfAnimals int = NULL, @acGMID varchar(30) = NULL, @acHerdCode varchar(30) = NULL, @acHerdName varchar(80) = NULL,
  @acBreed varchar(30) = NULL, @acSerialNo varchar(30) = NULL,
  @acStatus varchar(1) = NULL OUTPUT, @acError varchar(1024) = NULL OUTPUT, @acKey varchar(13) = NULL OUTPUT
AS
BEGIN
  IF NOT EXISTS (select acIdent from tHE_SetItem where acIdent = @acIdent)
  BEGIN
    SELECT 'Item ' + ISNULL(@acIdent, '') + ' does not exist.' AS acError, 'F' AS acStatus
    RETURN
  END
  update tFA_PigGroups set anWeightCurrent = @anWeight, adTimeChg = GETDATE()
  where acGMID = @acGMID and acHerdCode = @acHerdCode and acSerialNo = @acSerialNo
  DECLARE @anQId int
  SELECT @anQId = ISNULL(MAX(anQId), 0) + 1 FROM tHE_Move
  SET @acKey = RIGHT('0000000000000' + CAST(@anQId AS varchar(13)), 13)
  insert into tHE_Move (anQId, acKey, acDocType, adDate, acIssuer, acReceiver, adTimeChg)
  values (@anQId, @acKey, @acDocType, @adDate, @acIssuer, @acWarehouse, GETDATE())
  insert into tHE_MoveItem (anQId, acKey, anNo, acIdent, anQty, acUM, adTimeChg)
  select ISNULL(MAX(anQId), 0) + 1, @acKey, 1, @acIdent, @anQty, @acUM, GETDATE() from tHE_MoveItem
  SELECT '' AS acError, 'T' AS acStatus, @acKey AS acKey
END
