-- Posts a cellar container (Model.Wine.WineContainer): acIsInsert 'T' makes warehouse acWineContainerSubject container anNo
-- of cellar acWineCellarSubject with the next anQID; otherwise the container acWineContainerSubject_old of cellar
-- acWineCellarSubject_old is changed. Names, capacity and the active flag are kept on the subjects (tHE_SetSubj).
CREATE PROCEDURE pFA_DoPostWineContainer
  @acIsInsert varchar(1) = NULL, @acWineCellarSubject varchar(30) = NULL, @acWineCellarSubject_old varchar(30) = NULL,
  @acWineCellarSubjectName varchar(80) = NULL, @acWineContainerName varchar(80) = NULL, @acWineContainerSubject varchar(30) = NULL,
  @acWineContainerSubject_old varchar(30) = NULL, @acWineContainerType varchar(10) = NULL, @anCapacity float = NULL,
  @anCapacityUM varchar(3) = NULL, @acModule varchar(1) = NULL, @anNo int = NULL, @anGroupId int = NULL, @acActive varchar(1) = NULL,
  @anWineColor int = NULL, @acWineType varchar(2) = NULL, @anPairId int = NULL, @anDispPosX int = NULL, @anDispPosY int = NULL,
  @anGroupCount int = NULL, @anVintage int = NULL, @acOriginCode varchar(10) = NULL,
  @anQID int = NULL OUTPUT, @acStatus varchar(1) = NULL OUTPUT, @acError varchar(1024) = NULL OUTPUT
AS
BEGIN
  IF NOT EXISTS (select acSubject from tHE_SetSubj where acSubject = @acWineContainerSubject and acWarehouse = 'T')
  BEGIN
    SELECT 'Warehouse ' + ISNULL(@acWineContainerSubject, '') + ' does not exist.' AS acError, 'F' AS acStatus, 0 AS anQID
    RETURN
  END
  IF @acIsInsert = 'T'
  BEGIN
    IF EXISTS (select anQID from tFA_WineCellar where acWineContainerSubject = @acWineContainerSubject)
    BEGIN
      SELECT 'Warehouse ' + @acWineContainerSubject + ' is already a container.' AS acError, 'F' AS acStatus, 0 AS anQID
      RETURN
    END
    SELECT @anQID = ISNULL(MAX(anQID), 0) + 1 FROM tFA_WineCellar
    insert into tFA_WineCellar (anQID, acWineCellarSubject, acWineContainerSubject, anNo, acWineContainerType, anVintage, acWineType,
      anDispPosX, anDispPosY, anWineColor, anGroupId, anPairId, anGroupCount, acModule, acOriginCode)
    values (@anQID, @acWineCellarSubject, @acWineContainerSubject, @anNo, @acWineContainerType, @anVintage, @acWineType,
      @anDispPosX, @anDispPosY, @anWineColor, @anGroupId, @anPairId, @anGroupCount, @acModule, @acOriginCode)
  END
  ELSE
  BEGIN
    SELECT @anQID = anQID FROM tFA_WineCellar where acWineCellarSubject = @acWineCellarSubject_old and acWineContainerSubject = @acWineContainerSubject_old
    update tFA_WineCellar set acWineCellarSubject = @acWineCellarSubject, acWineContainerSubject = @acWineContainerSubject, anNo = @anNo,
      acWineContainerType = @acWineContainerType, anVintage = @anVintage, acWineType = @acWineType, anDispPosX = @anDispPosX,
      anDispPosY = @anDispPosY, anWineColor = @anWineColor, anGroupId = @anGroupId, anPairId = @anPairId, anGroupCount = @anGroupCount,
      acModule = @acModule, acOriginCode = @acOriginCode
    where anQID = @anQID
  END
  update tHE_SetSubj set acName2 = ISNULL(@acWineContainerName, acName2), anWarehouseCapacity = ISNULL(@anCapacity, anWarehouseCapacity),
    acWarehouseCapacityUM = ISNULL(@anCapacityUM, acWarehouseCapacityUM), acActive = ISNULL(@acActive, acActive)
  where acSubject = @acWineContainerSubject
  update tHE_SetSubj set acName2 = ISNULL(@acWineCellarSubjectName, acName2) where acSubject = @acWineCellarSubject
  SELECT '' AS acError, 'T' AS acStatus, @anQID AS anQID
END
