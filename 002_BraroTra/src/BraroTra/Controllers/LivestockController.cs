/*
 * Serves the livestock HTTP API. Each action builds a ReturnClass envelope, creates a repository
 * from the calling user's connection string, makes one read or write call, and returns the
 * envelope with HTTP 200 whatever the outcome. Read actions take a SyncTime body. Most of them
 * first overwrite its timeToSync with the database's current time, pass that same object to a
 * repository query, and send the time back alongside the rows through CreateResults. Write actions
 * copy a repository's boolean result and its out error text into the envelope, and several call
 * named stored procedures through GenericProceduredCall. Every action catches its own exceptions,
 * including those from null bodies or null results, and creates its own repositories, so no state
 * carries between requests.
 */
using Common;
using Dapper;
using BraroTra.Repository;
using BraroTra.Repository.Animal;
using Model;
using Model.Animals;
using Model.Animals.Feeding;
using Model.Animals.Health;
using Model.Animals.Meal;
using Model.Animals.Milk;
using Model.BookCodedModel;
using Model.Geometry;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading.Tasks;
using System.Web;
using System.Web.Http;
using System.Web.Http.Description;
using VetWebApi.Attributes;
using VetWebApi.Models;
using VetWebApi.Repository.Invoice;

namespace BraroTra.Controllers
{
    /// <summary>
    /// Every action relies on GetSqlConnectionStringFromUser, CreateResults and CreateResult, which
    /// this class does not define. The class declares no fields, so nothing is shared between
    /// requests.
    /// </summary>
    public class LivestockController : BaseController
    {
        /// <summary>
        /// Livestock sync read. Unlike most sync reads below, the time sent back is
        /// syncTime.timeToSync as it stands after the repository call; it is not first replaced
        /// with the database time. ResponseType feeds API description only, and the body actually
        /// sent is the ReturnClass wrapping the rows.
        /// </summary>
        [Route("api/livestock/offline")]
        [HttpPost]
        [ResponseType(typeof(List<Livestock>))]
        [Stopwatch]
        [IncludeInApiExplorer]
        public async Task<IHttpActionResult> GetOffline([FromBody] SyncTime syncTime)
        {
            // The envelope starts from ReturnClass's own defaults. The try block adds data to it,
            // and the catch overwrites error and success.
            var rc = new ReturnClass();
            try
            {
                // A new repository is built on every request from the current user's connection
                // string and is never reused across calls.
                var repository = new LivestockRepository(GetSqlConnectionStringFromUser());
                // If the request had no body, syncTime is null here. Either this call or the
                // timeToSync read below then throws, and the catch reports the exception.
                var offline = repository.GetLivestockOffline(syncTime);

                // offline.GetType() hands CreateResults the runtime type of whatever collection
                // the repository returned, so a null result throws here and ends in the catch. For
                // example, a client posting timeToSync X gets X back, unless the repository
                // changed the object.
                CreateResults(offline, offline.GetType(), ref rc, syncTime:syncTime.timeToSync);
            }
            catch (Exception ex)
            {
                // Only the exception message is kept; the stack trace and any inner exceptions are
                // not sent.
                rc.error = ex.Message;
                rc.success = false;
            }

            // Ok always produces HTTP 200, so clients must check rc.success and rc.error rather
            // than the status code to detect a failure.
            return Ok(rc);
        }

        /// <summary>
        /// Same flow as GetOffline, but the rows come from GetLivestockOfflineNew. The client's own
        /// timeToSync is again echoed rather than the database time.
        /// </summary>
        [Route("api/livestock/offline/new")]
        [HttpPost]
        [ResponseType(typeof(List<Livestock>))]
        [Stopwatch]
        [IncludeInApiExplorer]
        public async Task<IHttpActionResult> GetOfflineLivestockTabFunction([FromBody] SyncTime syncTime)
        {
            var rc = new ReturnClass();
            try
            {
                var repository = new LivestockRepository(GetSqlConnectionStringFromUser());
                // Synchronous repository call, like the one in GetOffline; the sync reads below
                // await theirs.
                var offline = repository.GetLivestockOfflineNew(syncTime);

                // The posted timeToSync goes back unchanged unless the repository altered it.
                CreateResults(offline, offline.GetType(), ref rc, syncTime: syncTime.timeToSync);
            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }

            return Ok(rc);
        }

