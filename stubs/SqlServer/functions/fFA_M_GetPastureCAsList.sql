-- The crop areas (fields) of pasture @anNo, as pFA_DoPostPasture stored them.
CREATE FUNCTION fFA_M_GetPastureCAsList(@anNo int) RETURNS varchar(max) AS
BEGIN
  RETURN (select acCA from tFA_Pasture where anNo = @anNo)
END
