-- Posts a pig fattening group (Model.Animals.Fattening.FatteningGroup): IsInsert 'T' adds the group acGMID /
-- acHerdCode / acSerialNo, otherwise the group found under them is updated. Adding a group that exists, or
-- updating one that does not, is refused.
CREATE PROCEDURE pFA_DoPostPigGroup
  @IsInsert varchar(1) = NULL, @acGMID varchar(30) = NULL, @acHerdCode varchar(30) = NULL, @acIdent varchar(16) = NULL,
  @acTypeArrival varchar(30) = NULL, @acMovedToGMID varchar(30) = NULL, @acGMIDArrival varchar(30) = NULL, @adDocumentDate datetime = NULL,
  @acDocumentNo varchar(13) = NULL, @acDocumentNo2 varchar(13) = NULL, @acSetOfAnimalType varchar(3) = NULL, @acWarehouse varchar(30) = NULL,
  @anWeightArrival decimal(19,6) = NULL, @anWeightCurrent decimal(19,6) = NULL, @anNoOfAnimalsArrival int = NULL, @anNoOfAnimalsCurrent int = NULL,
  @adDateOfArrival datetime = NULL, @adDateOfDeparture datetime = NULL, @acEventType varchar(30) = NULL, @acEventName varchar(80) = NULL,
  @acHerdCodeMoveFrom varchar(30) = NULL, @acBreed varchar(30) = NULL, @acContractNo varchar(30) = NULL, @acAccompanyingID varchar(30) = NULL,
  @acSerialNo varchar(30) = NULL,
  @acStatus varchar(1) = NULL OUTPUT, @acError varchar(1024) = NULL OUTPUT
AS
BEGIN
  DECLARE @acExists varchar(1)
  SET @acExists = CASE WHEN EXISTS (select anQId from tFA_PigGroups where acGMID = @acGMID and acHerdCode = @acHerdCode and acSerialNo = @acSerialNo) THEN 'T' ELSE 'F' END
  IF @IsInsert = 'T' AND @acExists = 'T'
  BEGIN
    SELECT 'Pig group ' + @acGMID + ' ' + @acHerdCode + ' ' + @acSerialNo + ' already exists.' AS acError, 'F' AS acStatus
    RETURN
  END
  IF @IsInsert <> 'T' AND @acExists = 'F'
  BEGIN
    SELECT 'Pig group ' + ISNULL(@acGMID, '') + ' ' + ISNULL(@acHerdCode, '') + ' ' + ISNULL(@acSerialNo, '') + ' does not exist.' AS acError, 'F' AS acStatus
    RETURN
  END
  IF @IsInsert = 'T'
  BEGIN
    insert into tFA_PigGroups (anQId, acGMID, acSerialNo, acHerdCode, adTimeChg)
    select ISNULL(MAX(anQId), 0) + 1, @acGMID, @acSerialNo, @acHerdCode, GETDATE() from tFA_PigGroups
  END
  update tFA_PigGroups set adDateOfArrival = @adDateOfArrival, acWarehouse = @acWarehouse,
    acHerdName = (select acName from tFA_Herd where acCode = @acHerdCode), acBreed = @acBreed, acIdent = @acIdent,
    acEventType = @acEventType, acEventName = @acEventName, acMovedToGMID = @acMovedToGMID, acGMIDArrival = @acGMIDArrival,
    anNoOfAnimalsArrival = @anNoOfAnimalsArrival, anNoOfanimalsCurrent = @anNoOfAnimalsCurrent, anWeightArrival = @anWeightArrival,
    anWeightCurrent = @anWeightCurrent, adTimeChg = GETDATE()
  where acGMID = @acGMID and acHerdCode = @acHerdCode and acSerialNo = @acSerialNo
  SELECT '' AS acError, 'T' AS acStatus
END
