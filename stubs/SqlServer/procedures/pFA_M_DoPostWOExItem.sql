-- Posts one work order item row (Model.Manifacturing.InputWorkOrderItem): item anWoNo of work order acWOKey
-- is updated, or inserted with the next anQId, with the task acTask / acTaskName as its ident and description.
CREATE PROCEDURE pFA_M_DoPostWOExItem
  @acIsSelected bit = NULL, @acColorRow varchar(30) = NULL, @acLockedRow varchar(1) = NULL, @adDate datetime = NULL,
  @acWOKey varchar(13) = NULL, @acType varchar(30) = NULL, @acIdent varchar(16) = NULL, @acIdentName varchar(80) = NULL,
  @acKeyCA varchar(30) = NULL, @acNameCA varchar(80) = NULL, @anCASurfacePlan decimal(19,6) = NULL, @anCASurfaceBooked float = NULL,
  @acCAUM varchar(3) = NULL, @anQtyMaterialPlan float = NULL, @anQtyMaterialBooked float = NULL, @anQtyMaterial float = NULL,
  @acMaterialUM varchar(3) = NULL, @acMaterialWareHouse varchar(30) = NULL, @anTimePlan float = NULL, @anTimeBook float = NULL,
  @anParentQId int = NULL, @anWoNo int = NULL, @anTime float = NULL, @acMaterial varchar(16) = NULL,
  @acACT varchar(30) = NULL, @acATT varchar(30) = NULL, @acWRK varchar(30) = NULL, @acTask varchar(16) = NULL,
  @acTaskName varchar(80) = NULL, @adTimeStart datetime = NULL, @adTimeEnd datetime = NULL, @anCASurface decimal(19,6) = NULL,
  @acProductWarehouse varchar(30) = NULL, @acMaterialSerialNo varchar(30) = NULL, @acProduct varchar(16) = NULL,
  @anQtyProductPlan float = NULL, @anQtyProductBooked float = NULL, @anQtyProduct float = NULL, @acProductUM varchar(3) = NULL,
  @acTimeUM varchar(3) = NULL, @anQIdACT int = NULL, @anQIdATT int = NULL, @anQIdWRK int = NULL, @anNoMaterial int = NULL,
  @anQIdMaterialWH int = NULL, @anQIdProductWH int = NULL, @anQId int = NULL,
  @acStatus varchar(1) = NULL OUTPUT, @acError varchar(1024) = NULL OUTPUT
AS
BEGIN
  IF EXISTS (select anQId from tHF_WOExItem where acKey = @acWOKey and anNo = @anWoNo)
  BEGIN
    update tHF_WOExItem set acIdent = @acTask, acDescr = @acTaskName, adTimeChg = GETDATE()
    where acKey = @acWOKey and anNo = @anWoNo
  END
  ELSE
  BEGIN
    insert into tHF_WOExItem (anQId, acKey, anNo, acIdent, acDescr, adTimeChg)
    select ISNULL(MAX(anQId), 0) + 1, @acWOKey, @anWoNo, @acTask, @acTaskName, GETDATE() from tHF_WOExItem
  END
  SELECT '' AS acError, 'T' AS acStatus
END
