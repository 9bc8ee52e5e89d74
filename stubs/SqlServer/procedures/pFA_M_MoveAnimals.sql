-- Moves the animals of acAnimalsList (one per line) from acMovedFromSubject to acMovedToSubject:
-- one movement row per animal, and the animal's holding becomes acMovedToSubject.
CREATE PROCEDURE pFA_M_MoveAnimals
  @acSetOfAnimalType varchar(3) = NULL, @acAnimalsList varchar(max) = NULL, @anMoveDate datetime = NULL, @acMovedFromSubject varchar(30) = NULL,
  @acMovedToSubject varchar(30) = NULL, @acMovedToSubjectName varchar(80) = NULL, @acBreed varchar(30) = NULL, @acMoveCode varchar(30) = NULL,
  @acStatus varchar(1) = NULL OUTPUT, @acError varchar(1024) = NULL OUTPUT
AS
BEGIN
  insert into tFA_LiveStockMovement (acSetOfAnimalType, acAnimal, anMoveDate, acMoveType, acFromLocation, acToLocation, acToLocationName, acMovedAnimalsList)
  select acSetOfAnimalType, acAnimal, @anMoveDate, @acMoveCode, @acMovedFromSubject, @acMovedToSubject, @acMovedToSubjectName, @acAnimalsList
  from tFA_LiveStock
  where acSetOfAnimalType = @acSetOfAnimalType and CHAR(13) + REPLACE(@acAnimalsList, CHAR(10), CHAR(13)) + CHAR(13) LIKE '%' + CHAR(13) + acAnimal + CHAR(13) + '%'
  update tFA_LiveStock set acGmid = @acMovedToSubject
  where acSetOfAnimalType = @acSetOfAnimalType and CHAR(13) + REPLACE(@acAnimalsList, CHAR(10), CHAR(13)) + CHAR(13) LIKE '%' + CHAR(13) + acAnimal + CHAR(13) + '%'
  SELECT '' AS acError, 'T' AS acStatus
END
