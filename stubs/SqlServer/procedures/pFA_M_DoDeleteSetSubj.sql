-- Deletes the subject anQId from tHE_SetSubj.
CREATE PROCEDURE pFA_M_DoDeleteSetSubj
  @anQId int
AS
BEGIN
  delete from tHE_SetSubj where anQId = @anQId
END
