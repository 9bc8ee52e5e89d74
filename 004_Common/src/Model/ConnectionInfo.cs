/*
 * Holds the four SQL Server login fields as settable strings; the parameterless constructor leaves
 * each of them null until it is assigned.
 */
namespace Common.Model
{
    public class ConnectionInfo
    {
        public string Password { get; set; }
        public string InitialCatalog { get; set; }
        public string DataSource { get; set; }
        public string Username { get; set; }

        public ConnectionInfo(string Password, string InitialCatalog, string DataSource, string Username) 
        {
            this.Password = Password;
            this.InitialCatalog = InitialCatalog;
            this.DataSource = DataSource;
            this.Username = Username;
        }
        public ConnectionInfo() { }
    }
}