        /// <summary>
        /// Health sync read, the first of the stamp-then-query actions: take the database time,
        /// query with it, and return it.
        /// </summary>
        [Route("api/livestockhealth/offline")]
        [HttpPost]
        [ResponseType(typeof(List<LivestockHealth>))]
        [IncludeInApiExplorer]
        public async Task<IHttpActionResult> GetOfflineLivestockHealth([FromBody] SyncTime syncTime)
        {
            // Each action creates its own envelope; nothing is shared with the other actions.
            var rc = new ReturnClass();
            try
            {
                var repository = new LivestockRepository(GetSqlConnectionStringFromUser());
                // The database clock replaces the client's timeToSync before the query runs, so
                // the returned stamp is no later than the moment the rows were read. The
                // repository receives the object carrying this new value, not the client's
                // original one. A null body throws here, before any query.
                syncTime.timeToSync = repository.getDBTimeString(null);
                // Awaited, so the request thread is released while the repository query runs.
                var offline = await repository.GetLivestockHealthOffline(syncTime);

                // Sends back the database stamp taken before the query, together with the health
                // rows.
                CreateResults(offline, offline.GetType(), ref rc, syncTime: syncTime.timeToSync);
            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }

            return Ok(rc);
        }

        /// <summary>
        /// Medical-record sync read; same stamp-then-query order as the health read.
        /// </summary>
        [Route("api/livestockhealthmedical/offline")]
        [HttpPost]
        [ResponseType(typeof(List<LivestockHealthMedical>))]
        [IncludeInApiExplorer]
        public async Task<IHttpActionResult> GetOfflineLivestockHealthMedicals([FromBody] SyncTime syncTime)
        {
            var rc = new ReturnClass();
            try
            {
                var repository = new LivestockRepository(GetSqlConnectionStringFromUser());
                // Stamp first, so the returned time cannot be later than the data read below.
                syncTime.timeToSync = repository.getDBTimeString(null);
                var offline = await repository.GetLivestockHealthMedicalOffline(syncTime);
                // A null result throws on GetType and is reported through rc.error.
                CreateResults(offline, offline.GetType(), ref rc, syncTime: syncTime.timeToSync);
            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }

            return Ok(rc);
        }

        /// <summary>
        /// Movement sync read; same order: database time, then query, then results with that time.
        /// </summary>
        [Route("api/livestockmovement/offline")]
        [HttpPost]
        [ResponseType(typeof(List<LivestockMovement>))]
        [IncludeInApiExplorer]
        public async Task<IHttpActionResult> GetOfflineLivestockMovement([FromBody] SyncTime syncTime)
        {
            var rc = new ReturnClass();
            try
            {
                var repository = new LivestockRepository(GetSqlConnectionStringFromUser());
                // Overwrites whatever timeToSync the client posted.
                syncTime.timeToSync = repository.getDBTimeString(null);
                var offline = await repository.GetLivestockMovementOffline(syncTime);
                CreateResults(offline, offline.GetType(), ref rc, syncTime: syncTime.timeToSync);
            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }

            return Ok(rc);
        }

        /// <summary>
        /// Weighing sync read; same stamp-then-query pattern.
        /// </summary>
        [Route("api/livestockweighing/offline")]
        [HttpPost]
        [ResponseType(typeof(List<LivestockWeighing>))]
        [IncludeInApiExplorer]
        public async Task<IHttpActionResult> GetOfflineWeighing([FromBody] SyncTime syncTime)
        {
            var rc = new ReturnClass();
            try
            {
                var repository = new LivestockRepository(GetSqlConnectionStringFromUser());
                // The database time is read on a separate call before the weighing query.
                syncTime.timeToSync = repository.getDBTimeString(null);
                var offline = await repository.GetLivestockWeighingOffline(syncTime);
                CreateResults(offline, offline.GetType(), ref rc, syncTime: syncTime.timeToSync);
            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }

            return Ok(rc);
        }

        /// <summary>
        /// Lactation-cycle sync read through GetLivestockLactation, with the same stamp-then-query
        /// order.
        /// </summary>
        [Route("api/livestoclactation/offline")]
        [HttpPost]
        [ResponseType(typeof(List<LactationCycle>))]
        [IncludeInApiExplorer]
        public async Task<IHttpActionResult> GetOfflineLactation([FromBody] SyncTime syncTime)
        {
            var rc = new ReturnClass();
            try
            {
                var repository = new LivestockRepository(GetSqlConnectionStringFromUser());
                // Replaces the client's value before the repository sees the object.
                syncTime.timeToSync = repository.getDBTimeString(null);
                var offline = await repository.GetLivestockLactation(syncTime);
                CreateResults(offline, offline.GetType(), ref rc, syncTime: syncTime.timeToSync);
            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }

            return Ok(rc);
        }

        /// <summary>
        /// Reproduction sync read; same pattern as the other stamped reads.
        /// </summary>
        [Route("api/livestockreproduction/offline")]
        [HttpPost]
        [ResponseType(typeof(List<LivestockReproduction>))]
        [IncludeInApiExplorer]
        public async Task<IHttpActionResult> GetOfflineReproduction([FromBody] SyncTime syncTime)
        {
            var rc = new ReturnClass();
            try
            {
                var repository = new LivestockRepository(GetSqlConnectionStringFromUser());
                // Stamp taken before GetLivestockReproductionOffline runs.
                syncTime.timeToSync = repository.getDBTimeString(null);
                var offline = await repository.GetLivestockReproductionOffline(syncTime);
                CreateResults(offline, offline.GetType(), ref rc, syncTime: syncTime.timeToSync);
            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }

            return Ok(rc);
        }

