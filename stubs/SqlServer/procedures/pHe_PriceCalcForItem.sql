-- Price of the item cIdent: its retail price anRTPrice (with VAT) as nVrniCenaMP, and that price without its VAT
-- (anVat %) as nVrniCena. The stand-in keeps no price lists or rebates, so the three rebates are 0.
CREATE PROCEDURE pHe_PriceCalcForItem
  @cSubject varchar(30) = NULL, @cPriceRate varchar(30) = NULL, @cWarehouse varchar(30) = NULL, @cIdent varchar(30) = NULL,
  @nQty decimal(19,6) = NULL, @cType varchar(1) = NULL, @dgDate datetime = NULL, @cgCurrency varchar(3) = NULL,
  @cQty varchar(1) = NULL, @cIsReport varchar(1) = NULL, @cVrniReport varchar(1) = NULL, @nRokPlacila smallint = NULL,
  @nVrniCena float = NULL OUTPUT, @nVrniRabat float = NULL OUTPUT, @nVrniRabat2 float = NULL OUTPUT,
  @nVrniRabat3 float = NULL OUTPUT, @nVrniCenaMP float = NULL OUTPUT
AS
BEGIN
  DECLARE @anRTPrice float = 0, @anVat float = 0
  select @anRTPrice = ISNULL(anRTPrice, 0), @anVat = ISNULL(anVat, 0) from tHE_SetItem where acIdent = @cIdent
  SELECT ROUND(@anRTPrice / (1 + @anVat / 100), 2) AS nVrniCena, 0.0 AS nVrniRabat, 0.0 AS nVrniRabat2, 0.0 AS nVrniRabat3,
    @anRTPrice AS nVrniCenaMP
END
