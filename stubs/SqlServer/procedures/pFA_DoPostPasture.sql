-- Posts a pasture (Model.Pasture.PastureModel): IsInsert 'T' adds it with the next anNo, otherwise pasture anNo
-- is updated. acCA is its list of fields, read back by fFA_M_GetPastureCAsList.
CREATE PROCEDURE pFA_DoPostPasture
  @anNo int = NULL, @IsInsert varchar(1) = NULL, @adDateEnd datetime = NULL, @adDate datetime = NULL, @acCA varchar(max) = NULL,
  @acSetOfAnimalType varchar(3) = NULL, @acAnimalClassif varchar(16) = NULL, @anLStockUnits float = NULL, @acNote varchar(max) = NULL,
  @acAnimalsList varchar(max) = NULL, @anAnimalsCount int = NULL, @anDryMatterIntake float = NULL,
  @acStatus varchar(1) = NULL OUTPUT, @acError varchar(1024) = NULL OUTPUT
AS
BEGIN
  IF @IsInsert = 'T'
  BEGIN
    insert into tFA_Pasture (anQId, anNo, adDate, adDateEnd, acCA, acSetOfAnimalType, acAnimalClassif, anLStockUnits, acNote,
      acAnimalsList, anAnimalsCount, anDryMatterIntake)
    select ISNULL(MAX(anQId), 0) + 1, ISNULL(MAX(anNo), 0) + 1, @adDate, @adDateEnd, @acCA, @acSetOfAnimalType, @acAnimalClassif,
      @anLStockUnits, @acNote, @acAnimalsList, @anAnimalsCount, @anDryMatterIntake
    from tFA_Pasture
  END
  ELSE
  BEGIN
    update tFA_Pasture set adDate = @adDate, adDateEnd = @adDateEnd, acCA = @acCA, acSetOfAnimalType = @acSetOfAnimalType,
      acAnimalClassif = @acAnimalClassif, anLStockUnits = @anLStockUnits, acNote = @acNote, acAnimalsList = @acAnimalsList,
      anAnimalsCount = @anAnimalsCount, anDryMatterIntake = @anDryMatterIntake
    where anNo = @anNo
  END
  SELECT '' AS acError, 'T' AS acStatus
END
