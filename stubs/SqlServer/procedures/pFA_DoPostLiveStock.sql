-- Animal card (Model.Animals.LivestockCard): acIsInsert 'T' adds the animal, otherwise the card
-- updates the animal found under acAnimal_old (or acAnimal).
CREATE PROCEDURE pFA_DoPostLiveStock
  @acIsInsert varchar(1) = NULL, @acSetOfAnimalType varchar(3) = NULL, @acAnimal varchar(30) = NULL, @acAnimal_old varchar(30) = NULL,
  @acIsAutoID varchar(1) = NULL, @acAnimalClassif varchar(16) = NULL, @acName varchar(80) = NULL, @acSex varchar(1) = NULL,
  @acBreed varchar(30) = NULL, @acGMID varchar(30) = NULL, @adDateBirth datetime = NULL, @acOrientation varchar(3) = NULL,
  @adRegDateCRG datetime = NULL, @adDateFlag datetime = NULL, @acHerdCode varchar(30) = NULL, @acGenotype varchar(30) = NULL,
  @anNSP varchar(30) = NULL, @adDateMarking datetime = NULL, @acBirthID varchar(30) = NULL, @acHornsAtBirth varchar(30) = NULL,
  @acColorAtBirth varchar(30) = NULL, @acTransponderCode varchar(30) = NULL, @acMotherID varchar(30) = NULL, @acMotherName varchar(80) = NULL,
  @acBreedMother varchar(30) = NULL, @adDateBirthMother datetime = NULL, @acFatherID varchar(30) = NULL, @acFatherName varchar(80) = NULL,
  @acFatherSID varchar(30) = NULL, @acBreedFather varchar(30) = NULL, @adDateBirthFather datetime = NULL, @acMothersFatherSID varchar(30) = NULL,
  @acMothersFatherName varchar(80) = NULL, @adDateArrival datetime = NULL, @acTypeArrival varchar(30) = NULL, @acGMIDArrival varchar(30) = NULL,
  @acMoveKeyArrival varchar(13) = NULL, @anMoveNoArrival varchar(30) = NULL, @acHasCalvesAtArrival varchar(1) = NULL, @anWeightArrival varchar(30) = NULL,
  @adDateOfElim datetime = NULL, @acTypeOfElim varchar(30) = NULL, @acTypeOfElimOther varchar(80) = NULL, @acMovedToGMID varchar(30) = NULL,
  @acMoveKeyElim varchar(13) = NULL, @anMoveNoElim varchar(30) = NULL, @adMoveDateArrival datetime = NULL, @anMovePriceArrival varchar(30) = NULL,
  @acStatus varchar(1) = NULL OUTPUT, @acError varchar(1024) = NULL OUTPUT
AS
BEGIN
  IF @acIsInsert = 'T'
  BEGIN
    insert into tFA_LiveStock (acSetOfAnimalType, acAnimal, acIsAutoID, acAnimalClassif, acName, acSex, acBreed, acGmid, adDateBirth, acOrientation,
      adRegDateCRG, adDateFlag, acHerdCode, acGenotype, anNSP, adDateMarking, acBirthID, acHornsAtBirth, acColorAtBirth, acTransponderCode,
      acMotherID, acMotherName, acBreedMother, adDateBirthMother, acFatherID, acFatherName, acFatherSID, acBreedFather, adDateBirthFather,
      acMothersFatherSID, acMothersFatherName, adDateArrival, acTypeArrival, acGMIDArrival, acMoveKeyArrival, anMoveNoArrival, acHasCalvesAtArrival,
      anWeightArrival, adDateOfElim, acTypeOfElim, acTypeOfElimOther, acMovedToGMID, acMoveKeyElim, anMoveNoElim, adMoveDateArrival, anMovePriceArrival)
    values (@acSetOfAnimalType, @acAnimal, @acIsAutoID, @acAnimalClassif, @acName, @acSex, @acBreed, @acGMID, @adDateBirth, @acOrientation,
      @adRegDateCRG, @adDateFlag, @acHerdCode, @acGenotype, @anNSP, @adDateMarking, @acBirthID, @acHornsAtBirth, @acColorAtBirth, @acTransponderCode,
      @acMotherID, @acMotherName, @acBreedMother, @adDateBirthMother, @acFatherID, @acFatherName, @acFatherSID, @acBreedFather, @adDateBirthFather,
      @acMothersFatherSID, @acMothersFatherName, @adDateArrival, @acTypeArrival, @acGMIDArrival, @acMoveKeyArrival, @anMoveNoArrival, @acHasCalvesAtArrival,
      @anWeightArrival, @adDateOfElim, @acTypeOfElim, @acTypeOfElimOther, @acMovedToGMID, @acMoveKeyElim, @anMoveNoElim, @adMoveDateArrival, @anMovePriceArrival)
  END
  ELSE
  BEGIN
    update tFA_LiveStock set acAnimal = @acAnimal, acIsAutoID = @acIsAutoID, acAnimalClassif = @acAnimalClassif, acName = @acName, acSex = @acSex,
      acBreed = @acBreed, acGmid = @acGMID, adDateBirth = @adDateBirth, acOrientation = @acOrientation, adRegDateCRG = @adRegDateCRG, adDateFlag = @adDateFlag,
      acHerdCode = @acHerdCode, acGenotype = @acGenotype, anNSP = @anNSP, adDateMarking = @adDateMarking, acBirthID = @acBirthID, acHornsAtBirth = @acHornsAtBirth,
      acColorAtBirth = @acColorAtBirth, acTransponderCode = @acTransponderCode, acMotherID = @acMotherID, acMotherName = @acMotherName,
      acBreedMother = @acBreedMother, adDateBirthMother = @adDateBirthMother, acFatherID = @acFatherID, acFatherName = @acFatherName,
      acFatherSID = @acFatherSID, acBreedFather = @acBreedFather, adDateBirthFather = @adDateBirthFather, acMothersFatherSID = @acMothersFatherSID,
      acMothersFatherName = @acMothersFatherName, adDateArrival = @adDateArrival, acTypeArrival = @acTypeArrival, acGMIDArrival = @acGMIDArrival,
      acMoveKeyArrival = @acMoveKeyArrival, anMoveNoArrival = @anMoveNoArrival, acHasCalvesAtArrival = @acHasCalvesAtArrival, anWeightArrival = @anWeightArrival,
      adDateOfElim = @adDateOfElim, acTypeOfElim = @acTypeOfElim, acTypeOfElimOther = @acTypeOfElimOther, acMovedToGMID = @acMovedToGMID,
      acMoveKeyElim = @acMoveKeyElim, anMoveNoElim = @anMoveNoElim, adMoveDateArrival = @adMoveDateArrival, anMovePriceArrival = @anMovePriceArrival
    where acSetOfAnimalType = @acSetOfAnimalType and acAnimal = ISNULL(@acAnimal_old, @acAnimal)
  END
  SELECT '' AS acError, 'T' AS acStatus
END
