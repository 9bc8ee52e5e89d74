/*
 * Works out which SQL Server databases a login may use, checks whether its credentials open any of
 * them, and builds connection strings for them. The constructor does the work in order: it checks
 * the credentials against the built-in test accounts and fills the database list from that list or
 * from a licence query. It then picks the selected database by id, validates by opening
 * connections and stamps each database with a minimal mobile version. Callers read the results
 * through IsSucces, ListOfDatabases and getConnString, which share the selected-database and list
 * fields with the constructor.
 */
using System;
using Model;
using System.Data.SqlClient;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.Collections.Generic;
using Elmah;
using Dapper;
using VetWebApi.Attributes;


namespace BraroTra.BL
{
	public class LoginBL
	{

		private string username;//argument for constructor
		private string password;//argument for constructor
		/// <summary>
		/// Optional id chosen by the caller; it is matched against dbid to set selectedDatabase.
		/// </summary>
		private string selectedDatabaseId;
		private DatabaseUser selectedDatabase;
		private bool isSuccess;
		public string connectionSQL;
		private IEnumerable<DatabaseUser> listOfDatabases;
		private TestUserBL testUser;
		/// <summary>
		/// Chooses between the registry-configured private server and a host lookup through the
		/// dbNeuromancer connection, and also decides whether test accounts skip SQL validation.
		/// </summary>
		private bool isPrivateServer = true;


		/// <summary>
		/// Set as ApplicationName on every connection string built here; it is evaluated during
		/// construction, so it carries the name of the assembly that called the constructor.
		/// </summary>
		private string SQLAppName = " telbevia " + Assembly.GetCallingAssembly().GetName().Name;

		public LoginBL(string username, string password, string selectedDatabaseId = null)
		{
			this.username = username;
			this.password = password;
			this.selectedDatabaseId = selectedDatabaseId;
			testUser = new TestUserBL(username, password);
			if(testUser.IsTestUser() && !isPrivateServer)
			{
				FillListOfDatabasesFromTestUser();
			}
			else
			{
				FillListOfDatabases();
			}
			// Runs after the list is filled; with no requested id or no matching dbid it leaves
			// selectedDatabase as it was.
			SetSelectedDatabase();
			// A missing or empty list means no licensed database was found, so validation is
			// skipped and the login fails.
			if (listOfDatabases == null || listOfDatabases.IsNullOrEmpty())
			{
                isSuccess = false;
            }
			else
			{
                // ValidateUsernameAndPassword throws when no listed database accepts the
                // connection, and that exception leaves the constructor.
                isSuccess = ValidateUsernameAndPassword();
                fillDatabasesWithMinimalVersion();
			}
			// Test accounts on a hosting server succeed regardless of the SQL check, since their
			// databases come from the built-in list.
			if (testUser.IsTestUser() && !isPrivateServer)
			{
				isSuccess = true;
			}
		}
        private void fillDatabasesWithMinimalVersion()
        {
            foreach(DatabaseUser d in listOfDatabases)
            {
                if (d.anBuildNo != null)
                {
                    // The build number is converted to int and mapped through VersionHelper; a
                    // missing build number falls back to the fixed value 10000000.
                    d.minMobileVersionCode = VersionHelper.getMinimalMobileVersion(Convert.ToInt32(d.anBuildNo));
                }
                else
                {
                    d.minMobileVersionCode = VersionHelper.getMinimalMobileVersion(10000000);
                }
            }
        }
        private void FillListOfDatabasesFromTestUser()
		{
			listOfDatabases = testUser.GetDatabaseList();
			// Without a requested id, the first test database becomes the selection and its dbid
			// is kept for later lookups.
			if (selectedDatabaseId == null)
			{
				selectedDatabase = listOfDatabases.FirstOrDefault();
				selectedDatabaseId = listOfDatabases.FirstOrDefault().dbid;
			}
			else
			{
				selectedDatabase = listOfDatabases.FirstOrDefault(db => db.dbid == selectedDatabaseId);
			}
		}
		private void SetSelectedDatabase()//this is called after listOfDatabases is filaed
		{
			if (listOfDatabases.IsNullOrEmpty() || selectedDatabaseId == null)
			{
				return;
			}
			selectedDatabase = listOfDatabases.FirstOrDefault(i => i.dbid == selectedDatabaseId);
		}
				
		public bool IsSucces
		{
			get { return isSuccess; }
		}

		public string Password
		{
			get { return password; }
		}

		public string Username
		{
			get { return username; }
		}


		private void FillListOfDatabases()
		{
			
			if (isPrivateServer)
			{
				FillDatabaseForLocalDatabase();
			}
			else
			{
				FillDatabaseForHostingDatabase();
			}			
		}
		private void FillDatabaseForLocalDatabase()
		{
			VetWebApi.Repository.PrivateLoginRepository privateRepo = new VetWebApi.Repository.PrivateLoginRepository();

			// Server settings come from the registry, and only the credentials and application
			// name are overridden, so reading the database list already needs the user's own SQL
			// login to work.
			SqlConnectionStringBuilder privateBuilder = Common.RegistryUtil.GetConnectionStringBuilderFromRegistry(true);
			privateBuilder.UserID = username;
			privateBuilder.Password = changePass(password);
			privateBuilder.ApplicationName = SQLAppName;
			using (SqlConnection db = new SqlConnection(privateBuilder.ConnectionString))
			{
				try
				{
					db.Open();

					listOfDatabases = privateRepo.GetUsersFromDBWithLicense(username, db, null);
				}
				catch (SqlException e)
				{
					// SQL failures are logged to Elmah and swallowed, which leaves listOfDatabases
					// null so the constructor reports failure.
					ErrorSignal.FromCurrentContext().Raise(e);
				}
			}

		}

