-- Posts a field (Model.Geometry.PostField): a null anQId adds field acField with the next anQId, its detail
-- (area, set of use) and, when missing, its subject; otherwise field anQId and its detail are updated.
CREATE PROCEDURE pFA_M_DoPostField
  @anQId int = NULL, @acField varchar(30) = NULL, @acName varchar(80) = NULL, @anArea float = NULL, @acActive varchar(1) = NULL,
  @acSetOfUse varchar(30) = NULL
AS
BEGIN
  IF @anQId IS NULL
  BEGIN
    select @anQId = ISNULL(MAX(anQId), 0) + 1 from tFA_Field
    insert into tFA_Field (anQId, acField, acName, acActive) values (@anQId, @acField, @acName, @acActive)
    insert into tFA_FieldDetail (anQId, anQIdField, acName, anArea, acSetOfUse)
    select ISNULL(MAX(anQId), 0) + 1, @anQId, @acName, @anArea, @acSetOfUse from tFA_FieldDetail
    insert into vFA_FieldDetail (anQId, acField, acName, anArea, acActive, acSetOfUse) values (@anQId, @acField, @acName, @anArea, @acActive, @acSetOfUse)
    IF NOT EXISTS (select acSubject from tHE_SetSubj where acSubject = @acField)
      insert into tHE_SetSubj (acSubject, acName2, acActive) values (@acField, @acName, @acActive)
  END
  ELSE
  BEGIN
    update tFA_Field set acField = @acField, acName = @acName, acActive = @acActive where anQId = @anQId
    update tFA_FieldDetail set acName = @acName, anArea = @anArea, acSetOfUse = @acSetOfUse where anQIdField = @anQId
    update vFA_FieldDetail set acField = @acField, acName = @acName, anArea = @anArea, acActive = @acActive, acSetOfUse = @acSetOfUse
    where anQId = @anQId
  END
END
