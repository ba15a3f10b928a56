/*
 * Drives both tools' main forms the way a user would. Run shows a form in its own message loop,
 * runs the test's steps from the Shown event and then closes the form. The steps call the forms'
 * private click handlers and read their private controls through reflection. Meanwhile a timer
 * answers every other visible form: it fills the form through the test's callback, presses its Yes
 * or OK button and records the form's type name in _boxes, which each test then compares. The
 * static constructor makes sure an X display exists before any form is created.
 */
extern alias server;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

// The tests share RaClientSys.ini beside the program and the registry: one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SecurityTools.Tests
{
    /// <summary>
    /// The tools' jobs through their forms, as a user clicks them: message boxes are answered Yes (or OK). A form
    /// needs an X display: without DISPLAY the tests start their own Xvfb.
    /// </summary>
    public class FormTests : IDisposable
    {
        /// <summary>
        /// Runs once, before the first test of this class creates a form.
        /// </summary>
        static FormTests()
        {
            StartDisplay();
        }

        /// <summary>
        /// Type names of the dialogs answered during a test, in the order they were answered.
        /// </summary>
        private readonly List<string> _boxes = new List<string>();
        private readonly string _clientIni = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RaClientSys.ini");
        /// <summary>
        /// This path comes from the running executable's folder, not from the base directory that
        /// the client file uses.
        /// </summary>
        private readonly string _serverIni = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "RaSettings.ini");

        private static void StartDisplay()
        {
            // An existing display is used as it is.
            if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")))
                return;
            // Xvfb picks a free display and writes its number once it is ready; it ends 10 s after its last client.
            var xvfb = Process.Start(new ProcessStartInfo("Xvfb", "-displayfd 1 -nolisten tcp -terminate 10")
                { UseShellExecute = false, RedirectStandardOutput = true });
            // ReadLine blocks until Xvfb writes its display number, so DISPLAY is set only once
            // the server is ready.
            string display = ":" + xvfb.StandardOutput.ReadLine();
            Environment.SetEnvironmentVariable("DISPLAY", display);
        }

        public void Dispose()
        {
            File.Delete(_clientIni);
            File.Delete(_serverIni);
        }

        private static T Get<T>(object owner, string field)
        {
            // Reads a private instance field; a wrong field name makes GetField return null, and
            // the call then throws.
            return (T)owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        private static void Click(Form form, string handler)
        {
            // The handler runs synchronously with a null sender, so a modal dialog it opens blocks
            // the step until the timer answers that dialog.
            form.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
        }

        /// <summary>
        /// Shows the form, runs the steps once it is shown, and answers each dialog the steps open.
        /// </summary>
        private void Run(Form form, Action<Form> answer, Action steps)
        {
            // A Windows Forms timer ticks on the UI thread's message loop, so it keeps firing
            // every 200 ms while a modal dialog's loop runs inside a step.
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                // The list is copied first because pressing a button closes a form and changes
                // Application.OpenForms; the main form and hidden forms are skipped.
                foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f != form && f.Visible).ToList())
                {
                    _boxes.Add(open.GetType().Name);
                    answer(open);
                    // The callback runs before the button is pressed so the dialog's fields are
                    // filled in time. A dialog with neither button stays open and is recorded
                    // again on the next tick.
                    open.Controls.OfType<Button>().FirstOrDefault(b => b.Text.Contains("Yes") || b.Text == "OK")?.PerformClick();
                }
            };
            form.Shown += (s, e) =>
            {
                // The timer starts before the steps because the steps themselves block inside
                // dialogs.
                timer.Start();
                try { steps(); }
                finally { form.Close(); timer.Stop(); }
            };
            // Returns when the form closes, whether the steps passed or threw.
            Application.Run(form);
        }

        [Fact]
        public void ClientToolAddsSavesTestsAndRemovesAServer()
        {
            // A name of this machine that the tool does not take as its own local server: the RaServer stand-in
            // answers it.
            const string server = "::1";
            Environment.SetEnvironmentVariable("RASERVER_DATA", Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                "..", "..", "..", "..", "..", "DaldaLia.M5.AttendanceListsPrinter", "example", "RaServerData.xml"));
            File.Delete(_clientIni);
            // The DCOM security setup is called before the form is built.
            RaClientSecurity.DialogMain.InitDcomSecurity();
            var form = new RaClientSecurity.DialogMain();
            var servers = Get<ComboBox>(form, "cboServers");
            Run(form, open =>
            {
                // Only the add dialog needs input; message boxes just get their button pressed.
                if (open is RaClientSecurity.DialogAddNew)
                    Get<TextBox>(open, "txtServer").Text = server;
            }, () =>
            {
                Click(form, "btnAdd_Click");
                Assert.Equal(server, servers.Text);
                // Adding a server fills the port box with 5320.
                Assert.Equal("5320", Get<TextBox>(form, "txtPort").Text);
                Click(form, "btnSave_Click");
                Assert.False(Get<Button>(form, "btnSave").Enabled);
                using (var rk = Registry.LocalMachine.OpenSubKey(RaClientSecurity.Utils.REG_FENVATIA_SECURITY + "\\" + server))
                    Assert.Equal(5320, rk.GetValue("Port"));
                Assert.Contains("StartSystemNames=" + server + ",", File.ReadAllText(_clientIni));

                Click(form, "btnTest_Click");
                // The Test button's log shows the call-and-callback result followed by the
                // system's name.
                Assert.Contains("Call and callback success\r\nSystem:\r\n    Demo", Get<TextBox>(form, "txtLog").Text);

                Click(form, "btnRemove_Click");
                Assert.Empty(servers.Items);
                Assert.Null(Registry.LocalMachine.OpenSubKey(RaClientSecurity.Utils.REG_FENVATIA_SECURITY + "\\" + server));
            });
            // Exactly three dialogs open across the steps, in this order.
            Assert.Equal(new[] { "DialogAddNew", "MessageBoxForm", "MessageBoxForm" }, _boxes);
        }

        [Fact]
        public void ServerToolSavesThePortsAndTheDomainAccountsPermissions()
        {
            // Deleting the file first makes the form start from its default settings.
            File.Delete(_serverIni);
            var form = new server::RaServerSecurity.DialogMain();
            Run(form, open => { }, () =>
            {
                Get<TextBox>(form, "txtPortLocal").Text = "6320";
                Click(form, "btnSave_Click");
                Assert.Contains("PortLocal=6320", File.ReadAllText(_serverIni));

                Get<TabControl>(form, "tabConnection").SelectedTab = Get<TabPage>(form, "tabDCOM");
                Get<RadioButton>(form, "rbtnDomain").Checked = true;
                Get<ComboBox>(form, "cboDomain").SelectedIndex = 0;
                var accounts = Get<ListBox>(form, "lstAccounts");
                // FindIndex returns -1 when NETWORK is not listed, which leaves the list with no
                // selection.
                accounts.SelectedIndex = accounts.Items.Cast<object>().ToList().FindIndex(a => a.ToString() == "NETWORK");
                Click(form, "btnAdd_Click");
                Click(form, "btnSave_Click");
                // The domain choice is saved as AllowAll=2, the value that reads back as Domain.
                Assert.Contains("AllowAll=2", File.ReadAllText(_serverIni));
                // The add followed by the save issues one permit command for NETWORK to the
                // security helper, with its fields separated by "¤".
                Assert.Contains("-aa\u00a4{EB714762-EDFF-11D4-89A5-0048545588B2}\u00a4set\u00a4NETWORK\u00a4permit\u00a4level:l,r",
                    RaUtilsEx.CRaSecurityHlp.Commands);
            });
            // The two saves together open a single message box.
            Assert.Equal(new[] { "MessageBoxForm" }, _boxes);
        }
    }
}
