-- Cancels an elimination: the animals eliminated with the move key acMoveKeyElim are live again.
CREATE PROCEDURE pFA_StornoAnimalsElimination
  @acMoveKeyElim varchar(13) = NULL,
  @acStatus varchar(1) = NULL OUTPUT, @acError varchar(1024) = NULL OUTPUT
AS
BEGIN
  IF NOT EXISTS (select acAnimal from tFA_LiveStock where acMoveKeyElim = @acMoveKeyElim)
  BEGIN
    SELECT 'No elimination with the key ' + ISNULL(@acMoveKeyElim, '') AS acError, 'F' AS acStatus
    RETURN
  END
  update tFA_LiveStock set adDateOfElim = NULL, acTypeOfElim = NULL, acTypeOfElimOther = NULL, acMovedToGMID = NULL, acMoveKeyElim = NULL, anMoveNoElim = NULL
  where acMoveKeyElim = @acMoveKeyElim
  SELECT '' AS acError, 'T' AS acStatus
END
