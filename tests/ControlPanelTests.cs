/*
 * Drives the control panel's settings form through reflection on its private controls. It uses the
 * same SQL Server port and registry folder as ApiFixture. The static constructor starts a virtual
 * X display before any form is created. PressNext fills the first page, presses Next and closes
 * any message box through a timer. That lets a test check the text shown, the page selected and
 * what reached the registry. The registry is shared, so tests that depend on its prior contents
 * write it first with SaveRegistrySettings.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ControlPanel;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The control panel's form, created as Program does, on an Xvfb display of its own; its fields are filled
    /// and its buttons pressed as a user would, against the stand-in and the registry folder of ApiFixture.
    /// </summary>
    [Collection("api")]
    public class ControlPanelTests
    {
        private readonly ApiFixture api;

        /// <summary>
        /// Xvfb on a display number it finds free (-displayfd), ending 5 s after WinForms' connection closes at exit.
        /// </summary>
        static ControlPanelTests()
        {
            // ReadLine blocks until Xvfb has printed the display number it chose, so DISPLAY is
            // set before WinForms first connects.
            var xvfb = Process.Start(new ProcessStartInfo("Xvfb", "-displayfd 1 -terminate 5 -screen 0 1024x768x24")
                { UseShellExecute = false, RedirectStandardOutput = true });
            Environment.SetEnvironmentVariable("DISPLAY", ":" + xvfb.StandardOutput.ReadLine());
        }

        public ControlPanelTests(ApiFixture api)
        {
            this.api = api;
        }

        [Theory]
        [InlineData(ApiFixture.User, ApiFixture.Password)]
        [InlineData("herdsman", "HerdsmanLongPassword2026")]
        public void NextSavesTheLoginInTheRegistryAndOpensTheDatabasesPage(string user, string password)
        {
            using (var form = new APISettings())
            {
                // A null result means no message box was shown.
                string shown = PressNext(form, "127.0.0.1," + api.SqlPort, user, password);

                Assert.Null(shown);
                // Index 1 is the databases page; a successful Next moves there.
                Assert.Equal(1, Field<TabControl>(form, "tabCollection").SelectedIndex);
                var saved = Common.RegistryUtil.GetConnectionStringBuilderFromRegistry(true);
                Assert.Equal("127.0.0.1," + api.SqlPort, saved.DataSource);
                // Server, user and the master catalog are saved. The second case shows a different
                // login is saved exactly as typed.
                Assert.Equal(user, saved.UserID);
                Assert.Equal("master", saved.InitialCatalog);
            }
        }

        [Fact]
        public void DatabasesPageListsTheDatabasesTheLoginMayOpen()
        {
            using (var form = new APISettings())
            {
                PressNext(form, "127.0.0.1," + api.SqlPort, ApiFixture.User, ApiFixture.Password);

                // Names come from the grid's "name" column after Next: PA_Demo is listed, while
                // master and Hermes are not.
                var names = Field<DataGridView>(form, "dataGridView1").Rows.Cast<DataGridViewRow>()
                    .Select(row => (string)row.Cells["name"].Value).ToList();
                Assert.Contains("PA_Demo", names);
                Assert.DoesNotContain("master", names);
                Assert.DoesNotContain("Hermes", names);
            }
        }

        [Fact]
        public void ReopeningFillsAddressAndUserFromTheRegistry()
        {
            // Written first, because an earlier test may have saved a different user.
            api.SaveRegistrySettings("127.0.0.1," + api.SqlPort, ApiFixture.User);
            using (var form = new APISettings())
            {
                Assert.Equal("127.0.0.1," + api.SqlPort, Field<TextBox>(form, "txtSQLAddress").Text);
                Assert.Equal(ApiFixture.User, Field<TextBox>(form, "txtSQLUser").Text);
                // The password is not refilled from the registry, so its box stays empty.
                Assert.Equal("", Field<TextBox>(form, "txtSQLPass").Text);
            }
        }

        [Fact]
        public void WrongPasswordShowsConnectionNotSucceededAndSavesNothing()
        {
            api.SaveRegistrySettings("127.0.0.1," + api.SqlPort, ApiFixture.User);
            using (var form = new APISettings())
            {
                string shown = PressNext(form, "localhost," + api.SqlPort, ApiFixture.User, "wrong");

                Assert.StartsWith("Connection not succeeded.", shown);
                // A failed connection leaves the form on the first page.
                Assert.Equal(0, Field<TabControl>(form, "tabCollection").SelectedIndex);
                Assert.Equal("127.0.0.1," + api.SqlPort, Common.RegistryUtil.GetConnectionStringBuilderFromRegistry(true).DataSource);
            }
        }

        [Theory]
        [InlineData("", "farmer", "Farmer2026", "Please enter SQL Server Address.")]
        [InlineData("127.0.0.1", "", "Farmer2026", "Please enter Username.")]
        [InlineData("127.0.0.1", "farmer", "", "Please enter Password.")]
        public void EmptyFieldShowsTheFormsMessage(string address, string user, string password, string message)
        {
            // Each case leaves exactly one field empty, so the message names that field.
            using (var form = new APISettings())
                Assert.Equal(message, PressNext(form, address, user, password));
        }

        /// <summary>
        /// Fills the first page and presses Next; returns the text of the message box it showed (Mono's box keeps
        /// it in msgbox_text; a timer that runs inside the box's modal loop reads and closes it), or null.
        /// </summary>
        private static string PressNext(APISettings form, string address, string user, string password)
        {
            form.Show();
            Field<TextBox>(form, "txtSQLAddress").Text = address;
            Field<TextBox>(form, "txtSQLUser").Text = user;
            Field<TextBox>(form, "txtSQLPass").Text = password;
            string shown = null;
            // A Windows Forms timer ticks on the UI thread. The message box's modal loop keeps
            // pumping messages, so the tick runs while the Next handler waits inside the box.
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (sender, e) =>
                {
                    // Any open form other than the settings form is taken to be the box. Its text
                    // is read from a private field, and closing it lets PerformClick return. If
                    // several boxes open, shown keeps the last text.
                    foreach (var box in Application.OpenForms.Cast<Form>().Where(open => open != form).ToList())
                    {
                        shown = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
                        box.Close();
                    }
                };
                timer.Start();
                // PerformClick runs the click handler synchronously; the timer is disposed once
                // the handler returns.
                Field<Button>(form, "btnNext1").PerformClick();
            }
            return shown;
        }

        private static T Field<T>(APISettings form, string name)
        {
            // Reads a private instance field by name. If no such field exists, GetField returns
            // null and GetValue throws.
            return (T)typeof(APISettings).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }
    }
}