        /// <summary>
        /// Pasture sync read; same stamp-then-query pattern.
        /// </summary>
        [Route("api/livestockpasture/offline")]
        [HttpPost]
        [ResponseType(typeof(List<LivestockPasture>))]
        [IncludeInApiExplorer]
        public async Task<IHttpActionResult> GetOfflinePasture([FromBody] SyncTime syncTime)
        {
            var rc = new ReturnClass();
            try
            {
                var repository = new LivestockRepository(GetSqlConnectionStringFromUser());
                // Database time first, so the returned stamp is not later than the read.
                syncTime.timeToSync = repository.getDBTimeString(null);
                var offline = await repository.GetLivestockPastureOffline(syncTime);
                CreateResults(offline, offline.GetType(), ref rc, syncTime: syncTime.timeToSync);
            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }

            return Ok(rc);
        }

        /// <summary>
        /// Egg-production sync read, served by GetLivestockEggProductionOffline with the
        /// stamp-then-query order.
        /// </summary>
        [Route("api/eggpacking/offline")]
        [HttpPost]
        [ResponseType(typeof(List<EggProduction>))]
        [IncludeInApiExplorer]
        public async Task<IHttpActionResult> GetOfflineEggPacking([FromBody] SyncTime syncTime)
        {
            var rc = new ReturnClass();
            try
            {
                var repository = new LivestockRepository(GetSqlConnectionStringFromUser());
                // Overwrites the posted timeToSync with the database time.
                syncTime.timeToSync = repository.getDBTimeString(null);
                var offline = await repository.GetLivestockEggProductionOffline(syncTime);
                CreateResults(offline, offline.GetType(), ref rc, syncTime: syncTime.timeToSync);
            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }

            return Ok(rc);
        }

        /// <summary>
        /// Bull register read through GetBullRegister, stamped with the database time like the sync
        /// reads above.
        /// </summary>
        [Route("api/livestock/bulls/register")]
        [HttpPost]
        [ResponseType(typeof(List<EggProduction>))]
        [IncludeInApiExplorer]
        public async Task<IHttpActionResult> GetOfflineBullRegister([FromBody] SyncTime syncTime)
        {
            var rc = new ReturnClass();
            try
            {
                var repository = new LivestockRepository(GetSqlConnectionStringFromUser());
                // Stamp taken before the register query.
                syncTime.timeToSync = repository.getDBTimeString(null);
                var offline = await repository.GetBullRegister(syncTime);
                CreateResults(offline, offline.GetType(), ref rc, syncTime: syncTime.timeToSync);
            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }

            return Ok(rc);
        }

        /// <summary>
        /// Price estimate. The posted model goes to the repository, and both the model and the
        /// computed result go back in one envelope.
        /// </summary>
        [Route("api/livestock/estimatedprice")]
        [HttpPost]
        [ResponseType(typeof(Model.Animals.LivestockEstimatedPrice))]
        [IncludeInApiExplorer]
        public async Task<IHttpActionResult> CalculateEstimatedPrice([FromBody] Model.Animals.LivestockEstimatedPrice estimatedPrice)
        {
            var rc = new ReturnClass();
            try
            {
                // The same per-user connection string is used as for the sync reads.
                var repository = new LivestockRepository(GetSqlConnectionStringFromUser());
                // Synchronous call. The posted object is passed as is, and a separate object is
                // returned.
                var returnedPrice = repository.getEstimatedPrice(estimatedPrice);

                // The request object is added first and the computed price second; how the
                // envelope holds two values is up to CreateResult. A null body reaches the
                // repository first and, at the latest, throws on GetType here.
                this.CreateResult(estimatedPrice, estimatedPrice.GetType(), ref rc);
                // A null returned price throws on GetType and ends in the catch, replacing any
                // earlier success.
                this.CreateResult(returnedPrice, returnedPrice.GetType(), ref rc);
            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }

            return Ok(rc);
        }

        /// <summary>
        /// Feeding-item lookup for a posted GetMealItem. There is no FromBody attribute, but Web
        /// API binds complex parameters from the body by default.
        /// </summary>
        [Route("api/livestock/feeding/items")]
        [HttpPost]
        [ResponseType(typeof(List<MealItem>))]
        [IncludeInApiExplorer]
        public async Task<IHttpActionResult> GetSelectedUsedMaterial(GetMealItem mealItem)
        {
            var rc = new ReturnClass();
            try
            {
                var livestockRepository = new LivestockRepository(GetSqlConnectionStringFromUser());
                // Awaited repository query keyed by the posted meal item.
                var feedingItems = await livestockRepository.getFeedingItems(mealItem);

                // No sync time is passed to CreateResults for this lookup.
                CreateResults(feedingItems, feedingItems.GetType(), ref rc);
            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }

            return Ok(rc);
        }

