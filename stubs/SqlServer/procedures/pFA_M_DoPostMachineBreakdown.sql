-- Posts a breakdown of a resource (Model.Manifacturing.MachineBreakdown): resource anQIdResource is in
-- state anQIdState from adPeriodFrom to adPeriodTo.
CREATE PROCEDURE pFA_M_DoPostMachineBreakdown
  @anQIdResource int = NULL, @anQIdState int = NULL, @adPeriodFrom datetime = NULL, @adPeriodTo datetime = NULL,
  @acStatus varchar(1) = NULL OUTPUT, @acError varchar(1024) = NULL OUTPUT
AS
BEGIN
  insert into tFA_MachineBreakdown (anQIdResource, anQIdState, adPeriodFrom, adPeriodTo, adTimeChg)
  values (@anQIdResource, @anQIdState, @adPeriodFrom, @adPeriodTo, GETDATE())
  SELECT '' AS acError, 'T' AS acStatus
END
