-- Gives the animal recorded under acAnimal_old its identifier acAnimal_new (Model.Animals.AnimalID),
-- with the marking date and orientation.
CREATE PROCEDURE pFA_ActivateAnimalChart
  @acSetOfAnimalType varchar(3) = NULL, @acAnimal_old varchar(30) = NULL, @acAnimal_new varchar(30) = NULL, @adDateMarking datetime = NULL,
  @acOrientation varchar(3) = NULL, @acKey varchar(13) = NULL, @anNo int = NULL,
  @acStatus varchar(1) = NULL OUTPUT, @acError varchar(1024) = NULL OUTPUT
AS
BEGIN
  update tFA_LiveStock set acAnimal = @acAnimal_new, adDateMarking = @adDateMarking, acOrientation = ISNULL(@acOrientation, acOrientation), acIsAutoID = 'F'
  where acSetOfAnimalType = @acSetOfAnimalType and acAnimal = @acAnimal_old
  SELECT '' AS acError, 'T' AS acStatus
END