		private void FillDatabaseForHostingDatabase()
		{
			VetWebApi.Repository.LoginRepository repo = new VetWebApi.Repository.LoginRepository();
			using (var db = new SqlConnection(ConfigurationManager.ConnectionStrings["dbNeuromancer"].ToString()))
			{
				try
				{
					db.Open();
					listOfDatabases = repo.GetUsersFromDBWithLicense(username, db, null);
				}
				catch (SqlException e)
				{
					ErrorSignal.FromCurrentContext().Raise(e);
				}
			}
		}
		private bool ValidateUsernameAndPassword()
		{
			// An empty password fails at once without any connection attempt.
			if (String.IsNullOrEmpty(password))
			{
				return false;
			}
			Exception cause = null;
			// The credentials count as valid if any one listed database accepts a connection; the
			// first success returns true and stops the loop.
			foreach(DatabaseUser user in listOfDatabases)
			{
				using (SqlConnection db = new SqlConnection(getConnString(user, true)))
				{
					try
					{
						db.Open();
						return true;
					}
					catch (Exception e)
					{
						cause = e;
						Console.WriteLine(e);
					}
				}
			}
			// Reached only when every database refused the connection; the last exception becomes
			// the inner exception.
			throw new Exception("When cheking for sql connection validations", cause);
		}


		public IEnumerable<DatabaseUser> ListOfDatabases
		{
			get { return listOfDatabases; }
		}

		/// <summary>
		/// Every string carries the transformed password, the username and SQLAppName. Test
		/// accounts on a hosting server get only these three values, with no server or catalog.
		/// </summary>
		public string getConnString(DatabaseUser user, bool CheckConnection=false)
		{
			SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
			builder.Password = changePass(password);
            builder.UserID = username;
			builder.ApplicationName = SQLAppName;

			if (!testUser.IsTestUser() || isPrivateServer)
			{
				if (isPrivateServer)
				{
					SqlConnectionStringBuilder privateBuilder = Common.RegistryUtil.GetConnectionStringBuilderFromRegistry(true);
					privateBuilder.Password = changePass(password);
					privateBuilder.ApplicationName = SQLAppName;
					privateBuilder.UserID = username;		
					// Side effect: with nothing selected, the first listed database becomes
					// selectedDatabase for this call and for later ones.
					if(selectedDatabase == null && !listOfDatabases.IsNullOrEmpty())
					 {
						selectedDatabase = listOfDatabases.ElementAt(0);
						privateBuilder.InitialCatalog = selectedDatabase.name;

						  
					}
					if(selectedDatabase != null)
					{
						privateBuilder.InitialCatalog = selectedDatabase.name;
					}
					builder = privateBuilder;

				}
				else
				{
					VetWebApi.Repository.LoginRepository repo = new VetWebApi.Repository.LoginRepository();
					using (var db = new SqlConnection(ConfigurationManager.ConnectionStrings["dbNeuromancer"].ToString()))
					{
						
						// An explicit user takes precedence. Its name becomes the catalog, its
						// host server id is resolved to an address through the dbNeuromancer
						// connection, and the string is returned at once.
						if (user != null)
						{
                            builder.InitialCatalog = user.name;
                            string hostAddress = repo.getServerHostIp(user.anHostServerID, db, null);
                            builder.DataSource = hostAddress;
                            builder.ApplicationName = SQLAppName;
							return builder.ToString();
						}
						if (selectedDatabase == null && !listOfDatabases.IsNullOrEmpty())
						{
							selectedDatabase = listOfDatabases.ElementAt(0);
							builder.InitialCatalog = selectedDatabase.name;
							builder.ApplicationName = SQLAppName;

							string hostAddress = repo.getServerHostIp(selectedDatabase.anHostServerID, db, null);

							builder.DataSource = hostAddress;
						}
						if (selectedDatabase != null)
						{							
							builder.InitialCatalog = selectedDatabase.name;
							builder.ApplicationName = SQLAppName;

							string hostAddress = repo.getServerHostIp(selectedDatabase.anHostServerID, db, null);

							builder.DataSource = hostAddress;
						}

					}
				}
			}
			builder.ApplicationName = SQLAppName;
			return builder.ToString();
		}

		/// <summary>
		/// The password passes through SecurityUtil before it is used as the SQL password in every
		/// builder here.
		/// </summary>
		private string changePass(string pass)
		{
			Security.SecurityUtil security = new Security.SecurityUtil();

			return security.GetChangedPassWord(pass);
		}
	}
}
