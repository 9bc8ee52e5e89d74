-- Posts a wine analysis (Model.Wine.WineAnalysis) as the 'Wine' row acAnalysis / anNo of tFA_WineAnalysis, replacing
-- the row posted before under that key. A wine quality not in tFA_SetOfWineQuality is refused.
CREATE PROCEDURE pFA_DoPostWineAnalysis
  @acAnalysis varchar(30) = NULL, @adDate datetime = NULL, @acAnalysisKind varchar(30) = NULL, @acAnalysisType varchar(30) = NULL,
  @anNo int = NULL, @acNote varchar(2000) = NULL, @anDensity float = NULL, @anActualAlcohol float = NULL, @anActualAlcoholPrc float = NULL,
  @anTotalAlcohol float = NULL, @anTotalAlcoholPrc float = NULL, @anTotalExtract float = NULL, @anReducSugar float = NULL,
  @anExtractWithoutSugar float = NULL, @anTotalAcidity float = NULL, @anVapourAcidity float = NULL, @anFixedAcidity float = NULL,
  @anPhLevel float = NULL, @anFreeSulphAcid float = NULL, @anTotalSulphAcid float = NULL, @anAsh float = NULL, @acMaldivin varchar(30) = NULL,
  @acForeignColor varchar(30) = NULL, @anAnalysisScore float = NULL, @acWineQuality varchar(30) = NULL, @acWorkersList varchar(max) = NULL,
  @anWorkersCount int = NULL, @acItemsList varchar(max) = NULL, @anItemsCount int = NULL,
  @acStatus varchar(1) = NULL OUTPUT, @acError varchar(1024) = NULL OUTPUT
AS
BEGIN
  IF ISNULL(@acWineQuality, '') <> '' AND NOT EXISTS (select acWineQuality from tFA_SetOfWineQuality where acWineQuality = @acWineQuality)
  BEGIN
    SELECT 'Wine quality ' + @acWineQuality + ' does not exist.' AS acError, 'F' AS acStatus
    RETURN
  END
  delete from tFA_WineAnalysis where acFilterType = 'Wine' and acAnalysis = @acAnalysis and anNo = @anNo
  insert into tFA_WineAnalysis (acFilterType, acAnalysis, adDate, acAnalysisKind, acAnalysisType, anNo, acNote, anDensity, anActualAlcohol,
    anActualAlcoholPrc, anTotalAlcohol, anTotalAlcoholPrc, anTotalExtract, anReducSugar, anExtractWithoutSugar, anTotalAcidity, anVapourAcidity,
    anFixedAcidity, anPhLevel, anFreeSulphAcid, anTotalSulphAcid, anAsh, acMaldivin, acForeignColor, anAnalysisScore, acWineQuality,
    acWorkersList, anWorkersCount, acItemsList, anItemsCount)
  values ('Wine', @acAnalysis, @adDate, @acAnalysisKind, @acAnalysisType, @anNo, @acNote, @anDensity, @anActualAlcohol,
    @anActualAlcoholPrc, @anTotalAlcohol, @anTotalAlcoholPrc, @anTotalExtract, @anReducSugar, @anExtractWithoutSugar, @anTotalAcidity, @anVapourAcidity,
    @anFixedAcidity, @anPhLevel, @anFreeSulphAcid, @anTotalSulphAcid, @anAsh, @acMaldivin, @acForeignColor, @anAnalysisScore, @acWineQuality,
    @acWorkersList, @anWorkersCount, @acItemsList, @anItemsCount)
  SELECT '' AS acError, 'T' AS acStatus
END
