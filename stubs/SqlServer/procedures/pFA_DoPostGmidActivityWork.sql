-- Posts work line anNo of a stable task of holding acGmid (Model.StableTask.StableTaskResource): its workers,
-- hours and tool from adDateStart to adDateEnd. IsInsert 'T' adds the line, otherwise line anNo is updated.
CREATE PROCEDURE pFA_DoPostGmidActivityWork
  @acGmid varchar(30) = NULL, @adDateStart datetime = NULL, @acOperation varchar(16) = NULL, @acNote varchar(max) = NULL,
  @acWorkersHrsList varchar(max) = NULL, @acWorkersList varchar(max) = NULL, @anWorkHoursAvg float = NULL, @anWorkHours float = NULL,
  @anToolsCount int = NULL, @anWorkersCount int = NULL, @acFAInventNum varchar(30) = NULL, @acCostDrv varchar(16) = NULL,
  @anNo int = NULL, @acOperation_old varchar(16) = NULL, @acFAType varchar(1) = NULL, @adDateEnd datetime = NULL,
  @acKEy varchar(13) = NULL, @anKeyNo int = NULL, @IsInsert varchar(1) = NULL,
  @acStatus varchar(1) = NULL OUTPUT, @acError varchar(1024) = NULL OUTPUT
AS
BEGIN
  IF @IsInsert = 'T'
  BEGIN
    insert into tFA_GmidActivityWork (anNo, acGmid, adDateStart, adDateEnd, acOperation, acNote, acWorkersList, acWorkersHrsList,
      anWorkHoursAvg, anWorkHours, anToolsCount, anWorkersCount, acFAInventNum, acFAType, acCostDrv, acKey, anKeyNo)
    values (@anNo, @acGmid, @adDateStart, @adDateEnd, @acOperation, @acNote, @acWorkersList, @acWorkersHrsList,
      @anWorkHoursAvg, @anWorkHours, @anToolsCount, @anWorkersCount, @acFAInventNum, @acFAType, @acCostDrv, @acKEy, @anKeyNo)
  END
  ELSE
  BEGIN
    update tFA_GmidActivityWork set adDateStart = @adDateStart, adDateEnd = @adDateEnd, acOperation = @acOperation, acNote = @acNote,
      acWorkersList = @acWorkersList, acWorkersHrsList = @acWorkersHrsList, anWorkHoursAvg = @anWorkHoursAvg, anWorkHours = @anWorkHours,
      anToolsCount = @anToolsCount, anWorkersCount = @anWorkersCount, acFAInventNum = @acFAInventNum, acFAType = @acFAType, acCostDrv = @acCostDrv
    where acGmid = @acGmid and anNo = @anNo
  END
  SELECT '' AS acError, 'T' AS acStatus
END
