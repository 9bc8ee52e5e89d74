/*
 * Reads predefined animal-group filter rows changed within a sync window, using Dapper over a
 * connection from the base repository.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using BraroTra.Repository;
using Model.Bluetooth;
using VetWebApi.Models;

namespace VetWebApi.Repository.Document
{
    public class BluetoothRepository : BaseRepository
    {
        public BluetoothRepository(string sqlConnectionString)
            : base(sqlConnectionString)
        {
        }

        public async Task<IEnumerable<AnimalGroupsFilter>> GetAllPredefinedFilters(SyncTime syncTime)
        {
            using (var conn = GetOpenConnection())
            {
                // The upper bound comes from getDBTimeString on this same connection and is
                // written back into syncTime, so the caller sees which bound the query used.
                syncTime.timeToSync = getDBTimeString(conn);
                return await conn.QueryAsync<AnimalGroupsFilter>(@"select * from tFA_AnimalGroupsFilter 
                                where adTimeChg BETWEEN @timeFromSync AND @timeToSync",
                                    new { timeFromSync = syncTime.timeFromSync, timeToSync = syncTime.timeToSync });
            }

        }

    }
}
