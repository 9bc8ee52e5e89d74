-- Posts a poultry fattening group (Model.Animals.Fattening.FatteningGroup): IsInsert 'T' adds the group acGMID /
-- acHerdCode, otherwise the group found under them is updated. Adding a group that exists, or updating one that
-- does not, is refused.
CREATE PROCEDURE pFA_DoPostPoultryGroup
  @IsInsert varchar(1) = NULL, @acGMID varchar(30) = NULL, @acHerdCode varchar(30) = NULL, @acIdent varchar(16) = NULL,
  @acTypeArrival varchar(30) = NULL, @acMovedToGMID varchar(30) = NULL, @acGMIDArrival varchar(30) = NULL, @adDocumentDate datetime = NULL,
  @acDocumentNo varchar(13) = NULL, @acDocumentNo2 varchar(13) = NULL, @acSetOfAnimalType varchar(3) = NULL, @acWarehouse varchar(30) = NULL,
  @anWeightArrival decimal(19,6) = NULL, @anWeightCurrent decimal(19,6) = NULL, @anNoOfAnimalsArrival int = NULL, @anNoOfAnimalsCurrent int = NULL,
  @adDateOfArrival datetime = NULL, @adDateOfDeparture datetime = NULL, @acEventType varchar(30) = NULL, @acEventName varchar(80) = NULL,
  @acHerdCodeMoveFrom varchar(30) = NULL, @acBreed varchar(30) = NULL, @acContractNo varchar(30) = NULL, @acAccompanyingID varchar(30) = NULL,
  @anWeightArrivalAverage decimal(19,6) = NULL, @anWeightCurrentAverage decimal(19,6) = NULL, @anAgeInWeeks int = NULL,
  @acStatus varchar(1) = NULL OUTPUT, @acError varchar(1024) = NULL OUTPUT
AS
BEGIN
  DECLARE @acExists varchar(1)
  SET @acExists = CASE WHEN EXISTS (select anQId from tFA_PoultryGroups where acGMID = @acGMID and acHerdCode = @acHerdCode) THEN 'T' ELSE 'F' END
  IF @IsInsert = 'T' AND @acExists = 'T'
  BEGIN
    SELECT 'Poultry group ' + @acGMID + ' ' + @acHerdCode + ' already exists.' AS acError, 'F' AS acStatus
    RETURN
  END
  IF @IsInsert <> 'T' AND @acExists = 'F'
  BEGIN
    SELECT 'Poultry group ' + ISNULL(@acGMID, '') + ' ' + ISNULL(@acHerdCode, '') + ' does not exist.' AS acError, 'F' AS acStatus
    RETURN
  END
  IF @IsInsert = 'T'
  BEGIN
    insert into tFA_PoultryGroups (anQId, acGMID, acHerdCode, adTimeChg)
    select ISNULL(MAX(anQId), 0) + 1, @acGMID, @acHerdCode, GETDATE() from tFA_PoultryGroups
  END
  update tFA_PoultryGroups set acSetOfAnimalType = @acSetOfAnimalType, adDateOfArrival = @adDateOfArrival, acWarehouse = @acWarehouse,
    acHerdName = (select acName from tFA_Herd where acCode = @acHerdCode), acBreed = @acBreed, acIdent = @acIdent,
    acEventType = @acEventType, acEventName = @acEventName, acMovedToGMID = @acMovedToGMID, acGMIDArrival = @acGMIDArrival,
    anNoOfAnimalsArrival = @anNoOfAnimalsArrival, anNoOfanimalsCurrent = @anNoOfAnimalsCurrent, anWeightArrival = @anWeightArrival,
    anWeightCurrent = @anWeightCurrent, adTimeChg = GETDATE()
  where acGMID = @acGMID and acHerdCode = @acHerdCode
  SELECT '' AS acError, 'T' AS acStatus
END
