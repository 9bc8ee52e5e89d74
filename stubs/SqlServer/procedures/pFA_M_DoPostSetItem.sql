-- Posts an item (Model.Documents.Ident): updates the item anQId in tHE_SetItem, or adds it under the next anQId when
-- there is none. An item needs its code (acIdent).
CREATE PROCEDURE pFA_M_DoPostSetItem
  @acIdent varchar(30) = NULL, @acName varchar(255) = NULL, @acClassif varchar(30) = NULL, @acSetOfItem varchar(30) = NULL,
  @acUM varchar(3) = NULL, @anQId int = NULL
AS
BEGIN
  IF ISNULL(@acIdent, '') = ''
    RAISERROR('The item has no code (acIdent).', 16, 1)
  ELSE IF EXISTS (select anQId from tHE_SetItem where anQId = @anQId)
    update tHE_SetItem set acIdent = @acIdent, acName = @acName, acClassif = @acClassif, acSetOfItem = @acSetOfItem, acUM = @acUM
    where anQId = @anQId
  ELSE
    insert into tHE_SetItem (anQId, acIdent, acName, acClassif, acSetOfItem, acUM)
    select ISNULL(MAX(anQId), 0) + 1, @acIdent, @acName, @acClassif, @acSetOfItem, @acUM from tHE_SetItem
END
