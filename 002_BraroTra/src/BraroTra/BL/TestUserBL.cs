/*
 * Recognises built-in test accounts by username and password and returns the fixed database list
 * of the matched account. IsTestUser stores the match in found, so GetDatabaseList reads a value
 * only after IsTestUser has returned true.
 */
using Model;
using Model.LoginModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace BraroTra.BL
{
	public class TestUserBL
	{
		private String Username { get; set; }
		private String Password { get; set; }
		private TestUser found { get; set; }
		public TestUserBL(string Username, string Password)
		{
			this.Username = Username;
			this.Password = Password;
		}
		/// <summary>
		/// Each entry pairs an account name and password with the databases that account may open.
		/// </summary>
		List<TestUser> list = new List<TestUser>()
		{
			new TestUser("TESTER","<test-password>", new DatabaseUser[]
			{
				new DatabaseUser("SI_FA_MOBILE_ALPHA",0,0),
				new DatabaseUser("SI_FA_MOBILE_NEW",1,0),
				new DatabaseUser("SI_FA_MOBILE_OLD",2,0),
				new DatabaseUser("FA_MOBILE_ALPHA_UNICODE",3,0),
				new DatabaseUser("JALMETRA_Livestock",4,0),
				new DatabaseUser("JALMETRA_Livestock",5,0),
			}),
			new TestUser("MobileFA","<test-password>", new DatabaseUser[]
			{
				new DatabaseUser("MobileFA",0,1),
			}),
			new TestUser("MobileFAXRC", "<test-password>", new DatabaseUser[]
			{
				new DatabaseUser("MobileFAXRC",0,1),
			}),
			new TestUser("MobileFA1", "<test-password>", new DatabaseUser[]
			{
				new DatabaseUser("MobileFA1",0,1),
			}),
			new TestUser("MobileFAUNI", "<test-password>", new DatabaseUser[]
			{
				new DatabaseUser("MobileFAUNI",0,1),
			}),
			new TestUser("MobileFAUNIRC", "<test-password>", new DatabaseUser[]
			{
				new DatabaseUser("MobileFAUNIRC",0,1),
			}),
			new TestUser("PRESENTATION", "<test-password>", new DatabaseUser[]
			{
				new DatabaseUser("EU_FA_PRESENTATION_ALPHA",0,2),
			}),
			new TestUser("DEMO", "<test-password>", new DatabaseUser[]
			{
				new DatabaseUser("JALMETRA_Demo",0,0),
			}),
		};
		public bool IsTestUser()
		{
			// Username and password must both match exactly; the first hit is kept, and each call
			// overwrites found.
			found = list.Where(m => m.Username == this.Username).Where(m => m.Password == this.Password).FirstOrDefault();
			if (found == null)
			{
				return false;
			}
			return true;
		}

		public IEnumerable<DatabaseUser> GetDatabaseList()
		{
			return found.DatabaseList;
		}

	}
}
