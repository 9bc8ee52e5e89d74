-- Posts the header of a winemaking work order (Model.Wine.WineWorkOrder): a new work order of document type 6000 (key: year,
-- type, next number) for the task (service) acIdent, with its wine measurements (sugar, acid, pH, sulph, temperatures,
-- acNote2) in tFA_WineParamLevels. The key is returned in acWOKey.
CREATE PROCEDURE pFA_DoPostWinemakingWO
  @acModule varchar(1) = NULL, @acWineIdent varchar(16) = NULL, @acSerialNo varchar(30) = NULL, @acWineType varchar(2) = NULL,
  @anWineColor int = NULL, @acEcoStatus varchar(2) = NULL, @anWineQty float = NULL, @anWasteQty float = NULL, @acWineIdentUM varchar(3) = NULL,
  @acIdent varchar(16) = NULL, @anQty float = NULL, @anQtyKalo float = NULL, @acWOStatus varchar(1) = NULL, @adDate datetime = NULL,
  @adDateStartPlan datetime = NULL, @adDateEndPlan datetime = NULL, @adDateEnd datetime = NULL, @acNote varchar(2000) = NULL,
  @acWineOriginCode varchar(10) = NULL, @anSugarLevel float = NULL, @acSugarLevelUM varchar(10) = NULL, @anAcidLevel float = NULL,
  @anPHLevel float = NULL, @acInitialSulph varchar(30) = NULL, @acNote2 varchar(2000) = NULL, @adTempStart datetime = NULL,
  @adTempEnd datetime = NULL, @anTempStart float = NULL, @anTempEnd float = NULL,
  @acWOKey varchar(13) = NULL OUTPUT, @acStatus varchar(1) = NULL OUTPUT, @acError varchar(1024) = NULL OUTPUT
AS
BEGIN
  IF NOT EXISTS (select acIdent from tHE_SetItem where acIdent = @acIdent)
  BEGIN
    SELECT 'Item ' + ISNULL(@acIdent, '') + ' does not exist.' AS acError, 'F' AS acStatus, '' AS acWOKey
    RETURN
  END
  DECLARE @acPrefix varchar(6) = RIGHT(CAST(YEAR(GETDATE()) AS varchar(4)), 2) + '6000'
  SELECT @acWOKey = @acPrefix + RIGHT('000000' + CAST(ISNULL(MAX(CAST(RIGHT(ACKEY, 7) AS int)), 0) + 1 AS varchar(7)), 7)
  FROM tHF_WOEx where ACKEY like @acPrefix + '%'
  insert into tHF_WOEx (anQId, ACKEY, acDocType, anNo, ACIDENT, acName, acUM, anPlanQty, acStatus, ADSCHEDSTARTTIME, ADSCHEDENDTIME, adWOFinishDate)
  select ISNULL(MAX(anQId), 0) + 1, @acWOKey, '6000', 1, @acIdent, (select acName from tHE_SetItem where acIdent = @acIdent), @acWineIdentUM, @anQty,
    @acWOStatus, @adDateStartPlan, @adDateEndPlan, @adDateEnd
  from tHF_WOEx
  insert into tFA_WineParamLevels (acWoKey, anSugarLevel, acSugarLevelUM, anAcidLevel, anPHLevel, acInitialSulph, acNote, adTempStart, adTempEnd, anTempStart, anTempEnd)
  values (@acWOKey, @anSugarLevel, @acSugarLevelUM, @anAcidLevel, @anPHLevel, @acInitialSulph, @acNote2, @adTempStart, @adTempEnd, @anTempStart, @anTempEnd)
  SELECT '' AS acError, 'T' AS acStatus, @acWOKey AS acWOKey
END
