-- Posts material line anNo of a stable task of holding acGmid (Model.StableTask.StableTaskMaterial_Temp):
-- IsInsert 'T' adds the line, otherwise line anNo is updated.
CREATE PROCEDURE pFA_DoPostGmidActivityMaterial
  @acGmid varchar(30) = NULL, @anMaterialDirection int = NULL, @acIdent varchar(16) = NULL, @adDate datetime = NULL,
  @acWarehouse varchar(30) = NULL, @acNote varchar(max) = NULL, @anQty float = NULL, @acUM varchar(3) = NULL, @anNo int = NULL,
  @acIdent_old varchar(16) = NULL, @acKEy varchar(13) = NULL, @IsInsert varchar(1) = NULL, @doUpdateStock varchar(1) = NULL,
  @acStatus varchar(1) = NULL OUTPUT, @acError varchar(1024) = NULL OUTPUT
AS
BEGIN
  IF @IsInsert = 'T'
  BEGIN
    insert into tFA_GmidActivityMaterial (anNo, acGmid, anMaterialDirection, acIdent, adDate, acWarehouse, acNote, anQty, acUM, acKey)
    values (@anNo, @acGmid, @anMaterialDirection, @acIdent, @adDate, @acWarehouse, @acNote, @anQty, @acUM, @acKEy)
  END
  ELSE
  BEGIN
    update tFA_GmidActivityMaterial set anMaterialDirection = @anMaterialDirection, acIdent = @acIdent, adDate = @adDate,
      acWarehouse = @acWarehouse, acNote = @acNote, anQty = @anQty, acUM = @acUM
    where acGmid = @acGmid and anNo = @anNo
  END
  SELECT '' AS acError, 'T' AS acStatus
END