        /// <summary>
        /// Nutrition-type sync read with the stamp-then-query pattern.
        /// </summary>
        [Route("api/livestock/nutritypes")]
        [HttpPost]
        [ResponseType(typeof(List<SetItemNutriTypes>))]
        [IncludeInApiExplorer]
        public async Task<IHttpActionResult> GetOfflineNutriTypes([FromBody] SyncTime syncTime)
        {
            var rc = new ReturnClass();
            try
            {
                var repository = new LivestockRepository(GetSqlConnectionStringFromUser());
                // Database time replaces the posted timeToSync before GetNutriTypes runs.
                syncTime.timeToSync = repository.getDBTimeString(null);
                var offline = await repository.GetNutriTypes(syncTime);

                CreateResults(offline, offline.GetType(), ref rc, syncTime: syncTime.timeToSync);
            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }

            return Ok(rc);
        }

        /// <summary>
        /// Breed-type sync read; same stamp-then-query pattern.
        /// </summary>
        [Route("api/livestock/animalbreedtypes")]
        [HttpPost]
        [ResponseType(typeof(List<AnimalBreedType>))]
        [IncludeInApiExplorer]
        public async Task<IHttpActionResult> GetOfflinAnimalBreedType([FromBody] SyncTime syncTime)
        {
            var rc = new ReturnClass();
            try
            {
                var repository = new LivestockRepository(GetSqlConnectionStringFromUser());
                // Stamp taken before GetAnimalBreedType runs.
                syncTime.timeToSync = repository.getDBTimeString(null);
                var offline = await repository.GetAnimalBreedType(syncTime);
                CreateResults(offline, offline.GetType(), ref rc, syncTime: syncTime.timeToSync);
            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }

            return Ok(rc);
        }

        /// <summary>
        /// GMID sync read through GetGMIDOffline, stamped like the other sync reads.
        /// </summary>
        [Route("api/livestock/gmids")]
        [HttpPost]
        [ResponseType(typeof(List<Gmid>))]
        [IncludeInApiExplorer]
        public async Task<IHttpActionResult> GetOfflineGMIDS([FromBody] SyncTime syncTime)
        {
            var rc = new ReturnClass();
            try
            {
                var repository = new LivestockRepository(GetSqlConnectionStringFromUser());
                // The database time overwrites the client's value before the query.
                syncTime.timeToSync = repository.getDBTimeString(null);
                var gMIDs = await repository.GetGMIDOffline(syncTime);
                CreateResults(gMIDs, gMIDs.GetType(), ref rc, syncTime: syncTime.timeToSync);
            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }

            return Ok(rc);
        }

        /// <summary>
        /// Returns one MealWrapper object rather than a list, so CreateResult (singular) packs it.
        /// </summary>
        [Route("api/livestock/mealswrapper")]
        [HttpPost]
        [ResponseType(typeof(MealWrapper))]
        [IncludeInApiExplorer]
        public async Task<IHttpActionResult> GetAllGeometry([FromBody] SyncTime syncTime)
        {
            var rc = new ReturnClass();
            try
            {
                // A fresh repository per request, as elsewhere.
                var livestockRepository = new LivestockRepository(GetSqlConnectionStringFromUser());
                var mealWrapper = await livestockRepository.GetMealWrapper(syncTime);

                // The client's timeToSync is passed through as the fourth argument; it is not
                // replaced with the database time first.
                CreateResult(mealWrapper, mealWrapper.GetType(), ref rc, syncTime.timeToSync);
            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }

            return Ok(rc);
        }

        /// <summary>
        /// GET lookup. If the query string has no filterAnQId, the default 0 is used and passed to
        /// the SQL function as 0.
        /// </summary>
        [Route("api/livestock/filter")]
        [HttpGet]
        [ResponseType(typeof(List<AnimalFilter>))]
        [IncludeInApiExplorer]
        public async Task<IHttpActionResult> GetFilter(int filterAnQId = 0)
        {
            var rc = new ReturnClass();
            try
            {
                // The empty initial value is always replaced by the fixed query text below.
                string sql = "";
                // BaseRepository, not LivestockRepository, because this action runs raw SQL
                // through GenericSelectAsync.
                var baseRep = new BaseRepository(GetSqlConnectionStringFromUser());
                
                // The requested id is selected back as anQIdFilter on every row, so each
                // AnimalFilter carries the filter it came from. The other columns come from the
                // table-valued function dbo.fFA_AnimalGroupsFilterAnimals.
                sql = @"SELECT @filterAnQid as anQIdFilter, * FROM dbo.fFA_AnimalGroupsFilterAnimals(@filterAnQId)";

                // The id goes in as a named parameter from the anonymous object, not concatenated
                // into the SQL text.
                var filter = await baseRep.GenericSelectAsync<AnimalFilter>(sql, new { filterAnQId = filterAnQId });

                // An empty result set still reaches CreateResults as an empty collection.
                CreateResults(filter, filter.GetType(), ref rc);
            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }

            return Ok(rc);
        }


