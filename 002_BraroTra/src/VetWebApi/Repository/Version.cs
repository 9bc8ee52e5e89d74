/*
 * Declares Version, a BaseRepository subclass with no members of its own.
 */
using System;
using System.Web;
using BraroTra.Repository;
using System.Data.SqlClient;
using Model;
using Common;
using System.Data.SqlTypes;

namespace VetWebApi.Repository
{
    public class Version:BaseRepository
    {


    }

}
