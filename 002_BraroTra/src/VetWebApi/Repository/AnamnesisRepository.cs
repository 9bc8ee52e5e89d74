/*
 * Reads anamnesis rows changed within a sync window, opening a connection for each call through
 * the base repository.
 */
using Dapper;
using BraroTra.Repository;
using Model;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using VetWebApi.Models;

namespace VetWebApi.Repository
{
    public class AnamnesisRepository : BaseRepository
    {
        public AnamnesisRepository(String sqlConnection) : base(sqlConnection)
        {
        }

        public IEnumerable<Model.Anamnesis> GetAllAnamnesis(SyncTime syncTime)
        {
            using (var conn = GetOpenConnection())
            {
                var query = @"select anQId,anId,acNote,acName from tvt_anamnesis where adTimeChg BETWEEN @timeFromSync AND @timeToSync";
                // The SyncTime object is itself the parameter object, so its timeFromSync and
                // timeToSync properties fill the BETWEEN bounds, which include both ends.
                return conn.Query<Model.Anamnesis>(query, syncTime);

            }
            
        }
    }
}
