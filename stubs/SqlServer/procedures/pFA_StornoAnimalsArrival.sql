-- Cancels an arrival: removes the animals that arrived with the move key acMoveKeyArrival.
CREATE PROCEDURE pFA_StornoAnimalsArrival
  @acMoveKeyArrival varchar(13) = NULL,
  @acStatus varchar(1) = NULL OUTPUT, @acError varchar(1024) = NULL OUTPUT
AS
BEGIN
  IF NOT EXISTS (select acAnimal from tFA_LiveStock where acMoveKeyArrival = @acMoveKeyArrival)
  BEGIN
    SELECT 'No arrival with the key ' + ISNULL(@acMoveKeyArrival, '') AS acError, 'F' AS acStatus
    RETURN
  END
  delete from tFA_LiveStock where acMoveKeyArrival = @acMoveKeyArrival
  SELECT '' AS acError, 'T' AS acStatus
END
