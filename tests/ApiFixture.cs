/*
 * Starts the backend once for the test collection and gives tests one way to call it. The
 * constructor builds a web root for this run, with a Web.config rewritten to ports picked now, and
 * writes the registry settings. It then launches start.sh with those ports and the seed files in
 * its environment, and polls api/test until it answers OK. Send builds one HTTP request with Basic
 * authentication. Call adds the 200 check and JSON parsing, and Succeed adds the success check on
 * top. Dispose sends SIGTERM to the started script.
 */
using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Starts the program as start.sh does, on free ports with a fresh data folder: the SQL Server
    /// stand-in (seed plus tests/data), the registry settings the control panel saves, and the API.
    /// </summary>
    public class ApiFixture : IDisposable
    {
        public static readonly string Root = FindRoot();
        public const string User = "farmer", Password = "Farmer2026";
        /// <summary>
        /// A new folder for every fixture, so the registry, web root and other files of one run do
        /// not mix with another run's.
        /// </summary>
        public readonly string RunDir = Path.Combine(Path.GetTempPath(), "backend-tests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Picked once; Web.config, the registry settings and start.sh's environment all read these
        /// same fields.
        /// </summary>
        public readonly int SqlPort = FreePort(), ApiPort = FreePort(), CodeListPort = FreePort();
        private readonly Process host;
        /// <summary>
        /// Appended on the process reader thread and read by tests, so both sides lock on this
        /// builder.
        /// </summary>
        private readonly StringBuilder errorOutput = new StringBuilder();

        public ApiFixture()
        {
            string webRoot = Path.Combine(RunDir, "web");
            Directory.CreateDirectory(webRoot);
            File.Copy(Path.Combine(Root, "002_BraroTra", "Global.asax"), Path.Combine(webRoot, "Global.asax"));
            // The fixed SQL Server and code list addresses in Web.config are replaced by this
            // run's ports. The text must match exactly, or Replace leaves the address unchanged.
            File.WriteAllText(Path.Combine(webRoot, "Web.config"), File.ReadAllText(Path.Combine(Root, "002_BraroTra", "Web.config"))
                .Replace("127.0.0.1,1433", "127.0.0.1," + SqlPort).Replace("127.0.0.1:9011", "127.0.0.1:" + CodeListPort));
            // The bin folder is linked with ln -s rather than copied. WaitForExit makes the link
            // exist before the host starts.
            Process.Start("ln", $"-s \"{Path.Combine(Root, "002_BraroTra", "bin")}\" \"{Path.Combine(webRoot, "bin")}\"").WaitForExit();

            // Called before the ProcessStartInfo is built, so the MONO_REGISTRY_PATH it sets is
            // copied into the host's environment too.
            SaveRegistrySettings("127.0.0.1," + SqlPort, User);

            var start = new ProcessStartInfo(Path.Combine(Root, "start.sh"), "api") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            start.EnvironmentVariables["RUN_DIR"] = RunDir;
            start.EnvironmentVariables["WEB_ROOT"] = webRoot;
            start.EnvironmentVariables["SQL_PORT"] = SqlPort.ToString();
            start.EnvironmentVariables["API_PORT"] = ApiPort.ToString();
            start.EnvironmentVariables["FASTCGI_PORT"] = FreePort().ToString();
            start.EnvironmentVariables["CODELIST_PORT"] = CodeListPort.ToString();
            start.EnvironmentVariables["SQL_SEEDS"] = string.Join(" ", new[] { Path.Combine(Root, "stubs", "SqlServer", "seed.sql") }
                .Concat(Directory.GetFiles(Path.Combine(Root, "tests", "data"), "*.sql").OrderBy(f => f)));
            host = Process.Start(start);
            // Standard output is read and dropped so the pipe never fills; error output is kept
            // for ErrorOutput.
            host.OutputDataReceived += (s, e) => { };
            host.BeginOutputReadLine();
            host.ErrorDataReceived += (s, e) => { lock (errorOutput) errorOutput.AppendLine(e.Data); };
            host.BeginErrorReadLine();

            // Polls once a second. Exceptions are swallowed for the tries with i from 0 to 119; at
            // i = 120 the filter no longer matches, and the connection error fails the fixture.
            for (int i = 0; ; i++)
            {
                try
                {
                    if (Send(HttpMethod.Get, "api/test", null, null).StatusCode == HttpStatusCode.OK)
                        break;
                }
                catch (Exception) when (i < 120)
                {
                }
                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// What the started host has written to its error output so far.
        /// </summary>
        public string ErrorOutput
        {
            get { lock (errorOutput) return errorOutput.ToString(); }
        }

        /// <summary>
        /// What the control panel saves: the server, the login and master, in a registry folder of this run.
        /// </summary>
        public void SaveRegistrySettings(string dataSource, string user)
        {
            // Set in this process so RegistryUtil writes into the run's folder instead of a
            // machine-wide one.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(RunDir, "registry"));
            Common.RegistryUtil.SaveConnectionStringBuilderIntoRegistry(
                new SqlConnectionStringBuilder { DataSource = dataSource, UserID = user, InitialCatalog = "master" });
            // Flush writes the key out, so a process started afterwards reads these values.
            Registry.LocalMachine.OpenSubKey(@"Software\Telbevia\VetWebApi").Flush();
        }

        public HttpResponseMessage Send(HttpMethod method, string path, object body, string dbid = null,
            string user = User, string password = Password, string acceptEncoding = null)
        {
            // A new HttpClient per request, with a 120 second timeout.
            using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(120) })
            {
                var request = new HttpRequestMessage(method, $"http://127.0.0.1:{ApiPort}/{path}");
                // Basic authentication is the base64 of "user:password" in ASCII. A null user
                // sends no Authorization header at all.
                if (user != null)
                    request.Headers.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.ASCII.GetBytes(user + ":" + password)));
                if (dbid != null)
                    request.Headers.Add("dbid", dbid);
                if (acceptEncoding != null)
                    request.Headers.AcceptEncoding.ParseAdd(acceptEncoding);
                // A string body is sent unchanged, so tests can send raw JSON. Any other object is
                // serialized with Json.NET.
                if (body != null)
                    request.Content = new StringContent(body as string ?? JToken.FromObject(body).ToString(), Encoding.UTF8, "application/json");
                return client.SendAsync(request).Result;
            }
        }

        /// <summary>
        /// Sends the request and returns the ReturnClass JSON of a 200 answer.
        /// </summary>
        public JObject Call(HttpMethod method, string path, object body = null, string dbid = null)
        {
            var response = Send(method, path, body, dbid);
            string text = response.Content.ReadAsStringAsync().Result;
            // A non-200 answer fails with the path, the numeric status and the body text.
            Assert.True(response.StatusCode == HttpStatusCode.OK, $"{path}: {(int)response.StatusCode} {text}");
            return JObject.Parse(text);
        }

        /// <summary>
        /// Call, asserting that the action reports success.
        /// </summary>
        public JObject Succeed(HttpMethod method, string path, object body = null, string dbid = null)
        {
            var rc = Call(method, path, body, dbid);
            Assert.True((bool)rc["success"], path + ": " + (string)rc["error"]);
            return rc;
        }

        public void Dispose()
        {
            try
            {
                // Errors here, such as a host that has already exited, are swallowed, so disposal
                // does not fail the run.
                Process.Start("kill", "-TERM " + host.Id).WaitForExit();
                host.WaitForExit(10000);
            }
            catch (Exception)
            {
            }
        }

        private static int FreePort()
        {
            // Port 0 lets the OS choose a free port. The listener is stopped at once so the number
            // can be handed to the host.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static string FindRoot()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // Walks up from the test binaries' folder to the first one holding start.sh. If none
            // does, dir becomes null and the loop throws.
            while (!File.Exists(Path.Combine(dir.FullName, "start.sh")))
                dir = dir.Parent;
            return dir.FullName;
        }
    }

    /// <summary>
    /// Binds the name "api" to one shared ApiFixture; classes marked [Collection("api")] get that
    /// instance and run one after another.
    /// </summary>
    [CollectionDefinition("api")]
    public class ApiCollection : ICollectionFixture<ApiFixture>
    {
    }
}
