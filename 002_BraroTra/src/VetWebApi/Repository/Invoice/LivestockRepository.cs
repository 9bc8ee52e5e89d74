/*
 * Reads and writes livestock records in the ERP database for the offline clients. The sync reads
 * filter each table by adTimeChg within the SyncTime window, and many of them join code tables so
 * that names travel with the codes. The writes follow three patterns. Stored procedures run
 * through GenericProceduredCall, which commits only when acError is empty. Multi-row saves run in
 * one transaction, where child rows take the header's SCOPE_IDENTITY anQId. Single-row saves run
 * through GenericExecute, where a null anQId means insert. Most written rows get adTimeChg =
 * GETDATE(), so a later sync window picks them up.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using BraroTra;
using BraroTra.Repository;
using Model.Animals;
using Model.Animals.Feeding;
using Model.Animals.Meal;
using Model.Animals.Milk;
using Model.Animals.tasks;
using Model.BookCodedModel;
using Model.Documents;
using Model.Geometry;
using VetWebApi.Models;

namespace VetWebApi.Repository.Invoice
{
    public class LivestockRepository : BaseRepository
    {
        public LivestockRepository(string sqlConnection)
            : base(sqlConnection)
        {
        }

        /// <summary>
        /// The sync reads below return the rows whose adTimeChg lies within syncTime's inclusive
        /// window; syncTime is the Dapper parameter object, so timeFromSync and timeToSync bind by
        /// name.
        /// </summary>
        public IEnumerable<Livestock> GetLivestockOffline(SyncTime syncTime)
        {
            // The selected column names must match Livestock's properties. Dapper maps by name and
            // leaves any unmatched property at its default.
            string sql = @"select anQId, acSetOfAnimalType, acAnimal, acName, acSex, acBreed, acOrientation, acStatus, acStatusHealth, acTransponderCode, acAnimalClassif,
                              adDateBirth, adDateOfElim, acGmid, acHerdCode, acGenotype, acBirthID, acColorAtBirth, acIsAutoID, adDateMarking, adRegDateCRG,
                              acMotherID, acMotherName, acBreedMother, adDateBirthMother, acFatherID, acFatherName, acFatherSID, acBreedFather, adDateBirthFather,
                              acMothersFatherSID, acMothersFatherName, adDateArrival, acTypeArrival, acGMIDArrival, acMoveKeyArrival, anMoveNoArrival,
                              adMoveDateArrival, anMovePriceArrival, acMoveKeyElim
                           from tFA_LiveStock
                           where adTimeChg BETWEEN @timeFromSync AND @timeToSync";
            // GenericSelect opens its own connection. Dapper's Query buffers by default, so all
            // rows are read before that connection is disposed and the returned sequence stays
            // usable.
            return GenericSelect<Livestock>(sql, syncTime);
        }

        /// <summary>
        /// The same animals as GetLivestockOffline, with the display names of their codes.
        /// </summary>
        public IEnumerable<Livestock> GetLivestockOfflineNew(SyncTime syncTime)
        {
            // Left outer joins keep animals whose codes have no match; their name columns then
            // come back null. If a code table holds two rows for one code, the animal is returned
            // once per row. The health-status join also requires acStatusType 'HS', so only health
            // statuses match acStatusHealth.
            string sql = @"select L.anQId, L.acSetOfAnimalType, L.acAnimal, L.acName, L.acSex, L.acBreed, L.acOrientation, L.acStatus, L.acStatusHealth, L.acTransponderCode, L.acAnimalClassif,
                              L.adDateBirth, L.adDateOfElim, L.acGmid, L.acHerdCode, L.acGenotype, L.acBirthID, L.acColorAtBirth, L.acIsAutoID, L.adDateMarking, L.adRegDateCRG,
                              L.acMotherID, L.acMotherName, L.acBreedMother, L.adDateBirthMother, L.acFatherID, L.acFatherName, L.acFatherSID, L.acBreedFather, L.adDateBirthFather,
                              L.acMothersFatherSID, L.acMothersFatherName, L.adDateArrival, L.acTypeArrival, L.acGMIDArrival, L.acMoveKeyArrival, L.anMoveNoArrival,
                              L.adMoveDateArrival, L.anMovePriceArrival, L.acMoveKeyElim,
                              G.acName2 as acGmidName, C.acName as acAnimalClassifName, MA.acName as acTypeArrivalName, ME.acName as acTypeOfElimName,
                              O.acName as orientationName, HS.acStatusName as healthStatusName
                           from tFA_LiveStock L
                           left outer join tHE_SetSubj G on G.acSubject = L.acGmid
                           left outer join tHE_SetItemCateg C on C.acClassif = L.acAnimalClassif
                           left outer join tFA_SetLiveStockMoveType MA on MA.acCode = L.acTypeArrival
                           left outer join tFA_SetLiveStockMoveType ME on ME.acCode = L.acTypeOfElim
                           left outer join tFA_SetLiveStockOrientation O on O.acType = L.acOrientation
                           left outer join tFA_SetOfAnimalStatus HS on HS.acStatusType = 'HS' and HS.acStatusCode = L.acStatusHealth
                           where L.adTimeChg BETWEEN @timeFromSync AND @timeToSync";
            return GenericSelect<Livestock>(sql, syncTime);
        }

        public async Task<IEnumerable<LivestockHealth>> GetLivestockHealthOffline(SyncTime syncTime)
        {
            // The vet is matched on both acVetService and anVetNo through vFA_M_Vets. A treatment
            // with no matching vet gets a null acVetNameAndService.
            string sql = @"select H.anQId, H.acSetOfAnimalType, H.acAnimal, H.anNo, H.anGroupInputID, H.adDate, H.adDateEnd, H.adEndWithdrawalMeat, H.adEndWithdrawalMilk,
                              H.acDiagnosis, H.acVetService, VT.acName as acTypeName, V.acVetNameAndService
                           from tFA_LiveStockHealth H
                           left outer join tFA_SetVetEventType VT on VT.acCode = H.acType
                           left outer join vFA_M_Vets V on V.acVetService = H.acVetService and V.anVetNo = H.anVetNo
                           where H.adTimeChg BETWEEN @timeFromSync AND @timeToSync";
            // QueryAsync is awaited inside GenericSelectAsync's using block, so the rows are read
            // before the connection closes.
            return await GenericSelectAsync<LivestockHealth>(sql, syncTime);
        }

        public async Task<IEnumerable<LivestockHealthMedical>> GetLivestockHealthMedicalOffline(SyncTime syncTime)
        {
            // No joins are made here; the client links medications to treatments through
            // acSetOfAnimalType, acAnimal and anNo.
            string sql = @"select anQId, acSetOfAnimalType, acAnimal, anNo, anSeqNo, acMedical, anQty, acUM, adDateEnd, anRepetitions
                           from tFA_LiveStockHealthMedical
                           where adTimeChg BETWEEN @timeFromSync AND @timeToSync";
            return await GenericSelectAsync<LivestockHealthMedical>(sql, syncTime);
        }

        public async Task<IEnumerable<LivestockMovement>> GetLivestockMovementOffline(SyncTime syncTime)
        {
            // acFromLocationName comes from the subject table's acName2, while acToLocationName is
            // read as stored on the movement row.
            string sql = @"select M.anQId, M.acSetOfAnimalType, M.acAnimal, M.anPrice, M.anMoveDate, MT.acName as acMoveTypeName, M.acToLocation, M.acToLocationName,
                              M.acFromLocation, F.acName2 as acFromLocationName, M.acMovedAnimalsList
                           from tFA_LiveStockMovement M
                           left outer join tFA_SetLiveStockMoveType MT on MT.acCode = M.acMoveType
                           left outer join tHE_SetSubj F on F.acSubject = M.acFromLocation
                           where M.adTimeChg BETWEEN @timeFromSync AND @timeToSync";
            return await GenericSelectAsync<LivestockMovement>(sql, syncTime);
        }

        public async Task<IEnumerable<LivestockWeighing>> GetLivestockWeighingOffline(SyncTime syncTime)
        {
            string sql = @"select anQId, acSetOfAnimalType, acAnimal, anNo, adDate, anWeight, acUM
                           from tFA_LiveStockWeight
                           where adTimeChg BETWEEN @timeFromSync AND @timeToSync";
            return await GenericSelectAsync<LivestockWeighing>(sql, syncTime);
        }

        public async Task<IEnumerable<LactationCycle>> GetLivestockLactation(SyncTime syncTime)
        {
            // Lactation rows are keyed by acAnimal and anNo only, without acSetOfAnimalType.
            string sql = @"select anQId, acAnimal, anNo, adDateCalving, anMilkDay, anNormativeMilkQty305, anMilkControls305D, anMilkControlsFull, anActualMilkingQty
                           from tFA_LiveStockLactation
                           where adTimeChg BETWEEN @timeFromSync AND @timeToSync";
            return await GenericSelectAsync<LactationCycle>(sql, syncTime);
        }

        public async Task<IEnumerable<LivestockReproduction>> GetLivestockReproductionOffline(SyncTime syncTime)
        {
            // anPriceNotice is returned under the name anPrice, so it fills
            // LivestockReproduction.anPrice. The insemination type and result are sent as names,
            // not codes.
            string sql = @"select R.anQId, R.anNo, R.acSetOfAnimalType, R.acAnimal, V.acVetNameAndService, R.anPriceNotice as anPrice, R.adDateStart, R.adDateStartPlan,
                              R.adDateEnd, R.adDateEndPlan, R.adDatePregCheck, R.adDateRemoval, IT.acName as acInseminTypeName, R.acFatherID, R.acFatherName, R.acFatherSID,
                              R.acIsPregnant, R.acResult, RT.acName as acResultName, R.anLiveCalfCount, R.anDeadCalfCount, R.anCalvesRemoved, R.acNote, R.acDocNo, R.adDateDry
                           from tFA_LiveStockReprod R
                           left outer join vFA_M_Vets V on V.acVetService = R.acVetService and V.anVetNo = R.anVetNo
                           left outer join tFA_SetLiveStockInseminType IT on IT.acType = R.acInseminType
                           left outer join tFA_SetLSReprodResultType RT on RT.acType = R.acResult
                           where R.adTimeChg BETWEEN @timeFromSync AND @timeToSync";
            return await GenericSelectAsync<LivestockReproduction>(sql, syncTime);
        }

        public async Task<IEnumerable<LivestockPasture>> GetLivestockPastureOffline(SyncTime syncTime)
        {
            // acName here is the name of the pasture's animal classification, taken from
            // tHE_SetItemCateg.
            string sql = @"select PA.anQId, PA.anNo, PA.adDate, PA.adDateEnd, PA.acSetOfAnimalType, PA.acAnimalClassif, PA.anLStockUnits, PA.acNote, SI.acName
                           from tFA_Pasture PA
                           left outer join tHE_SetItemCateg SI on SI.acClassif = PA.acAnimalClassif
                           where PA.adTimeChg BETWEEN @timeFromSync AND @timeToSync";
            return await GenericSelectAsync<LivestockPasture>(sql, syncTime);
        }

        public async Task<IEnumerable<EggProduction>> GetLivestockEggProductionOffline(SyncTime syncTime)
        {
            string sql = @"select anQId, acPackingItem, anQty, acPackedItem, anPackedEggsQty, anHatchedEggsQty, anEggsOnStock, anShrinkage, anEggsWeight, anNoOfItemsInPack,
                              acWarehouse, acAnimalGroup, adHatchingDate, adPackingDate, acHolding
                           from tFA_EggProduction
                           where adTimeChg BETWEEN @timeFromSync AND @timeToSync";
            return await GenericSelectAsync<EggProduction>(sql, syncTime);
        }

        public async Task<IEnumerable<BullRegister>> GetBullRegister(SyncTime syncTime)
        {
            string sql = @"select anQId, acSireSemenID, acAnimal, acName, acIsActive
                           from tFA_BullRegister
                           where adTimeChg BETWEEN @timeFromSync AND @timeToSync";
            return await GenericSelectAsync<BullRegister>(sql, syncTime);
        }

        /// <summary>
        /// The price of the first price-list row for the animal's type, sex and orientation whose
        /// age range (in days) holds the animal's age today; 0 when none does.
        /// </summary>
        public LivestockEstimatedPrice getEstimatedPrice(LivestockEstimatedPrice estimatedPrice)
        {
            using (var conn = GetOpenConnection())
            {
                // BETWEEN includes both ends of an age range. With ranges 0–180 and 181–365 days,
                // an animal exactly 180 days old gets the first range's price.
                string sql = @"select TOP 1 anPrice from tFA_SetLiveStockEstimatedPrice
                               where acAnimalType = @acAnimalType and acSex = @acSex and acOrientation = @acOrientation
                                 and @anAgeInDays BETWEEN anAgeInDaysFrom AND anAgeInDaysTo";
                // adDateOfBirth must have a value, because .Value on a null date throws
                // InvalidOperationException. The age is counted in whole days from the birth date
                // to today; an animal born ten days ago is 10.
                double price = conn.Query<double>(sql, new
                {
                    acAnimalType = estimatedPrice.acAnimalType,
                    acSex = estimatedPrice.acSex,
                    acOrientation = estimatedPrice.acOrientation,
                    anAgeInDays = (DateTime.Today - estimatedPrice.adDateOfBirth.Value.Date).Days
                }).FirstOrDefault();

                // A new object is returned that echoes the four inputs with the price filled in.
                // The object passed in is not changed.
                return new LivestockEstimatedPrice
                {
                    adDateOfBirth = estimatedPrice.adDateOfBirth,
                    acSex = estimatedPrice.acSex,
                    acOrientation = estimatedPrice.acOrientation,
                    acAnimalType = estimatedPrice.acAnimalType,
                    anEstimatedPrice = price
                };
            }
        }

        /// <summary>
        /// The items of the meal, each with the quantity the live animals of the holding need (the
        /// item quantity per animal times their number) and the stock of all warehouses.
        /// </summary>
        public async Task<IEnumerable<MealItem>> getFeedingItems(GetMealItem mealItem)
        {
            using (var conn = GetOpenConnection())
            {
                // anNeedQty is the item quantity per animal times the holding's animals with no
                // elimination date; 2.5 per animal for 40 animals gives 100. anAvailTotalWHQty
                // sums anStock over every warehouse row of the item and is null when the item has
                // no stock rows.
                string sql = @"select MI.acIdent, SI.acName, MI.acNutriType as acType,
                                  MI.anQty * (select count(*) from tFA_LiveStock L where L.acGmid = @acGmid and L.adDateOfElim is null) as anNeedQty,
                                  (select sum(ST.anStock) from tHE_Stock ST where ST.acIdent = MI.acIdent) as anAvailTotalWHQty
                               from tFA_MealItem MI
                               left outer join tHE_SetItem SI on SI.acIdent = MI.acIdent
                               where MI.acMeal = @acMeal
                               order by MI.anNo";
                // mealItem supplies @acGmid and @acMeal by its property names.
                var items = await conn.QueryAsync<MealItem>(sql, mealItem);
                // QueryAsync returns a buffered list, so values set on its items remain in the
                // sequence that is returned.
                foreach (MealItem item in items)
                {
                    // The difference is stock minus need. 80 in stock against a need of 100 gives
                    // -20, a shortfall.
                    item.anDiffQty = item.anAvailTotalWHQty - item.anNeedQty;
                }
                return items;
            }
        }

        public async Task<IEnumerable<SetItemNutriTypes>> GetNutriTypes(SyncTime syncTime)
        {
            string sql = @"select anQId, acCode, acName from tFA_SetItemNutriType
                           where adTimeChg BETWEEN @timeFromSync AND @timeToSync";
            return await GenericSelectAsync<SetItemNutriTypes>(sql, syncTime);
        }

        public async Task<IEnumerable<AnimalBreedType>> GetAnimalBreedType(SyncTime syncTime)
        {
            // Breeds carry acAnimalType, so the client can filter them by animal type.
            string sql = @"select anQId, acCode, acName, acAnimalType from tFA_SetLiveStockBreed
                           where adTimeChg BETWEEN @timeFromSync AND @timeToSync";
            return await GenericSelectAsync<AnimalBreedType>(sql, syncTime);
        }

        public async Task<IEnumerable<Gmid>> GetGMIDOffline(SyncTime syncTime)
        {
            // The window filter is appended to the helper's query, so that query must end where a
            // WHERE clause can follow.
            string sql = SQLCommandsHelper.getSqlCommandString(SQLCommandsHelper.EnumSQL.getOurAnimalsGmidList)
                         + " where adTimeChg BETWEEN @timeFromSync AND @timeToSync";
            return await GenericSelectAsync<Gmid>(sql, syncTime);
        }

        /// <summary>
        /// Meal headers and meal items changed inside the window, read in one batch.
        /// </summary>
        public async Task<MealWrapper> GetMealWrapper(SyncTime syncTime)
        {
            using (var conn = GetOpenConnection())
            {
                var mealWrapper = new MealWrapper();
                // Both selects run as one batch and return their result sets in this order. The
                // reads below must take them in the same order.
                string sql = @"select anQId, acMeal, acMealName, acAnimalType, acAbout, acAnimalBreed, acStatus, anAvarageAnimalMass
                               from tFA_Meal
                               where adTimeChg BETWEEN @timeFromSync AND @timeToSync

                               select MI.anQId, MI.acMeal, MI.anNo, MI.acIdent, SI.acName as acIdentName, MI.anQty, MI.acUm, MI.acNutriType
                               from tFA_MealItem MI
                               left outer join tHE_SetItem SI on SI.acIdent = MI.acIdent
                               where MI.adTimeChg BETWEEN @timeFromSync AND @timeToSync";
                // QueryMultipleAsync gives a reader over both result sets, and both must be read
                // before the reader and the connection are disposed.
                using (var mapper = await conn.QueryMultipleAsync(sql, syncTime))
                {
                    // Read buffers by default, so both lists stay usable after the reader closes.
                    mealWrapper.listMeal = mapper.Read<Meal>();
                    mealWrapper.listMealItem = mapper.Read<LvMealItem>();
                }
                return mealWrapper;
            }
        }

        public IEnumerable<LivestockTask> GetOfflineLivestockTask(SyncTime syncTime)
        {
            // Tasks are sent without their workers. The workers come separately from
            // GetOfflineLivestockTaskWorkers and link through anQIdTask.
            string sql = @"select anQId, acSetOfAnimalType, acAnimal, anNo, acEvent, adDateNextEvent, acNote, acWorkersList, anTotalHours, adDate
                           from tFA_LiveStockTask
                           where adTimeChg BETWEEN @timeFromSync AND @timeToSync";
            return GenericSelect<LivestockTask>(sql, syncTime);
        }

        public IEnumerable<LivestockTaskWorker> GetOfflineLivestockTaskWorkers(SyncTime syncTime)
        {
            string sql = @"select anQId, anQIdTask, acWorker, anTime
                           from tFA_LiveStockTaskWorker
                           where adTimeChg BETWEEN @timeFromSync AND @timeToSync";
            return GenericSelect<LivestockTaskWorker>(sql, syncTime);
        }

        /// <summary>
        /// Runs the stored procedure procName with the model's properties as its parameters (string
        /// dates and lists through DBHelper.setCmdParamsFromObject) and the acStatus and acError
        /// outputs. It commits and returns true only when acError comes back empty; error gets
        /// acError and message acStatus.
        /// </summary>
        public bool GenericProceduredCall(object model, string procName, out string error, out string message)
        {
            using (SqlConnection conn = GetOpenConnection())
            {
                // If the transaction is disposed without Commit, whatever the procedure wrote is
                // rolled back.
                using (SqlTransaction transaction = conn.BeginTransaction())
                {
                    using (SqlCommand cmd = new SqlCommand(procName, conn, transaction))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        // For a stored procedure the parameters bind by name, so the model's
                        // parameters can be added before the two outputs in any order.
                        setCmdParamsFromModel(cmd, model);
                        // Sizes 1 and 1024 bound the acStatus and acError texts read back after
                        // the call.
                        SqlParameter acStatus = cmd.Parameters.Add("@acStatus", SqlDbType.VarChar, 1);
                        acStatus.Direction = ParameterDirection.Output;
                        SqlParameter acError = cmd.Parameters.Add("@acError", SqlDbType.VarChar, 1024);
                        acError.Direction = ParameterDirection.Output;

                        cmd.ExecuteNonQuery();

                        // A DBNull output is not a string, so "as string" with ?? turns it into an
                        // empty string. Only a non-empty acError counts as a failure.
                        error = acError.Value as string ?? "";
                        message = acStatus.Value as string ?? "";
                    }
                    if (String.IsNullOrEmpty(error))
                    {
                        transaction.Commit();
                        return true;
                    }
                }
            }
            // This line is reached only on an error, after the using blocks have disposed the
            // uncommitted transaction.
            return false;
        }

        /// <summary>
        /// The model's scalar properties as command parameters: DateTime and bool values as they
        /// are, the others through DBHelper.setCmdParamsFromObject; lists and nested objects are
        /// left out.
        /// </summary>
        private static void setCmdParamsFromModel(SqlCommand cmd, object model)
        {
            IDictionary<string, object> values = new ExpandoObject();
            foreach (var property in model.GetType().GetProperties())
            {
                object value = property.GetValue(model);
                // A null DateTime? fails this test because null is not a DateTime. Its nullable
                // value type then sends it to DBHelper with the other values.
                if (value is DateTime || value is bool)
                {
                    // DateTime and bool values are added directly, so their types are inferred
                    // from the boxed values.
                    cmd.Parameters.AddWithValue("@" + property.Name, value);
                }
                else if (property.PropertyType == typeof(string) || property.PropertyType.IsValueType)
                {
                    // Strings and other value types such as int, decimal and nullable numbers are
                    // collected by name. List and class properties match neither branch and are
                    // skipped.
                    values[property.Name] = value;
                }
            }
            // DBHelper receives every collected value in one call, after the direct parameters are
            // already on the command.
            DBHelper.setCmdParamsFromObject(cmd, values);
        }

        public bool InsertMoveAnimalsOut(MoveAnimalsOut move, out string error)
        {
            string message;
            // The status message is discarded; only the success flag and acError reach the caller.
            return GenericProceduredCall(move, SQLCommandsHelper.getSqlCommandString(SQLCommandsHelper.EnumSQL.moveAnimalsOut), out error, out message);
        }

        public bool InsertAnimalMove(MoveAnimal move, out string error)
        {
            string message;
            // The procedure name comes from SQLCommandsHelper, so which procedure runs is decided
            // by that helper's addMoveAnimals entry.
            return GenericProceduredCall(move, SQLCommandsHelper.getSqlCommandString(SQLCommandsHelper.EnumSQL.addMoveAnimals), out error, out message);
        }

        public bool VeonFarmRegistration(FarmRegistration farmRegistration, out string error)
        {
            string message;
            // The procedure name is fixed here rather than looked up in SQLCommandsHelper.
            return GenericProceduredCall(farmRegistration, "pFA_M_DoPostFarmRegistration", out error, out message);
        }

        /// <summary>
        /// One row per packing item, with the wrapper's holding, subject, type and driver.
        /// </summary>
        public bool InsertEggPacking(EggProductionWrapper eggProduction, out string error, bool isUnicode)
        {
            // error stays empty and the method returns true; a failing insert throws instead.
            error = "";
            using (SqlConnection conn = GetOpenConnection())
            {
                using (SqlTransaction transaction = conn.BeginTransaction())
                {
                    // adTimeChg comes from the server clock, so the new rows fall into the next
                    // sync window that reaches the current time.
                    string sql = @"insert into tFA_EggProduction (acGmid, acSubject, acType, acIsEggCollecting, acDriver, acPackingItem, anQty, acPackedItem, anPackedEggsQty,
                                      anHatchedEggsQty, anEggsOnStock, anShrinkage, anEggsWeight, anNoOfItemsInPack, acWarehouse, acAnimalGroup, adHatchingDate, adPackingDate, acHolding, adTimeChg)
                                   values (@acGmid, @acSubject, @acType, @acIsEggCollecting, @acDriver, @acPackingItem, @anQty, @acPackedItem, @anPackedEggsQty,
                                      @anHatchedEggsQty, @anEggsOnStock, @anShrinkage, @anEggsWeight, @anNoOfItemsInPack, @acWarehouse, @acAnimalGroup, @adHatchingDate, @adPackingDate, @acHolding, GETDATE())";
                    foreach (EggProduction item in eggProduction.packingItemsList)
                    {
                        // Each packing item's properties form the parameters. The wrapper's
                        // holding, subject, type, driver and egg-collecting flag ("T" or "F") are
                        // added to every row.
                        var p = new DynamicParameters(item);
                        p.Add("acGmid", eggProduction.acGmid);
                        p.Add("acSubject", eggProduction.acSubject);
                        p.Add("acType", eggProduction.acType);
                        p.Add("acIsEggCollecting", eggProduction.isEggCollecting ? "T" : "F");
                        p.Add("acDriver", eggProduction.acDriver);
                        // A failing insert throws before Commit, so disposing the transaction
                        // rolls back every row inserted before it.
                        conn.Execute(sql, p, transaction);
                    }
                    transaction.Commit();
                }
            }
            return true;
        }

        /// <summary>
        /// Each control becomes a row; its text dates are turned into dates by
        /// DBHelper.setCmdParamsFromObject.
        /// </summary>
        public bool InsertMilkControls(IEnumerable<MilkControl> milkControls, out string error)
        {
            error = "";
            using (SqlConnection conn = GetOpenConnection())
            {
                using (SqlTransaction transaction = conn.BeginTransaction())
                {
                    // An empty sequence inserts nothing, commits an empty transaction and still
                    // returns true.
                    foreach (MilkControl milkControl in milkControls)
                    {
                        // A new command is made for each control, so each row gets its own
                        // parameter set on a command that is enlisted in the transaction.
                        using (SqlCommand cmd = new SqlCommand(@"insert into tFA_LiveStockMilkControl (acSetOfAnimalType, acAnimal, adDate, adDateDry, anMilkKG, adTimeChg)
                                                                 values (@acSetOfAnimalType, @acAnimal, @adDate, @adDateDry, @anMilkKG, GETDATE())", conn, transaction))
                        {
                            setCmdParamsFromModel(cmd, milkControl);
                            cmd.ExecuteNonQuery();
                        }
                    }
                    transaction.Commit();
                }
            }
            return true;
        }

        /// <summary>
        /// The diary row, then one row per worker with the diary's anQId.
        /// </summary>
        public bool InsertMilkDiary(MilkDiary milkDiary, out string error)
        {
            error = "";
            using (SqlConnection conn = GetOpenConnection())
            {
                using (SqlTransaction transaction = conn.BeginTransaction())
                {
                    int anQIdDiary;
                    // ExecuteScalar returns the first value of the first result set, which is the
                    // select after the insert. SCOPE_IDENTITY gives this insert's identity and not
                    // one raised by a trigger.
                    using (SqlCommand cmd = new SqlCommand(@"insert into tFA_LiveStockMilkDiary (acAnimalsList, acGmid, adDate, acNote, acWarehouse, acSetOfAnimalType, anQtyTotal, acAnimalClassif, adTimeChg)
                                                             values (@acAnimalsList, @acGmid, @adDate, @acNote, @acWarehouse, @acSetOfAnimalType, @anQtyTotal, @acAnimalClassif, GETDATE());
                                                             select CAST(SCOPE_IDENTITY() AS int)", conn, transaction))
                    {
                        setCmdParamsFromModel(cmd, milkDiary);
                        anQIdDiary = Convert.ToInt32(cmd.ExecuteScalar());
                    }
                    // Each worker row is linked to the diary through the anQIdDiary just read. No
                    // workers means the diary alone is saved.
                    foreach (var worker in milkDiary.workerArrayList)
                    {
                        conn.Execute(@"insert into tFA_LiveStockMilkDiaryWorker (anQIdDiary, acWorker, anTime, adTimeChg) values (@anQIdDiary, @acWorker, @anTime, GETDATE())",
                            new { anQIdDiary = anQIdDiary, acWorker = worker.acWorker, anTime = worker.anTime }, transaction);
                    }
                    transaction.Commit();
                }
            }
            return true;
        }

        /// <summary>
        /// The feeding row (date, holding, meal, operation), then its food items, animals, workers
        /// and tools with the feeding's anQId.
        /// </summary>
        public bool InsertFeedingMeal(FeedingModel feedingModel, out string error)
        {
            error = "";
            using (SqlConnection conn = GetOpenConnection())
            {
                using (SqlTransaction transaction = conn.BeginTransaction())
                {
                    // The header's new anQId, read by Query<int>().First(), links the four kinds
                    // of child rows below.
                    int anQIdFeeding = conn.Query<int>(@"insert into tFA_LiveStockFeeding (adDate, acGmid, acMeal, acOperation, anNoOfMealsPerDay, adTimeChg)
                                                         values (@adDate, @acGmid, @acMeal, @acOperation, @anNoOfMealsPerDay, GETDATE());
                                                         select CAST(SCOPE_IDENTITY() AS int)", new
                    {
                        adDate = DateTimeHelper.setDateTimeValue(feedingModel.feedingResources.adDate, null),
                        acGmid = feedingModel.acGmid,
                        acMeal = feedingModel.tempSelectedDiet.acMeal,
                        acOperation = feedingModel.feedingResources.acOperation,
                        anNoOfMealsPerDay = feedingModel.anNoOfMealsPerDay
                    }, transaction).First();

                    foreach (MealFood food in feedingModel.tempSelectedDiet.foodList)
                    {
                        // The stored anQty is the food's anNeedQty, together with the warehouse
                        // chosen for that food.
                        conn.Execute(@"insert into tFA_LiveStockFeedingItem (anQIdFeeding, acIdent, acWarehouse, anQty) values (@anQIdFeeding, @acIdent, @acWarehouse, @anQty)",
                            new { anQIdFeeding = anQIdFeeding, acIdent = food.acIdent, acWarehouse = food.acWarehouse, anQty = food.anNeedQty }, transaction);
                    }
                    // The fed animals are recorded by type and code, one row each.
                    foreach (SelectedLivestock animal in feedingModel.selectedAnimals)
                    {
                        conn.Execute(@"insert into tFA_LiveStockFeedingAnimal (anQIdFeeding, acSetOfAnimalType, acAnimal) values (@anQIdFeeding, @acSetOfAnimalType, @acAnimal)",
                            new { anQIdFeeding = anQIdFeeding, acSetOfAnimalType = animal.acSetOfAnimalType, acAnimal = animal.acAnimal }, transaction);
                    }
                    foreach (var worker in feedingModel.feedingResources.feedingWorkerArrayList)
                    {
                        conn.Execute(@"insert into tFA_LiveStockFeedingWorker (anQIdFeeding, acWorker, anTime) values (@anQIdFeeding, @acWorker, @anTime)",
                            new { anQIdFeeding = anQIdFeeding, acWorker = worker.acWorker, anTime = worker.anTime }, transaction);
                    }
                    // Tools are recorded only by acToolID.
                    foreach (Tool tool in feedingModel.feedingResources.feedingToolArrayList)
                    {
                        conn.Execute(@"insert into tFA_LiveStockFeedingTool (anQIdFeeding, acToolID) values (@anQIdFeeding, @acToolID)",
                            new { anQIdFeeding = anQIdFeeding, acToolID = tool.acToolID }, transaction);
                    }
                    // One commit covers the header and every child row, so an exception in any
                    // insert leaves none of them committed.
                    transaction.Commit();
                }
            }
            return true;
        }

        /// <summary>
        /// An erased weighing is deleted and an edited one updated by its anQId; any other is added
        /// with the animal's next anNo.
        /// </summary>
        public void InsertAnimalWeights(IEnumerable<LivestockWeighing> livestockWeights)
        {
            using (SqlConnection conn = GetOpenConnection())
            {
                using (SqlTransaction transaction = conn.BeginTransaction())
                {
                    foreach (LivestockWeighing weighing in livestockWeights)
                    {
                        string sql;
                        // isErased is checked first, so a weighing flagged as both erased and
                        // edited is deleted.
                        if (weighing.isErased)
                        {
                            sql = "delete from tFA_LiveStockWeight where anQId = @anQId";
                        }
                        else if (weighing.isEdit)
                        {
                            // An update leaves acSetOfAnimalType, acAnimal and anNo as they were.
                            sql = "update tFA_LiveStockWeight set adDate = @adDate, anWeight = @anWeight, acUM = @acUM, adTimeChg = GETDATE() where anQId = @anQId";
                        }
                        else
                        {
                            // anNo is the animal's highest weighing number plus one, or 1 for its
                            // first weighing; with weighings 1 and 2 the new one gets 3. The
                            // subquery runs inside the transaction, so several new weighings of
                            // one animal in the list get consecutive numbers.
                            sql = @"insert into tFA_LiveStockWeight (acSetOfAnimalType, acAnimal, anNo, adDate, anWeight, acUM, adTimeChg)
                                    values (@acSetOfAnimalType, @acAnimal,
                                      (select isNull(Max(anNo), 0) + 1 from tFA_LiveStockWeight where acSetOfAnimalType = @acSetOfAnimalType and acAnimal = @acAnimal),
                                      @adDate, @anWeight, @acUM, GETDATE())";
                        }
                        // The weighing binds all three statements. For text commands Dapper sends
                        // only the parameters a statement names.
                        conn.Execute(sql, weighing, transaction);
                    }
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// A meal without anQId is added, one with anQId updated.
        /// </summary>
        public bool InsertMeal(Meal meal)
        {
            // A null anQId picks the insert. The same meal object binds whichever statement is
            // chosen.
            string sql = meal.anQId == null
                ? @"insert into tFA_Meal (acMeal, acMealName, acAnimalType, acAbout, acAnimalBreed, acStatus, anAvarageAnimalMass, adTimeChg)
                    values (@acMeal, @acMealName, @acAnimalType, @acAbout, @acAnimalBreed, @acStatus, @anAvarageAnimalMass, GETDATE())"
                : @"update tFA_Meal set acMeal = @acMeal, acMealName = @acMealName, acAnimalType = @acAnimalType, acAbout = @acAbout, acAnimalBreed = @acAnimalBreed,
                    acStatus = @acStatus, anAvarageAnimalMass = @anAvarageAnimalMass, adTimeChg = GETDATE()
                    where anQId = @anQId";
            GenericExecute(sql, meal);
            return true;
        }

        /// <summary>
        /// Deletes the meal and its items.
        /// </summary>
        public bool DeleteMeal(Meal meal)
        {
            // The items are found through the meal's acMeal before the meal row goes. In the
            // reverse order the subquery would find no meal and the items would remain.
            GenericExecute(@"delete from tFA_MealItem where acMeal = (select acMeal from tFA_Meal where anQId = @anQId);
                           delete from tFA_Meal where anQId = @anQId", new { anQId = meal.anQId });
            return true;
        }

        /// <summary>
        /// A meal item without anQId is added, one with anQId updated.
        /// </summary>
        public bool InsertMealItem(LvMealItem mealItem)
        {
            // In an update anNo comes from the model, so the item's position can change with it.
            string sql = mealItem.anQId == null
                ? @"insert into tFA_MealItem (acMeal, anNo, acIdent, anQty, acUm, acNutriType, adTimeChg)
                    values (@acMeal, @anNo, @acIdent, @anQty, @acUm, @acNutriType, GETDATE())"
                : @"update tFA_MealItem set acMeal = @acMeal, anNo = @anNo, acIdent = @acIdent, anQty = @anQty, acUm = @acUm, acNutriType = @acNutriType, adTimeChg = GETDATE()
                    where anQId = @anQId";
            GenericExecute(sql, mealItem);
            return true;
        }

        public bool DeleteMealItem(LvMealItem mealItem)
        {
            GenericExecute("delete from tFA_MealItem where anQId = @anQId", new { anQId = mealItem.anQId });
            return true;
        }

        /// <summary>
        /// A herd without anQId is added, one with anQId updated; the herd code and name are the
        /// acCode and acName of tFA_Herd.
        /// </summary>
        public bool InsertHerd(LivestockHerd herd)
        {
            // A null anQId picks the insert. The update rewrites every column from the model,
            // including the herd code and name.
            string sql = herd.anQId == null
                ? @"insert into tFA_Herd (acSetOfAnimalType, acCode, acName, acAlphaAnimal, acNote, acHousingType, acOrientation, acIsFeedlots, acAnimalClassif, acGmid,
                      acRegistrationNumber, anMaxNoOfAnimals, adTimeChg)
                    values (@acSetOfAnimalType, @acHerdCode, @acHerdName, @acAlphaAnimal, @acNote, @acHousingType, @acOrientation, @acIsFeedlots, @acAnimalClassif, @acGmid,
                      @acRegistrationNumber, @anMaxNoOfAnimals, GETDATE())"
                : @"update tFA_Herd set acSetOfAnimalType = @acSetOfAnimalType, acCode = @acHerdCode, acName = @acHerdName, acAlphaAnimal = @acAlphaAnimal, acNote = @acNote,
                      acHousingType = @acHousingType, acOrientation = @acOrientation, acIsFeedlots = @acIsFeedlots, acAnimalClassif = @acAnimalClassif, acGmid = @acGmid,
                      acRegistrationNumber = @acRegistrationNumber, anMaxNoOfAnimals = @anMaxNoOfAnimals, adTimeChg = GETDATE()
                    where anQId = @anQId";
            GenericExecute(sql, herd);
            return true;
        }

        public bool DeleteHerd(LivestockHerd herd)
        {
            GenericExecute("delete from tFA_Herd where anQId = @anQId", new { anQId = herd.anQId });
            return true;
        }

        /// <summary>
        /// Adds the task with the animal's next anNo, or updates an edited one by its anQId, and
        /// replaces the task's workers.
        /// </summary>
        public void InsertLivestockTask(LivestockTaskWithWorkers livestockTask)
        {
            using (SqlConnection conn = GetOpenConnection())
            {
                using (SqlTransaction transaction = conn.BeginTransaction())
                {
                    LivestockTask task = livestockTask.livestockTask;
                    int anQIdTask;
                    // An edited task must carry anQId, because .Value throws when it is null.
                    if (task.isEdit)
                    {
                        conn.Execute(@"update tFA_LiveStockTask set acEvent = @acEvent, adDateNextEvent = @adDateNextEvent, acNote = @acNote, acWorkersList = @acWorkersList,
                                         anTotalHours = @anTotalHours, adDate = @adDate, adTimeChg = GETDATE()
                                       where anQId = @anQId", task, transaction);
                        anQIdTask = task.anQId.Value;
                    }
                    else
                    {
                        // A new task's anNo is the animal's highest task number plus one, or 1 for
                        // its first task. The new anQId is read back to link the workers.
                        anQIdTask = conn.Query<int>(@"insert into tFA_LiveStockTask (acSetOfAnimalType, acAnimal, anNo, acEvent, adDateNextEvent, acNote, acWorkersList, anTotalHours, adDate, adTimeChg)
                                                      values (@acSetOfAnimalType, @acAnimal,
                                                        (select isNull(Max(anNo), 0) + 1 from tFA_LiveStockTask where acSetOfAnimalType = @acSetOfAnimalType and acAnimal = @acAnimal),
                                                        @acEvent, @adDateNextEvent, @acNote, @acWorkersList, @anTotalHours, @adDate, GETDATE());
                                                      select CAST(SCOPE_IDENTITY() AS int)", task, transaction).First();
                    }

                    // All of the task's workers are deleted and the list is inserted again, so the
                    // stored workers match the list sent. An empty list leaves the task with no
                    // workers.
                    conn.Execute("delete from tFA_LiveStockTaskWorker where anQIdTask = @anQIdTask", new { anQIdTask = anQIdTask }, transaction);
                    foreach (LivestockTaskWorker worker in livestockTask.workersList)
                    {
                        conn.Execute(@"insert into tFA_LiveStockTaskWorker (anQIdTask, acWorker, anTime, adTimeChg) values (@anQIdTask, @acWorker, @anTime, GETDATE())",
                            new { anQIdTask = anQIdTask, acWorker = worker.acWorker, anTime = worker.anTime }, transaction);
                    }
                    // The task and its workers commit together, so if a worker insert fails, the
                    // task change is rolled back as well.
                    transaction.Commit();
                }
            }
        }
    }
}
