-- Posts a work item of production cycle cWOKey (Model.Agriculture.WorkItem) into vFA_AgroWOItems: cIsInsert 'T'
-- adds it with the cycle's next operation number, otherwise operation nNoOperation is updated; cReopenCycle 'T'
-- reopens the cycle. The item's crop areas (cCAList) go to tFA_WOItemCAs and each worker of cWorkersList with the
-- hours of cWorkersHrsList to tHE_MoveItemWork through the item's vFA_WOItemOperation row, replacing earlier rows. The cycle's key goes to the caller's #lhf_WOExKey. An unknown cycle is refused.
CREATE PROCEDURE pFA_DoPostAgroWOItems
  @cIsInsert varchar(1) = NULL, @cReopenCycle varchar(1) = NULL, @cWOKey varchar(13) = NULL, @nNoOperation int = NULL,
  @cCostDrv varchar(16) = NULL, @cTask varchar(16) = NULL, @cOperation varchar(16) = NULL, @dDate datetime = NULL,
  @nWorkHoursAvg decimal(19,6) = NULL, @cNote varchar(max) = NULL, @cType varchar(30) = NULL, @cIsSuccess varchar(1) = NULL,
  @nProtectionType int = NULL, @cDevelopStage varchar(30) = NULL, @cDiseaseType varchar(30) = NULL, @cProtectOnForecast varchar(80) = NULL,
  @cCAList varchar(max) = NULL, @nCAsCount int = NULL, @cWorkersList varchar(max) = NULL, @cWorkersHrsList varchar(max) = NULL,
  @nWorkersCount int = NULL, @cToolsList varchar(max) = NULL, @nToolsCount int = NULL, @cIssuedMaterialsList varchar(max) = NULL,
  @nIssuedMaterialsCount int = NULL, @cMaterialReceived varchar(16) = NULL, @nQtyMaterialReceived decimal(19,6) = NULL,
  @cUMMaterialReceived varchar(3) = NULL, @cMatReceivedFadnCode varchar(30) = NULL, @cReceiverWarehouse varchar(30) = NULL,
  @anNoOperation_new smallint = NULL OUTPUT, @acStatus varchar(1) = NULL OUTPUT, @acError varchar(1024) = NULL OUTPUT