        /// <summary>
        /// Moving animals out. This overloads the other PutMove; attribute routes tell them apart
        /// by path and body type.
        /// </summary>
        [Route("api/moveanimalsout")]
        [HttpPut]
        [ResponseType(typeof(Model.Animals.MoveAnimalsOut))]
        [IncludeInApiExplorer]
        public async Task<IHttpActionResult> PutMove([FromBody] Model.Animals.MoveAnimalsOut move)
        {
            var rc = new ReturnClass();
            try
            {
                // Any value here is replaced, because the out parameter must be assigned by the
                // callee.
                var errorMessage = "";
                var animalsRepository = new LivestockRepository(GetSqlConnectionStringFromUser());
                // InsertMoveAnimalsOut reports its outcome twice: the boolean becomes rc.success
                // and the out string becomes rc.error. A rejected move can therefore come back
                // with success false and a message, without any exception.
                var moveResult = animalsRepository.InsertMoveAnimalsOut(move, out errorMessage);
                rc.success = moveResult;
                rc.error = errorMessage;
            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }

            return Ok(rc);
        }

        /// <summary>
        /// Deletes a meal through a PUT with the Meal in the body. Only the boolean result is
        /// returned.
        /// </summary>
        [Route("api/livestock/meal/delete")]
        [HttpPut]
        [ResponseType(typeof(Meal))]
        [IncludeInApiExplorer]
        public async Task<IHttpActionResult> DeleteMeal([FromBody] Meal meal)
        {
            var rc = new ReturnClass();

            try
            {
                var animalsRepository = new LivestockRepository(GetSqlConnectionStringFromUser());
                // Synchronous repository call. rc.error is not set unless an exception is caught.
                var mealResult = animalsRepository.DeleteMeal(meal);

                rc.success = mealResult;
            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }

            return Ok(rc);
        }

        /// <summary>
        /// Deletes one meal item; same shape as DeleteMeal.
        /// </summary>
        [Route("api/livestock/mealitem/delete")]
        [HttpPut]
        [ResponseType(typeof(LvMealItem))]
        [IncludeInApiExplorer]
        public async Task<IHttpActionResult> DeleteMealItem([FromBody] LvMealItem mealItem)
        {
            var rc = new ReturnClass();

            try
            {
                var animalsRepository = new LivestockRepository(GetSqlConnectionStringFromUser());

                // Only the boolean outcome reaches the envelope.
                var mealItemResult = animalsRepository.DeleteMealItem(mealItem);

                rc.success = mealItemResult;
            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }

            return Ok(rc);
        }

        /// <summary>
        /// Saves egg production from an EggProductionWrapper body; no ResponseType is declared
        /// here.
        /// </summary>
        [Route("api/addeggproduction")]
        [HttpPut]
        [Stopwatch]
        [IncludeInApiExplorer]
        public async Task<IHttpActionResult> PutEggsProduction([FromBody] Model.Animals.EggProductionWrapper eggProduction)
        {
            var rc = new ReturnClass();
            try
            {
                var errorMessage = "";
                var animalsRepository = new LivestockRepository(GetSqlConnectionStringFromUser());
                // The insert receives this flag as an argument, so it must be read from the same
                // repository before the insert runs.
                var isUnicode = animalsRepository.getIsUnicode();
                // The flag is passed through unchanged. Success and message come back through the
                // return value and the out parameter.
                var eggProductionResult = animalsRepository.InsertEggPacking(eggProduction, out errorMessage, isUnicode);
                rc.success = eggProductionResult;
                rc.error = errorMessage;
            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }

            return Ok(rc);
        }

        /// <summary>
        /// Insert or update of a health record through LivestockHealthRepository.
        /// </summary>
        [Route("api/livestockhealth")]
        [HttpPut]
        [ResponseType(typeof(LivestockHealthModel))]
        [IncludeInApiExplorer]
        public async Task<IHttpActionResult> PutHealth([FromBody] LivestockHealthModel health)
        {
            var rc = new ReturnClass();
            try
            {
                var errorMessage = "";
                // A different repository class from the reads, but built from the same per-user
                // connection string.
                var animalsRepository = new LivestockHealthRepository(GetSqlConnectionStringFromUser());
                // Read before the save because InsertOrUpdateHealth takes the flag as an argument.
                var isUnicode = animalsRepository.getIsUnicode();
                // Whether to insert or update is decided inside the repository; the controller
                // passes the model unchanged.
                var healthResult = animalsRepository.InsertOrUpdateHealth(health, out errorMessage, isUnicode);
                rc.success = healthResult;
                rc.error = errorMessage;
            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }

            return Ok(rc);
        }

