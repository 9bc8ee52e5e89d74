-- Recalculates the health status of the animals of acAnimalsList (one per line): the code of the
-- latest treatment that has not ended, or none.
CREATE PROCEDURE pFA_RecalcStatusForAnimalsList
  @acSetOfAnimalType varchar(3), @acAnimalsList varchar(max)
AS
BEGIN
  update tFA_LiveStock set acStatusHealth = (select TOP 1 H.acCode from tFA_LiveStockHealth H
                                             where H.acSetOfAnimalType = tFA_LiveStock.acSetOfAnimalType and H.acAnimal = tFA_LiveStock.acAnimal
                                               and (H.adDateEnd is null or H.adDateEnd >= GETDATE())
                                             order by H.anNo desc)
  where acSetOfAnimalType = @acSetOfAnimalType and CHAR(13) + REPLACE(@acAnimalsList, CHAR(10), CHAR(13)) + CHAR(13) LIKE '%' + CHAR(13) + acAnimal + CHAR(13) + '%'
END
