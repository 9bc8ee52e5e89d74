-- Posts a subject (Model.People.Owner): updates the subject anQId in tHE_SetSubj, or adds it under the next anQId
-- when there is none. A subject needs its code (acSubject).
CREATE PROCEDURE pFA_M_DoPostSetSubj
  @anQId int = NULL, @acSubject varchar(30) = NULL, @acName2 varchar(255) = NULL, @acName3 varchar(255) = NULL,
  @acAddress varchar(255) = NULL, @acPost varchar(13) = NULL, @acCountry varchar(30) = NULL, @acSupplier varchar(1) = NULL,
  @acVeterinarian varchar(1) = NULL, @acBuyer varchar(1) = NULL, @acWarehouse varchar(1) = NULL, @acStockManage varchar(1) = NULL,
  @acStockInMinus varchar(1) = NULL
AS
BEGIN
  IF ISNULL(@acSubject, '') = ''
    RAISERROR('The subject has no code (acSubject).', 16, 1)
  ELSE IF EXISTS (select anQId from tHE_SetSubj where anQId = @anQId)
    update tHE_SetSubj set acSubject = @acSubject, acName2 = @acName2, acName3 = @acName3, acAddress = @acAddress, acPost = @acPost,
      acCountry = @acCountry, acSupplier = @acSupplier, acVeterinarian = @acVeterinarian, acBuyer = @acBuyer, acWarehouse = @acWarehouse,
      acStockManage = @acStockManage, acStockInMinus = @acStockInMinus
    where anQId = @anQId
  ELSE
    insert into tHE_SetSubj (anQId, acSubject, acName2, acName3, acAddress, acPost, acCountry, acSupplier, acVeterinarian, acBuyer,
      acWarehouse, acStockManage, acStockInMinus)
    select ISNULL(MAX(anQId), 0) + 1, @acSubject, @acName2, @acName3, @acAddress, @acPost, @acCountry, @acSupplier, @acVeterinarian, @acBuyer,
      @acWarehouse, @acStockManage, @acStockInMinus from tHE_SetSubj
END