        /// <summary>
        /// Records a calf through LivestockReproductionRepository.
        /// </summary>
        [Route("api/livestock/calf")]
        [HttpPut]
        [ResponseType(typeof(LivestockCalf))]
        [IncludeInApiExplorer]
        public async Task<IHttpActionResult> PutCalf([FromBody] LivestockCalf calf)
        {
            var rc = new ReturnClass();
            try
            {
                var errorMessage = "";
                var animalsRepository = new LivestockReproductionRepository(GetSqlConnectionStringFromUser());
                // The boolean result and the out message become rc.success and rc.error.
                var calfResult = animalsRepository.InsertLivestockCalf(calf, out errorMessage);
                rc.success = calfResult;
                rc.error = errorMessage;
            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }

            return Ok(rc);
        }

        /// <summary>
        /// Adds or updates a reproduction record.
        /// </summary>
        [Route("api/livestock/reproduction")]
        [HttpPut]
        [ResponseType(typeof(Model.Animals.Reproduction))]
        [IncludeInApiExplorer]
        public async Task<IHttpActionResult> PutReproduction([FromBody] Model.Animals.Reproduction reproduction)
        {
            var rc = new ReturnClass();
            try
            {
                var errorMessage = "";
                var animalsRepository = new LivestockReproductionRepository(GetSqlConnectionStringFromUser());
                // AddOrUpdateReproduction chooses between insert and update; the controller only
                // relays its outcome.
                var reproductionResult = animalsRepository.AddOrUpdateReproduction(reproduction, out errorMessage);
                rc.success = reproductionResult;
                rc.error = errorMessage;
            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }

            return Ok(rc);
        }

        /// <summary>
        /// Saves milk-control entries posted as a collection.
        /// </summary>
        [Route("api/livestock/milkcontrol")]
        [HttpPut]
        [ResponseType(typeof(List<MilkControl>))]
        [IncludeInApiExplorer]
        public async Task<IHttpActionResult> PutMilkControls([FromBody] IEnumerable<MilkControl> milkControls)
        {
            var rc = new ReturnClass();
            try
            {
                var errorMessage = "";
                var animalsRepository = new LivestockRepository(GetSqlConnectionStringFromUser());
                // The whole collection goes in one call and yields a single success flag and a
                // single message for all items.
                var milkControlsResult = animalsRepository.InsertMilkControls(milkControls, out errorMessage);
                rc.success = milkControlsResult;
                rc.error = errorMessage;
            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }

            return Ok(rc);
        }

        /// <summary>
        /// Saves one milk-diary entry.
        /// </summary>
        [Route("api/livestock/milkdiary")]
        [HttpPut]
        [ResponseType(typeof(MilkDiary))]
        [IncludeInApiExplorer]
        public async Task<IHttpActionResult> PutMilkDiary([FromBody] MilkDiary milkDiary)
        {
            var rc = new ReturnClass();
            try
            {
                var errorMessage = "";
                var animalsRepository = new LivestockRepository(GetSqlConnectionStringFromUser());
                // Outcome and message come straight from the repository.
                var milkDiaryResult = animalsRepository.InsertMilkDiary(milkDiary, out errorMessage);
                rc.success = milkDiaryResult;
                rc.error = errorMessage;
            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }

            return Ok(rc);
        }

        /// <summary>
        /// Moves animals, with a MoveAnimal body; the route separates it from the move-out
        /// overload.
        /// </summary>
        [Route("api/livestock/move")]
        [HttpPut]
        [ResponseType(typeof(MoveAnimal))]
        [IncludeInApiExplorer]
        public async Task<IHttpActionResult> PutMove([FromBody] MoveAnimal move)
        {
            var rc = new ReturnClass();
            try
            {
                var errorMessage = "";
                var animalsRepository = new LivestockRepository(GetSqlConnectionStringFromUser());
                // Success and error text come from InsertAnimalMove, not from an exception.
                var moveResult = animalsRepository.InsertAnimalMove(move, out errorMessage);
                rc.success = moveResult;
                rc.error = errorMessage;
            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }

            return Ok(rc);
        }

