-- Deletes the holding anQId of the holding list vFA_M_OurAnimalsGmidList, and its subject (acSubject = acGMID) from tHE_SetSubj.
CREATE PROCEDURE pFA_M_DoDeleteGmid
  @anQId int
AS
BEGIN
  delete s from tHE_SetSubj s join vFA_M_OurAnimalsGmidList g on g.acGMID = s.acSubject where g.anQId = @anQId
  delete from vFA_M_OurAnimalsGmidList where anQId = @anQId
END
