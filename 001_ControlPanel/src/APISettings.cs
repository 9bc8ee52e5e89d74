/*
 * Runs a settings wizard form that takes a SQL Server address, user and password, checks them
 * against the server's master database, stores the connection settings through RegistryUtil and
 * then lists the user databases those credentials can open. A non-empty password typed into the
 * form is first passed through changePass, which wraps it and derives a short hex-based string
 * from it by way of EncryptSQLPassword, Encrypt and DelphiShr; that derived string is what goes
 * into the connection strings. Changing tabs drives the work: page 0 reloads the saved server
 * settings, page 1 fills the database grid, and pages 2 to 4 run the port, public WAN and LAN
 * reachability reports, which write into rich text boxes. The constructor removes the last three
 * pages, so a newly opened form shows only the first two. Standalone helpers for process
 * elevation, per-user data protection and adapter details sit alongside.
 */
using Common;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Security.Cryptography.X509Certificates;
using System.Security;

namespace ControlPanel
{
    public class APISettings : System.Windows.Forms.Form
    {
        #region Constants
        /// <summary>
        /// Port that portAccess looks for among local TCP listeners and that wanAccess and
        /// lanAccess put into every URL they show and probe.
        /// </summary>
        private static readonly int PORT_NUMBER = 9009;
        /// <summary>
        /// Used in the window title set by the constructor and at the start of the WAN and LAN
        /// address lines.
        /// </summary>
        private static readonly string APP_NAME = "BraroTra";
        #endregion Constants
        #region Variables
        /// <summary>
        /// Sent as the ApplicationName of each connection string built here, so SQL Server sees it
        /// as the client program name; it is fixed when the form is constructed.
        /// </summary>
        private string SQLAppName = " vendor " + Assembly.GetCallingAssembly().GetName().Name;
        private string NoElevateArgument = "/noelevation";
        /// <summary>
        /// Wrapped around the typed password by changePass and stripped again by
        /// EncryptSQLPassword, which only transforms text that starts with this prefix.
        /// </summary>
        private string cUserPasswordPrefix = "Data";
        private string cUserPasswordSufix = "Lab";
        /// <summary>
        /// Multiplier (nEncrypt1) and addend (nEncrypt2) of the key update applied after each
        /// character in Encrypt.
        /// </summary>
        private int nEncrypt1 = 20867;
        private int nEncrypt2 = 20795;
        /// <summary>
        /// Public address found by the last wanAccess run; it is set before the probe URL is built
        /// from it.
        /// </summary>
        public string myIP = "";
        /// <summary>
        /// Password is compared with the password box to choose between sending the box text as
        /// typed or through changePass; fillServerData resets it to an empty string.
        /// </summary>
        private string MDFFolder, Password;
        #endregion Variables
        #region Initialize for UAC button

        /// <summary>
        /// Starts a second copy of the entry assembly with the runas verb, which asks Windows for
        /// administrator rights, passing NoElevateArgument as its only argument. True means that
        /// copy started; the current process keeps running either way. Any exception, including the
        /// one raised when the user declines the prompt, shows a message and returns false.
        /// </summary>
        public bool Elevate(string[] args)
        {
            try
            {
                // Execute an Elevated Process, Requesting Administrator Permissions
                var startInfo = Process.GetCurrentProcess().StartInfo;
                startInfo.Verb = "runas";
                startInfo.Arguments = NoElevateArgument;
                startInfo.FileName = Assembly.GetEntryAssembly().Location;
                var elevatedProcess = new Process { StartInfo = startInfo };
                // Start
                elevatedProcess.Start();
            }
            catch (Exception)
            {
                // Display Exception in Message Dialog Box
                MessageBox.Show("You don't have administrative privileges.", "Not enough user rights",
                                   MessageBoxButtons.OK, MessageBoxIcon.Information);

                // Return False
                return false;
            }

            // Return True
            return true;
        }
        #endregion

        public APISettings()
        {
            InitializeComponent();
       

            // Loads the saved address and user into the first page before the form is shown; the
            // password box starts empty.
            fillServerData();

            // Replaces the title set in InitializeComponent.
            this.Text = APP_NAME+" control panel";
            // Removes from the highest index down, because each removal shifts the pages after it;
            // removing index 2 first would leave no page at index 4. Only the server and database
            // pages remain.
            tabCollection.TabPages.RemoveAt(4);
            tabCollection.TabPages.RemoveAt(3);
            tabCollection.TabPages.RemoveAt(2);
        }

        #region Helpers
        /// <summary>
        /// Connection string for dbName built from the first page's boxes. Because Password is only
        /// ever set to empty, any non-empty password box goes through changePass; an empty box is
        /// sent as is.
        /// </summary>
        private string buildSQLConnectionString(string dbName)
        {
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
            {
                builder.DataSource = txtSQLAddress.Text;
                builder.InitialCatalog = dbName;
                builder.UserID = txtSQLUser.Text;
                if (Password != txtSQLPass.Text)
                    builder.Password = changePass(txtSQLPass.Text);
                else
                    builder.Password = txtSQLPass.Text;
                builder.ApplicationName = SQLAppName;
            }
            return builder.ConnectionString;
        }

        private async void APISettings_Load(object sender, EventArgs e)
        {
            btnOpenPort.Visible = false;
        }

        /// <summary>
        /// BeginInvoke posts SelectAll to run after the focus change has been fully handled, so the
        /// selection is not undone by the click that gave the box focus.
        /// </summary>
        private async Task txtURL_Enter(object sender, EventArgs e)
        {
            this.BeginInvoke(new Action(() =>
            {
                ((TextBox)sender).SelectAll(); //allways select all, never works in enter event
            }));
        }

        /// <summary>
        /// Same deferred select-all as txtURL_Enter.
        /// </summary>
        private async Task txtKey_Enter(object sender, EventArgs e)
        {
            this.BeginInvoke(new Action(() =>
            {
                ((TextBox)sender).SelectAll(); //allways select all, never works in enter event
            }));
        }

