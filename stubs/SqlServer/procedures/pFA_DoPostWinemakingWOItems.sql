-- Posts the items of winemaking work order acWOKey (Model.Wine.WineWorkOrderItem): the task acTask / acOperation, then one
-- item per entry of acIssuedMaterialsList (issued: negative quantity) and acReceivedMaterialsList (received: positive
-- quantity), each entry "ident;warehouse;quantity", entries separated by CR. Errors are collected in the caller's
-- #lhf_WOExError (getScriptForCreateOrUpdate); the first one is returned. The workers and tools lists are not kept.
CREATE PROCEDURE pFA_DoPostWinemakingWOItems
  @acWOKey varchar(13) = NULL, @acTask varchar(16) = NULL, @acOperation varchar(80) = NULL, @adDate datetime = NULL,
  @acNote varchar(2000) = NULL, @acWorkersList varchar(max) = NULL, @anWorkersCount int = NULL, @anWorkHoursSum float = NULL,
  @acToolsList varchar(max) = NULL, @anToolsCount int = NULL, @acIssuedMaterialsList varchar(max) = NULL, @anIssuedMaterialsCount int = NULL,
  @acReceivedMaterialsList varchar(max) = NULL, @anReceivedMaterialsCount int = NULL,
  @acStatus varchar(1) = NULL OUTPUT, @acError varchar(1024) = NULL OUTPUT
AS
BEGIN
  IF NOT EXISTS (select ACKEY from tHF_WOEx where ACKEY = @acWOKey)
    insert into #lhf_WOExError (ACKEY, ACFUNCTION, ACERROR) values (@acWOKey, 'pFA_DoPostWinemakingWOItems', 'Work order ' + ISNULL(@acWOKey, '') + ' does not exist.')
  insert into tHF_WOExItem (anQId, ACKEY, anNo, acIdent, acDescr, acNote, adSchedStartTime, ADTIMECHG)
  select ISNULL(MAX(anQId), 0) + 1, @acWOKey, (select ISNULL(MAX(anNo), 0) + 1 from tHF_WOExItem where ACKEY = @acWOKey), @acTask, @acOperation, @acNote, @adDate, GETDATE()
  from tHF_WOExItem
  DECLARE @anSign int = -1, @acList varchar(max) = @acIssuedMaterialsList, @acEntry varchar(1000), @acIdent varchar(16), @acWarehouse varchar(30), @anQty float
  WHILE @anSign <= 1
  BEGIN
    SET @acList = ISNULL(@acList, '')
    WHILE LEN(@acList) > 0
    BEGIN
      SET @acEntry = LEFT(@acList + CHAR(13), CHARINDEX(CHAR(13), @acList + CHAR(13)) - 1)
      SET @acList = SUBSTRING(@acList, CHARINDEX(CHAR(13), @acList + CHAR(13)) + 1, 100000)
      SET @acIdent = LEFT(@acEntry, CHARINDEX(';', @acEntry) - 1)
      SET @acEntry = SUBSTRING(@acEntry, CHARINDEX(';', @acEntry) + 1, 1000)
      SET @acWarehouse = LEFT(@acEntry, CHARINDEX(';', @acEntry) - 1)
      SET @anQty = CAST(SUBSTRING(@acEntry, CHARINDEX(';', @acEntry) + 1, 1000) AS float)
      IF NOT EXISTS (select acIdent from tHE_SetItem where acIdent = @acIdent)
        insert into #lhf_WOExError (ACKEY, ACFUNCTION, ACIDENT, ACERROR) values (@acWOKey, 'pFA_DoPostWinemakingWOItems', @acIdent, 'Item ' + @acIdent + ' does not exist.')
      insert into tHF_WOExItem (anQId, ACKEY, anNo, acIdent, acIssuer, ANQTY, acUM, ADTIMECHG)
      select ISNULL(MAX(anQId), 0) + 1, @acWOKey, (select ISNULL(MAX(anNo), 0) + 1 from tHF_WOExItem where ACKEY = @acWOKey), @acIdent, @acWarehouse,
        @anSign * @anQty, (select acUM from tHE_SetItem where acIdent = @acIdent), GETDATE()
      from tHF_WOExItem
    END
    SET @anSign = @anSign + 2
    SET @acList = @acReceivedMaterialsList
  END
  SELECT ISNULL((select TOP 1 ACERROR from #lhf_WOExError order by ANSEQNO), '') AS acError,
    CASE WHEN EXISTS (select ANSEQNO from #lhf_WOExError) THEN 'F' ELSE 'T' END AS acStatus
END