AS
BEGIN
  IF NOT EXISTS (select ACKEY from tHF_WOEx where ACKEY = @cWOKey)
  BEGIN
    SELECT 'Production cycle ' + ISNULL(@cWOKey, '') + ' does not exist.' AS acError, 'F' AS acStatus
    RETURN
  END
  insert into #lhf_WOExKey (ACWOKEY) values (@cWOKey)
  IF @cReopenCycle = 'T'
    update tHF_WOEx set acStatus = 'D', acStatusMF = 'E', adWOFinishDate = null where ACKEY = @cWOKey
  -- the view's anWorkersHrsSum: the hours of cWorkersHrsList, one per line
  DECLARE @anWONo int, @anWorkersHrsSum float, @acHrs varchar(max), @i int, @acList varchar(max), @acItem varchar(max)
  SET @anWorkersHrsSum = 0
  SET @acHrs = ISNULL(@cWorkersHrsList, '') + CHAR(13)
  WHILE CHARINDEX(CHAR(13), @acHrs) > 0
  BEGIN
    SET @i = CHARINDEX(CHAR(13), @acHrs)
    SET @anWorkersHrsSum = @anWorkersHrsSum + CAST('0' + LTRIM(RTRIM(REPLACE(SUBSTRING(@acHrs, 1, @i - 1), CHAR(10), ''))) AS float)
    SET @acHrs = SUBSTRING(@acHrs, @i + 1, LEN(@acHrs))
  END
  IF @cIsInsert = 'T'
  BEGIN
    select @anWONo = ISNULL(MAX(anWONo), 0) + 1 from vFA_AgroWOItems where acWOKey = @cWOKey
    insert into vFA_AgroWOItems (acWOKey, anWONo, adDate, anWorkersHrsSum, anWorkHoursAvg, acOperation, acTask, acType, anProtectionType,
      acDevelopStage, acDiseaseType, acProtectOnForecast, acMaterialReceived, anQtyMaterialReceived, acUMMaterialReceived,
      acMatReceivedFadnCode, acNote, acCAList, acWorkersList, acWorkersListHrs, acIssuedMaterialsList, acToolsList,
      acReceiverWarehouse, acIsSuccess)
    values (@cWOKey, @anWONo, @dDate, @anWorkersHrsSum, @nWorkHoursAvg, @cOperation, @cTask, @cType, @nProtectionType,
      @cDevelopStage, @cDiseaseType, @cProtectOnForecast, @cMaterialReceived, @nQtyMaterialReceived, @cUMMaterialReceived,
      @cMatReceivedFadnCode, @cNote, @cCAList, @cWorkersList, @cWorkersHrsList, @cIssuedMaterialsList, @cToolsList,
      @cReceiverWarehouse, @cIsSuccess)
  END
  ELSE
  BEGIN
    SET @anWONo = @nNoOperation
    update vFA_AgroWOItems set adDate = @dDate, anWorkersHrsSum = @anWorkersHrsSum, anWorkHoursAvg = @nWorkHoursAvg, acOperation = @cOperation, acTask = @cTask,
      acType = @cType, anProtectionType = @nProtectionType, acDevelopStage = @cDevelopStage, acDiseaseType = @cDiseaseType,
      acProtectOnForecast = @cProtectOnForecast, acMaterialReceived = @cMaterialReceived, anQtyMaterialReceived = @nQtyMaterialReceived,
      acUMMaterialReceived = @cUMMaterialReceived, acMatReceivedFadnCode = @cMatReceivedFadnCode, acNote = @cNote, acCAList = @cCAList,
      acWorkersList = @cWorkersList, acWorkersListHrs = @cWorkersHrsList, acIssuedMaterialsList = @cIssuedMaterialsList,
      acToolsList = @cToolsList, acReceiverWarehouse = @cReceiverWarehouse, acIsSuccess = @cIsSuccess
    where acWOKey = @cWOKey and anWONo = @anWONo
  END
  delete from tFA_WOItemCAs where acWOKey = @cWOKey and anWONo = @anWONo
  delete from tHE_MoveItemWork where exists (select acWOKey from vFA_WOItemOperation O where O.acWOKey = @cWOKey and O.anWONo = @anWONo
    and O.acMoveKeyOperation = tHE_MoveItemWork.acKey and O.anMoveNoOperation = tHE_MoveItemWork.anNo)
  delete from vFA_WOItemOperation where acWOKey = @cWOKey and anWONo = @anWONo
  insert into vFA_WOItemOperation (acWOKey, anWONo, acMoveKeyOperation, anMoveNoOperation) values (@cWOKey, @anWONo, @cWOKey, @anWONo)
  SET @acList = ISNULL(@cCAList, '') + CHAR(13)
  WHILE CHARINDEX(CHAR(13), @acList) > 0
  BEGIN
    SET @i = CHARINDEX(CHAR(13), @acList)
    SET @acItem = LTRIM(RTRIM(REPLACE(SUBSTRING(@acList, 1, @i - 1), CHAR(10), '')))
    IF @acItem <> ''
      insert into tFA_WOItemCAs (acWOKey, anWONo, acCA) values (@cWOKey, @anWONo, @acItem)
    SET @acList = SUBSTRING(@acList, @i + 1, LEN(@acList))
  END
  SET @acList = ISNULL(@cWorkersList, '') + CHAR(13)
  SET @acHrs = ISNULL(@cWorkersHrsList, '') + CHAR(13)
  WHILE CHARINDEX(CHAR(13), @acList) > 0
  BEGIN
    SET @i = CHARINDEX(CHAR(13), @acList)
    SET @acItem = LTRIM(RTRIM(REPLACE(SUBSTRING(@acList, 1, @i - 1), CHAR(10), '')))
    SET @acList = SUBSTRING(@acList, @i + 1, LEN(@acList))
    SET @i = CHARINDEX(CHAR(13), @acHrs + CHAR(13))
    IF @acItem <> ''
      insert into tHE_MoveItemWork (acWorker, anTime, acKey, anNo)
      values (@acItem, CAST('0' + LTRIM(RTRIM(REPLACE(SUBSTRING(@acHrs, 1, @i - 1), CHAR(10), ''))) AS float), @cWOKey, @anWONo)
    SET @acHrs = SUBSTRING(@acHrs, @i + 1, LEN(@acHrs))
  END
  SELECT '' AS acError, 'T' AS acStatus, @anWONo AS anNoOperation_new
END