        /// <summary>
        /// Protected with the current user's data protection key, which no file of this program holds;
        /// only that user can turn the text back with Decrypt.
        /// </summary>
        public string Crypt(string text)
        {
            // Encoding.Unicode gives UTF-16 bytes, so Decrypt must decode with the same encoding;
            // the protected bytes are binary, hence Base64 for a storable string.
            byte[] data = Encoding.Unicode.GetBytes(text);
            return Convert.ToBase64String(ProtectedData.Protect(data, null, DataProtectionScope.CurrentUser));
        }
        public string Decrypt(string text)
        {
            // Throws FormatException for text that is not Base64, and CryptographicException when
            // it was not protected by this user.
            byte[] data = Convert.FromBase64String(text);
            // No extra entropy, matching Crypt; data protected with different entropy would fail
            // to unprotect here.
            byte[] decrypted = ProtectedData.Unprotect(data, null, DataProtectionScope.CurrentUser);
            return Encoding.Unicode.GetString(decrypted);
        }
        #endregion

        #region Pages
        /// <summary>
        /// Reads the stored connection settings and shows address and user. Called on construction
        /// and each time page 0 is selected, so going back to that page discards whatever password
        /// was typed.
        /// </summary>
        private void fillServerData()
        {
            SqlConnectionStringBuilder connectionStringBuilder = RegistryUtil.GetConnectionStringBuilderFromRegistry(false);

            txtSQLAddress.Text = connectionStringBuilder.DataSource;
            txtSQLPass.Text = "";
            txtSQLUser.Text = connectionStringBuilder.UserID;
            Password = "";
        }

        /// <summary>
        /// Database list for the grid: an empty table with no columns comes back when any of the
        /// three boxes is blank or whitespace. The master query runs a second time if the first
        /// returns no rows, and an exception from either query reaches the caller. Each listed
        /// database is then kept only if a connection to it opens with the same credentials, so the
        /// result is a subset of the query rows with the same columns.
        /// </summary>
        private DataTable getPADatabasesPA()
        {
            DataTable tablePA = new DataTable();

            if (txtSQLAddress.Text.Trim() == string.Empty) return tablePA;
            if (txtSQLUser.Text.Trim() == string.Empty) return tablePA;
            if (txtSQLPass.Text.Trim() == string.Empty) return tablePA;

            tablePA = getDatabasesPA();

            if (tablePA.Rows.Count == 0)
            {
                tablePA = getDatabasesPA();
            }

            // Clone copies the columns but no rows, so ImportRow can copy the kept rows across.
            DataTable nTable = tablePA.Clone();

            for (int i = 0; i < tablePA.Rows.Count; i++)
            {
                try
                {
                    // ItemArray[0] is the name column, the first one selected by getDatabasesPA; a
                    // failed open only skips that row.
                    using (SqlConnection connection = new SqlConnection(buildSQLConnectionString(tablePA.Rows[i].ItemArray[0].ToString())))
                    {
                        try
                        {
                            connection.Open();
                            connection.Close();
                            nTable.ImportRow(tablePA.Rows[i]);
                        }
                        catch (Exception e)
                        {
                            Console.Write(string.Format("Connection test failed: {0}", e.Message));
                        }
                    }
                }
                catch { }
            }
            return nTable;
        }

        /// <summary>
        /// Same filtering as getPADatabasesPA without the second query on an empty list;
        /// tabCollection_SelectedIndexChanged calls it only after getPADatabasesPA has thrown.
        /// </summary>
        private DataTable getPADatabasesSQL()
        {
            DataTable tablePA = new DataTable();

            if (txtSQLAddress.Text.Trim() == string.Empty) return tablePA;
            if (txtSQLUser.Text.Trim() == string.Empty) return tablePA;
            if (txtSQLPass.Text.Trim() == string.Empty) return tablePA;

            tablePA = getDatabasesPA();

            DataTable nTable = tablePA.Clone();

            for (int i = 0; i < tablePA.Rows.Count; i++)
            {
                try
                {
                    using (SqlConnection connection = new SqlConnection(buildSQLConnectionString(tablePA.Rows[i].ItemArray[0].ToString())))
                    {
                        try
                        {
                            connection.Open();
                            connection.Close();
                            nTable.ImportRow(tablePA.Rows[i]);
                        }
                        catch (Exception e)
                        {
                            Console.Write(string.Format("Connection test failed: {0}", e.Message));
                        }
                    }
                }
                catch (Exception) { }
            }
            return nTable;
        }

        /// <summary>
        /// Runs on master and returns every database the login can access (HAS_DBACCESS = 1), minus
        /// the system and report server databases, as name and dbid columns. Connection or query
        /// failures throw to the caller.
        /// </summary>
        private DataTable getDatabasesPA()
        {
            DataTable dt = null;
            using (SqlConnection connection = new SqlConnection(buildSQLConnectionString("master")))
            {
                connection.Open();
                using (SqlCommand command = new SqlCommand("SELECT name,dbid\r\nFROM sys.sysdatabases\r\nWHERE HAS_DBACCESS(name) = 1 and[name] NOT IN('master', 'tempdb', 'model', 'msdb', 'reportserver', 'reportservertempdb')", connection))
                using (SqlDataReader dataReader = command.ExecuteReader())
                {
                    dt = new DataTable();
                    dt.Load(dataReader);
                }
            }

            return dt;
        }

        /// <summary>
        /// Checks the three boxes, then tests a master connection built from them. Only on success
        /// is the builder, its password already passed through changePass, handed to RegistryUtil
        /// and page 1 selected, which fires SelectedIndexChanged and loads the grid.
        /// </summary>
        private async void btnNext1_Click(object sender, EventArgs e)
        {
            if (txtSQLAddress.Text.Trim() == "")
            {
                MessageBox.Show("Please enter SQL Server Address.");
                return;
            }
            if (txtSQLUser.Text.Trim() == "")
            {
                MessageBox.Show("Please enter Username.");
                return;
            }
            if (txtSQLPass.Text.Trim() == "")
            {
                MessageBox.Show("Please enter Password.");
                return;
            }

            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
            builder.UserID = txtSQLUser.Text;
            builder.DataSource = txtSQLAddress.Text;
            builder.ApplicationName = SQLAppName;
            if (Password != txtSQLPass.Text)
                builder.Password = changePass(txtSQLPass.Text);
            else
                builder.Password = txtSQLPass.Text;
            builder.InitialCatalog = "master";
            if (testSQLConnectionString(builder.ConnectionString))
            {
                RegistryUtil.SaveConnectionStringBuilderIntoRegistry(builder);
                tabCollection.SelectedIndex = 1;
            }
            else
            {
                MessageBox.Show("Connection not succeeded. Check entered address, username and password.");
            }
        }

