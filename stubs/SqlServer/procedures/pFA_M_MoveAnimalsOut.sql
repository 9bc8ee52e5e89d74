-- Moves the animals of acAnimalsList (one per line) out of the farm (Model.Animals.MoveAnimalsOut):
-- one movement row per animal, and the animal is eliminated with the move type on adDateOfElim.
CREATE PROCEDURE pFA_M_MoveAnimalsOut
  @acMoveType varchar(30) = NULL, @acTypeOfElimOther varchar(80) = NULL, @acSetOfAnimalType varchar(3) = NULL, @adDateOfElim datetime = NULL,
  @acMovedFromSubject varchar(30) = NULL, @acMovedToSubject varchar(30) = NULL, @acMovedToSubjectName varchar(80) = NULL, @anAnimalCount int = NULL,
  @acAnimalsList varchar(max) = NULL, @adDateInvoice datetime = NULL, @acWeightInAnimalsList varchar(max) = NULL,
  @acStatus varchar(1) = NULL OUTPUT, @acError varchar(1024) = NULL OUTPUT
AS
BEGIN
  insert into tFA_LiveStockMovement (acSetOfAnimalType, acAnimal, anMoveDate, acMoveType, acFromLocation, acToLocation, acToLocationName, acMovedAnimalsList)
  select acSetOfAnimalType, acAnimal, @adDateOfElim, @acMoveType, @acMovedFromSubject, @acMovedToSubject, @acMovedToSubjectName, @acAnimalsList
  from tFA_LiveStock
  where acSetOfAnimalType = @acSetOfAnimalType and CHAR(13) + REPLACE(@acAnimalsList, CHAR(10), CHAR(13)) + CHAR(13) LIKE '%' + CHAR(13) + acAnimal + CHAR(13) + '%'
  update tFA_LiveStock set adDateOfElim = @adDateOfElim, acTypeOfElim = @acMoveType, acTypeOfElimOther = @acTypeOfElimOther, acMovedToGMID = @acMovedToSubject
  where acSetOfAnimalType = @acSetOfAnimalType and CHAR(13) + REPLACE(@acAnimalsList, CHAR(10), CHAR(13)) + CHAR(13) LIKE '%' + CHAR(13) + acAnimal + CHAR(13) + '%'
  SELECT '' AS acError, 'T' AS acStatus
END
