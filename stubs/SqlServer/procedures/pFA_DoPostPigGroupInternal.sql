-- Moves a pig group inside the holding (FatteningRepository.AddFatteningInternalTransfers): a move document dated
-- adDateInvoice from acMovedFromSubject to acMovedToSubject (acKeyInvoice is its key), and a movement of the
-- animals of the set acSetOfAnimalType in acAnimalsList on adDateOfElim with the move type acMoveType. An empty
-- list is refused.
CREATE PROCEDURE pFA_DoPostPigGroupInternal
  @acIsGroupMove varchar(1) = NULL, @acMoveType varchar(30) = NULL, @acTypeOfElimOther varchar(80) = NULL, @acSetOfAnimalType varchar(3) = NULL,
  @adDateOfElim datetime = NULL, @acMovedFromSubject varchar(30) = NULL, @acMovedToSubject varchar(30) = NULL, @anAnimalCount int = NULL,
  @acAnimalsList varchar(max) = NULL, @adDateInvoice datetime = NULL, @acWeightInAnimalsList varchar(1) = NULL,
  @acStatus varchar(1) = NULL OUTPUT, @acError varchar(1024) = NULL OUTPUT, @acKeyInvoice varchar(13) = NULL OUTPUT
AS
BEGIN
  IF ISNULL(@acAnimalsList, '') = ''
  BEGIN
    SELECT 'No animals to move.' AS acError, 'F' AS acStatus
    RETURN
  END
  DECLARE @anQId int
  SELECT @anQId = ISNULL(MAX(anQId), 0) + 1 FROM tHE_Move
  SET @acKeyInvoice = RIGHT('0000000000000' + CAST(@anQId AS varchar(13)), 13)
  insert into tHE_Move (anQId, acKey, adDate, acIssuer, acReceiver, adTimeChg)
  values (@anQId, @acKeyInvoice, @adDateInvoice, @acMovedFromSubject, @acMovedToSubject, GETDATE())
  insert into tFA_LiveStockMovement (acSetOfAnimalType, anMoveDate, acMoveType, acFromLocation, acToLocation, acMovedAnimalsList, adTimeChg)
  values (@acSetOfAnimalType, @adDateOfElim, @acMoveType, @acMovedFromSubject, @acMovedToSubject, @acAnimalsList, GETDATE())
  SELECT '' AS acError, 'T' AS acStatus, @acKeyInvoice AS acKeyInvoice
END
