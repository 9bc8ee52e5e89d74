-- Posts a feeding of the group acGroup of the holding acGmid (FatteningRepository.AddFatteningFeeding) on adEventDate:
-- a feeding document from the holding to the group with the items of the meal acMeal, each at its quantity for
-- anNoOfAnimals animals (acKey), and a work document for the task acTask for the anNoOfAnimals animals, worked by
-- acWorker for anTotalHours hours (acWOKey). A meal not in tFA_Meal is refused.
CREATE PROCEDURE pFA_DoPostLivestockGroupFeeding
  @adEventDate datetime = NULL, @acTask varchar(16) = NULL, @acWorker varchar(30) = NULL, @acGmid varchar(30) = NULL,
  @acGroup varchar(30) = NULL, @acMeal varchar(30) = NULL, @anTotalHours int = NULL, @anNoOfAnimals int = NULL,
  @acStatus varchar(1) = NULL OUTPUT, @acError varchar(1024) = NULL OUTPUT, @acKey varchar(13) = NULL OUTPUT, @acWOKey varchar(13) = NULL OUTPUT
AS
BEGIN
  IF NOT EXISTS (select acMeal from tFA_Meal where acMeal = @acMeal)
  BEGIN
    SELECT 'Meal ' + ISNULL(@acMeal, '') + ' does not exist.' AS acError, 'F' AS acStatus
    RETURN
  END
  DECLARE @anQId int
  SELECT @anQId = ISNULL(MAX(anQId), 0) + 1 FROM tHE_Move
  SET @acKey = RIGHT('0000000000000' + CAST(@anQId AS varchar(13)), 13)
  SET @acWOKey = RIGHT('0000000000000' + CAST(@anQId + 1 AS varchar(13)), 13)
  insert into tHE_Move (anQId, acKey, adDate, acIssuer, acReceiver, adTimeChg)
  values (@anQId, @acKey, @adEventDate, @acGmid, @acGroup, GETDATE())
  insert into tHE_Move (anQId, acKey, adDate, acIssuer, acReceiver, adTimeChg)
  values (@anQId + 1, @acWOKey, @adEventDate, @acGmid, @acGroup, GETDATE())
  insert into tHE_MoveItem (anQId, acKey, anNo, acIdent, anQty, acUM, adTimeChg)
  select (select ISNULL(MAX(anQId), 0) from tHE_MoveItem) + anNo, @acKey, anNo, acIdent, anQty * @anNoOfAnimals, acUm, GETDATE()
  from tFA_MealItem where acMeal = @acMeal
  insert into tHE_MoveItem (anQId, acKey, anNo, acIdent, anQty, adTimeChg)
  select ISNULL(MAX(anQId), 0) + 1, @acWOKey, 1, @acTask, @anNoOfAnimals, GETDATE() from tHE_MoveItem
  insert into tHE_MoveItemWork (acWorker, anTime, acKey, anNo) values (@acWorker, @anTotalHours, @acWOKey, 1)
  SELECT '' AS acError, 'T' AS acStatus, @acKey AS acKey, @acWOKey AS acWOKey
END
