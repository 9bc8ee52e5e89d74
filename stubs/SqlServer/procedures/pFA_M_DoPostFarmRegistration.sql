-- Farm registration (Model.Documents.FarmRegistration): the subject's address data, and the
-- farm's head count and orientation for each species.
CREATE PROCEDURE pFA_M_DoPostFarmRegistration
  @acSubject varchar(30) = NULL, @acName3 varchar(255) = NULL, @acAddress varchar(255) = NULL, @acPost varchar(13) = NULL,
  @acCountry varchar(30) = NULL, @acOwner varchar(30) = NULL,
  @acAnimalsOnFarmCattle varchar(30) = NULL, @acOrientationCattle varchar(3) = NULL, @acAnimalsOnFarmSheep varchar(30) = NULL, @acOrientationSheep varchar(3) = NULL,
  @acAnimalsOnFarmGoat varchar(30) = NULL, @acOrientationGoat varchar(3) = NULL, @acAnimalsOnFarmPigs varchar(30) = NULL, @acOrientationPigs varchar(3) = NULL,
  @acAnimalsOnFarmEquine varchar(30) = NULL, @acOrientationEquine varchar(3) = NULL,
  @acStatus varchar(1) = NULL OUTPUT, @acError varchar(1024) = NULL OUTPUT
AS
BEGIN
  IF EXISTS (select acSubject from tHE_SetSubj where acSubject = @acSubject)
    update tHE_SetSubj set acName3 = @acName3, acAddress = @acAddress, acPost = @acPost, acCountry = @acCountry where acSubject = @acSubject
  ELSE
    insert into tHE_SetSubj (acSubject, acName2, acName3, acAddress, acPost, acCountry) values (@acSubject, @acSubject, @acName3, @acAddress, @acPost, @acCountry)
  delete from tFA_FarmRegistration where acSubject = @acSubject
  insert into tFA_FarmRegistration (acSubject, acOwner, acAnimalsOnFarmCattle, acOrientationCattle, acAnimalsOnFarmSheep, acOrientationSheep,
    acAnimalsOnFarmGoat, acOrientationGoat, acAnimalsOnFarmPigs, acOrientationPigs, acAnimalsOnFarmEquine, acOrientationEquine)
  values (@acSubject, @acOwner, @acAnimalsOnFarmCattle, @acOrientationCattle, @acAnimalsOnFarmSheep, @acOrientationSheep,
    @acAnimalsOnFarmGoat, @acOrientationGoat, @acAnimalsOnFarmPigs, @acOrientationPigs, @acAnimalsOnFarmEquine, @acOrientationEquine)
  SELECT '' AS acError, 'T' AS acStatus
END
