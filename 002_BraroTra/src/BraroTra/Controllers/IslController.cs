/*
 * A controller derived from BaseController that has only an empty constructor, so it adds no
 * actions of its own.
 */
using System.Collections.Concurrent;
using System.Net.Http;
using System.Runtime.Remoting.Contexts;
using System.Web.Http;
using System.Web.Http.Description;
using Common;
using Dapper;
using Model;
using System.Data.SqlClient;
using System.Web;
using Model.RemoteSupport;
using VetWebApi.Attributes;
using VetWebApi.UserBased;

namespace BraroTra.Controllers
{
    public class IslController : BaseController
    {

        public IslController()
        {
           
        }

       


    }
}
