-- Disposes of anQty birds of the item acIdent from the warehouse acWarehouse (FatteningRepository.AddFatteningDisposal):
-- an issue document of type acDocType on adDate, issued by the warehouse to acIssuer, with the item at anPrice as its
-- one line. acKey is the new document's key; an item not in tHE_SetItem is refused.
CREATE PROCEDURE pFA_DoPostPoultryGroupDisposition
  @acIdent varchar(16) = NULL, @anQty int = NULL, @acWarehouse varchar(30) = NULL, @acUm varchar(3) = NULL,
  @acDocType varchar(4) = NULL, @acIssuer varchar(30) = NULL, @anPrice decimal(19,6) = NULL, @adDate datetime = NULL,
  @acStatus varchar(1) = NULL OUTPUT, @acError varchar(1024) = NULL OUTPUT, @acKey varchar(13) = NULL OUTPUT
AS
BEGIN
  EXEC pFA_DoPostPigGroupDisposition @acIdent = @acIdent, @anQty = @anQty, @acUm = @acUm, @acDocType = @acDocType, @adDate = @adDate, @anPrice = @anPrice,
    @acWarehouse = @acWarehouse, @acIssuer = @acIssuer, @acKey = @acKey OUTPUT,
    @acStatus = @acStatus OUTPUT, @acError = @acError OUTPUT
  SELECT @acError AS acError, @acStatus AS acStatus, @acKey AS acKey
END