        /// <summary>
        /// Saves a feeding meal from a FeedingModel body.
        /// </summary>
        [Route("api/livestock/feeding")]
        [HttpPut]
        [ResponseType(typeof(FeedingModel))]
        [Stopwatch]
        [IncludeInApiExplorer]
        public async Task<IHttpActionResult> PutFeeding([FromBody] FeedingModel feedingModel)
        {
            var rc = new ReturnClass();
            try
            {
                var errorMessage = "";
                var animalsRepository = new LivestockRepository(GetSqlConnectionStringFromUser());
                // The repository's boolean is assigned straight to the envelope, with no local
                // variable.
                rc.success = animalsRepository.InsertFeedingMeal(feedingModel, out errorMessage);
                rc.error = errorMessage;
            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }

            return Ok(rc);
        }

        /// <summary>
        /// Posts a livestock card to a stored procedure through GenericProceduredCall.
        /// </summary>
        [Route("api/livestock/card")]
        [HttpPut]
        [ResponseType(typeof(IEnumerable<LivestockCard>))]
        [IncludeInApiExplorer]
        public async Task<IHttpActionResult> PutLivestockCard([FromBody] Model.Animals.LivestockCard livestockCard)
        {
            var rc = new ReturnClass();
            try
            {
                // The stored procedure name must match the database exactly, because the call is
                // made by name.
                var procName = "pFA_DoPostLiveStock";
                var errorMessage = "";
                var message = "";

                bool success = false;

                var livestockRepository = new LivestockRepository(GetSqlConnectionStringFromUser());
                // GenericProceduredCall returns success and fills two out strings from the
                // procedure run.
                success = livestockRepository.GenericProceduredCall(livestockCard, procName, out errorMessage, out message);

                rc.success = success;
                // Only errorMessage is copied into the envelope.
                rc.error = errorMessage;
            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }
            return Ok(rc);
        }

        /// <summary>
        /// Shares its name with the storno-arrival action below. The two are overloads separated by
        /// route and body type. This one runs pFA_ActivateAnimalChart with the posted AnimalID.
        /// </summary>
        [Route("api/livestock/animalID")]
        [HttpPut]
        [ResponseType(typeof(Model.Animals.AnimalID))]
        [IncludeInApiExplorer]
        public async Task<IHttpActionResult> StornoAnimalsArrival([FromBody] Model.Animals.AnimalID animalID)
        {
            var rc = new ReturnClass();
            try
            {
                // The procedure name is the only thing that sets this action apart from the other
                // GenericProceduredCall actions.
                var procName = "pFA_ActivateAnimalChart"; 
                var errorMessage = "";
                var message = "";

                bool success = false;

                var livestockRepository = new LivestockRepository(GetSqlConnectionStringFromUser());
                // Same call pattern as the card action; the body object is passed through
                // unchanged.
                success = livestockRepository.GenericProceduredCall(animalID, procName, out errorMessage, out message);

                rc.success = success;
                rc.error = errorMessage;
            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }
            return Ok(rc);
        }

        /// <summary>
        /// Saves a batch of weighings from a collection body.
        /// </summary>
        [Route("api/livestock/weight")]
        [HttpPut]
        [ResponseType(typeof(IEnumerable<LivestockWeighing>))]
        [IncludeInApiExplorer]
        public async Task<IHttpActionResult> PutWeight([FromBody] IEnumerable<Model.Animals.LivestockWeighing> livestockWeights)
        {
            var rc = new ReturnClass();
            try
            {
                var livestockRepository = new LivestockRepository(GetSqlConnectionStringFromUser());
                // No result is read from InsertAnimalWeights. The success flag in the response
                // changes only if an exception is caught, which then sets it false and carries the
                // message.
                livestockRepository.InsertAnimalWeights(livestockWeights);
            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }

            return Ok(rc);
        }

        /// <summary>
        /// Runs pFA_StornoAnimalsArrival with the posted StornoAnimalsArrival.
        /// </summary>
        [Route("api/livestock/storno/arrival")]
        [HttpPut]
        [ResponseType(typeof(StornoAnimalsArrival))]
        [IncludeInApiExplorer]
        public async Task<IHttpActionResult> StornoAnimalsArrival([FromBody] Model.Animals.StornoAnimalsArrival stornoArrivals)
        {
            var rc = new ReturnClass();
            try
            {
                var procName = "pFA_StornoAnimalsArrival";
                var errorMessage = "";
                var message = "";

                bool success = false;

                var livestockRepository = new LivestockRepository(GetSqlConnectionStringFromUser());
                // Success and error text come from the procedure call, as in the other
                // GenericProceduredCall actions.
                success = livestockRepository.GenericProceduredCall(stornoArrivals, procName, out errorMessage, out message);
                rc.success = success;
                rc.error = errorMessage;
            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }
            return Ok(rc);
        }

