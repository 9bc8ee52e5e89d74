/*
 * Saves one livestock health treatment through session temp tables. The whole call runs on a
 * single open connection because #temp tables exist only for that session. First the tables are
 * created or emptied. Then they are filled with the treatment, its medications numbered in order,
 * and the animal selection. Last, the script from SQLCommandsHelper.fillScriptForVetTempTables
 * reads them on that same connection. The isUnicode flag, which the caller supplies, decides
 * whether the text columns of the temp tables are created as national types.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Dynamic;
using System.Linq;
using Dapper;
using BraroTra;
using BraroTra.Repository;
using Model.Animals.Health;

namespace VetWebApi.Repository.Invoice
{
    public class LivestockHealthRepository : BaseRepository
    {
        public LivestockHealthRepository(string sqlConnection)
            : base(sqlConnection)
        {
        }

        /// <summary>
        /// Fills the session's health temp tables (the treatment, its medications with their
        /// sequence numbers, the selected animals) and runs SQLCommandsHelper.fillScriptForVetTempTables
        /// on the same connection, which writes tFA_LiveStockHealth and tFA_LiveStockHealthMedical
        /// and recalculates the status of the animals. A failure of the script reaches the caller
        /// as an exception.
        /// </summary>
        public bool InsertOrUpdateHealth(LivestockHealthModel health, out string error, bool isUnicode)
        {
            // error stays empty, and the method only ever returns true. A failing SQL call
            // surfaces as an exception instead.
            error = "";
            using (SqlConnection conn = GetOpenConnection())
            {
                // Each table is created when the session lacks it and emptied when it already
                // exists. Either way every call starts from empty tables.
                string createSql = @"IF OBJECT_ID('TempDB..#temp_LiveStockHealth') IS NULL
BEGIN
  create table #temp_LiveStockHealth (
    acIsGroupInput char (1) null,
    acSetOfAnimalType char (3) null,
    acAnimal varchar (30) null,
    anNo int null,
    anGroupInputID int null,
    adDate datetime null,
    acType varchar (30) null,
    acCode varchar (30) null,
    acVetService varchar (30) null,
    anVetNo int null,
    acDiagnosis varchar (2000) null,
    adEndWithdrawalMilk datetime null,
    adEndWithdrawalMeat datetime null,
    adDateEnd datetime null )
END
ELSE
BEGIN
  delete from #temp_LiveStockHealth
END
;
IF OBJECT_ID('TempDB..#temp_LiveStockHealthMedical') IS NULL
BEGIN
  create table #temp_LiveStockHealthMedical (
    anSeqNo int null,
    acMedical varchar (30) null,
    anQty decimal (19, 6) null,
    acUM char (3) null,
    adDateEnd datetime null,
    anRepetitions int null )
END
ELSE
BEGIN
  delete from #temp_LiveStockHealthMedical
END
;
IF OBJECT_ID('TempDB..#temp_HealthAnimalsSelect') IS NULL
BEGIN
  create table #temp_HealthAnimalsSelect (
    acSetOfAnimalType char (3) null,
    acAnimal varchar (30) null,
    acWasSelected char (1) null,
    acIsSelected char (1) null )
END
ELSE
BEGIN
  delete from #temp_HealthAnimalsSelect
END
;";
                // For a Unicode database, char and varchar become nchar and nvarchar, so the temp
                // tables match that edition's nvarchar text columns.
                conn.Execute(isUnicode ? replaceTextForUnicode(createSql) : createSql);

                Temp_LiveStockHealth treatment = health.temp_LivestockHealth;
                using (SqlCommand cmd = new SqlCommand(@"insert into #temp_LiveStockHealth (acIsGroupInput, acSetOfAnimalType, acAnimal, anNo, anGroupInputID, adDate, acType, acCode,
                                                           acVetService, anVetNo, acDiagnosis, adEndWithdrawalMilk, adEndWithdrawalMeat, adDateEnd)
                                                         values (@acIsGroupInput, @acSetOfAnimalType, @acAnimal, @anNo, @anGroupInputID, @adDate, @acType, @acCode,
                                                           @acVetService, @anVetNo, @acDiagnosis, @adEndWithdrawalMilk, @adEndWithdrawalMeat, @adDateEnd)", conn))
                {
                    // The treatment's text dates become dates in setCmdParamsFromObject.
                    IDictionary<string, object> values = new ExpandoObject();
                    // Every public property of the treatment is collected under its own name,
                    // including ones the insert does not name, such as acIsInsert.
                    foreach (var property in treatment.GetType().GetProperties())
                    {
                        values[property.Name] = property.GetValue(treatment);
                    }
                    // The values go to DBHelper together, so the date conversion noted above
                    // applies to every column at once.
                    DBHelper.setCmdParamsFromObject(cmd, values);
                    cmd.ExecuteNonQuery();
                }

                // anSeqNo numbers the medications from 1 in list order. With three medications
                // they get 1, 2 and 3.
                int anSeqNo = 0;
                foreach (Temp_LivestockHealthMedical medical in health.temp_LivestockHealthMedical)
                {
                    anSeqNo++;
                    // Unlike the treatment, the medication values are passed as the model holds
                    // them, without going through DBHelper.
                    conn.Execute(@"insert into #temp_LiveStockHealthMedical (anSeqNo, acMedical, anQty, acUM, adDateEnd, anRepetitions)
                                   values (@anSeqNo, @acMedical, @anQty, @acUM, @adDateEnd, @anRepetitions)",
                        new { anSeqNo = anSeqNo, acMedical = medical.acMedical, anQty = medical.anQty, acUM = medical.acUM, adDateEnd = medical.adDateEnd, anRepetitions = medical.anRepetitions });
                }

                // Rows bind by Temp_SelectedLivestock's property names, so both acWasSelected and
                // acIsSelected are stored for the script to compare.
                foreach (Temp_SelectedLivestock animal in health.temp_SelectedLivestock)
                {
                    conn.Execute(@"insert into #temp_HealthAnimalsSelect (acSetOfAnimalType, acAnimal, acWasSelected, acIsSelected)
                                   values (@acSetOfAnimalType, @acAnimal, @acWasSelected, @acIsSelected)", animal);
                }

                // The animals whose status is recalculated: the treated animal, or for a group input
                // the selected ones, one per line as the "List" parameters are sent.
                string acAnimalsList = treatment.acIsGroupInput == "T"
                    ? String.Join("\r", health.temp_SelectedLivestock.Where(a => a.acIsSelected == "T").Select(a => a.acAnimal))
                    : treatment.acAnimal;

                // The script must run on this same connection to see the three filled temp tables.
                // For a group input with A1 and A2 selected and A3 not, acAnimalsList is "A1\rA2".
                // For a single input it is just the treated animal.
                conn.Execute(SQLCommandsHelper.fillScriptForVetTempTables(), new
                {
                    acIsGroupInput = treatment.acIsGroupInput,
                    acIsInsert = treatment.acIsInsert,
                    acSetOfAnimalType = treatment.acSetOfAnimalType,
                    acAnimalsList = acAnimalsList
                });
            }
            return true;
        }
    }
}