        /// <summary>
        /// True when the connection opens. Only SqlException becomes false; any other exception
        /// goes to the caller, and the using block disposes the connection on every path.
        /// </summary>
        private bool testSQLConnectionString(string connectionString)
        {
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                try
                {
                    conn.Open();
                }
                catch (SqlException)
                {
                    return false;
                }
                return true;
            }
        }

        private async void btnNext2_Click(object sender, EventArgs e)
        {
            // Ends the whole application, not just this form.
            Application.Exit();
        }

        /// <summary>
        /// Runs the work for whichever page became current. Page 1 tries getPADatabasesPA and falls
        /// back to getPADatabasesSQL only if it throws; the message appears only when both throw,
        /// so an empty grid without a message means no database opened or a box was blank. The
        /// Task-returning page checks below are started without being awaited.
        /// </summary>
        private async void tabCollection_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tabCollection.SelectedIndex == 0)
            {
                // Next is shown only on the server page.
                btnNext1.Visible = true;
                fillServerData();
            }

            if (tabCollection.SelectedIndex == 1)
            {
                btnNext1.Visible = false;
                bool success = true;
                try
                {
                    dataGridView1.DataSource = getPADatabasesPA();
                    success = true;
                }
                catch (Exception)
                {
                    success = false;
                }
                if (!success)
                    try
                    {
                        dataGridView1.DataSource = getPADatabasesSQL();
                        success = true;
                    }
                    catch (Exception)
                    {
                        success = false;
                    }
                if (!success)
                {
                    MessageBox.Show("Can not find Pantheon databases on server. Check your permissions.");
                }
            }

            if (tabCollection.SelectedIndex == 2)
            {
                portAccess();
            }
            if (tabCollection.SelectedIndex == 3)
            {
                wanAccess();
            }
            if (tabCollection.SelectedIndex == 4)
            {
                lanAccess();
            }
        }
        #endregion

        #region Database
        /// <summary>
        /// Logical right shift of a 32-bit int with zero fill, done bit by bit on a BitArray whose
        /// index 0 is the lowest bit. The offset is reduced modulo 32 and is expected not to be
        /// negative. Example: DelphiShr(-1, 8) moves bits 8..31 down and clears the top eight,
        /// giving 0x00FFFFFF (16777215), where -1 &gt;&gt; 8 in C# stays -1.
        /// </summary>
        internal static int DelphiShr(int value, int offset)
        {
            var x = new BitArray(new[] { value });
            offset %= x.Count;

            // Shift and assign in one step
            for (var i = 0; i < x.Count; i++)
                x[i] = (i < x.Count - offset) ? x[i + offset] : false;

            var result = new int[1];
            x.CopyTo(result, 0);

            return result[0];
        }

        /// <summary>
        /// Byte-wise cipher whose key changes after every character. Each char is cut to its low
        /// byte and XORed with bits 8..15 of the current key, and the output byte feeds the next
        /// key as (output + key) * nEncrypt1 + nEncrypt2, wrapping on overflow in the default
        /// unchecked context. Example with key 16371 and 'D' (0x44): bits 8..15 are 0x3F, output is
        /// 0x7B, next key is (123 + 16371) * 20867 + 20795 = 344201093. Every output char lies in
        /// 0..255.
        /// </summary>
        internal string Encrypt(string cStr, int nKey)
        {
            char[] result = cStr.ToCharArray();
            for (int i = 0; i < cStr.Length; i++)
            {
                byte c = (byte)cStr[i];
                byte nOption = (byte)DelphiShr(nKey, 8);
                result[i] = (char)(c ^ nOption);
                nKey = ((byte)result[i] + nKey) * nEncrypt1 + nEncrypt2;
            }
            return new string(result);
        }

        /// <summary>
        /// Two uppercase hex digits per output char of Encrypt; since those chars never exceed 255,
        /// the result is exactly twice the input length. With 'D' and key 16371 the first pair is
        /// 7B.
        /// </summary>
        internal string EncryptToHex(string cStr, int nKey)
        {
            string result = "";
            string cTmp = Encrypt(cStr, nKey);
            for (int i = 0; i < cTmp.Length; i++)
                result += ((int)cTmp[i]).ToString("X2");
            return result;
        }

        /// <summary>
        /// Only text starting with cUserPasswordPrefix is changed; other text is returned as is,
        /// and text shorter than the prefix makes Substring throw. After the prefix is removed, the
        /// last cUserPasswordSufix.Length chars are dropped as the suffix, the rewrapped text is
        /// hex-encoded with key 16371, up to 19 leading inner chars are appended, and an 'a' is put
        /// before the last 29 chars of that, or all of it if shorter. The result is at most 30
        /// chars.
        /// </summary>
        internal string EncryptSQLPassword(string cPassword)
        {
            string result = "";
            if (cPassword.Substring(0, cUserPasswordPrefix.Length) == cUserPasswordPrefix)
            {
                cPassword = cPassword.Substring(cUserPasswordPrefix.Length, cPassword.Length - cUserPasswordPrefix.Length);
                cPassword = cPassword.Substring(0, cPassword.Length - cUserPasswordSufix.Length);

                string cSubstring = "";
                if (cPassword.Length < 20)
                    cSubstring = cPassword.Substring(0, cPassword.Length);
                else
                    cSubstring = cPassword.Substring(0, 19);

                // Hex of the whole wrapped text followed by the inner password, cut to 19 chars. For
                // the inner password "abc" that is 2 * 10 = 20 hex digits plus "abc", 23 chars in
                // all. In general an inner length L below 20 gives 3L + 14 chars.
                cPassword = EncryptToHex(cUserPasswordPrefix + cPassword + cUserPasswordSufix, 16371) + cSubstring;
                // Worked through: an inner password of 5 chars gives 3 * 5 + 14 = 29 chars, kept
                // whole; from 19 inner chars up the kept tail is the last 10 hex digits followed
                // by the first 19 inner chars, since the appended part is then always 19 long.
                int n = 29;
                if (cPassword.Length < 29)
                    n = cPassword.Length;
                cPassword = "a" + cPassword.Substring(cPassword.Length - n, n);
                result = cPassword;
            }
            else
                result = cPassword;

            return result;
        }

        /// <summary>
        /// Returns empty for empty input and for any exception from EncryptSQLPassword; otherwise
        /// wraps the password in prefix and suffix so EncryptSQLPassword always takes its
        /// transforming branch.
        /// </summary>
        private string changePass(string pass)
        {
            string s = "";
            if (pass == "") return "";

            try
            {
                s = EncryptSQLPassword(cUserPasswordPrefix + pass + cUserPasswordSufix);
            }
            catch{ }

            return s;
        }

        private async void btnSaveDBs_Click(object sender, EventArgs e)
        {
            // A null sender suppresses the message, which is how button1_Click_1 calls it.
            if (sender != null)
                MessageBox.Show("Saved");
        }
        #endregion Database


        /// <summary>
        /// Looks through this machine's active TCP listeners, IPv4 and IPv6, for the given port. It
        /// contains no await, so it runs synchronously and returns a completed task.
        /// </summary>
        public static async Task<bool> PortInUse(int port)
        {
            bool inUse = false;

            IPGlobalProperties ipProperties = IPGlobalProperties.GetIPGlobalProperties();
            IPEndPoint[] ipEndPoints = ipProperties.GetActiveTcpListeners();

            foreach (IPEndPoint endPoint in ipEndPoints)
            {
                if (endPoint.Port == port)
                {
                    inUse = true;
                    break;
                }
            }

            return inUse;
        }

        private async void btnOpenPort_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// True when address shares a subnet with any IPv4 address that has a mask on any local
        /// interface, whatever the interface state. wanAccess uses it to tell whether the public
        /// address sits on a local subnet.
        /// </summary>
        private static bool IsLanIP(IPAddress address)
        {
            // get local IP addresses
            var netInterfaces = NetworkInterface.GetAllNetworkInterfaces();

            // test if any are on the same subnet as the specified IP address
            foreach (NetworkInterface ni in netInterfaces)
            {
                foreach (UnicastIPAddressInformation info in ni.GetIPProperties().UnicastAddresses)
                {
                    if (info.IPv4Mask != null && info.Address.AddressFamily == AddressFamily.InterNetwork)
                    {
                        if (CheckMask(info.Address, info.IPv4Mask, address))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        private static bool CheckMask(IPAddress address, IPAddress mask, IPAddress target)
        {
            if (mask == null)
                return false;

            var ba = address.GetAddressBytes();
            var bm = mask.GetAddressBytes();
            var bb = target.GetAddressBytes();

            if (ba.Length != bm.Length || bm.Length != bb.Length)
                return false;

            for (var i = 0; i < ba.Length; i++)
            {
                int m = bm[i];

                int a = ba[i] & m;
                int b = bb[i] & m;

                if (a != b)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Reports whether anything on this machine listens on PORT_NUMBER. A listener ends the
        /// method at once; otherwise, or on any exception, the not-available text is added and
        /// btnOpenPort is revealed. The wait cursor is reset on both ways out.
        /// </summary>
        private async Task portAccess()
        {
            txtConnection.Text = "Analysing Port availability..." + Environment.NewLine + "Please visit our How to Guide: https://usersite.example/Wiki/tabid/178/language/sl-SI/Default.aspx" + Environment.NewLine + Environment.NewLine;
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            using TcpClient tcpClient = new TcpClient();
            try
            {
                if (await PortInUse(PORT_NUMBER))
                {
                    txtConnection.Text += "Port " + PORT_NUMBER + " opened!" + Environment.NewLine + Environment.NewLine;
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                    return;
                }
                txtConnection.Text += "Port " + PORT_NUMBER + " not available!" + Environment.NewLine + Environment.NewLine;
                txtConnection.Text += "Try to open port by clicking 'Open port' button above!" + Environment.NewLine + Environment.NewLine;
                btnOpenPort.Visible = true;
            }
            catch (Exception)
            {
                txtConnection.Text += "Port " + PORT_NUMBER + " not available!" + Environment.NewLine + Environment.NewLine;
                txtConnection.Text += "Try to open port by clicking 'Open port' button above!" + Environment.NewLine + Environment.NewLine;
                btnOpenPort.Visible = true;
            }
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }



        /// <summary>
        /// Finds the public address through an IP echo service, shows the API and mobile URLs for
        /// it, then requests the API's swagger page through that public address. A page containing
        /// "swagger" after its first character ends the method at once; otherwise failure advice is
        /// added, plus port-forwarding advice when the public address is on no local subnet. An
        /// echo-service failure or empty address ends it early with a message.
        /// </summary>
        private async Task wanAccess()
        {
            txtConnectionWan.Text = "Analysing Public WAN Access..." + Environment.NewLine + "Please visit our How to Guide: https://usersite.example/Wiki/tabid/178/language/sl-SI/Default.aspx" + Environment.NewLine + Environment.NewLine;

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            string address = "";
            try
            {
                WebRequest request = WebRequest.Create("http://checkip.dyndns.org");
                using (var response = await request.GetResponseAsync())
                using (var stream = new StreamReader(response.GetResponseStream()))
                {
                    address = stream.ReadToEnd().Trim().Split(':')[1].Substring(1).Split('<')[0];
                }
                myIP = address;

            }
            catch
            {
                txtConnectionWan.Text += "Cannot access http://checkip.dyndns.org. Check your internet connectivity." + Environment.NewLine + Environment.NewLine;
                return;
            }

            if (address == "")
            {
                txtConnectionWan.Text += "Can't find your public address. Something went wrong. ";
                return;
            }
            using TcpClient tcpClient = new TcpClient();
            try
            {
                txtConnectionWan.Text += APP_NAME + "'s public WAN address is: http://" + address + ":" + PORT_NUMBER + "/swagger/ui/index" + Environment.NewLine +
                                 "(Has to be static IP provided by your ISP)" + Environment.NewLine + Environment.NewLine +
                                 APP_NAME + "'s mobile WAN address is: http://" + address + ":" + PORT_NUMBER+ Environment.NewLine + Environment.NewLine;


                bool connectionsuccess = false;
                try
                {                        
                    WebRequest request = WebRequest.Create("http://" + myIP + ":" + PORT_NUMBER + "/swagger/ui/index");
                    using (var response = await request.GetResponseAsync())
                    using (var stream = new StreamReader(response.GetResponseStream()))
                    {
                        // IndexOf > 0 needs "swagger" somewhere after the first character; a match
                        // at position 0 counts as failure.
                        if (stream.ReadToEnd().Trim().IndexOf("swagger") > 0)
                        {
                            txtConnectionWan.Text += "API public connection test succeeded!" + Environment.NewLine;
                            connectionsuccess = true;
                            return;
                        }
                    }
                }
                catch { }

                    if (!connectionsuccess)
                {
                    txtConnectionWan.Text += "API public connection test did not succeed!" + Environment.NewLine +
                                    "If you need this API to be publicly available check your router and firewall settings." + Environment.NewLine +
                                    "Also make sure you own a static IP." + Environment.NewLine +
                                    Environment.NewLine;

                }

                // IPAddress.Parse throws on text that is not an address, and the outer catch then
                // shows the full exception text.
                if (!IsLanIP(IPAddress.Parse(address)))
                {
                    txtConnectionWan.Text += "Your public IP may be pointing to your router. Add a rule on your router to direct incoming traffic on port " + PORT_NUMBER + " to be directed to the hosting computers port " + PORT_NUMBER + " using port forwarding. To setup port forwarding on router hosting computer needs to have a static IP address. Also you should have the firewall on hosting computer exempting port " + PORT_NUMBER + "." + Environment.NewLine
                        + Environment.NewLine;
                    txtConnectionWan.Text += "To configure router port forwarding you must enable Virtual Server, DMZ and Firewall!" + Environment.NewLine + Environment.NewLine;

                }


            }
            catch (Exception ex)
            {
                txtConnectionWan.Text += "Something went wrong." + Environment.NewLine + Environment.NewLine + ex.ToString();
            }
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }


        /// <summary>
        /// Picks the up, non-loopback interface with the highest reported Speed, the first
        /// enumerated winning a tie, and returns its first IPv4 address; empty when there is no
        /// such interface or it has no IPv4 address.
        /// </summary>
        public string GetIPAddress()
        {
            NetworkInterface fastest = NetworkInterface.GetAllNetworkInterfaces()
                              .Where(ni => ni.OperationalStatus == OperationalStatus.Up &&
                                           ni.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                              .OrderByDescending(ni => ni.Speed)
                              .FirstOrDefault();
            if (fastest == null)
                return "";

            foreach (UnicastIPAddressInformation addr in fastest.GetIPProperties().UnicastAddresses)
            {
                if (addr.Address.AddressFamily == AddressFamily.InterNetwork)
                    return addr.Address.ToString();
            }
            return "";
        }
        /// <summary>
        /// Queries WMI for IP-enabled adapters, orders them by IPConnectionMetric ascending (a
        /// missing metric converts to 0) and shows the addresses and metric of the first in two
        /// message boxes. Array properties are joined with commas, a null array becoming an empty
        /// string.
        /// </summary>
        private void getIPv4()
        {
            using (var searcher = new ManagementObjectSearcher("SELECT * FROM Win32_NetworkAdapterConfiguration WHERE IPEnabled = true"))
            {
                using (var moc = searcher.Get())
                {
                    var NIC = moc.
                            Cast<ManagementObject>().
                            OrderBy(mo => Convert.ToUInt32(mo["IPConnectionMetric"])).

                            Select(mo => new
                            {
                                Description = Convert.ToString(mo["Description"]),
                                IPConnectionMetric = Convert.ToString(mo["IPConnectionMetric"]),
                                InterfaceIndex = Convert.ToString(mo["Index"]),
                                MACAddress = Convert.ToString(mo["MACAddress"]),
                                IPAddress = string.Join(", ", (string[])mo["IPAddress"] ?? new string[] { }),
                                IPSubnet = string.Join(", ", (string[])mo["IPSubnet"] ?? new string[] { }),
                                DefaultIPGateway = string.Join(", ", (string[])mo["DefaultIPGateway"] ?? new string[] { }),
                                DNSServerSearchOrder = string.Join(", ", (string[])mo["DNSServerSearchOrder"] ?? new string[] { })
                            }).FirstOrDefault();

                    if (NIC != null)
                    {
                        MessageBox.Show(NIC.IPAddress);
                        MessageBox.Show(NIC.IPConnectionMetric);
                    }
                }
            }
        }

        /// <summary>
        /// Same report as wanAccess for the LAN address from GetIPAddress, probing the swagger page
        /// on that address. Unlike wanAccess it does not return on success, so the failure text
        /// appears only when the probe fails or throws, and the cursor is reset afterwards.
        /// </summary>
        private async Task lanAccess()
        {
            txtConnectionLan.Text = "Analysing LAN Access..." + Environment.NewLine + "Please visit our How to Guide: https://usersite.example/Wiki/tabid/178/language/sl-SI/Default.aspx" + Environment.NewLine + Environment.NewLine;

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            string address = GetIPAddress();

            if (address == "")
            {
                txtConnectionLan.Text += "Can't find your LAN address. Something went wrong. ";
                return;
            }
            using TcpClient tcpClient = new TcpClient();
            try
            {
                txtConnectionLan.Text += APP_NAME + "'s local (LAN) address is: http://" + address + ":" + PORT_NUMBER + "/swagger/ui/index" + Environment.NewLine + Environment.NewLine +
                                 APP_NAME + "'s mobile local address is: http://" + address + ":" + PORT_NUMBER + Environment.NewLine + Environment.NewLine;
                bool connectionsuccess = false;
                try
                {
                    WebRequest request = WebRequest.Create("http://"  + address + ":" + PORT_NUMBER + "/swagger/ui/index");
                    using (var response = await request.GetResponseAsync())
                    using (var stream = new StreamReader(response.GetResponseStream()))
                    {
                        if (stream.ReadToEnd().Trim().IndexOf("swagger") > 0)
                        {
                            txtConnectionLan.Text += "API LAN connection test succeeded!" + Environment.NewLine + Environment.NewLine;
                            connectionsuccess = true;
                        }
                    }
                }
                catch { }

                if (!connectionsuccess)
                {
                    txtConnectionLan.Text += "API LAN connection test did not succeed! Check your firewall/windows settings." + Environment.NewLine + Environment.NewLine;

                }

            }
            catch (Exception)
            {
                txtConnectionLan.Text += "Something went wrong." + Environment.NewLine + Environment.NewLine;
            }
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }
        private async void txtConnection_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            // Passes the clicked link text straight to Process.Start.
            Process.Start(e.LinkText);
        }
        private async void btnMyIP_Click(object sender, EventArgs e)
        {
            // Refresh on the port page reruns the LAN check rather than portAccess.
            await lanAccess();
        }

        private async void btnRefreshWan_Click(object sender, EventArgs e)
        {
            await wanAccess();
        }

        private async void btnRefreshLan_Click(object sender, EventArgs e)
        {
            await lanAccess();
        }

        private async void button1_Click_1(object sender, EventArgs e)
        {
            // Calls btnSaveDBs_Click with a null sender, so no "Saved" box appears, then moves to
            // the port page.
            btnSaveDBs_Click(null, null);
            tabCollection.SelectedIndex = 2;
        }

        private async void button2_Click(object sender, EventArgs e)
        {
            // Next on the port page moves to the WAN page; button3 then moves on to LAN.
            tabCollection.SelectedIndex = 3;

        }

        private async void button3_Click(object sender, EventArgs e)
        {
            tabCollection.SelectedIndex = 4;
        }

        private async void txtConnectionWan_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            Process.Start(e.LinkText);
        }

        private async void txtConnectionLan_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            Process.Start(e.LinkText);
        }

        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.TabPage tabHelp;
        private System.Windows.Forms.TabPage tbUsers;
        private System.Windows.Forms.TabPage tbGeneral;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TabControl tabCollection;
        private System.Windows.Forms.TextBox txtSQLAddress;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtSQLPass;
        private System.Windows.Forms.TextBox txtSQLUser;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Button btnNext1;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Button btnOpenPort;
        private System.Windows.Forms.RichTextBox txtConnection;
        private System.Windows.Forms.Button btnMyIP;
        private System.Windows.Forms.TabPage tabWan;
        private System.Windows.Forms.TabPage tabLan;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.RichTextBox txtConnectionWan;
        private System.Windows.Forms.Button btnRefreshWan;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.RichTextBox txtConnectionLan;
        private System.Windows.Forms.Button btnRefreshLan;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button button3;

        /// <summary>
        /// Disposes the designer component container, which owns toolTip1.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the five tab pages in index order 0 server, 1 databases, 2 port, 3 WAN, 4 LAN;
        /// SelectedIndexChanged and the constructor's removals depend on that order. Layout is
        /// suspended while controls are added and resumed at the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(APISettings));
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.txtSQLAddress = new System.Windows.Forms.TextBox();
            this.txtSQLPass = new System.Windows.Forms.TextBox();
            this.txtSQLUser = new System.Windows.Forms.TextBox();
            this.btnOpenPort = new System.Windows.Forms.Button();
            this.btnMyIP = new System.Windows.Forms.Button();
            this.btnRefreshWan = new System.Windows.Forms.Button();
            this.btnRefreshLan = new System.Windows.Forms.Button();
            this.tabHelp = new System.Windows.Forms.TabPage();
            this.panel4 = new System.Windows.Forms.Panel();
            this.button2 = new System.Windows.Forms.Button();
            this.txtConnection = new System.Windows.Forms.RichTextBox();
            this.tbUsers = new System.Windows.Forms.TabPage();
            this.panel3 = new System.Windows.Forms.Panel();
            this.button1 = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.label6 = new System.Windows.Forms.Label();
            this.tbGeneral = new System.Windows.Forms.TabPage();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnNext1 = new System.Windows.Forms.Button();
            this.label17 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.tabCollection = new System.Windows.Forms.TabControl();
            this.tabWan = new System.Windows.Forms.TabPage();
            this.panel2 = new System.Windows.Forms.Panel();
            this.button3 = new System.Windows.Forms.Button();
            this.txtConnectionWan = new System.Windows.Forms.RichTextBox();
            this.tabLan = new System.Windows.Forms.TabPage();
            this.panel5 = new System.Windows.Forms.Panel();
            this.txtConnectionLan = new System.Windows.Forms.RichTextBox();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.tabHelp.SuspendLayout();
            this.panel4.SuspendLayout();
            this.tbUsers.SuspendLayout();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.tbGeneral.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tabCollection.SuspendLayout();
            this.tabWan.SuspendLayout();
            this.panel2.SuspendLayout();
            this.tabLan.SuspendLayout();
            this.panel5.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolTip1
            // 
            this.toolTip1.ShowAlways = true;
            this.toolTip1.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            // 
            // txtSQLAddress
            // 
            this.txtSQLAddress.Location = new System.Drawing.Point(131, 102);
            this.txtSQLAddress.Name = "txtSQLAddress";
            this.txtSQLAddress.Size = new System.Drawing.Size(253, 20);
            this.txtSQLAddress.TabIndex = 17;
            this.toolTip1.SetToolTip(this.txtSQLAddress, "Enter SQL Server Address (IP and Port)");
            // 
            // txtSQLPass
            // 
            this.txtSQLPass.Location = new System.Drawing.Point(131, 154);
            this.txtSQLPass.Name = "txtSQLPass";
            this.txtSQLPass.Size = new System.Drawing.Size(129, 20);
            this.txtSQLPass.TabIndex = 19;
            this.toolTip1.SetToolTip(this.txtSQLPass, "Enter User's Password");
            this.txtSQLPass.UseSystemPasswordChar = true;
            // 
            // txtSQLUser
            // 
            this.txtSQLUser.Location = new System.Drawing.Point(131, 128);
            this.txtSQLUser.Name = "txtSQLUser";
            this.txtSQLUser.Size = new System.Drawing.Size(129, 20);
            this.txtSQLUser.TabIndex = 18;
            this.toolTip1.SetToolTip(this.txtSQLUser, "Enter SQL Server Username");
            // 
            // btnOpenPort
            // 
            this.btnOpenPort.Location = new System.Drawing.Point(183, 13);
            this.btnOpenPort.Name = "btnOpenPort";
            this.btnOpenPort.Size = new System.Drawing.Size(158, 23);
            this.btnOpenPort.TabIndex = 10;
            this.btnOpenPort.Text = "Open port";
            this.toolTip1.SetToolTip(this.btnOpenPort, "WAN access is necessary to view your public IP");
            this.btnOpenPort.UseVisualStyleBackColor = true;
            this.btnOpenPort.Click += new System.EventHandler(this.btnOpenPort_Click);
            // 
            // btnMyIP
            // 
            this.btnMyIP.Location = new System.Drawing.Point(19, 13);
            this.btnMyIP.Name = "btnMyIP";
            this.btnMyIP.Size = new System.Drawing.Size(158, 23);
            this.btnMyIP.TabIndex = 8;
            this.btnMyIP.Text = "Refresh";
            this.toolTip1.SetToolTip(this.btnMyIP, "WAN access is necessary to view your public IP");
            this.btnMyIP.UseVisualStyleBackColor = true;
            this.btnMyIP.Click += new System.EventHandler(this.btnMyIP_Click);
            // 
            // btnRefreshWan
            // 
            this.btnRefreshWan.Location = new System.Drawing.Point(19, 13);
            this.btnRefreshWan.Name = "btnRefreshWan";
            this.btnRefreshWan.Size = new System.Drawing.Size(158, 23);
            this.btnRefreshWan.TabIndex = 8;
            this.btnRefreshWan.Text = "Refresh";
            this.toolTip1.SetToolTip(this.btnRefreshWan, "Internet access is necessary to view your public IP");
            this.btnRefreshWan.UseVisualStyleBackColor = true;
            this.btnRefreshWan.Click += new System.EventHandler(this.btnRefreshWan_Click);
            // 
            // btnRefreshLan
            // 
            this.btnRefreshLan.Location = new System.Drawing.Point(19, 13);
            this.btnRefreshLan.Name = "btnRefreshLan";
            this.btnRefreshLan.Size = new System.Drawing.Size(158, 23);
            this.btnRefreshLan.TabIndex = 8;
            this.btnRefreshLan.Text = "Refresh";
            this.toolTip1.SetToolTip(this.btnRefreshLan, "WAN access is necessary to view your public IP");
            this.btnRefreshLan.UseVisualStyleBackColor = true;
            this.btnRefreshLan.Click += new System.EventHandler(this.btnRefreshLan_Click);
            // 
            // tabHelp
            // 
            this.tabHelp.Controls.Add(this.panel4);
            this.tabHelp.Location = new System.Drawing.Point(4, 22);
            this.tabHelp.Name = "tabHelp";
            this.tabHelp.Size = new System.Drawing.Size(758, 303);
            this.tabHelp.TabIndex = 2;
            this.tabHelp.Text = "Port Access";
            this.tabHelp.UseVisualStyleBackColor = true;
            // 
            // panel4
            // 
            this.panel4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel4.Controls.Add(this.button2);
            this.panel4.Controls.Add(this.btnOpenPort);
            this.panel4.Controls.Add(this.txtConnection);
            this.panel4.Controls.Add(this.btnMyIP);
            this.panel4.Location = new System.Drawing.Point(14, 15);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(730, 272);
            this.panel4.TabIndex = 10;
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(19, 233);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(89, 23);
            this.button2.TabIndex = 30;
            this.button2.Text = "Next";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // txtConnection
            // 
            this.txtConnection.Location = new System.Drawing.Point(19, 43);
            this.txtConnection.Name = "txtConnection";
            this.txtConnection.Size = new System.Drawing.Size(692, 184);
            this.txtConnection.TabIndex = 9;
            this.txtConnection.Text = "";
            this.txtConnection.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.txtConnection_LinkClicked);
            // 
            // tbUsers
            // 
            this.tbUsers.Controls.Add(this.panel3);
            this.tbUsers.Location = new System.Drawing.Point(4, 22);
            this.tbUsers.Name = "tbUsers";
            this.tbUsers.Padding = new System.Windows.Forms.Padding(3);
            this.tbUsers.Size = new System.Drawing.Size(758, 303);
            this.tbUsers.TabIndex = 1;
            this.tbUsers.Text = "PA Databases";
            this.tbUsers.UseVisualStyleBackColor = true;
            // 
            // panel3
            // 
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel3.Controls.Add(this.button1);
            this.panel3.Controls.Add(this.label5);
            this.panel3.Controls.Add(this.dataGridView1);
            this.panel3.Controls.Add(this.label6);
            this.panel3.Location = new System.Drawing.Point(12, 14);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(731, 274);
            this.panel3.TabIndex = 28;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(17, 237);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(89, 23);
            this.button1.TabIndex = 29;
            this.button1.Text = "Next";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click_1);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.label5.Location = new System.Drawing.Point(14, 42);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(331, 13);
            this.label5.TabIndex = 27;
            this.label5.Text = "Select Pantheon Databases that will be available for Synchronization";
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Location = new System.Drawing.Point(17, 72);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.Size = new System.Drawing.Size(697, 150);
            this.dataGridView1.TabIndex = 0;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.label6.Location = new System.Drawing.Point(14, 17);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(125, 13);
            this.label6.TabIndex = 26;
            this.label6.Text = "Pantheon Databases";
            // 
            // tbGeneral
            // 
            this.tbGeneral.Controls.Add(this.panel1);
            this.tbGeneral.Location = new System.Drawing.Point(4, 22);
            this.tbGeneral.Name = "tbGeneral";
            this.tbGeneral.Padding = new System.Windows.Forms.Padding(3);
            this.tbGeneral.Size = new System.Drawing.Size(758, 303);
            this.tbGeneral.TabIndex = 0;
            this.tbGeneral.Text = "SQL Server Instance";
            this.tbGeneral.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.btnNext1);
            this.panel1.Controls.Add(this.label17);
            this.panel1.Controls.Add(this.label16);
            this.panel1.Controls.Add(this.txtSQLAddress);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.txtSQLPass);
            this.panel1.Controls.Add(this.txtSQLUser);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.label9);
            this.panel1.Location = new System.Drawing.Point(12, 14);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(726, 234);
            this.panel1.TabIndex = 8;
            // 
            // btnNext1
            // 
            this.btnNext1.Location = new System.Drawing.Point(131, 190);
            this.btnNext1.Name = "btnNext1";
            this.btnNext1.Size = new System.Drawing.Size(89, 23);
            this.btnNext1.TabIndex = 26;
            this.btnNext1.Text = "Next";
            this.btnNext1.UseVisualStyleBackColor = true;
            this.btnNext1.Click += new System.EventHandler(this.btnNext1_Click);
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.label17.Location = new System.Drawing.Point(12, 68);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(299, 13);
            this.label17.TabIndex = 24;
            this.label17.Text = "Information stored on this form is encrypted and stored locally. ";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.label16.Location = new System.Drawing.Point(12, 45);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(315, 13);
            this.label16.TabIndex = 23;
            this.label16.Text = "Please enter SQL Server Address and Pantheon User Credentials";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.label1.Location = new System.Drawing.Point(13, 105);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(106, 13);
            this.label1.TabIndex = 22;
            this.label1.Text = "SQL Server Address:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.label2.Location = new System.Drawing.Point(63, 157);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(56, 13);
            this.label2.TabIndex = 21;
            this.label2.Text = "Password:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.label3.Location = new System.Drawing.Point(58, 131);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(61, 13);
            this.label3.TabIndex = 20;
            this.label3.Text = "Username: ";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.label9.Location = new System.Drawing.Point(12, 15);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(184, 13);
            this.label9.TabIndex = 16;
            this.label9.Text = "Pantheon user database check";
            // 
            // tabCollection
            // 
            this.tabCollection.Controls.Add(this.tbGeneral);
            this.tabCollection.Controls.Add(this.tbUsers);
            this.tabCollection.Controls.Add(this.tabHelp);
            this.tabCollection.Controls.Add(this.tabWan);
            this.tabCollection.Controls.Add(this.tabLan);
            this.tabCollection.HotTrack = true;
            this.tabCollection.Location = new System.Drawing.Point(12, 12);
            this.tabCollection.Name = "tabCollection";
            this.tabCollection.SelectedIndex = 0;
            this.tabCollection.Size = new System.Drawing.Size(766, 329);
            this.tabCollection.TabIndex = 0;
            this.tabCollection.SelectedIndexChanged += new System.EventHandler(this.tabCollection_SelectedIndexChanged);
            // 
            // tabWan
            // 
            this.tabWan.Controls.Add(this.panel2);
            this.tabWan.Location = new System.Drawing.Point(4, 22);
            this.tabWan.Name = "tabWan";
            this.tabWan.Size = new System.Drawing.Size(758, 303);
            this.tabWan.TabIndex = 5;
            this.tabWan.Text = "WAN Access";
            this.tabWan.UseVisualStyleBackColor = true;
            // 
            // panel2
            // 
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.Controls.Add(this.button3);
            this.panel2.Controls.Add(this.txtConnectionWan);
            this.panel2.Controls.Add(this.btnRefreshWan);
            this.panel2.Location = new System.Drawing.Point(15, 15);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(728, 272);
            this.panel2.TabIndex = 11;
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(19, 233);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(89, 23);
            this.button3.TabIndex = 31;
            this.button3.Text = "Next";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // txtConnectionWan
            // 
            this.txtConnectionWan.Location = new System.Drawing.Point(19, 43);
            this.txtConnectionWan.Name = "txtConnectionWan";
            this.txtConnectionWan.Size = new System.Drawing.Size(692, 184);
            this.txtConnectionWan.TabIndex = 9;
            this.txtConnectionWan.Text = "";
            this.txtConnectionWan.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.txtConnectionWan_LinkClicked);
            // 
            // tabLan
            // 
            this.tabLan.Controls.Add(this.panel5);
            this.tabLan.Location = new System.Drawing.Point(4, 22);
            this.tabLan.Name = "tabLan";
            this.tabLan.Size = new System.Drawing.Size(758, 303);
            this.tabLan.TabIndex = 6;
            this.tabLan.Text = "LAN Access";
            this.tabLan.UseVisualStyleBackColor = true;
            // 
            // panel5
            // 
            this.panel5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel5.Controls.Add(this.txtConnectionLan);
            this.panel5.Controls.Add(this.btnRefreshLan);
            this.panel5.Location = new System.Drawing.Point(15, 15);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(730, 247);
            this.panel5.TabIndex = 12;
            // 
            // txtConnectionLan
            // 
            this.txtConnectionLan.Location = new System.Drawing.Point(19, 43);
            this.txtConnectionLan.Name = "txtConnectionLan";
            this.txtConnectionLan.Size = new System.Drawing.Size(692, 184);
            this.txtConnectionLan.TabIndex = 9;
            this.txtConnectionLan.Text = "";
            this.txtConnectionLan.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.txtConnectionLan_LinkClicked);
            // 
            // APISettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Gainsboro;
            this.ClientSize = new System.Drawing.Size(790, 353);
            this.Controls.Add(this.tabCollection);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "APISettings";
            this.Text = "Vendor BraroTra Control Panel";
            this.tabHelp.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.tbUsers.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.tbGeneral.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.tabCollection.ResumeLayout(false);
            this.tabWan.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.tabLan.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
