-- The animals that animal group filter @anQId (tFA_AnimalGroupsFilter) selects: those of its animal type,
-- herd and sex, where the filter sets them.
CREATE FUNCTION fFA_AnimalGroupsFilterAnimals(@anQId int) RETURNS TABLE AS
RETURN (
  select L.anQId as anQIdAnimal, L.acAnimal
  from tFA_AnimalGroupsFilter F
  join tFA_LiveStock L on ISNULL(F.acSetOfAnimalType, '') in ('', L.acSetOfAnimalType) and ISNULL(F.acHerdCode, '') in ('', L.acHerdCode)
    and ISNULL(F.acSex, '') in ('', L.acSex)
  where F.anQId = @anQId
)
