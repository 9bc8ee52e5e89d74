-- Posts an olive oil analysis (Model.Wine.OilAnalysis) as the 'Oil' row acAnalysis / anNo of tFA_WineAnalysis, replacing
-- the row posted before under that key. An oil quality not in tFA_SetOfOilQuality is refused.
CREATE PROCEDURE pFA_DoPostOilAnalysis
  @acAnalysis varchar(30) = NULL, @adDate datetime = NULL, @acAnalysisKind varchar(30) = NULL, @acAnalysisType varchar(30) = NULL,
  @anNo int = NULL, @acNote varchar(2000) = NULL, @anFreeMassAcids float = NULL, @anDeltaK float = NULL, @anWaxes float = NULL,
  @anStigmastediene float = NULL, @anK232 float = NULL, @anK270 float = NULL, @anPeroxide float = NULL, @anSensorAnalysisMm float = NULL,
  @anSensorAnalysisMv float = NULL, @anHPLCecn42Diff float = NULL, @an2GlicerilMonoPalmitat float = NULL, @anCholesterol float = NULL,
  @anBrassicasterol float = NULL, @anCampesterol float = NULL, @anStigmasterol float = NULL, @anBetaSitosterol float = NULL,
  @anDelta7Stigmasterol float = NULL, @anSterolTotal float = NULL, @anEritrodiolAndUvaol float = NULL, @anMystericAcid float = NULL,
  @anLinolenicAcid float = NULL, @anArachidonicAcid float = NULL, @anGadeolicAcid float = NULL, @anBehenicAcid float = NULL,
  @anLignocericAcid float = NULL, @anTransoleicIsomersSum float = NULL, @anTranslinoleicTranslinolenicSum float = NULL,
  @anAnalysisScore float = NULL, @acOilQuality varchar(30) = NULL, @acWorkersList varchar(max) = NULL, @anWorkersCount int = NULL,
  @acItemsList varchar(max) = NULL, @anItemsCount int = NULL,
  @acStatus varchar(1) = NULL OUTPUT, @acError varchar(1024) = NULL OUTPUT
AS
BEGIN
  IF ISNULL(@acOilQuality, '') <> '' AND NOT EXISTS (select acOilQuality from tFA_SetOfOilQuality where acOilQuality = @acOilQuality)
  BEGIN
    SELECT 'Oil quality ' + @acOilQuality + ' does not exist.' AS acError, 'F' AS acStatus
    RETURN
  END
  delete from tFA_WineAnalysis where acFilterType = 'Oil' and acAnalysis = @acAnalysis and anNo = @anNo
  insert into tFA_WineAnalysis (acFilterType, acAnalysis, adDate, acAnalysisKind, acAnalysisType, anNo, acNote, anFreeMassAcids, anDeltaK,
    anWaxes, anStigmastediene, anK232, anK270, anPeroxide, anSensorAnalysisMm, anSensorAnalysisMv, anHPLCecn42Diff, an2GlicerilMonoPalmitat,
    anCholesterol, anBrassicasterol, anCampesterol, anStigmasterol, anBetaSitosterol, anDelta7Stigmasterol, anSterolTotal, anEritrodiolAndUvaol,
    anMystericAcid, anLinolenicAcid, anArachidonicAcid, anGadeolicAcid, anBehenicAcid, anLignocericAcid, anTransoleicIsomersSum,
    anTranslinoleicTranslinolenicSum, anAnalysisScore, acOilQuality, acWorkersList, anWorkersCount, acItemsList, anItemsCount)
  values ('Oil', @acAnalysis, @adDate, @acAnalysisKind, @acAnalysisType, @anNo, @acNote, @anFreeMassAcids, @anDeltaK,
    @anWaxes, @anStigmastediene, @anK232, @anK270, @anPeroxide, @anSensorAnalysisMm, @anSensorAnalysisMv, @anHPLCecn42Diff, @an2GlicerilMonoPalmitat,
    @anCholesterol, @anBrassicasterol, @anCampesterol, @anStigmasterol, @anBetaSitosterol, @anDelta7Stigmasterol, @anSterolTotal, @anEritrodiolAndUvaol,
    @anMystericAcid, @anLinolenicAcid, @anArachidonicAcid, @anGadeolicAcid, @anBehenicAcid, @anLignocericAcid, @anTransoleicIsomersSum,
    @anTranslinoleicTranslinolenicSum, @anAnalysisScore, @acOilQuality, @acWorkersList, @anWorkersCount, @acItemsList, @anItemsCount)
  SELECT '' AS acError, 'T' AS acStatus
END
