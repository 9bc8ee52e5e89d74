/*
 * Posts fattening events for pig and poultry groups to SQL Server by calling stored procedures
 * through Dapper. Each public method opens its own connection, begins one transaction and, for
 * each input item, runs an event procedure followed by the matching group procedure,
 * dbo.pFA_DoPostPigGroup or dbo.pFA_DoPostPoultryGroup. The event procedure can be a warehouse
 * arrival, feeding, disposal, treatment, weighing or internal work order. Document keys returned
 * through output parameters are usually handed on to the next call. Every procedure reports
 * failure through its acError output, and the transaction is committed only when no error was
 * reported. The private helpers run on the caller's connection and transaction.
 */
using Dapper;
using BraroTra.Repository;
using Model.Animals.Fattening;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace BraroTra.Repository.Animal
{

    /// <summary>
    /// Declares no fields of its own; each public method gets a connection from GetOpenConnection
    /// and keeps its work inside one transaction on that connection.
    /// </summary>
    public class FatteningRepository : BaseRepository
    {
        #region public

        /// <summary>
        /// The connection string is passed to BaseRepository, whose GetOpenConnection opens the
        /// connection used by every public method below.
        /// </summary>
        public FatteningRepository(string sqlConnection) : base(sqlConnection) { }

        /// <summary>
        /// Adds arrival for fattening
        /// </summary>
        /// <param name="addedLivestockWrapper">Added fattening arrival with fattening type poultry/pig</param>
        /// <param name="cError">Error</param>
        /// <returns>true or fasle</returns>
        public bool AddFatteningArrival(FatteningArrivalWrapper addedLivestockWrapper, out string cError)
        {


            // retVal starts false, so an empty fatteningArrivals list never sets it. Nothing is
            // committed, and the method returns false with an empty cError.
            bool retVal = false;

            cError = "";

            // The connection and transaction are disposed on every exit. When Commit was not
            // reached, disposing the SqlTransaction rolls back everything the loop already posted,
            // including the warehouse postings of earlier arrivals.
            using (SqlConnection conn = GetOpenConnection())
            {
                // No try/catch surrounds this block. An exception from the unit lookup,
                // PutIdentToWarehouse, PutSerialNumber or AddGroup leaves the method, and the
                // uncommitted transaction is rolled back as it is disposed.
                using (SqlTransaction transaction = conn.BeginTransaction())
                {

                    // The unit of measure comes from tHE_SetItem by the document's acIdent. The
                    // anonymous object's property name acIdent is what binds @acIdent. With no
                    // matching row, FirstOrDefault yields null, and that null is passed on as
                    // acUm.
                    string sql = "select acUM from dbo.tHE_SetItem where acIdent=@acIdent";

                    // Each arrival runs up to three steps: warehouse posting, a serial-number row
                    // for pigs, then the group procedure. The warehouse key acDocumentNo links the
                    // later two steps to the first. For example, with two arrivals where the
                    // second group call reports an error, the loop stops, retVal is false, and the
                    // first arrival's postings are rolled back as well.
                    foreach (FatteningArrival fa in addedLivestockWrapper.fatteningArrivals)
                    {
                        string acDocumentNo = "";
                        string acUM = "";

                        //acUM
                        acUM = conn.Query<string>(sql, new { fa.document.acIdent }, transaction).FirstOrDefault();
                        //arrival
                        acDocumentNo = this.PutIdentToWarehouse(fa.document, acUM, conn, transaction, out cError);
                        // PutIdentToWarehouse reports failure only through cError. A non-empty
                        // value stops the loop before the serial row or the group are written, and
                        // retVal=false prevents the commit.
                        if (!string.IsNullOrEmpty(cError))
                        {
                            retVal = false;
                            break;
                        }

                        // Only the exact, case-sensitive string PIG writes a serial-number row;
                        // POULTRY and HEN arrivals skip it. fatteningType must not be null,
                        // because Equals is called on it.
                        if (addedLivestockWrapper.fatteningType.Equals("PIG"))
                        {
                            this.PutSerialNumber(fa.group, acDocumentNo, conn, transaction);
                        }

                        // Each arrival in the wrapper is posted in turn on the same transaction.
                        // The first group that fails stops the loop with its error.
                        retVal = this.AddGroup(fa.group, acDocumentNo, addedLivestockWrapper.fatteningType, conn, transaction, out cError);
                        if (!retVal)
                        {
                            break;
                        }

                    }

                    // The arrivals are committed together, once every group was posted.
                    if (retVal)
                    {
                        transaction.Commit();
                    }

                }
            }

            // True only when at least one arrival was processed and every group call reported no
            // error. On a reported error, cError holds that procedure's acError text.
            return retVal;
        }

        /// <summary>
        /// Adds feeding for fattening
        /// </summary>
        /// <param name="addedLivestock">Added fattening feeding with fattening type poultry/pig</param>
        /// <param name="fatteningType">Fattening type (poultry or pig)</param>
        /// <param name="cError">Error</param>
        /// <returns>True or false</returns>
        public bool AddFatteningFeeding(IEnumerable<FatteningFeeding> addedLivestock, string fatteningType, out string cError)
        {
            // cError is an out parameter and must be assigned before any return. Its empty value
            // is also what the final check reads as success.
            cError = "";

            using (SqlConnection conn = GetOpenConnection())
            {
                using (SqlTransaction transaction = conn.BeginTransaction())
                {
                    // The input check runs after the transaction has begun, so an invalid call
                    // still opens and disposes a connection. Nothing is posted, and the caller
                    // gets false with the fixed message.
                    if (string.IsNullOrEmpty(fatteningType) || addedLivestock == null || !addedLivestock.Any())
                    {
                        cError = "object is null";
                        return false;
                    }

                    // The feeding procedure is the same for both types. Only the group procedure
                    // depends on fatteningType, which is matched case-sensitively against PIG and
                    // POULTRY.
                    string procedureName = "dbo.pFA_DoPostLivestockGroupFeeding";
                    string fatteningProcedure = "";
                    if (fatteningType.Equals("PIG"))
                    {
                        fatteningProcedure = "dbo.pFA_DoPostPigGroup";
                    }
                    else if (fatteningType.Equals("POULTRY"))
                    {
                        fatteningProcedure = "dbo.pFA_DoPostPoultryGroup";
                    }

                    // For each feeding, the feeding procedure runs first and its two output keys
                    // go to the group procedure. For example, with three feedings where the second
                    // group call returns an acError, the third is never sent, the method returns
                    // false, and the first feeding is rolled back too.
                    foreach (FatteningFeeding fatteningFeeding in addedLivestock)
                    {

                        // Declared inside the loop, so each group call only ever sees the keys
                        // produced by its own feeding call.
                        string acKey = "";
                        string woKey = "";
                        //add livestock
                        try
                        {
                            DynamicParameters parameters = new DynamicParameters();


                            parameters.Add("adEventDate", fatteningFeeding.adEventDate);
                            parameters.Add("acTask", fatteningFeeding.acTask);
                            parameters.Add("acWorker", fatteningFeeding.acWorker);
                            parameters.Add("acGmid", fatteningFeeding.acGmid);
                            parameters.Add("acGroup", fatteningFeeding.acGroup);
                            parameters.Add("acMeal", fatteningFeeding.acMeal);
                            parameters.Add("anTotalHours", fatteningFeeding.anTotalHours);
                            parameters.Add("anNoOfAnimals", fatteningFeeding.anNoOfAnimals);
                            // The declared sizes (1, 1024 and 13 characters) set how much
                            // acStatus, acError and the two keys can carry back from the
                            // procedure.
                            parameters.Add("acStatus", null, dbType: DbType.String, direction: ParameterDirection.Output, 1);
                            parameters.Add("acError", null, dbType: DbType.String, direction: ParameterDirection.Output, 1024);
                            parameters.Add("acKey", null, dbType: DbType.String, direction: ParameterDirection.Output, 13);
                            parameters.Add("acWOKey", null, dbType: DbType.String, direction: ParameterDirection.Output, 13);

                            // Query runs buffered with the default timeout. Any rows it returns
                            // are ignored; only the output parameters are read afterwards.
                            conn.Query(procedureName, parameters, transaction, true, null, CommandType.StoredProcedure);

                            acKey = parameters.Get<string>("acKey");
                            woKey = parameters.Get<string>("acWOKey");
                            // An error from the feeding procedure stops the loop before the group
                            // procedure runs.
                            cError = parameters.Get<string>("acError");
                            // Get<string> yields null when the procedure leaves acError unset, and
                            // IsNullOrEmpty treats that the same as an empty string, so the item
                            // counts as successful.
                            if (!string.IsNullOrEmpty(cError))
                            {
                                break;
                            }
                        }
                        catch (Exception e)
                        {
                            // Any exception is folded into cError instead of leaving the method.
                            // For example, a message "Timeout" becomes "error Timeout; ". The loop
                            // then stops, and the final check skips the commit.
                            cError = "error " + e.Message + "; ";
                            break;
                        }

                        //add fattening group
                        try
                        {
                            // The group parameters are taken from the feeding's fatteningGroup. A
                            // null fatteningGroup throws inside this try and is reported through
                            // cError like any other exception.
                            DynamicParameters parameters = new DynamicParameters();

                            parameters.Add("IsInsert", fatteningFeeding.fatteningGroup.IsInsert);
                            parameters.Add("acBreed", fatteningFeeding.fatteningGroup.acBreed);
                            parameters.Add("acGMID", fatteningFeeding.fatteningGroup.acGMID);
                            parameters.Add("acWarehouse", fatteningFeeding.fatteningGroup.acWarehouse);
                            // adDocumentDate is filled from adDateOfArrival, so the group's
                            // document date sent here always equals its arrival date.
                            parameters.Add("adDocumentDate", fatteningFeeding.fatteningGroup.adDateOfArrival);
                            parameters.Add("acSetOfAnimalType", fatteningFeeding.fatteningGroup.acSetOfAnimalType);
                            parameters.Add("acMovedToGMID", fatteningFeeding.fatteningGroup.acMovedToGMID);
                            parameters.Add("acHerdCode", fatteningFeeding.fatteningGroup.acHerdCode);
                            parameters.Add("acTypeArrival", fatteningFeeding.fatteningGroup.acTypeArrival);
                            parameters.Add("acGmidArrival", fatteningFeeding.fatteningGroup.acGmidArrival);
                            parameters.Add("acEventType", fatteningFeeding.fatteningGroup.acEventType);
                            parameters.Add("acEventName", fatteningFeeding.fatteningGroup.acEventName);
                            parameters.Add("acHerdCodeMoveFrom", fatteningFeeding.fatteningGroup.acHerdCodeMoveFrom);
                            parameters.Add("acIdent", fatteningFeeding.fatteningGroup.acIdent);
                            parameters.Add("anNoOfAnimalsArrival", fatteningFeeding.fatteningGroup.anNoOfAnimalsArrival);
                            parameters.Add("anNoOfAnimalsCurrent", fatteningFeeding.fatteningGroup.anNoOfAnimalsCurrent);
                            parameters.Add("adDateOfArrival", fatteningFeeding.fatteningGroup.adDateOfArrival);
                            parameters.Add("anWeightArrival", fatteningFeeding.fatteningGroup.anWeightArrival);
                            parameters.Add("anWeightCurrent", fatteningFeeding.fatteningGroup.anWeightCurrent);

                            // Both types pass the feeding keys as acDocumentNo and acDocumentNo2.
                            // Pigs add the serial number, and poultry adds the two average
                            // weights; each group procedure receives only the extra parameters of
                            // its own branch.
                            if (fatteningType.Equals("PIG"))
                            {
                                parameters.Add("acSerialNo", fatteningFeeding.fatteningGroup.acSerialNo);
                                parameters.Add("acDocumentNo", acKey);
                                parameters.Add("acDocumentNo2", woKey);
                            }
                            else if (fatteningType.Equals("POULTRY"))
                            {
                                parameters.Add("acDocumentNo", acKey);
                                parameters.Add("acDocumentNo2", woKey);
                                parameters.Add("anWeightArrivalAverage", fatteningFeeding.fatteningGroup.anWeightArrivalAverage);
                                parameters.Add("anWeightCurrentAverage", fatteningFeeding.fatteningGroup.anWeightCurrentAverage);
                            }

                            // The group procedure is asked only for acStatus and acError. No key
                            // is requested, because nothing after this call needs one.
                            parameters.Add("acStatus", null, dbType: DbType.String, direction: ParameterDirection.Output, 1);
                            parameters.Add("acError", null, dbType: DbType.String, direction: ParameterDirection.Output, 1024);

                            conn.Query(fatteningProcedure, parameters, transaction, true, null, CommandType.StoredProcedure);

                            string acStatus = parameters.Get<string>("acStatus");
                            cError = parameters.Get<string>("acError");
                            // As with the feeding call, a non-empty acError from the group call
                            // ends the loop. The keys from this item's feeding are then rolled
                            // back with the rest.
                            if (!string.IsNullOrEmpty(cError))
                            {
                                break;
                            }
                        }
                        catch (Exception e)
                        {
                            cError = "error " + e.Message + "; ";
                            break;
                        }
                    }

                    // cError is empty only when the loop ran to the end with every call
                    // succeeding. On the false branch, the transaction is rolled back when the
                    // using block disposes it.
                    if (string.IsNullOrEmpty(cError))
                    {
                        transaction.Commit();
                        return true;

                    }
                    else
                    {
                        return false;
                    }

                }




            }

        }

        /// <summary>
        /// Adds disposal for fattening
        /// </summary>
        /// <param name="fatteningDisposalList">Added fattening disposal with fattening type poultry/pig</param>
        /// <param name="fatteningType">Fattening type (poultry or pig)</param>
        /// <param name="cError">Error</param>
        /// <returns>True or false</returns>
        public bool AddFatteningDisposal(IEnumerable<FatteningDisposal> fatteningDisposalList, string fatteningType, out string cError)
        {
            // Both procedure names are chosen before any connection is opened. A null
            // fatteningType throws NullReferenceException here, before anything is posted.
            string procedureName = "";
            string fatteningProcedure = "";

            cError = "";

            if (fatteningType.Equals("PIG"))
            {
                procedureName = "dbo.pFA_DoPostPigGroupDisposition";
                fatteningProcedure = "dbo.pFA_DoPostPigGroup";
            }
            else if (fatteningType.Equals("POULTRY"))
            {
                procedureName = "dbo.pFA_DoPostPoultryGroupDisposition";
                fatteningProcedure = "dbo.pFA_DoPostPoultryGroup";
            }

            // All disposals share this one transaction. An empty list skips the loop, so the empty
            // transaction is committed and the method returns true, unlike AddFatteningArrival,
            // which returns false for an empty list.
            using (SqlConnection conn = GetOpenConnection())
            {
                using (SqlTransaction transaction = conn.BeginTransaction())
                {
                    // Per disposal, the steps are: unit lookup and disposition procedure, a
                    // serial-number row for pigs, then the group procedure. The disposition's
                    // acKey ties the three steps together.
                    foreach (FatteningDisposal fatteningDisposal in fatteningDisposalList)
                    {
                        string acDocumentNo = "";

                        string acUM = "";

                        try
                        {


                            // The lookup key is the group's acBreed, which is also the acIdent
                            // passed to the disposition procedure and to the pig serial row below.
                            // A missing row gives a null acUm.
                            string sql = "select acUM from dbo.tHE_SetItem where acIdent=@acIdent";
                            //acUm
                            acUM = conn.Query<string>(sql, new { acIdent = fatteningDisposal.fatteningGroup.acBreed }, transaction).FirstOrDefault();

                            //decrease qty and finish
                            DynamicParameters parameters = new DynamicParameters();

                            parameters.Add("acIdent", fatteningDisposal.fatteningGroup.acBreed);
                            // anQty is the quantity of the disposal itself, not the group's animal
                            // count. It is reused unchanged as the serial row's quantity for pigs.
                            parameters.Add("anQty", fatteningDisposal.anQty);
                            parameters.Add("acWarehouse", fatteningDisposal.fatteningGroup.acWarehouse);
                            parameters.Add("acUm", acUM);
                            parameters.Add("acDocType", fatteningDisposal.acDocType);
                            parameters.Add("acIssuer", fatteningDisposal.acIssuer);
                            parameters.Add("anPrice", fatteningDisposal.anPrice);
                            parameters.Add("adDate", fatteningDisposal.adDate);
                            parameters.Add("acStatus", null, dbType: DbType.String, direction: ParameterDirection.Output, 1);
                            parameters.Add("acError", null, dbType: DbType.String, direction: ParameterDirection.Output, 1024);
                            // acKey is the only document key this procedure returns. Its
                            // 13-character size matches the keys read in the other methods.
                            parameters.Add("acKey", null, dbType: DbType.String, direction: ParameterDirection.Output, 13);

                            conn.Query(procedureName, parameters, transaction, true, null, CommandType.StoredProcedure);

                            // The disposal document key returned here is used by the serial number
                            // row and by the group update. A failure up to this point breaks out
                            // before either runs.
                            acDocumentNo = parameters.Get<string>("acKey");
                            cError = parameters.Get<string>("acError");
                            if (!string.IsNullOrEmpty(cError))
                            {
                                break;
                            }

                        }
                        catch (Exception e)
                        {
                            cError = "error " + e.Message + "; ";
                            break;

                        }


                        //is pig disposal with serial number
                        if (fatteningType.Equals("PIG"))
                        {
                            try
                            {
                                DynamicParameters parameters = new DynamicParameters();
                                parameters.Add("acSerialNo", fatteningDisposal.fatteningGroup.acSerialNo);
                                parameters.Add("anQty", fatteningDisposal.anQty);
                                parameters.Add("acKey", acDocumentNo);
                                parameters.Add("acIdent", fatteningDisposal.fatteningGroup.acBreed);


                                // Execute runs the insert as a text command on the open
                                // transaction with the default timeout. A failure is turned into
                                // cError by the catch below and stops the loop.
                                conn.Execute(@"insert into tHE_MoveItemSerialNo(acSerialNo, anQty, acKey, anNo, acIdent, acType, acSNWOType, anPackQty, adDateDue) 
		values(@acSerialNo, @anQty, @acKey, '1', @acIdent, 'K', '', '0', (SELECT CAST('' as datetime)))", parameters, transaction, null, null);
                            }
                            catch (Exception e)
                            {
                                cError = "error " + e.Message + "; ";
                                break;

                            }

                        }


                        //fattening group
                        try
                        {
                            // The group call records the departure: adDateOfDeparture is the
                            // disposal's adDate, and acDocumentNo is the disposition key read
                            // above.
                            DynamicParameters parameters = new DynamicParameters();


                            parameters.Add("IsInsert", fatteningDisposal.fatteningGroup.IsInsert);
                            parameters.Add("acGMID", fatteningDisposal.fatteningGroup.acGMID);
                            parameters.Add("acHerdCode", fatteningDisposal.fatteningGroup.acHerdCode);
                            parameters.Add("acIdent", fatteningDisposal.fatteningGroup.acIdent);
                            parameters.Add("acTypeArrival", fatteningDisposal.fatteningGroup.acTypeArrival);
                            parameters.Add("acMovedToGMID", fatteningDisposal.fatteningGroup.acMovedToGMID);
                            parameters.Add("acGMIDArrival", fatteningDisposal.fatteningGroup.acGmidArrival);
                            // In this path adDocumentDate comes from the group's own
                            // adDocumentDate, whereas the feeding, treatment and weighing paths
                            // send adDateOfArrival under that name.
                            parameters.Add("adDocumentDate", fatteningDisposal.fatteningGroup.adDocumentDate);
                            parameters.Add("acDocumentNo", acDocumentNo);
                            parameters.Add("acSetOfAnimalType", fatteningDisposal.fatteningGroup.acSetOfAnimalType);
                            parameters.Add("acWarehouse", fatteningDisposal.fatteningGroup.acWarehouse);
                            parameters.Add("anWeightArrival", fatteningDisposal.fatteningGroup.anWeightArrival);
                            parameters.Add("anWeightCurrent", fatteningDisposal.fatteningGroup.anWeightCurrent);
                            parameters.Add("anNoOfAnimalsArrival", fatteningDisposal.fatteningGroup.anNoOfAnimalsArrival);
                            parameters.Add("anNoOfAnimalsCurrent", fatteningDisposal.fatteningGroup.anNoOfAnimalsCurrent);
                            parameters.Add("adDateOfArrival", fatteningDisposal.fatteningGroup.adDateOfArrival);
                            parameters.Add("adDateOfDeparture", fatteningDisposal.adDate);
                            parameters.Add("acEventType", fatteningDisposal.fatteningGroup.acEventType);
                            parameters.Add("acEventName", fatteningDisposal.fatteningGroup.acEventName);
                            parameters.Add("acHerdCodeMoveFrom", fatteningDisposal.fatteningGroup.acHerdCodeMoveFrom);
                            parameters.Add("acBreed", fatteningDisposal.fatteningGroup.acBreed);

                            // Poultry adds the two average weights. Pigs add acAccompanyingID and
                            // acSerialNo, so the serial sent to the group procedure is the same
                            // one written to the serial row above.
                            if (fatteningType.Equals("POULTRY"))
                            {
                                parameters.Add("anWeightArrivalAverage", fatteningDisposal.fatteningGroup.anWeightArrivalAverage);
                                parameters.Add("anWeightCurrentAverage", fatteningDisposal.fatteningGroup.anWeightCurrentAverage);
                            }
                            else if (fatteningType.Equals("PIG"))
                            {
                                parameters.Add("acAccompanyingID", fatteningDisposal.fatteningGroup.acAccompanyingID);
                                parameters.Add("acSerialNo", fatteningDisposal.fatteningGroup.acSerialNo);
                            }

                            parameters.Add("acStatus", null, dbType: DbType.String, direction: ParameterDirection.Output, 1);
                            parameters.Add("acError", null, dbType: DbType.String, direction: ParameterDirection.Output, 1024);

                            conn.Query(fatteningProcedure, parameters, transaction, true, null, CommandType.StoredProcedure);

                            cError = parameters.Get<string>("acError");
                            if (!string.IsNullOrEmpty(cError))
                            {
                                break;
                            }

                        }
                        catch (Exception e)
                        {
                            cError = "error " + e.Message + "; ";
                            break;

                        }

                    }


                    // Commit runs only with an empty cError. Otherwise control falls through to
                    // return false, and disposing the transaction rolls back every disposal
                    // already posted in this call.
                    if (string.IsNullOrEmpty(cError))
                    {
                        transaction.Commit();
                        return true;

                    }



                }

            }

            return false;
        }

        /// <summary>
        /// Adds treatment for fattening
        /// </summary>
        /// <param name="fatteningTreatmentList">Added fattening treatment with fattening type poultry/pig</param>
        /// <param name="fatteningType">Fattening type (poultry or pig)</param>
        /// <param name="cError">Error</param>
        /// <returns>True or false</returns>
        public bool AddFatteningTreatments(IEnumerable<FatteningTreatment> fatteningTreatmentList, string fatteningType, out string cError)
        {
            // Declared outside the loop, but each successful treatment call overwrites it before
            // its group call, so every group receives the key of its own treatment.
            string acDocumentNo = "";
            string procedureName = "";
            string fatteningProcedure = "";

            cError = "";

            // A null fatteningType throws NullReferenceException here, before the connection is
            // opened.
            if (fatteningType.Equals("PIG"))
            {
                procedureName = "dbo.pFA_DoPostPigGroupTreatment";
                fatteningProcedure = "dbo.pFA_DoPostPigGroup";
            }
            else if (fatteningType.Equals("POULTRY"))
            {
                procedureName = "dbo.pFA_DoPostPoultryGroupTreatment";
                fatteningProcedure = "dbo.pFA_DoPostPoultryGroup";

            }

            using (SqlConnection conn = GetOpenConnection())
            {
                using (SqlTransaction transaction = conn.BeginTransaction())
                {

                    // Each treatment is posted, then its group is updated with that treatment's
                    // acKey. The first reported error or exception ends the loop and leaves the
                    // batch uncommitted; an empty list commits an empty transaction and returns
                    // true.
                    foreach (FatteningTreatment fatteningTreatment in fatteningTreatmentList)
                    {


                        //treatment
                        try
                        {
                            DynamicParameters parameters = new DynamicParameters();


                            parameters.Add("adEventDate", fatteningTreatment.adEventDate);
                            parameters.Add("adMeatWidhrawlEnd", fatteningTreatment.adMeatWidhrawlEnd);
                            parameters.Add("acTask", fatteningTreatment.acTask);
                            parameters.Add("acWorker", fatteningTreatment.acWorker);
                            parameters.Add("acGmid", fatteningTreatment.acGmid);
                            parameters.Add("acGroup", fatteningTreatment.acGroup);
                            parameters.Add("acDisease", fatteningTreatment.acDisease);
                            parameters.Add("acDiseaseType", fatteningTreatment.acDiseaseType);
                            parameters.Add("acVetService", fatteningTreatment.acVetService);
                            parameters.Add("anTotalHours", fatteningTreatment.anTotalHours);
                            parameters.Add("anNoOfAnimals", fatteningTreatment.anNoOfAnimals);
                            parameters.Add("anVetNo", fatteningTreatment.anVetNo);
                            parameters.Add("anCost", fatteningTreatment.anCost);

                            // Only poultry treatments send medicine, quantity and warehouse, and
                            // these come from the treatment's fatteningGroup rather than the
                            // treatment itself.
                            if (fatteningType.Equals("POULTRY"))
                            {
                                parameters.Add("acMedicine", fatteningTreatment.fatteningGroup.acMedicine);
                                parameters.Add("anQty", fatteningTreatment.fatteningGroup.anQty);
                                parameters.Add("acWarehouse", fatteningTreatment.fatteningGroup.acWarehouse);
                            }

                            parameters.Add("acStatus", null, dbType: DbType.String, direction: ParameterDirection.Output, 1);
                            parameters.Add("acError", null, dbType: DbType.String, direction: ParameterDirection.Output, 1024);
                            parameters.Add("acKey", null, dbType: DbType.String, direction: ParameterDirection.Output, 13);


                            conn.Query(procedureName, parameters, transaction, true, null, CommandType.StoredProcedure);

                            // acError is checked before acKey is read, so a failed treatment never
                            // changes acDocumentNo; the break leaves its group call unrun.
                            cError = parameters.Get<string>("acError");
                            if (!string.IsNullOrEmpty(cError))
                            {
                                break;
                            }
                            acDocumentNo = parameters.Get<string>("acKey");

                        }
                        catch (Exception e)
                        {
                            cError = "error " + e.Message + "; ";
                            break;

                        }

                        //fattening group
                        try
                        {
                            DynamicParameters parameters = new DynamicParameters();

                            // The group parameters follow the feeding path: adDocumentDate is
                            // filled from adDateOfArrival, and the serial number is sent only for
                            // pigs.
                            parameters.Add("IsInsert", fatteningTreatment.fatteningGroup.IsInsert);
                            parameters.Add("acBreed", fatteningTreatment.fatteningGroup.acBreed);
                            parameters.Add("acGMID", fatteningTreatment.fatteningGroup.acGMID);
                            parameters.Add("acWarehouse", fatteningTreatment.fatteningGroup.acWarehouse);
                            parameters.Add("adDocumentDate", fatteningTreatment.fatteningGroup.adDateOfArrival);
                            parameters.Add("acSetOfAnimalType", fatteningTreatment.fatteningGroup.acSetOfAnimalType);
                            parameters.Add("acMovedToGMID", fatteningTreatment.fatteningGroup.acMovedToGMID);

                            if (fatteningType.Equals("PIG"))
                            {
                                parameters.Add("acSerialNo", fatteningTreatment.fatteningGroup.acSerialNo);
                            }

                            parameters.Add("acHerdCode", fatteningTreatment.fatteningGroup.acHerdCode);
                            parameters.Add("acTypeArrival", fatteningTreatment.fatteningGroup.acTypeArrival);
                            parameters.Add("acGmidArrival", fatteningTreatment.fatteningGroup.acGmidArrival);
                            parameters.Add("acEventType", fatteningTreatment.fatteningGroup.acEventType);
                            parameters.Add("acEventName", fatteningTreatment.fatteningGroup.acEventName);
                            parameters.Add("acHerdCodeMoveFrom", fatteningTreatment.fatteningGroup.acHerdCodeMoveFrom);
                            parameters.Add("acIdent", fatteningTreatment.fatteningGroup.acIdent);
                            parameters.Add("anNoOfAnimalsArrival", fatteningTreatment.fatteningGroup.anNoOfAnimalsArrival);
                            parameters.Add("anNoOfAnimalsCurrent", fatteningTreatment.fatteningGroup.anNoOfAnimalsCurrent);
                            parameters.Add("adDateOfArrival", fatteningTreatment.fatteningGroup.adDateOfArrival);
                            parameters.Add("anWeightArrival", fatteningTreatment.fatteningGroup.anWeightArrival);
                            parameters.Add("anWeightCurrent", fatteningTreatment.fatteningGroup.anWeightCurrent);
                            // The key of the treatment posted just above. In this path it is sent
                            // as the only document number; there is no second key.
                            parameters.Add("acDocumentNo", acDocumentNo);

                            // As in the other group calls, poultry adds the two average weights
                            // from the group.
                            if (fatteningType.Equals("POULTRY"))
                            {
                                parameters.Add("anWeightArrivalAverage", fatteningTreatment.fatteningGroup.anWeightArrivalAverage);
                                parameters.Add("anWeightCurrentAverage", fatteningTreatment.fatteningGroup.anWeightCurrentAverage);
                            }

                            parameters.Add("acStatus", null, dbType: DbType.String, direction: ParameterDirection.Output, 1);
                            parameters.Add("acError", null, dbType: DbType.String, direction: ParameterDirection.Output, 1024);


                            conn.Query(fatteningProcedure, parameters, transaction, true, null, CommandType.StoredProcedure);

                            cError = parameters.Get<string>("acError");
                            if (!string.IsNullOrEmpty(cError))
                            {
                                break;
                            }

                        }
                        catch (Exception e)
                        {
                            cError = "error " + e.Message + "; ";
                            break;

                        }

                    }


                    // Commit only when every treatment and group call reported no error. Otherwise
                    // the method returns false at its end, and the transaction is rolled back on
                    // dispose.
                    if (string.IsNullOrEmpty(cError))
                    {
                        transaction.Commit();
                        return true;

                    }

                }

            }

            return false;
        }

        /// <summary>
        /// Adds weighing for fattening
        /// </summary>
        /// <param name="fatteningWeighinglist">Added fattening weighing with fattening type poultry/pig</param>
        /// <param name="fatteningType">Fattening type (poultry or pig)</param>
        /// <param name="cError">Error</param>
        /// <returns>True or false</returns>
        public bool AddFatteningWeighing(IEnumerable<FatteningGroup> fatteningWeighinglist, string fatteningType, out string cError)
        {
            string procedureName = "";
            string fatteningProcedure = "";

            // The weight procedure is the event call; its pig or poultry variant is chosen here
            // together with the group procedure. A null fatteningType throws before cError is ever
            // assigned.
            if (fatteningType.Equals("PIG"))
            {
                procedureName = "dbo.pFA_DoPostPigGroupWeight";
                fatteningProcedure = "dbo.pFA_DoPostPigGroup";
            }
            else if (fatteningType.Equals("POULTRY"))
            {
                procedureName = "dbo.pFA_DoPostPoultryGroupWeight";
                fatteningProcedure = "dbo.pFA_DoPostPoultryGroup";
            }

            cError = "";
            // Reused across iterations, but each lookup reassigns it before the weight call reads
            // it.
            string acUM = "";

            using (SqlConnection conn = GetOpenConnection())
            {
                using (SqlTransaction transaction = conn.BeginTransaction())
                {
                    // The order is reversed compared with the other postings: the group procedure
                    // runs first with the group's own acDocumentNo, then the weight procedure
                    // posts the quantity. The weight procedure's acKey output is declared but
                    // never read.
                    foreach (FatteningGroup fg in fatteningWeighinglist)
                    {

                        //fattening group
                        try
                        {
                            DynamicParameters parameters = new DynamicParameters();


                            parameters.Add("acBreed", fg.acBreed);

                            if (fatteningType.Equals("PIG"))
                            {
                                parameters.Add("acSerialNo", fg.acSerialNo);
                            }

                            parameters.Add("acHerdCode", fg.acHerdCode);
                            parameters.Add("acTypeArrival", fg.acTypeArrival);
                            parameters.Add("acGmidArrival", fg.acGmidArrival);
                            // Unlike the other group calls, no key from this method is used here;
                            // the document number is whatever the input group carries.
                            parameters.Add("acDocumentNo", fg.acDocumentNo);
                            parameters.Add("acEventType", fg.acEventType);
                            parameters.Add("acEventName", fg.acEventName);
                            parameters.Add("acHerdCodeMoveFrom", fg.acHerdCodeMoveFrom);
                            parameters.Add("acIdent", fg.acIdent);
                            parameters.Add("anNoOfAnimalsArrival", fg.anNoOfAnimalsArrival);
                            parameters.Add("adDateOfArrival", fg.adDateOfArrival);
                            // adDocumentDate again takes adDateOfArrival, so the two dates sent
                            // are equal.
                            parameters.Add("adDocumentDate", fg.adDateOfArrival);
                            parameters.Add("anWeightArrival", fg.anWeightArrival);
                            parameters.Add("anWeightCurrent", fg.anWeightCurrent);
                            parameters.Add("IsInsert", fg.IsInsert);
                            parameters.Add("acSetOfAnimalType", fg.acSetOfAnimalType);
                            parameters.Add("acGMID", fg.acGMID);
                            parameters.Add("acMovedToGMID", fg.acMovedToGMID);
                            parameters.Add("acWarehouse", fg.acWarehouse);
                            parameters.Add("anNoOfAnimalsCurrent", fg.anNoOfAnimalsCurrent);

                            if (fatteningType.Equals("POULTRY"))
                            {
                                // Poultry averages are sent as 0.0 here rather than taken from the
                                // group.
                                parameters.Add("anWeightArrivalAverage", 0.0);
                                parameters.Add("anWeightCurrentAverage", 0.0);
                            }


                            parameters.Add("acStatus", null, dbType: DbType.String, direction: ParameterDirection.Output, 1);
                            parameters.Add("acError", null, dbType: DbType.String, direction: ParameterDirection.Output, 1024);


                            // An error from the group procedure stops the loop, and nothing is
                            // committed.
                            conn.Query(fatteningProcedure, parameters, transaction, true, null, CommandType.StoredProcedure);

                            cError = parameters.Get<string>("acError");
                            if (!string.IsNullOrEmpty(cError))
                            {
                                break;
                            }

                        }
                        catch (Exception e)
                        {
                            cError = "error " + e.Message + "; ";
                            break;

                        }

                        //acUM
                        string sql = "select acUM from dbo.tHE_SetItem where acIdent=@acIdent";
                        // This lookup is outside any try, so an exception from it leaves the
                        // method instead of becoming cError. The using blocks then dispose the
                        // uncommitted transaction, undoing this group call and earlier items.
                        acUM = conn.Query<string>(sql, new { acIdent = fg.acBreed }, transaction).FirstOrDefault();

                        //arrival
                        try
                        {
                            DynamicParameters parameters = new DynamicParameters();

                            // The weight posting uses acBreed as ident, the arrival animal count
                            // as quantity, and acHerdCode as warehouse. acDocType and acIssuer are
                            // sent empty.
                            parameters.Add("acIdent", fg.acBreed);
                            parameters.Add("anQty", fg.anNoOfAnimalsArrival);
                            parameters.Add("acWarehouse", fg.acHerdCode);
                            parameters.Add("acUM", acUM);
                            parameters.Add("acDocType", "");
                            parameters.Add("acIssuer", "");
                            parameters.Add("adDate", fg.adDateOfArrival);
                            // anWeight is the current weight, while poultry's anWeightAverage
                            // below is taken from anWeightArrival.
                            parameters.Add("anWeight", fg.anWeightCurrent);
                            parameters.Add("anNoOfAnimals", fg.anNoOfAnimalsArrival);
                            parameters.Add("acGMID", fg.acGMID);
                            parameters.Add("acHerdCode", fg.acHerdCode);
                            parameters.Add("acHerdName", fg.acHerdName);
                            parameters.Add("acBreed", fg.acBreed);

                            if (fatteningType.Equals("POULTRY"))
                            {
                                parameters.Add("anWeightAverage", fg.anWeightArrival);
                            }
                            if (fatteningType.Equals("PIG"))
                            {
                                parameters.Add("acSerialNo", fg.acSerialNo);
                            }

                            parameters.Add("acStatus", null, dbType: DbType.String, direction: ParameterDirection.Output, 1);
                            parameters.Add("acError", null, dbType: DbType.String, direction: ParameterDirection.Output, 1024);
                            parameters.Add("acKey", null, dbType: DbType.String, direction: ParameterDirection.Output, 13);

                            conn.Query(procedureName, parameters, transaction, true, null, CommandType.StoredProcedure);

                            // A non-empty acError here stops the loop after this item's group call
                            // already ran. That group call is undone with the rest when the
                            // transaction is disposed without commit.
                            cError = parameters.Get<string>("acError");
                            if (!string.IsNullOrEmpty(cError))
                            {
                                break;
                            }

                        }
                        catch (Exception e)
                        {
                            cError = "error " + e.Message + "; ";
                            break;

                        }
                    }

                    // Commit only when both calls succeeded for every group. An empty list commits
                    // nothing and returns true.
                    if (string.IsNullOrEmpty(cError))
                    {
                        transaction.Commit();
                        return true;

                    }

                }
            }

            return false;
        }

        /// <summary>
        /// Adds internal transfers
        /// </summary>
        /// <param name="arrival">Added fattening arrival with fattening type pig</param>
        /// <param name="cError">Error</param>
        /// <returns>True or false</returns>
        public bool AddFatteningInternalTransfers(FatteningArrival arrival, out string cError)
        {
            // This flow is pig only and runs on one transaction: serial check, warehouse arrival,
            // serial row, internal work order, then dbo.pFA_DoPostPigGroup with both keys. No step
            // here is wrapped in try/catch.
            string acDocumentNo = "";
            string acDocumentNo2 = "";
            string acSerial = "";
            // The work order returns its key as acKeyInvoice, which is stored in acDocumentNo2 for
            // the group call.
            string woProcedure = "pFA_DoPostPigGroupInternal";
            string fatteningProcedure = "dbo.pFA_DoPostPigGroup";


            cError = "";

            using (SqlConnection conn = GetOpenConnection())
            {
                using (SqlTransaction transaction = conn.BeginTransaction())
                {

                    string acUM = "";
                    // getSerial receives the group's acSerialNo and can set acSerial through its
                    // ref argument. Whatever value it leaves is used for the serial row and the
                    // group call, instead of the group's own acSerialNo.
                    string sql = "";

                    //serial check
                    BaseRepository.getSerial(arrival.group.acSerialNo, ref acSerial, conn, transaction);

                    //acUM
                    sql = "select acUM from dbo.tHE_SetItem where acIdent=@acIdent";
                    // Null when no tHE_SetItem row matches the document's acIdent. The null is
                    // passed to PutIdentToWarehouse as acUm.
                    acUM = conn.Query<string>(sql, new { acIdent = arrival.document.acIdent }, transaction).FirstOrDefault();

                    //arrival
                    acDocumentNo = this.PutIdentToWarehouse(arrival.document, acUM, conn, transaction, out cError);
                    // Returning here leaves the transaction uncommitted, so nothing from this call
                    // is kept once it is disposed.
                    if (!string.IsNullOrEmpty(cError))
                    {
                        return false;
                    }

                    //put serial number
                    this.PutSerialNumberForInternalTransfer(arrival.group, acSerial, acDocumentNo, conn, transaction);


                    //execute work order
                    arrival.group.acAnimalsList = arrival.group.acAnimalsList.Replace("\r", "\r");

                    // Apart from the fixed literals, the work order takes the group's document
                    // date, its acGmidArrival subject, arrival count and animal list. The invoice
                    // key comes back in acKeyInvoice.
                    DynamicParameters parameters = new DynamicParameters();


                    parameters.Add("acIsGroupMove ", "T");
                    parameters.Add("acMoveType ", "EO");
                    parameters.Add("acTypeOfElimOther ", "");
                    parameters.Add("acSetOfAnimalType ", "906");
                    parameters.Add("adDateOfElim ", arrival.group.adDocumentDate);
                    parameters.Add("acMovedFromSubject ", arrival.group.acGmidArrival);
                    parameters.Add("acMovedToSubject ", arrival.group.acGmidArrival);
                    parameters.Add("anAnimalCount ", arrival.group.anNoOfAnimalsArrival);
                    parameters.Add("acAnimalsList", arrival.group.acAnimalsList);
                    parameters.Add("adDateInvoice", arrival.group.adDocumentDate);
                    parameters.Add("acWeightInAnimalsList ", "T");
                    parameters.Add("acStatus", null, dbType: DbType.String, direction: ParameterDirection.Output, 1);
                    parameters.Add("acError", null, dbType: DbType.String, direction: ParameterDirection.Output, 1024);
                    parameters.Add("acKeyInvoice", null, dbType: DbType.String, direction: ParameterDirection.Output, 13);

                    // Exceptions from this call, or from any earlier step, are not caught. They
                    // propagate to the caller after the transaction is disposed without commit.
                    conn.Query(woProcedure, parameters, transaction, true, null, CommandType.StoredProcedure);

                    // The invoice key is read before the error check; on error it is discarded
                    // together with the rolled-back transaction.
                    acDocumentNo2 = parameters.Get<string>("acKeyInvoice");
                    cError = parameters.Get<string>("acError");
                    if (!string.IsNullOrEmpty(cError))
                    {
                        return false;
                    }

                    //fattening group
                    DynamicParameters groupParameters = new DynamicParameters();

                    // acSerialNo below is the acSerial from getSerial, acDocumentNo is the
                    // warehouse key, and acDocumentNo2 is the work-order key. Together they link
                    // the group to both postings.
                    groupParameters.Add("acSetOfAnimalType", arrival.group.acSetOfAnimalType);
                    groupParameters.Add("IsInsert", arrival.group.IsInsert);
                    groupParameters.Add("acGMID", arrival.group.acGMID);
                    groupParameters.Add("acMovedToGMID", arrival.group.acMovedToGMID);
                    groupParameters.Add("acGMIDArrival", arrival.group.acGmidArrival);
                    groupParameters.Add("acHerdCode", arrival.group.acHerdCode);
                    groupParameters.Add("acBreed", arrival.group.acBreed);
                    groupParameters.Add("acIdent", arrival.group.acIdent);
                    groupParameters.Add("acTypeArrival", arrival.group.acTypeArrival);
                    groupParameters.Add("acDocumentNo", acDocumentNo);
                    groupParameters.Add("acDocumentNo2", acDocumentNo2);
                    groupParameters.Add("adDocumentDate", arrival.group.adDocumentDate);
                    groupParameters.Add("adDateOfArrival", arrival.group.adDateOfArrival);
                    groupParameters.Add("acSerialNo", acSerial);
                    groupParameters.Add("acWarehouse", arrival.group.acWarehouse);
                    groupParameters.Add("anWeightArrival", arrival.group.anWeightArrival);
                    groupParameters.Add("anWeightCurrent", arrival.group.anWeightCurrent);
                    groupParameters.Add("anNoOfAnimalsArrival", arrival.group.anNoOfAnimalsArrival);
                    groupParameters.Add("anNoOfAnimalsCurrent", arrival.group.anNoOfAnimalsCurrent);
                    groupParameters.Add("acEventType", arrival.group.acEventType);
                    groupParameters.Add("acEventName", arrival.group.acEventName);
                    groupParameters.Add("acHerdCodeMoveFrom", arrival.group.acHerdCodeMoveFrom);
                    groupParameters.Add("acStatus", null, dbType: DbType.String, direction: ParameterDirection.Output, 1);
                    groupParameters.Add("acError", null, dbType: DbType.String, direction: ParameterDirection.Output, 1024);

                    // An error from the work order has already returned false above; the group
                    // procedure's acError decides the commit.
                    conn.Query(fatteningProcedure, groupParameters, transaction, true, null, CommandType.StoredProcedure);

                    cError = groupParameters.Get<string>("acError");

                    if (string.IsNullOrEmpty(cError))
                    {
                        transaction.Commit();
                        return true;
                    }
                    else
                    {
                        return false;
                    }



                }

            }


        }

        /// <summary>
        /// Adds group
        /// </summary>
        /// <param name="group">Fattening group</param>
        /// <param name="acDocumentNo">Document number</param>
        /// <param name="fatteningType">Fattening type</param>
        /// <param name="conn">SQLConnection</param>
        /// <param name="trans">SQLTransaction</param>
        /// <param name="cError">Error</param>
        /// <returns>True or false</returns>
        private bool AddGroup(FatteningGroup group, string acDocumentNo, string fatteningType, SqlConnection conn, SqlTransaction trans, out string cError)
        {
            // PIG maps to the pig group procedure, and both POULTRY and HEN map to the poultry
            // one. Matching is case-sensitive, and fatteningType must not be null.
            string procedureName = "";

            if (fatteningType.Equals("PIG"))
            {
                procedureName = "dbo.pFA_DoPostPigGroup";
            }
            else if (fatteningType.Equals("POULTRY") || fatteningType.Equals("HEN"))
            {
                procedureName = "dbo.pFA_DoPostPoultryGroup";
            }

            //add fattening group
            DynamicParameters parameters = new DynamicParameters();
            // These parameters are common to both types. acContractNo is sent only on this arrival
            // path and not by the other group calls in this repository.
            parameters.Add("IsInsert", group.IsInsert);
            parameters.Add("acGMID", group.acGMID);
            parameters.Add("acHerdCode", group.acHerdCode);
            parameters.Add("acIdent", group.acIdent);
            parameters.Add("acTypeArrival", group.acTypeArrival);
            parameters.Add("acMovedToGMID", group.acMovedToGMID);
            parameters.Add("acGMIDArrival", group.acGmidArrival);
            parameters.Add("adDocumentDate", group.adDocumentDate);
            parameters.Add("acDocumentNo", acDocumentNo);
            parameters.Add("acSetOfAnimalType", group.acSetOfAnimalType);
            parameters.Add("acWarehouse", group.acWarehouse);
            parameters.Add("anWeightArrival", group.anWeightArrival);
            parameters.Add("anWeightCurrent", group.anWeightCurrent);
            parameters.Add("anNoOfAnimalsArrival", group.anNoOfAnimalsArrival);
            parameters.Add("anNoOfAnimalsCurrent", group.anNoOfAnimalsCurrent);
            parameters.Add("adDateOfArrival", group.adDateOfArrival);
            parameters.Add("acEventType", group.acEventType);
            parameters.Add("acEventName", group.acEventName);
            parameters.Add("acHerdCodeMoveFrom", group.acHerdCodeMoveFrom);
            parameters.Add("acBreed", group.acBreed);
            parameters.Add("acContractNo", group.acContractNo);

            // Poultry and hen groups add decimal average weights and ageWeeks as anAgeInWeeks
            // (Int32). Pigs add acAccompanyingID as a string and acSerialNo.
            if (fatteningType.Equals("POULTRY") || fatteningType.Equals("HEN"))
            {
                parameters.Add("anWeightArrivalAverage", group.anWeightArrivalAverage, DbType.Decimal);
                parameters.Add("anWeightCurrentAverage", group.anWeightCurrentAverage, DbType.Decimal);
                parameters.Add("anAgeInWeeks", group.ageWeeks, DbType.Int32);
            }
            else if (fatteningType.Equals("PIG"))
            {
                parameters.Add("acAccompanyingID", group.acAccompanyingID, DbType.String);
                parameters.Add("acSerialNo", group.acSerialNo);
            }

            parameters.Add("acStatus", null, dbType: DbType.String, direction: ParameterDirection.Output, 1);
            parameters.Add("acError", null, dbType: DbType.String, direction: ParameterDirection.Output, 1024);

            // There is no try here, so an exception propagates to AddFatteningArrival, which does
            // not catch it either. Only a reported acError becomes a false result.
            conn.Query(procedureName, parameters, trans, true, null, CommandType.StoredProcedure);

            cError = parameters.Get<string>("acError");
            string acStatus = parameters.Get<string>("acStatus");

            // An empty acError means the group was posted; the caller commits the transaction.
            if (string.IsNullOrEmpty(cError))
            {
                return true;

            }
            else
            {
                return false;
            }


        }

        /// <summary>
        /// Puts serial number
        /// </summary>
        /// <param name="group">Fattening group</param>
        /// <param name="acDocumentNo">Document number</param>
        /// <param name="conn">SQLConnection</param>
        /// <param name="trans">SQLTransaction</param>
        private void PutSerialNumber(FatteningGroup group, string acDocumentNo, SqlConnection conn, SqlTransaction trans)
        {
            // Writes one serial-number row linking the group's serial to the warehouse document
            // acKey. anNo, acType, acSNWOType, anPackQty and adDateDue are fixed in the SQL.
            string sql = @"insert into tHE_MoveItemSerialNo(acSerialNo, anQty, acKey, anNo, acIdent, acType, acSNWOType, anPackQty, adDateDue) 
                                values(@acSerialNo, @anQty, @acKey, '1', @acIdent, 'K', '', '0', (SELECT CAST('' as datetime)))";

            // The group object serves as the parameter template, so @acSerialNo and @acIdent are
            // bound by name from its acSerialNo and acIdent properties. Only acKey and anQty are
            // added explicitly.
            DynamicParameters parameters = new DynamicParameters(group);
            parameters.Add("acKey", acDocumentNo, DbType.String);
            // anQty is the group's current animal count, typed as a string parameter.
            parameters.Add("anQty", group.anNoOfAnimalsCurrent, DbType.String);


            conn.Execute(sql, parameters, trans, null, null);

        }

        /// <summary>
        /// Puts serial number for given group of animals
        /// </summary>
        /// <param name="group">Animal group</param>
        /// <param name="acDocumentNo">Animal document number</param>
        /// <param name="conn">SQLConnection</param>
        /// <param name="trans">SQLTransaction</param>
        private void PutSerialNumberForInternalTransfer(FatteningGroup group, string acSerial, string acDocumentNo, SqlConnection conn, SqlTransaction trans)
        {
            // Same insert as PutSerialNumber, but every value is bound explicitly. The serial is
            // the caller's acSerial, and the ident is the group's acBreed rather than its acIdent.
            string sql = @"insert into tHE_MoveItemSerialNo(acSerialNo, anQty, acKey, anNo, acIdent, acType, acSNWOType, anPackQty, adDateDue) 
                                values(@acSerialNo, @anQty, @acKey, '1', @acIdent, 'K', '', '0', (SELECT CAST('' as datetime)))";

            DynamicParameters parameters = new DynamicParameters();
            parameters.Add("acKey", acDocumentNo, DbType.String);
            parameters.Add("acIdent", group.acBreed, DbType.String);
            // The quantity is the group's current animal count, sent as a string parameter as in
            // PutSerialNumber.
            parameters.Add("anQty", group.anNoOfAnimalsCurrent, DbType.String);
            parameters.Add("acSerialNo", acSerial, DbType.String);


            conn.Execute(sql, parameters, trans, null, null);

        }

        /// <summary>
        /// Puts ident to warehouse
        /// </summary>
        /// <param name="document">Arrival document</param>
        /// <param name="acUm">Unit of measure</param>
        /// <param name="conn">SQLConnection</param>
        /// <param name="trans">SQLTransaction</param>
        /// <param name="cError">Error</param>
        /// <returns>Document number</returns>
        private string PutIdentToWarehouse(Document document, string acUm, SqlConnection conn, SqlTransaction trans, out string cError)
        {
            // Posts the arrival document and returns the acKey the procedure generates. Callers
            // use this key for the serial row and the group call.
            string procedureName = "dbo.pFA_PutIdentToWarehouse";

            // Document properties become procedure parameters by name. A failed posting returns
            // its acError in cError.
            DynamicParameters parameters = new DynamicParameters(document);
            parameters.Add("acUm", acUm, DbType.String);
            parameters.Add("acStatus", null, dbType: DbType.String, direction: ParameterDirection.Output, 1);
            parameters.Add("acError", null, dbType: DbType.String, direction: ParameterDirection.Output, 1024);
            parameters.Add("acKey", null, dbType: DbType.String, direction: ParameterDirection.Output, 13);

            conn.Query(procedureName, parameters, trans, true, null, CommandType.StoredProcedure);

            // cError is set from acError even on success, where it is empty or null. The key is
            // returned either way, so callers must check cError before using it, as both callers
            // do.
            cError = parameters.Get<string>("acError");
            string acStatus = parameters.Get<string>("acStatus");

            return parameters.Get<string>("acKey");
        }

        #endregion

    }
}
