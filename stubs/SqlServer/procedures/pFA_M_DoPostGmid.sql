-- Posts a holding (GMID): the holding is the subject anQIdSubject in tHE_SetSubj (updated, or added under the next anQId
-- when there is none), and is on the holding list vFA_M_OurAnimalsGmidList under the same anQId with its code as acGMID.
CREATE PROCEDURE pFA_M_DoPostGmid
  @anQIdSubject int = NULL, @acSubject varchar(30) = NULL, @acName3 varchar(255) = NULL, @acAddress varchar(255) = NULL,
  @acPost varchar(13) = NULL, @acCountry varchar(30) = NULL, @acActive varchar(1) = NULL
AS
BEGIN
  IF ISNULL(@acSubject, '') = ''
    RAISERROR('The holding has no code (acSubject).', 16, 1)
  IF EXISTS (select anQId from tHE_SetSubj where anQId = @anQIdSubject)
    update tHE_SetSubj set acSubject = @acSubject, acName3 = @acName3, acAddress = @acAddress, acPost = @acPost, acCountry = @acCountry,
      acActive = @acActive
    where anQId = @anQIdSubject
  ELSE
  BEGIN
    select @anQIdSubject = ISNULL(MAX(anQId), 0) + 1 from tHE_SetSubj
    insert into tHE_SetSubj (anQId, acSubject, acName3, acAddress, acPost, acCountry, acActive)
    values (@anQIdSubject, @acSubject, @acName3, @acAddress, @acPost, @acCountry, @acActive)
  END
  IF EXISTS (select anQId from vFA_M_OurAnimalsGmidList where anQId = @anQIdSubject)
    update vFA_M_OurAnimalsGmidList set acGMID = @acSubject where anQId = @anQIdSubject
  ELSE
    insert into vFA_M_OurAnimalsGmidList (anQId, acGMID, acIsGMID) values (@anQIdSubject, @acSubject, 'T')
END