        /// <summary>
        /// Runs pFA_StornoAnimalsElimination with the posted StornoAnimalsElimination.
        /// </summary>
        [Route("api/livestock/storno/elimination")]
        [HttpPut]
        [ResponseType(typeof(StornoAnimalsElimination))]
        [IncludeInApiExplorer]
        public async Task<IHttpActionResult> StornoAnimalsElimination([FromBody] Model.Animals.StornoAnimalsElimination stornoElimination)
        {
            var rc = new ReturnClass();
            try
            {
                var procName = "pFA_StornoAnimalsElimination";
                var errorMessage = "";
                var message = "";

                bool success = false;

                var livestockRepository = new LivestockRepository(GetSqlConnectionStringFromUser());
                // The body object is handed to the procedure call as is.
                success = livestockRepository.GenericProceduredCall(stornoElimination, procName, out errorMessage, out message);
                rc.success = success;
                rc.error = errorMessage;
            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }
            return Ok(rc);
        }

        /// <summary>
        /// Runs pFA_CancelAnimalsElimination with the posted CancelAnimalsElimination.
        /// </summary>
        [Route("api/livestock/cancel/elimination")]
        [HttpPut]
        [ResponseType(typeof(CancelAnimalsElimination))]
        [IncludeInApiExplorer]
        public async Task<IHttpActionResult> CancelAnimalsElimination([FromBody] Model.Animals.CancelAnimalsElimination cancleElimination)
        {
            var rc = new ReturnClass();
            try
            {
                var procName = "pFA_CancelAnimalsElimination";
                var errorMessage = "";
                var message = "";

                bool success = false;

                var livestockRepository = new LivestockRepository(GetSqlConnectionStringFromUser());
                // The procedure outcome is relayed through success and errorMessage.
                success = livestockRepository.GenericProceduredCall(cancleElimination, procName, out errorMessage, out message);
                rc.success = success;
                rc.error = errorMessage;
            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }
            return Ok(rc);
        }

        /// <summary>
        /// Adds a meal; the counterpart of DeleteMeal, with the same body type.
        /// </summary>
        [Route("api/livestock/addmeal")]
        [HttpPut]
        [ResponseType(typeof(Meal))]
        [IncludeInApiExplorer]
        public async Task<IHttpActionResult> PutMeal([FromBody] Meal meal)
        {
            var rc = new ReturnClass();
            try
            {
                var animalsRepository = new LivestockRepository(GetSqlConnectionStringFromUser());

                // Only the boolean result is returned, and rc.error stays at its default unless an
                // exception occurs.
                var mealResult = animalsRepository.InsertMeal(meal);
                rc.success = mealResult;
            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }

            return Ok(rc);
        }

        /// <summary>
        /// Adds a meal item; the counterpart of DeleteMealItem.
        /// </summary>
        [Route("api/livestock/addmealitem")]
        [HttpPut]
        [ResponseType(typeof(LvMealItem))]
        [IncludeInApiExplorer]
        public async Task<IHttpActionResult> PutMealItem([FromBody] LvMealItem mealItem)
        {
            var rc = new ReturnClass();
            try
            {
                var animalsRepository = new LivestockRepository(GetSqlConnectionStringFromUser());

                // Boolean result only; there is no out message.
                var mealItemResult = animalsRepository.InsertMealItem(mealItem);
                rc.success = mealItemResult;
            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }

            return Ok(rc);
        }

        /// <summary>
        /// Adds a herd. The LivestockHerd body has the same shape as in DeleteHerd, so only the
        /// route decides which action runs.
        /// </summary>
        [Route("api/livestock/herd/add")]
        [HttpPut]
        [ResponseType(typeof(LivestockHerd))]
        [IncludeInApiExplorer]
        public async Task<IHttpActionResult> PutHerd([FromBody] LivestockHerd herd)
        {
            var rc = new ReturnClass();
            try
            {
                var animalsRepository = new LivestockRepository(GetSqlConnectionStringFromUser());

                // InsertHerd returns only a boolean, which becomes rc.success.
                var result = animalsRepository.InsertHerd(herd);
                rc.success = result;
            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }

            return Ok(rc);
        }

        /// <summary>
        /// Deletes a herd with a LivestockHerd body sent by PUT.
        /// </summary>
        [Route("api/livestock/herd/delete")]
        [HttpPut]
        [ResponseType(typeof(LivestockHerd))]
        [IncludeInApiExplorer]
        public async Task<IHttpActionResult> DeleteHerd([FromBody] LivestockHerd herd)
        {
            var rc = new ReturnClass();
            try
            {
                var animalsRepository = new LivestockRepository(GetSqlConnectionStringFromUser());

                // The repository's boolean becomes rc.success. Failures without an exception leave
                // rc.error at its default.
                var result = animalsRepository.DeleteHerd(herd);
                rc.success = result;
            }
            catch (Exception ex)
            {
                rc.error = ex.Message;
                rc.success = false;
            }

            return Ok(rc);
        }
    }
}
