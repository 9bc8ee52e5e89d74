-- Posts a treatment of the pig group acGroup of the holding acGmid (FatteningRepository.AddFatteningTreatments) on
-- adEventDate: a group health record (disease acDisease of type acDiseaseType, vet service acVetService / anVetNo,
-- meat withdrawal until adMeatWidhrawlEnd) and a work document from the holding to the group: the task acTask for
-- anNoOfAnimals animals at anCost, worked by acWorker for anTotalHours hours. acKey is the document's key.
-- A meat withdrawal that ends before the treatment is refused.
CREATE PROCEDURE pFA_DoPostPigGroupTreatment
  @adEventDate datetime = NULL, @adMeatWidhrawlEnd datetime = NULL, @acTask varchar(16) = NULL, @acWorker varchar(30) = NULL,
  @acGmid varchar(30) = NULL, @acGroup varchar(30) = NULL, @acDisease varchar(30) = NULL, @acDiseaseType varchar(30) = NULL,
  @acVetService varchar(30) = NULL, @anTotalHours int = NULL, @anNoOfAnimals int = NULL, @anVetNo int = NULL, @anCost decimal(19,6) = NULL,
  @acStatus varchar(1) = NULL OUTPUT, @acError varchar(1024) = NULL OUTPUT, @acKey varchar(13) = NULL OUTPUT
AS
BEGIN
  IF @adMeatWidhrawlEnd < @adEventDate
  BEGIN
    SELECT 'The meat withdrawal ends before the treatment.' AS acError, 'F' AS acStatus
    RETURN
  END
  insert into tFA_LiveStockHealth (acIsGroupInput, acAnimal, anNo, adDate, acType, acCode, acVetService, anVetNo, adEndWithdrawalMeat, adTimeChg)
  select 'T', @acGroup, ISNULL(MAX(anNo), 0) + 1, @adEventDate, @acDiseaseType, @acDisease, @acVetService, @anVetNo, @adMeatWidhrawlEnd, GETDATE()
  from tFA_LiveStockHealth where acAnimal = @acGroup
  DECLARE @anQId int
  SELECT @anQId = ISNULL(MAX(anQId), 0) + 1 FROM tHE_Move
  SET @acKey = RIGHT('0000000000000' + CAST(@anQId AS varchar(13)), 13)
  insert into tHE_Move (anQId, acKey, adDate, acIssuer, acReceiver, adTimeChg)
  values (@anQId, @acKey, @adEventDate, @acGmid, @acGroup, GETDATE())
  insert into tHE_MoveItem (anQId, acKey, anNo, acIdent, anQty, anPrice, adTimeChg)
  select ISNULL(MAX(anQId), 0) + 1, @acKey, 1, @acTask, @anNoOfAnimals, @anCost, GETDATE() from tHE_MoveItem
  insert into tHE_MoveItemWork (acWorker, anTime, acKey, anNo) values (@acWorker, @anTotalHours, @acKey, 1)
  SELECT '' AS acError, 'T' AS acStatus, @acKey AS acKey
END
