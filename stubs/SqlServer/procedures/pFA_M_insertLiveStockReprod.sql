-- Reproduction event (Model.Animals.Reproduction): acIsUpdate 'T' updates the animal's event anNo,
-- otherwise the event is added under anNo (the animal's next number when anNo is 0).
CREATE PROCEDURE pFA_M_insertLiveStockReprod
  @acIsUpdate varchar(1) = NULL, @acSetOfAnimalType varchar(3) = NULL, @acAnimal varchar(30) = NULL, @anNo int = NULL,
  @adDateStartPlan datetime = NULL, @adDateStart datetime = NULL, @acInseminType varchar(30) = NULL, @acFatherID varchar(30) = NULL,
  @acFatherName varchar(80) = NULL, @acFatherSID varchar(30) = NULL, @adDatePregCheck datetime = NULL, @acIsPregnant varchar(1) = NULL,
  @adDateEnd datetime = NULL, @acResult varchar(30) = NULL, @anLiveCalfCount int = NULL, @anDeadCalfCount int = NULL,
  @adDateEndPlan datetime = NULL, @anCalvesRemoved varchar(30) = NULL, @adDateRemoval datetime = NULL, @acNote varchar(max) = NULL,
  @acDocNo varchar(30) = NULL, @anPriceNotice decimal(19,6) = NULL, @acVetService varchar(30) = NULL, @anVetNo int = NULL, @adDateDry datetime = NULL,
  @acStatus varchar(1) = NULL OUTPUT, @acError varchar(1000) = NULL OUTPUT
AS
BEGIN
  IF @acIsUpdate = 'T'
  BEGIN
    update tFA_LiveStockReprod set adDateStartPlan = @adDateStartPlan, adDateStart = @adDateStart, acInseminType = @acInseminType, acFatherID = @acFatherID,
      acFatherName = @acFatherName, acFatherSID = @acFatherSID, adDatePregCheck = @adDatePregCheck, acIsPregnant = @acIsPregnant, adDateEnd = @adDateEnd,
      acResult = @acResult, anLiveCalfCount = @anLiveCalfCount, anDeadCalfCount = @anDeadCalfCount, adDateEndPlan = @adDateEndPlan,
      anCalvesRemoved = @anCalvesRemoved, adDateRemoval = @adDateRemoval, acNote = @acNote, acDocNo = @acDocNo, anPriceNotice = @anPriceNotice,
      acVetService = @acVetService, anVetNo = @anVetNo, adDateDry = @adDateDry
    where acSetOfAnimalType = @acSetOfAnimalType and acAnimal = @acAnimal and anNo = @anNo
  END
  ELSE
  BEGIN
    insert into tFA_LiveStockReprod (acSetOfAnimalType, acAnimal, anNo, adDateStartPlan, adDateStart, acInseminType, acFatherID, acFatherName, acFatherSID,
      adDatePregCheck, acIsPregnant, adDateEnd, acResult, anLiveCalfCount, anDeadCalfCount, adDateEndPlan, anCalvesRemoved, adDateRemoval, acNote, acDocNo,
      anPriceNotice, acVetService, anVetNo, adDateDry)
    select @acSetOfAnimalType, @acAnimal, CASE WHEN @anNo > 0 THEN @anNo ELSE ISNULL(MAX(anNo), 0) + 1 END, @adDateStartPlan, @adDateStart, @acInseminType,
      @acFatherID, @acFatherName, @acFatherSID, @adDatePregCheck, @acIsPregnant, @adDateEnd, @acResult, @anLiveCalfCount, @anDeadCalfCount, @adDateEndPlan,
      @anCalvesRemoved, @adDateRemoval, @acNote, @acDocNo, @anPriceNotice, @acVetService, @anVetNo, @adDateDry
    from tFA_LiveStockReprod where acSetOfAnimalType = @acSetOfAnimalType and acAnimal = @acAnimal
  END
  SELECT '' AS acError, 'T' AS acStatus
END
