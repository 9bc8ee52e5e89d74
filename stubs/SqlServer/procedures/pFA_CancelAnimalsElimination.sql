-- Cancels the elimination with the key acKey for the animals of acAnimalList (one per line).
CREATE PROCEDURE pFA_CancelAnimalsElimination
  @acKey varchar(13) = NULL, @acSetOfAnimalType varchar(3) = NULL, @anAnimalCount varchar(30) = NULL, @acAnimalList varchar(max) = NULL,
  @acStatus varchar(1) = NULL OUTPUT, @acError varchar(1024) = NULL OUTPUT
AS
BEGIN
  update tFA_LiveStock set adDateOfElim = NULL, acTypeOfElim = NULL, acTypeOfElimOther = NULL, acMovedToGMID = NULL, acMoveKeyElim = NULL, anMoveNoElim = NULL
  where acSetOfAnimalType = @acSetOfAnimalType and acMoveKeyElim = @acKey and CHAR(13) + REPLACE(@acAnimalList, CHAR(10), CHAR(13)) + CHAR(13) LIKE '%' + CHAR(13) + acAnimal + CHAR(13) + '%'
  SELECT '' AS acError, 'T' AS acStatus
END
