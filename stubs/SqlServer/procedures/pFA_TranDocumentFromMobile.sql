-- Posts the document a mobile client sent (DocumentRepository.Insert): the caller's temp rows #tHE_Move
-- and #tHE_MoveItem become the document and its items, changed now. A key already posted is refused.
CREATE PROCEDURE pFA_TranDocumentFromMobile
  @cError varchar(4000) = NULL OUTPUT
AS
BEGIN
  IF EXISTS (select M.acKey from tHE_Move M join #tHE_Move T on T.acKey = M.acKey)
  BEGIN
    SELECT 'Document ' + (select TOP 1 acKey from #tHE_Move) + ' already exists.' AS cError
    RETURN
  END
  insert into tHE_Move (anQId, acKey, acDocType, adDate, acReceiver, acPrsn3, acPayMethod, acDept, adDateVAT, anForPay, anVAT, anValue,
    anClerk, acIssuer, acZIK, acJIR, anFiscalNumber, acWorkPlace, acFiscalDevice, adTimePrint)
  select (select ISNULL(MAX(anQId), 0) + 1 from tHE_Move), acKey, acDocType, adDate, acReceiver, acPrsn3, acPayMethod, acDept, adDateVAT, anForPay, anVAT, anValue,
    anClerk, acIssuer, acZIK, acJIR, anFiscalNumber, acWorkPlace, acFiscalDevice, adTimePrint
  from #tHE_Move
  insert into tHE_MoveItem (anQId, acKey, anNo, acLnkKey, anLnkNo, acIdent, acName, anQty, acUM, anPrice, anRebate, acVATCode)
  select (select ISNULL(MAX(anQId), 0) from tHE_MoveItem) + anNo, acKey, anNo, acLnkKey, anLnkNo, acIdent, acName, anQty, acUM, anPrice, anRebate, acVATCode
  from #tHE_MoveItem
  SELECT '' AS cError
END
