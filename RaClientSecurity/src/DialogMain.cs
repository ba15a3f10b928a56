/*
 * Lets the user keep a list of servers, pick the transport each one uses (three DCOM modes, or
 * gRPC with a port), save that choice to the registry and an ini-file, and run a staged connection
 * test. The server list comes from the ini-file, with the local default server listed first. m_Reg
 * holds the configuration of the selected server: the radio and port handlers edit it, and save
 * and test read it. m_Loading silences change handlers while code rewrites controls, and m_Dirty
 * tracks unsaved edits. The static InitDcomSecurity must run before the first DCOM call and
 * records in m_RegDcomSecurity what the native library applied. The test compares that record with
 * m_Reg, runs name resolution, version check, server call and system names in that order, and
 * stops at the first failure, which goes to TestErrorHandler or HandleRaCliError.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using RaUtilsEx;
using RACLILib;

namespace RaClientSecurity
{
    public class DialogMain : Form
    {
        /// <summary>
        /// Prefixed to log lines that belong to a step already logged, so sub-results appear
        /// indented under it.
        /// </summary>
        private const string INDENT = "    ";

        /// <summary>
        /// CliTransportTest values
        /// </summary>
        private const int CLI_TRANSPORT_TEST_NONE = 0;
        /// <summary>
        /// Stage codes that the native test calls write into their by-ref resultState. RunTest
        /// treats any value other than NONE as a failure, TestErrorHandler picks its log text from
        /// it, and HandleRaCliError picks its user message from it.
        /// </summary>
        private const int CLI_TRANSPORT_TEST_CREATEINSTANCE = 1;
        private const int CLI_TRANSPORT_TEST_CALLSERVER = 2;
        private const int CLI_TRANSPORT_TEST_CALLSERVER_INTERFACE = 3;
        private const int CLI_TRANSPORT_TEST_CALLBACK_QUERY = 4;
        private const int CLI_TRANSPORT_TEST_CALLBACK_CALL = 5;
        private const int CLI_TRANSPORT_TEST_COOKIE = 6;
        private const int CLI_TRANSPORT_TEST_NAMERESOLUTION = 7;

        /// <summary>
        /// Form height taken in the constructor before UpdateAdvancedView first shrinks the form;
        /// the advanced view restores this value.
        /// </summary>
        private int m_FullHeight = 0;
        /// <summary>
        /// Set by PropChanged. Cleared by PropSaved, or when the user agrees to discard edits on a
        /// server change; while set, changing server asks first.
        /// </summary>
        private bool m_Dirty = false;

        /// <summary>
        /// All servers added and found in ini-file
        /// </summary>
        private List<string> m_Servers = null;

        /// <summary>
        /// Is this computer part of a domain?
        /// </summary>
        private bool m_isPartOfDomain = false;

        /// <summary>
        /// Index of current server in combobox
        /// </summary>
        private int m_selectedServerIndex = -1;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnTest;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem mnuFile;
        private System.Windows.Forms.ToolStripMenuItem mnuExit;
        private System.Windows.Forms.ToolStripMenuItem mnuTools;
        private System.Windows.Forms.ToolStripMenuItem mnuComputerManagement;
        private System.Windows.Forms.ToolStripMenuItem mnuComponentServices;
        private System.Windows.Forms.ToolStripMenuItem mnuCredentialManager;
        private System.Windows.Forms.ToolStripMenuItem mnuShowAdvanced;
        private System.Windows.Forms.ToolStripMenuItem mnuHelp;
        private System.Windows.Forms.ToolStripMenuItem mnuAbout;
        private System.Windows.Forms.GroupBox frmServers;
        private System.Windows.Forms.ComboBox cboServers;
        private System.Windows.Forms.Label lblClient;
        private System.Windows.Forms.Label lblServer;
        private System.Windows.Forms.Button btnClearLog;
        private System.Windows.Forms.GroupBox frmPropertiesDCom;
        private System.Windows.Forms.RadioButton chkWorkGroup;
        private System.Windows.Forms.RadioButton chkDomain;
        private System.Windows.Forms.TextBox txtLog;
        private System.Windows.Forms.Label lblLog;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Label lblComputerName;
        private System.Windows.Forms.GroupBox frmPropertiesGRpc;
        private System.Windows.Forms.TextBox txtCertificate;
        private System.Windows.Forms.Label lblCertificate;
        private System.Windows.Forms.Button btnCertificate;
        private System.Windows.Forms.Label lblPort;
        private System.Windows.Forms.TextBox txtPort;
        private System.Windows.Forms.GroupBox frmProperties;
        private System.Windows.Forms.RadioButton chkManual;

        /// <summary>
        /// Init DCOM security from RaPas.dll
        /// </summary>
        [DllImport("RaPas.dll", CharSet = CharSet.Auto)]
        static extern int InitDcomSecurity(IntPtr ptr);

        /// <summary>
        /// Init DCOM security from RaPas.dll
        /// </summary>
        [DllImport("RaPas.dll", CharSet = CharSet.Ansi)]
        static extern int InitDcomSecurityRaw(
            StringBuilder server_name,
            ref UInt32 cliTransport,
            ref UInt32 authLevel,
            ref UInt32 impLevel);

        /// <summary>
        /// Created lazily by AuthReasonToStr or RunTest. It is static, so the static
        /// InitDcomSecurity path and the form share one instance.
        /// </summary>
        static RaCliUtils m_RaCliUtils = null;
        /// <summary>
        /// Working configuration of the selected server. ReadServerConfig reloads it, the radio and
        /// port handlers change it, and btnSave writes it out.
        /// </summary>
        static CliAuthReg m_Reg = new CliAuthReg();
        /// <summary>
        /// Record of the settings the native DCOM init reported at startup; only InitDcomSecurity
        /// writes it, and InitDcomCalled compares m_Reg against it.
        /// </summary>
        static CliAuthReg m_RegDcomSecurity = new CliAuthReg();
        /// <summary>
        /// Becomes true only when the native init reported a transport other than NONE; a DCOM test
        /// with it still false ends in a restart prompt.
        /// </summary>
        static bool m_DcomCalled = false;
        private CliSysIniFile m_CliIni = new CliSysIniFile();
        /// <summary>
        /// Starts true, so change events fired while the constructor builds the controls are
        /// ignored until its LoadingEnd.
        /// </summary>
        private bool m_Loading = true;

        /// <summary>
        /// Returns server part of combobox a.k.a selected server name
        /// </summary>
        /// <returns></returns>
        private string GetSelectedServer()
        {
            // Items are KeyValuePairs whose Key is the bare server name and whose Value is the
            // display text. The empty string returned with no selection is rejected by
            // WarnIllegalServer.
            if (cboServers.SelectedIndex > -1)
                return ((KeyValuePair<string, string>)cboServers.Items[cboServers.SelectedIndex]).Key;
            return "";
        }

        /// <summary>
        /// The order matters: the registry and ini-file are read before UpdateServers, which needs
        /// both, and all view updates run inside one loading bracket so no handler marks the form
        /// dirty.
        /// </summary>
        public DialogMain()
        {
            InitializeComponent();

            LoadingStart();

            // Save stays disabled until PropChanged reports an edit.
            btnSave.Enabled = false;

            m_isPartOfDomain = Utils.IsPartOfDomain();

            //Start with empty server to read registry setting if any
            m_Reg.ReadServerConfig("");
            // Must come before UpdateServers, which takes its server names from this ini data.
            m_CliIni.ReadIniFile();

            UpdateLanguage();    //Set all text to current language

            // Taken after UpdateLanguage and before UpdateAdvancedView can shrink the form, so it
            // holds the full designer height.
            m_FullHeight = Height;

            // Registered before the Update calls below, because they may write to the log.
            Utils.SetLogTextControl(txtLog);

            string computerName = Utils.GetComputerNameDnsFullyQualified();
            // Long names are cut for the label; a 40-character name shows its first 30 characters
            // plus "...", 33 in all.
            if (computerName.Length > 30)
                computerName = computerName.Substring(0, 30) + "...";
            lblComputerName.Text = computerName;

            // Preselects the server whose location came from the registry read above; otherwise
            // the first entry is selected.
            UpdateServers();
            UpdateServerConnectionProperties();
            UpdateAdvancedView();
            UpdateManualView();

            LoadingEnd();
        }

        private void DialogMain_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Show warning if illegal or wrong registry setting.
        /// This will happen if registry anonymous values are not cleared after earlier DCOM client call.
        /// UPDATE: This shouldn't happen anymore as we now clean Virtual Store on successful save.
        /// </summary>
        /// <returns>Illegal registry values true or false</returns>
        bool WarnIllegalRegistry()
        {
            // ReadStatus is set by the last ReadServerConfig call. A non-OK value is logged,
            // shown, and reported as true so the caller stops.
            AuthError hr = m_Reg.ReadStatus;
            if (hr != AuthError.OK)
            {
                string sErr = AuthReasonToStr(hr);
                Utils.LogAppendText(INDENT + sErr);
                Utils.LogAppendText("\n");
                MessageBox.Show(this, sErr, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Show warning if server name is localhost or empty string.
        /// 
        /// Localhost/self is not allowed because we use self set security with a registry
        /// trick to be able to call self-DCOM server.
        /// Self Callback is not allowed due to Windows security restrictions.
        /// </summary>
        /// <returns>Illegal (true)/legal (false)</returns>
        bool WarnIllegalServer(string serverName, bool allowLocalhost = false)
        {
            // Checked in order: empty, reserved name, then localhost unless allowLocalhost. Each
            // failed check shows its own message and returns true; a name passing all three
            // returns false.
            if (serverName.Length == 0)
            {
                MessageBox.Show(this, Utils.GetRaText(63513), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return true;
            }
            else if (Utils.IsReservedServerName(serverName))
            {
                MessageBox.Show(this, Utils.GetRaText(63514), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return true;
            }
            else if (!allowLocalhost && Utils.IsLocalHostServer(serverName))
            {
                MessageBox.Show(this, Utils.GetRaText(63515) + "\n\n" + Utils.GetRaText(63520), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Get AuthError description from enum value
        /// </summary>
        /// <param name="authError">AuthError</param>
        /// <returns>Description</returns>
        public static string AuthReasonToStr(AuthError authError)
        {
            // Lazy creation shares the instance with RunTest and lets the static init path use
            // this without a form.
            if (m_RaCliUtils == null)
            {
                m_RaCliUtils = new RaCliUtils();
            }

            string description;
            m_RaCliUtils.AuthErrorToStr((int)authError, out description);
            return description;
        }

        /// <summary>
        /// Update server connection properties view
        /// </summary>
        private void UpdateServerConnectionProperties()
        {
            //At first start this is not used
            btnTest.Enabled = false;

            // With no server location, only the neutral group is shown, and the method returns
            // before resetting the radios, so Test stays disabled.
            if (m_Reg.ServerLocation == "")
            {
                //Select nothing initial state
                frmProperties.Visible = true;
                frmPropertiesDCom.Visible = false;
                frmPropertiesGRpc.Visible = false;
                return;
            }

            //Initial states
            chkWorkGroup.Checked = false;
            chkDomain.Checked = false;
            chkManual.Checked = false;
            // The manual option is hidden by default and shown only for a server already set to
            // manual configuration.
            chkManual.Visible = false;

            // The local server gets Test enabled but no editable transport group.
            if (Utils.IsLocalHostServer(m_Reg.ServerLocation))
            {
                //Self cannot be selected because registry is set by other program
                frmProperties.Visible = true;
                frmPropertiesDCom.Visible = false;
                frmPropertiesGRpc.Visible = false;
                btnTest.Enabled = true;
                return;
            }

            // Each known transport shows exactly one of the three overlapping groups and enables
            // Test. The GRPC case also loads the port and hides the certificate controls.
            switch (m_Reg.CliTransport)
            {
                case CliTransport.DCOM_WORKGROUP:
                    frmProperties.Visible = false;
                    frmPropertiesDCom.Visible = true;
                    frmPropertiesGRpc.Visible = false;
                    chkWorkGroup.Checked = true;
                    btnTest.Enabled = true;
                    break;
                case CliTransport.DCOM_DOMAIN:
                    frmProperties.Visible = false;
                    frmPropertiesDCom.Visible = true;
                    frmPropertiesGRpc.Visible = false;
                    chkDomain.Checked = true;
                    btnTest.Enabled = true;
                    break;
                case CliTransport.DCOM_MAN_CNFG:
                    frmProperties.Visible = false;
                    frmPropertiesDCom.Visible = true;
                    frmPropertiesGRpc.Visible = false;
                    chkManual.Checked = true;
                    chkManual.Visible = true;
                    btnTest.Enabled = true;
                    break;
                case CliTransport.GRPC:
                    frmProperties.Visible = false;
                    frmPropertiesDCom.Visible = false;
                    frmPropertiesGRpc.Visible = true;

                    //Port
                    txtPort.Text = m_Reg.Port.ToString();

                    //Certificate n/i, hide
                    lblCertificate.Visible = false;
                    txtCertificate.Visible = false;
                    btnCertificate.Visible = false;

                    btnTest.Enabled = true;
                    break;
                default:
                    //Unknown, reset
                    frmProperties.Visible = true;
                    frmPropertiesDCom.Visible = false;
                    frmPropertiesGRpc.Visible = false;
                    // UNKNOWN makes btnSave refuse to save until the user picks a transport.
                    m_Reg.CliTransport = CliTransport.UNKNOWN;//readstatus warning
                    break;
            }

            //Check if client is part of domain and if not disable domain setting as it is illegal for none domain computer.
            if ((m_Reg.CliTransport != CliTransport.DCOM_DOMAIN) &&
                (m_isPartOfDomain == false))
            {
                chkDomain.Enabled = false;
            }
        }

        /// <summary>
        /// Init DCOM Security
        /// - Protocol(s) (otherwise client cannot find the server)
        /// - AuthenticationLevel
        /// - ImpersonationLevel
        /// Must be invoked before first DCOM call
        /// </summary>
        public static void InitDcomSecurity()
        {
            // Native output buffer for the server name, 256 characters.
            StringBuilder server_name = new StringBuilder(256);
            UInt32 cliTransport = 0;
            UInt32 authLevel = 0;
            UInt32 impLevel = 0;
            // If the native call throws, the status and the three out values keep these starting
            // values.
            AuthError readStatus = AuthError.ERROR_FAIL;

            try
            {
                readStatus = (AuthError)InitDcomSecurityRaw(
                    server_name,
                    ref cliTransport,
                    ref authLevel,
                    ref impLevel);
            }
            catch (Exception)
            {
                //Show nothing as it is called previous to main window read stuff
            }

            // The record is kept only when the native side reports a transport; otherwise
            // m_DcomCalled stays false.
            if (cliTransport != (UInt32)CliTransport.NONE)
            {
                m_RegDcomSecurity.ServerLocation = server_name.ToString();
                m_RegDcomSecurity.CliTransport = (CliTransport)cliTransport;
                m_RegDcomSecurity.AuthLevel = (AuthLevel)authLevel;
                m_RegDcomSecurity.ImpLevel = (ImpLevel)impLevel;
                m_RegDcomSecurity.ReadStatus = readStatus;
                m_DcomCalled = true;
                if (readStatus != AuthError.OK)
                {
                    // No owner window is passed, because this may run before the main form exists.
                    MessageBox.Show(Utils.GetRaText(63548, AuthReasonToStr(readStatus)),
                        Utils.AssemblyTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Returns true only when the startup init ran with an OK status and its transport,
        /// authentication and impersonation levels match m_Reg. A missing init,
        /// ERROR_SEC_ALREADY_SET or a mismatch leads to the restart notice; any other bad status is
        /// logged and shown. The server location is not compared.
        /// </summary>
        private bool InitDcomCalled()
        {
            AuthError readStatus = m_RegDcomSecurity.ReadStatus;
            if ((m_DcomCalled == false) || (readStatus != AuthError.OK))
            {
                if ((m_DcomCalled == false) || (readStatus == AuthError.ERROR_SEC_ALREADY_SET))
                {
                    InformDcomRestart();
                }
                else
                {
                    Utils.LogAppendText(INDENT + AuthReasonToStr(readStatus));
                    Utils.LogAppendText("\n");
                    MessageBox.Show(this, AuthReasonToStr(readStatus), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return false;
            }

            if ((m_Reg.CliTransport != m_RegDcomSecurity.CliTransport) ||
                (m_Reg.AuthLevel != m_RegDcomSecurity.AuthLevel) ||
                (m_Reg.ImpLevel != m_RegDcomSecurity.ImpLevel))
            {
                //Registry setting has changed
                InformDcomRestart();
                return false;
            }

            Utils.LogAppendText(INDENT + "InitDcomSecurity, " + m_Reg.GetLogDcomSettings());
            return true;
        }

        /// <summary>
        /// DCOM security setting has changed and application must be restarted before test can be run.
        /// </summary>
        private void InformDcomRestart()
        {
            MessageBox.Show(this, Utils.GetRaText(63511), Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            // Ends the process right after the message, so the tool restarts with fresh settings.
            System.Environment.Exit(0);
        }

        /// <summary>
        /// Differenciate error message here according to error type.
        /// </summary>
        /// <param name="command">CreateInstance, ServerCallTest or GetSystemNames</param>
        /// <param name="hr">HRESULT</param>
        /// <param name="resultState">Connection test state, 0 if none</param>
        private void HandleRaCliError(string command, int hr, int resultState = 0)
        {
            // sLog always keeps the technical text; sMsg may be replaced by a friendlier text
            // below.
            string sLog;
            string sMsg;

            //RPC (facility 0x4 error with NULL message) must be handled internal
            Win32Exception exception = new Win32Exception(hr);
            // Extracts the HRESULT facility bits. For -2147024891 (0x80070005), shifting right by
            // 16 sign-extends to 0xFFFF8007, and masking with 0x1fff gives 7, so the system
            // message is added. Facility 4, or an empty message, gives only the number.
            if (((hr >> 16 & 0x1fff) != 4) && (exception.Message.Length > 0))
            {
                sMsg = command + " failed error: " + hr + ", " + exception.Message;
                sLog = sMsg;
            }
            else
            {
                sMsg = command + " failed error: " + hr;
                sLog = sMsg;
            }

            // Only these stage codes, plus the four specific HRESULTs in the second group, replace
            // the message. Others, such as COOKIE or 0, keep the technical text.
            switch (resultState)
            {
                case CLI_TRANSPORT_TEST_CALLSERVER_INTERFACE:
                case CLI_TRANSPORT_TEST_CALLBACK_QUERY:
                case CLI_TRANSPORT_TEST_CALLBACK_CALL:
                    //Server returns interface or error only. E_INVALIDARG has no specificity
                    sMsg = Utils.GetRaText(63530, GetSelectedServer()) + "\n\n";
                    sMsg += "- " + Utils.GetRaText(63527) + "\n";
                    sMsg += "- " + Utils.GetRaText(63528) + "\n";
                    sMsg += "- " + Utils.GetRaText(63529);
                    break;
                case CLI_TRANSPORT_TEST_CALLSERVER:
                case CLI_TRANSPORT_TEST_CREATEINSTANCE:
                case CLI_TRANSPORT_TEST_NAMERESOLUTION:
                    if (hr == -2147024891)       //ERROR_ACCESS_DENIED (0x80070005)
                    {
                        sMsg = Utils.GetRaText(63525, GetSelectedServer()) + "\n\n";
                        sMsg += "- " + Utils.GetRaText(63526) + "\n";
                        sMsg += "- " + Utils.GetRaText(63527) + "\n";
                        sMsg += "- " + Utils.GetRaText(63528) + "\n";
                        sMsg += "- " + Utils.GetRaText(63529);
                    }
                    else if (hr == -2147023174)  //RPC_S_SERVER_UNAVAILABLE (0x800706ba)
                    {
                        sMsg = Utils.GetRaText(63531, GetSelectedServer()) + "\n\n";
                    }
                    else if (hr == -1610344701)  //0xA0001C03
                    {
                        sMsg = Utils.GetRaText(63621, GetSelectedServer()) + "\n\n";
                        sMsg += "- " + Utils.GetRaText(63624);
                    }
                    else if (hr == -1610344703)   //0xA0001C01
                    {
                        //User ID or Password wrong or missing or failed or access denied
                        sMsg = Utils.GetRaText(63621, GetSelectedServer()) + "\n\n";
                        sMsg += "- " + Utils.GetRaText(63526) + "\n";
                        sMsg += "- " + Utils.GetRaText(63549) + "\n";
                        sMsg += "- " + Utils.GetRaText(63529);
                    }
                    break;
            }

            // For DCOM transports, a hint line is added when the dependency check sets either
            // flag; exceptions from the check leave the message unchanged.
            CliTransport transport = m_Reg.CliTransport;
            if ((transport == CliTransport.DCOM_WORKGROUP) ||
                (transport == CliTransport.DCOM_DOMAIN) ||
                (transport == CliTransport.DCOM_MAN_CNFG))
            {
                try
                {
                    RaCliUtils raCliUtils = new RaCliUtils();
                    int uiClientStatus = 0;
                    raCliUtils.CheckClientDependencies(ref uiClientStatus);
                    if ((uiClientStatus & (RaClientDependencies.RADEP_MSDTCPERMIT | RaClientDependencies.RADEP_MSDTCFIXED)) != 0)
                    {
                        sMsg += "\n";
                        sMsg += "- " + Utils.GetRaText(63532);
                    }
                }
                catch (Exception)
                {
                    //No updates
                }
            }

            // The log gets the technical text even when the dialog shows the friendly one.
            Utils.LogAppendText(INDENT + sLog);
            Utils.LogAppendText("\n");
            MessageBox.Show(this, sMsg, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Builds the command prefix from the stage. For CALLSERVER with hr 0, HandleRaCliError
        /// logs "ServerCallTest Call failed to server:  failed error: 0".
        /// </summary>
        private void TestErrorHandler(int hr, int resultState)
        {
            string sCommand = "ServerCallTest ";
            switch (resultState)
            {
                case CLI_TRANSPORT_TEST_NAMERESOLUTION:
                    sCommand += "Name resolution failed for server";
                    break;
                case CLI_TRANSPORT_TEST_CREATEINSTANCE:
                    sCommand += "CreateInstance failed to server";
                    break;
                case CLI_TRANSPORT_TEST_CALLSERVER:
                    sCommand += "Call failed to server";
                    break;
                case CLI_TRANSPORT_TEST_CALLSERVER_INTERFACE:
                    sCommand += "Callback test failed to server";
                    break;
                case CLI_TRANSPORT_TEST_CALLBACK_QUERY:
                    sCommand += "Callback test failed from server to client (query interface)";
                    break;
                case CLI_TRANSPORT_TEST_CALLBACK_CALL:
                    sCommand += "Callback test failed from server to client";
                    break;
                case CLI_TRANSPORT_TEST_COOKIE:
                    sCommand += "Callback test failed cookie no match";
                    break;
                default:
                    sCommand += "Internal error";
                    break;
            }

            sCommand += ": ";

            HandleRaCliError(sCommand, hr, resultState);
        }

        #region Events and implementation
        private void mnuExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void mnuComputerManagement_Click(object sender, EventArgs e)
        {
            Utils.WinProcExec("mmc compmgmt.msc", 1);
        }

        private void mnuComponentServices_Click(object sender, EventArgs e)
        {
            Utils.WinProcExec("dcomcnfg", 1);
        }

        private void mnuCredentialManager_Click(object sender, EventArgs e)
        {
            Utils.WinProcExec(@"c:\windows\system32\control.exe /name Microsoft.CredentialManager", 1);
        }

        private void mnuShowAdvanced_Click(object sender, EventArgs e)
        {
            // Reads the Checked state that CheckOnClick toggles on this menu item.
            UpdateAdvancedView();
        }

        private void mnuAbout_Click(object sender, EventArgs e)
        {
            DialogAbout di = new DialogAbout();
            di.ShowDialog(this);
        }

        private void btnClearLog_Click(object sender, EventArgs e)
        {
            txtLog.Clear();
        }

        /// <summary>
        /// New servers live only in m_Reg and the combobox until Save writes them.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            DialogAddNew di = new DialogAddNew();
            if (di.ShowDialog(this) == DialogResult.OK)
            {
                // Guards the combobox change below; each early return calls LoadingEnd so the flag
                // is not left set.
                LoadingStart();

                CliTransport transport = di.CliTransport;
                // The duplicate check compares this trimmed, uppercased name with the stored names
                // by exact string equality.
                string server = Utils.TrimAndUpperCase(di.ServerLocation);

                //Check if already added
                if (m_Servers.IndexOf(server) > -1)
                {
                    MessageBox.Show(this, Utils.GetRaText(63543, server) + "\n\n" + Utils.GetRaText(63520),
                        Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    LoadingEnd();
                    return;
                }

                //Check if it is localhost
                if (Utils.IsLocalHostServer(server))
                {
                    MessageBox.Show(this, Utils.GetRaText(63544) + "\n\n" + Utils.GetRaText(63520), 
                        Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    LoadingEnd();
                    return;
                }

                // Sets defaults in memory only; nothing reaches the registry or ini-file here.
                m_Reg.InitServerDefaultValues(server, transport);

                //Add to combobox and select
                m_Servers.Add(server);
                // Items.Add returns the new index, which is selected directly; the resulting
                // SelectedIndexChanged is ignored because loading is set.
                cboServers.SelectedIndex = cboServers.Items.Add(new KeyValuePair<string, string>(server, server));
                // Remembered so a Cancel on a later dirty prompt can return to this entry.
                m_selectedServerIndex = cboServers.SelectedIndex;

                UpdateServerConnectionProperties();

                btnRemove.Enabled = true;

                // Marks the unsaved new server as dirty, which enables Save and disables Test.
                PropChanged();
                LoadingEnd();
            } //di.ShowDialog
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            string server = GetSelectedServer();

            // Without allowLocalhost this rejects the local server entry as well as empty and
            // reserved names.
            if (WarnIllegalServer(server))  //do not allow localhost to be removed
                return;

            if (DialogResult.Yes != MessageBox.Show(this, Utils.GetRaText(63508),
                Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                return;

            LoadingStart();
            // Removed from the ini-file and the registry, then the list is rebuilt from the
            // ini-file.
            m_CliIni.RemoveStartSystemNames(server);
            m_Reg.RemoveServer(server);
            Utils.LogAppendText("Removed  " + server);
            Utils.LogAppendText("\n");
            UpdateServers();
            UpdateServerConnectionProperties();

            LoadingEnd();
        }

        /// <summary>
        /// Save server/connection setting to registry and ini-file,
        /// also clean virtual store to ensure correct security settings are read.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            // Steps run in order: validate, set workgroup permissions, clean the virtual store,
            // write the registry, write the ini-file. Any failure returns before the later steps
            // and leaves the form dirty.
            string server = GetSelectedServer();

            if (WarnIllegalServer(server))  //do not allow localhost to be selected
                return;

            CliTransport transport = m_Reg.CliTransport;
            if (transport == CliTransport.UNKNOWN)
            {
                Utils.LogAppendText(INDENT + "Server connection setting is not selected");
                Utils.LogAppendText("\n");
                MessageBox.Show(this, Utils.GetRaText(63509), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            AuthError authError =  m_Reg.ValidateConfig();
            if (authError != AuthError.OK)
            {
                MessageBox.Show(this, Utils.GetRaText(63545, AuthReasonToStr(authError)),
                     Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (transport == CliTransport.DCOM_WORKGROUP)
            {
                // Workgroup mode changes machine-wide DCOM permissions, so the user must confirm
                // first; No logs and stops.
                if (DialogResult.No == MessageBox.Show(this,
                    Utils.GetRaText(63510) + "\n\n" + Utils.GetRaText(63524), 
                    Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                {
                    Utils.LogAppendText("Nothing done");
                    Utils.LogAppendText("\n");
                    return;
                }

                try
                {
                    // Any exception from the COM helper is logged as ERROR_MA_LIMITS and aborts
                    // the save before anything is written.
                    CRaSecurityHlp securityHelper = new CRaSecurityHlp();

                    string anonName = securityHelper.GetAnonymousName();
                    securityHelper.SetDcomPermission("-ma\u00a4set\u00a4" + anonName + "\u00a4permit\u00a4level:l,r");
                }
                catch (Exception)
                {
                    Utils.LogAppendText(AuthReasonToStr(AuthError.ERROR_MA_LIMITS));
                    return;
                }

                Utils.LogAppendText("DCOM machine access limits set ok");
            }

            // Runs for every transport, before the registry write.
            CliAuthReg.CleanVirtualStore();

            //Store in registry
            Utils.LogAppendText("Saved  " + server);
            // A registry failure stops the save before the ini-file is written.
            authError = m_Reg.WriteServerConfig(server);
            if (authError != AuthError.OK)
            {
                Utils.LogAppendText(AuthReasonToStr(authError));
                return;
            }
            Utils.LogAppendText("    Write to Registry ok");

            //Create ini-file
            if (m_CliIni.WriteToIniFile(server) == false)
            {
                Utils.LogAppendText("Failed to write to ini-file");
                return;
            }
            Utils.LogAppendText("    Write to RaClientSys.ini ok");

            Utils.LogAppendText("\n");

            //New combobox may have been added
            LoadingStart();
            UpdateServers();
            UpdateServerConnectionProperties();
            PropSaved();
            LoadingEnd();
        }

        private void btnTest_Click(object sender, EventArgs e)
        {
            // RunTest is synchronous, so the wait cursor covers all of its native calls.
            Cursor.Current = Cursors.WaitCursor;
            RunTest();
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// The stages run in order: name resolution, version check, server call, system names. Each
        /// stage stops the test on an exception or on a non-NONE resultState, and only a run
        /// through all stages shows the summary.
        /// </summary>
        private void RunTest()
        {
            string server = GetSelectedServer();

            if (WarnIllegalServer(server, true))   //allow localhost
                return;

            // Records this server as the last one and reloads m_Reg from the stored configuration,
            // so the test uses saved settings.
            Utils.SetLastServer(server, false);
            m_Reg.ReadServerConfig(server);
            // Set directly around the refresh so radio changes made by it do not mark the form
            // dirty.
            m_Loading = true;
            UpdateServerConnectionProperties();
            m_Loading = false;

            if (WarnIllegalRegistry())
                return;

            // DCOM transports need the startup init to match m_Reg; GRPC only logs; any other
            // transport continues without this check.
            switch (m_Reg.CliTransport)
            {
                case CliTransport.DCOM_WORKGROUP:
                case CliTransport.DCOM_DOMAIN:
                case CliTransport.DCOM_MAN_CNFG:
                    Utils.LogAppendText("Test DCOM...");
                    if (InitDcomCalled() == false)
                        return;
                    break;
                case CliTransport.GRPC:
                    Utils.LogAppendText("Test RPC...");
                    break;
            } //examine cliTransport for init

            try
            {
                // Created here if AuthReasonToStr has not already done it; a creation failure is
                // reported with its HResult.
                if (m_RaCliUtils == null)
                {
                    //Initiate RaClient CLSID to use interface
                    m_RaCliUtils = new RaCliUtils();
                }
            }
            catch (Exception ex0)   //missing dll
            {
                HandleRaCliError("Create RaCli.dll object error", ex0.HResult);
                return;
            }

            // Passed by ref to each native call, which sets a stage code on failure; it stays NONE
            // while all stages pass.
            int resultState = CLI_TRANSPORT_TEST_NONE;

            #region Test name resolution for C/S

            string resolvedAddress = null;
            try
            {
                // Also fills resolvedAddress, which the version check uses and which later appears
                // in the log and the summary.
                m_RaCliUtils.GetServerVersion(server, ref resultState, ref resolvedAddress);
            }
            catch (Exception ex1)
            {
                //Either DCOM thrown exception (catched here), app in C++ returned HRESULT (handled below) or OS error
                TestErrorHandler(ex1.HResult, resultState);
                return;
            }

            // A failure reported only through resultState, with no exception, is handled with hr
            // 0.
            if (resultState != CLI_TRANSPORT_TEST_NONE)
            {
                TestErrorHandler(0, resultState);
                return;
            }

            if (m_Reg.CliTransport == CliTransport.GRPC)
            {
                Utils.LogAppendText("    Name resolution success for server: " + server);
            }

            //Check client vs server version
            try
            {
                // A non-OK version result shows its own message and stops without writing to the
                // log.
                AuthError authError = (AuthError)m_RaCliUtils.CheckServerVersion(resolvedAddress);
                if (authError != AuthError.OK)
                {
                    MessageBox.Show(this, Utils.GetRaText(20068), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            catch (Exception ex2)
            {
                TestErrorHandler(ex2.HResult, resultState);
                return;
            }
            Utils.LogAppendText("    Server version: " + resolvedAddress);
            #endregion

            #region Test server call
            try
            {
                m_RaCliUtils.ServerCallTest(server, ref resultState);
            }
            catch (Exception ex3)
            {
                //Either DCOM thrown exception (catched here), app in C++ returned HRESULT (handled below) or OS error
                TestErrorHandler(ex3.HResult, resultState);
                return;
            }

            if (resultState != CLI_TRANSPORT_TEST_NONE)
            {
                TestErrorHandler(0, resultState);
                return;
            }
            #endregion

            #region Test system names
            string sysNamesString = null;
            try
            {
                m_RaCliUtils.GetSystemNames(server, ref sysNamesString);
            }
            catch (Exception ex4)
            {
                // Failures here use resultState 0, so the user sees the generic technical text.
                HandleRaCliError("GetSystemNames", ex4.HResult);
                return;
            }

            // A null result gives an empty array; "SYS1,,DbVer: 3" gives "SYS1" and "DbVer: 3",
            // because empty entries are dropped.
            string[] sysNames = (sysNamesString ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            Utils.LogAppendText(INDENT + server + " Call and callback success");

            string sMsg = Utils.GetRaText(63534, server) + "\n\n" + Utils.GetRaText(63535) + " " + resolvedAddress + "\n\n";
            MessageBoxIcon msgIcon = MessageBoxIcon.Information;

            #region Database check
            const string dbVer = "DbVer: ";

            if (sysNames.Length != 0)
            {
                Utils.LogAppendText("System:");
                sMsg += Utils.GetRaText(12) + ":\n";
                foreach (string str in sysNames)
                {
                    Utils.LogAppendText(INDENT + str);
                    sMsg += INDENT + str + "\n";
                    // An entry longer than the prefix and starting with it turns the icon into a
                    // warning. "DbVer: 3" matches; "DbVer: " alone does not.
                    if (str.Length > dbVer.Length && str.Substring(0, dbVer.Length) == dbVer)
                        msgIcon = MessageBoxIcon.Warning;     //Upgrade
                }

                if (msgIcon == MessageBoxIcon.Warning)
                {
                    Utils.LogAppendText("Please upgrade or check database");
                    sMsg += "\n" + Utils.GetRaText(63536);
                }
            }
            else
            {
                // No system names also counts as a warning, with its own text in the summary.
                Utils.LogAppendText("No system databases found!");
                sMsg += Utils.GetRaText(63533);
                msgIcon = MessageBoxIcon.Warning;
            }
            #endregion

            Utils.LogAppendText("\n");

            MessageBox.Show(this, sMsg, Text, MessageBoxButtons.OK, msgIcon);

            #endregion
        }

        /// <summary>
        /// If edits are pending, the user is asked first. Cancel restores the previous index under
        /// the loading guard, Abort drops the edits, and in both of those other cases the new
        /// server's configuration is loaded.
        /// </summary>
        private void cboServers_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (IsNotLoading())
            {
                switch (PropDirtyWarning())
                {
                    case DialogResult.Cancel:
                        LoadingStart();
                        cboServers.SelectedIndex = m_selectedServerIndex;
                        LoadingEnd();
                        return;

                    case DialogResult.Abort:
                        // The edits are dropped; UpdateSelectedServer below reloads m_Reg for the
                        // new selection.
                        m_Dirty = false;
                        btnSave.Enabled = false;
                        break;
                }

                LoadingStart();
                UpdateSelectedServer();
                LoadingEnd();
            }
        }

        /// <summary>
        /// Update server connection properties according to selected server in server list
        /// Server combobox selection has changed
        /// </summary>
        private void UpdateSelectedServer()
        {
            // With no selection only the neutral group shows and Remove is disabled.
            if (cboServers.SelectedIndex == -1)
            {
                frmProperties.Visible = true;
                frmPropertiesDCom.Visible = false;
                frmPropertiesGRpc.Visible = false;
                btnRemove.Enabled = false;
            }
            else
            {
                KeyValuePair<string, string> server = (KeyValuePair<string, string>)cboServers.Items[cboServers.SelectedIndex];
                // Loads the selected server's stored configuration into m_Reg before the view is
                // refreshed from it.
                m_Reg.ReadServerConfig(server.Key);
                if (Utils.IsLocalHostServer(m_Reg.ServerLocation))
                {
                    //Selected localhost (shouldn't happen as every server are equal here)
                    UpdateServerConnectionProperties();
                    btnRemove.Enabled = false;
                }
                else
                {
                    //Another server than localhost: Show properties of selected
                    UpdateServerConnectionProperties();
                    btnRemove.Enabled = true;
                }
            }

            // Kept for the Cancel path in cboServers_SelectedIndexChanged.
            m_selectedServerIndex = cboServers.SelectedIndex;
        } //UpdateSelectedServer

        private void chkWorkGroup_CheckedChanged(object sender, EventArgs e)
        {
            if (IsNotLoading())
            {
                m_Reg.CliTransport = CliTransport.DCOM_WORKGROUP;
                PropChanged();
            }
        }

        private void chkDomain_CheckedChanged(object sender, EventArgs e)
        {
            if (IsNotLoading())
            {
                m_Reg.CliTransport = CliTransport.DCOM_DOMAIN;
                PropChanged();
            }
        }

        private void chkManual_CheckedChanged(object sender, EventArgs e)
        {
            if (IsNotLoading())
            {
                m_Reg.CliTransport = CliTransport.DCOM_MAN_CNFG;
                PropChanged();
            }
        }

        private void txtPort_TextChanged(object sender, EventArgs e)
        {
            if (IsNotLoading())
            {
                ushort port;
                // Text that is not a valid UInt16 stores 0: "8080" gives 8080, while "70000" or
                // "abc" give 0.
                if (UInt16.TryParse(txtPort.Text, out port))
                    m_Reg.Port = port;
                else
                    m_Reg.Port = 0;

                PropChanged();
            }
        }

        /// <summary>
        /// The certificate controls only mark the form dirty; they store no value.
        /// </summary>
        private void txtCertificate_TextChanged(object sender, EventArgs e)
        {
            if (IsNotLoading())
            {
                PropChanged();
            }
        }

        private void btnCertificate_Click(object sender, EventArgs e)
        {
            if (IsNotLoading())
            {
                PropChanged();
            }
        }

        /// <summary>
        /// Not counted: one LoadingEnd clears the flag however many LoadingStart calls came before,
        /// so the two must be paired, not nested.
        /// </summary>
        private void LoadingStart()
        {
            m_Loading = true;
            Cursor.Current = Cursors.WaitCursor;
        }

        private bool IsNotLoading()
        {
            return !m_Loading;
        }

        private void LoadingEnd()
        {
            m_Loading = false;
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Test is disabled until Save, because RunTest reloads the stored configuration and would
        /// not see these edits.
        /// </summary>
        private void PropChanged()
        {
            m_Dirty = true;
            btnSave.Enabled = true;
            btnTest.Enabled = false;
        }

        private void PropSaved()
        {
            m_Dirty = false;
            btnSave.Enabled = false;
        }

        /// <summary>
        /// Show dirty warning and optionally return dialogresult to upper layer then abort warning
        /// </summary>
        /// <returns>DialogResult</returns>
        private DialogResult PropDirtyWarning()
        {
            // Yes (discard) returns Abort, No returns Cancel, and a clean form returns OK without
            // asking.
            if (m_Dirty)
            {
                if (DialogResult.Yes == MessageBox.Show(this,
                    Utils.GetRaText(63546) + "\n\n" + Utils.GetRaText(63547) + "?",
                    Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning))
                {
                    return DialogResult.Abort;
                }
                return DialogResult.Cancel;
            }
            return DialogResult.OK;
        }

        /// <summary>
        /// Show dcomcnfg if configuration is set manually
        /// </summary>
        private void UpdateManualView()
        {
            // Changes the manual option's visibility only after a successful registry read;
            // otherwise it is left as it was.
            if (m_Reg.ReadStatus == AuthError.OK)
            {
                if (m_Reg.CliTransport == CliTransport.DCOM_MAN_CNFG)
                {
                    chkManual.Visible = true;
                }
                else
                {
                    chkManual.Visible = false; //Not visible if transport set with other value
                }
            }
        }

        /// <summary>
        /// Visible or not visible advanced stuff
        /// </summary>
        private void UpdateAdvancedView()
        {
            // The advanced view shows the log controls at full height; otherwise the form shrinks
            // by a fixed 217 pixels and the log controls are hidden.
            if (mnuShowAdvanced.Checked)
            {
                txtLog.Visible = true;
                lblLog.Visible = true;
                btnClearLog.Visible = true;
                Height = m_FullHeight;
            }
            else
            {
                Height = m_FullHeight - 217;
                txtLog.Visible = false;
                lblLog.Visible = false;
                btnClearLog.Visible = false;
          }
        }

        /// <summary>
        /// Update list of servers
        /// </summary>
        private void UpdateServers()
        {
            // The registry's server is preselected, unless it is a reserved name, which is blanked
            // so it cannot match.
            string selectedServer = m_Reg.ServerLocation;
            string localHostServer = Utils.GetDefaultServer();

            if (Utils.IsReservedServerName(selectedServer))
                selectedServer = "";

            //Read all servers from ini-file, except local host
            m_Servers = m_CliIni.GetStartSystemServerNames();

            //Remove localhost and reserved server names from list
            for (int i=0; i<m_Servers.Count;)
            {
                // The index advances only when an entry is kept, so RemoveAt does not skip the
                // next one; for [LOCAL, A], LOCAL is removed and A is then checked at index 0.
                string server = m_Servers[i];
                if (Utils.IsLocalHostServer(server))
                {
                    m_Servers.RemoveAt(i);
                }
                else if (Utils.IsReservedServerName(server))
                {
                    m_Servers.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }

            cboServers.Items.Clear();
            // The combobox shows Value and keys by Key, matching the KeyValuePair items added
            // below.
            cboServers.DisplayMember = "Value";
            cboServers.ValueMember = "Key";

            int selectedIndex = -1;

            //Add local host server first if exists
            if (localHostServer.Length > 0)
            {
                // The local server always goes at index 0 with a suffixed label; its Key stays the
                // bare name.
                cboServers.Items.Add(new KeyValuePair<string, string>(localHostServer, localHostServer + " (localhost)"));
                if (selectedServer == localHostServer)
                    selectedIndex = 0;
            }

            foreach (string server in m_Servers)
            {
                // Items.Count before the Add equals the index the server is about to take.
                if (selectedServer == server)
                    selectedIndex = cboServers.Items.Count;
                cboServers.Items.Add(new KeyValuePair<string, string>(server, server));
            }

            // Falls back to the first entry. The SelectedIndexChanged raised here is ignored
            // because every caller holds the loading guard, so UpdateSelectedServer is called
            // explicitly.
            if (selectedIndex > -1)
                cboServers.SelectedIndex = selectedIndex;
            else if (cboServers.Items.Count > 0)
                cboServers.SelectedIndex = 0;

            //Update view with selected server
            UpdateSelectedServer();
        } //UpdateServers

        /// <summary>
        /// Update after language change
        /// </summary>
        private void UpdateLanguage()
        {
            // All visible texts come from the text table by numeric id, so the UI follows the
            // current language.
            Text = Utils.GetRaText(63490);              //DialogMain

            mnuFile.Text = Utils.GetRaText(22);         //File
            mnuExit.Text = Utils.GetRaText(63507);      //Exit
            mnuTools.Text = Utils.GetRaText(63503);     //Tools
            mnuComputerManagement.Text = Utils.GetRaText(63504);  //Computer Management
            mnuComponentServices.Text = Utils.GetRaText(63505);   //Component Services (DCOMCNFG)
            mnuCredentialManager.Text = Utils.GetRaText(63506);   //Credential Manager
            mnuShowAdvanced.Text = Utils.GetRaText(17);           //Advanced ...
            mnuHelp.Text = Utils.GetRaText(58605);       //Help
            mnuAbout.Text = Utils.GetRaText(3600);       //About R-Client...

            frmServers.Text = Utils.GetRaText(63491);            //Server connection
            lblClient.Text = Utils.GetRaText(63492);             //Client
            lblServer.Text = Utils.GetRaText(63493);             //Server
            frmProperties.Text = Utils.GetRaText(63494) + ":";   //Properties:
            frmPropertiesDCom.Text = Utils.GetRaText(63494) + " DCOM:";     //Properties DCOM:
            chkWorkGroup.Text = Utils.GetRaText(63495);          //Workgroup
            chkDomain.Text = Utils.GetRaText(63496);             //Domain
            chkManual.Text = Utils.GetRaText(63497);             //Manual dcomcnfg
            frmPropertiesGRpc.Text = Utils.GetRaText(63494) + " RPC:";      //Properties RPC:
            lblPort.Text = Utils.GetRaText(63537) + ":";         //Port
            // The only label with fixed text instead of a text-table entry.
            lblCertificate.Text = "Certificate:";
            lblLog.Text = Utils.GetRaText(63499);                //Result
            btnClearLog.Text = Utils.GetRaText(63500);           //Clear Results
            btnAdd.Text = Utils.GetRaText(63620) + "...";        //Add new...
            btnRemove.Text = Utils.GetRaText(63501);             //Remove
            btnSave.Text = Utils.GetRaText(29);                  //Save
            btnTest.Text = Utils.GetRaText(63502);               //Test connection

            // Clears designer placeholder texts and hides groups; the constructor's later Update
            // calls set the real content and visibility.
            lblComputerName.Text = "";
            frmProperties.Visible = false;
            frmPropertiesGRpc.Visible = false;
            txtPort.Text = "";
            txtCertificate.Text = "";
        }

        private void DialogMain_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Utils.ShowHelpContents();
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Disposes designer components, then the form.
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
        /// Designer layout. The three property groups share location (375, 28) and size 282x108, so
        /// the code shows only one of them at a time.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogMain));
            this.btnTest = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.mnuFile = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuExit = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTools = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuComputerManagement = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuComponentServices = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCredentialManager = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuShowAdvanced = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.frmServers = new System.Windows.Forms.GroupBox();
            this.lblComputerName = new System.Windows.Forms.Label();
            this.lblServer = new System.Windows.Forms.Label();
            this.cboServers = new System.Windows.Forms.ComboBox();
            this.lblClient = new System.Windows.Forms.Label();
            this.btnClearLog = new System.Windows.Forms.Button();
            this.frmPropertiesDCom = new System.Windows.Forms.GroupBox();
            this.chkManual = new System.Windows.Forms.RadioButton();
            this.chkDomain = new System.Windows.Forms.RadioButton();
            this.chkWorkGroup = new System.Windows.Forms.RadioButton();
            this.frmPropertiesGRpc = new System.Windows.Forms.GroupBox();
            this.txtCertificate = new System.Windows.Forms.TextBox();
            this.lblCertificate = new System.Windows.Forms.Label();
            this.btnCertificate = new System.Windows.Forms.Button();
            this.lblPort = new System.Windows.Forms.Label();
            this.txtPort = new System.Windows.Forms.TextBox();
            this.txtLog = new System.Windows.Forms.TextBox();
            this.lblLog = new System.Windows.Forms.Label();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.frmProperties = new System.Windows.Forms.GroupBox();
            this.menuStrip.SuspendLayout();
            this.frmServers.SuspendLayout();
            this.frmPropertiesDCom.SuspendLayout();
            this.frmPropertiesGRpc.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnTest
            // 
            this.btnTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnTest.FlatAppearance.BorderSize = 0;
            this.btnTest.Location = new System.Drawing.Point(551, 370);
            this.btnTest.Name = "btnTest";
            this.btnTest.Size = new System.Drawing.Size(106, 27);
            this.btnTest.TabIndex = 9;
            this.btnTest.Text = "Test connection";
            this.btnTest.UseVisualStyleBackColor = true;
            this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Location = new System.Drawing.Point(470, 370);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 27);
            this.btnSave.TabIndex = 8;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // menuStrip
            // 
            this.menuStrip.BackColor = System.Drawing.SystemColors.Window;
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFile,
            this.mnuTools,
            this.mnuHelp});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(669, 24);
            this.menuStrip.TabIndex = 0;
            this.menuStrip.TabStop = true;
            // 
            // mnuFile
            // 
            this.mnuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuExit});
            this.mnuFile.Name = "mnuFile";
            this.mnuFile.Size = new System.Drawing.Size(37, 20);
            this.mnuFile.Text = "File";
            // 
            // mnuExit
            // 
            this.mnuExit.Name = "mnuExit";
            this.mnuExit.Size = new System.Drawing.Size(92, 22);
            this.mnuExit.Text = "Exit";
            this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
            // 
            // mnuTools
            // 
            this.mnuTools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuComputerManagement,
            this.mnuComponentServices,
            this.mnuCredentialManager,
            this.mnuShowAdvanced});
            this.mnuTools.Name = "mnuTools";
            this.mnuTools.Size = new System.Drawing.Size(47, 20);
            this.mnuTools.Text = "Tools";
            // 
            // mnuComputerManagement
            // 
            this.mnuComputerManagement.Name = "mnuComputerManagement";
            this.mnuComputerManagement.Size = new System.Drawing.Size(261, 22);
            this.mnuComputerManagement.Text = "Computer Management";
            this.mnuComputerManagement.Click += new System.EventHandler(this.mnuComputerManagement_Click);
            // 
            // mnuComponentServices
            // 
            this.mnuComponentServices.Name = "mnuComponentServices";
            this.mnuComponentServices.Size = new System.Drawing.Size(261, 22);
            this.mnuComponentServices.Text = "Component Services (DCOMCNFG)";
            this.mnuComponentServices.Click += new System.EventHandler(this.mnuComponentServices_Click);
            // 
            // mnuCredentialManager
            // 
            this.mnuCredentialManager.Name = "mnuCredentialManager";
            this.mnuCredentialManager.Size = new System.Drawing.Size(261, 22);
            this.mnuCredentialManager.Text = "Credential Manager";
            this.mnuCredentialManager.Click += new System.EventHandler(this.mnuCredentialManager_Click);
            // 
            // mnuShowAdvanced
            // 
            this.mnuShowAdvanced.CheckOnClick = true;
            this.mnuShowAdvanced.Name = "mnuShowAdvanced";
            this.mnuShowAdvanced.Size = new System.Drawing.Size(261, 22);
            this.mnuShowAdvanced.Text = "Advanced";
            this.mnuShowAdvanced.Click += new System.EventHandler(this.mnuShowAdvanced_Click);
            // 
            // mnuHelp
            // 
            this.mnuHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuAbout});
            this.mnuHelp.Name = "mnuHelp";
            this.mnuHelp.Size = new System.Drawing.Size(44, 20);
            this.mnuHelp.Text = "Help";
            // 
            // mnuAbout
            // 
            this.mnuAbout.Name = "mnuAbout";
            this.mnuAbout.Size = new System.Drawing.Size(186, 22);
            this.mnuAbout.Text = "About Client Security";
            this.mnuAbout.Click += new System.EventHandler(this.mnuAbout_Click);
            // 
            // frmServers
            // 
            this.frmServers.Controls.Add(this.lblComputerName);
            this.frmServers.Controls.Add(this.lblServer);
            this.frmServers.Controls.Add(this.cboServers);
            this.frmServers.Controls.Add(this.lblClient);
            this.frmServers.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.frmServers.Location = new System.Drawing.Point(12, 28);
            this.frmServers.Name = "frmServers";
            this.frmServers.Size = new System.Drawing.Size(357, 108);
            this.frmServers.TabIndex = 1;
            this.frmServers.TabStop = false;
            this.frmServers.Text = "Server connection:";
            // 
            // lblComputerName
            // 
            this.lblComputerName.AutoSize = true;
            this.lblComputerName.Location = new System.Drawing.Point(108, 30);
            this.lblComputerName.Name = "lblComputerName";
            this.lblComputerName.Size = new System.Drawing.Size(115, 13);
            this.lblComputerName.TabIndex = 0;
            this.lblComputerName.Text = "SERVER-COMPUTER";
            // 
            // lblServer
            // 
            this.lblServer.AutoSize = true;
            this.lblServer.Location = new System.Drawing.Point(6, 56);
            this.lblServer.Name = "lblServer";
            this.lblServer.Size = new System.Drawing.Size(41, 13);
            this.lblServer.TabIndex = 2;
            this.lblServer.Text = "Server:";
            // 
            // cboServers
            // 
            this.cboServers.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboServers.FormattingEnabled = true;
            this.cboServers.Location = new System.Drawing.Point(111, 53);
            this.cboServers.Name = "cboServers";
            this.cboServers.Size = new System.Drawing.Size(235, 21);
            this.cboServers.TabIndex = 0;
            this.cboServers.SelectedIndexChanged += new System.EventHandler(this.cboServers_SelectedIndexChanged);
            // 
            // lblClient
            // 
            this.lblClient.AutoSize = true;
            this.lblClient.Location = new System.Drawing.Point(6, 30);
            this.lblClient.Name = "lblClient";
            this.lblClient.Size = new System.Drawing.Size(36, 13);
            this.lblClient.TabIndex = 1;
            this.lblClient.Text = "Client:";
            // 
            // btnClearLog
            // 
            this.btnClearLog.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnClearLog.Location = new System.Drawing.Point(12, 370);
            this.btnClearLog.Name = "btnClearLog";
            this.btnClearLog.Size = new System.Drawing.Size(103, 27);
            this.btnClearLog.TabIndex = 5;
            this.btnClearLog.Text = "Clear results";
            this.btnClearLog.UseVisualStyleBackColor = true;
            this.btnClearLog.Click += new System.EventHandler(this.btnClearLog_Click);
            // 
            // frmPropertiesDCom
            // 
            this.frmPropertiesDCom.Controls.Add(this.chkManual);
            this.frmPropertiesDCom.Controls.Add(this.chkDomain);
            this.frmPropertiesDCom.Controls.Add(this.chkWorkGroup);
            this.frmPropertiesDCom.Location = new System.Drawing.Point(375, 28);
            this.frmPropertiesDCom.Name = "frmPropertiesDCom";
            this.frmPropertiesDCom.Size = new System.Drawing.Size(282, 108);
            this.frmPropertiesDCom.TabIndex = 2;
            this.frmPropertiesDCom.TabStop = false;
            this.frmPropertiesDCom.Text = "Properties DCOM:";
            // 
            // chkManual
            // 
            this.chkManual.AutoSize = true;
            this.chkManual.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkManual.Location = new System.Drawing.Point(10, 76);
            this.chkManual.Name = "chkManual";
            this.chkManual.Size = new System.Drawing.Size(116, 18);
            this.chkManual.TabIndex = 2;
            this.chkManual.TabStop = true;
            this.chkManual.Text = "Manual dcomcnfg";
            this.chkManual.UseVisualStyleBackColor = true;
            this.chkManual.CheckedChanged += new System.EventHandler(this.chkManual_CheckedChanged);
            // 
            // chkDomain
            // 
            this.chkDomain.AutoSize = true;
            this.chkDomain.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkDomain.Location = new System.Drawing.Point(10, 52);
            this.chkDomain.Name = "chkDomain";
            this.chkDomain.Size = new System.Drawing.Size(67, 18);
            this.chkDomain.TabIndex = 1;
            this.chkDomain.TabStop = true;
            this.chkDomain.Text = "Domain";
            this.chkDomain.UseVisualStyleBackColor = true;
            this.chkDomain.CheckedChanged += new System.EventHandler(this.chkDomain_CheckedChanged);
            // 
            // chkWorkGroup
            // 
            this.chkWorkGroup.AutoSize = true;
            this.chkWorkGroup.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkWorkGroup.Location = new System.Drawing.Point(10, 28);
            this.chkWorkGroup.Name = "chkWorkGroup";
            this.chkWorkGroup.Size = new System.Drawing.Size(84, 18);
            this.chkWorkGroup.TabIndex = 0;
            this.chkWorkGroup.TabStop = true;
            this.chkWorkGroup.Text = "Workgroup";
            this.chkWorkGroup.UseVisualStyleBackColor = true;
            this.chkWorkGroup.CheckedChanged += new System.EventHandler(this.chkWorkGroup_CheckedChanged);
            // 
            // frmPropertiesGRpc
            // 
            this.frmPropertiesGRpc.Controls.Add(this.txtCertificate);
            this.frmPropertiesGRpc.Controls.Add(this.lblCertificate);
            this.frmPropertiesGRpc.Controls.Add(this.btnCertificate);
            this.frmPropertiesGRpc.Controls.Add(this.lblPort);
            this.frmPropertiesGRpc.Controls.Add(this.txtPort);
            this.frmPropertiesGRpc.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.frmPropertiesGRpc.Location = new System.Drawing.Point(375, 28);
            this.frmPropertiesGRpc.Name = "frmPropertiesGRpc";
            this.frmPropertiesGRpc.Size = new System.Drawing.Size(282, 108);
            this.frmPropertiesGRpc.TabIndex = 3;
            this.frmPropertiesGRpc.TabStop = false;
            this.frmPropertiesGRpc.Text = "Properties RPC:";
            // 
            // txtCertificate
            // 
            this.txtCertificate.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtCertificate.Location = new System.Drawing.Point(87, 61);
            this.txtCertificate.Name = "txtCertificate";
            this.txtCertificate.Size = new System.Drawing.Size(142, 20);
            this.txtCertificate.TabIndex = 1;
            this.txtCertificate.TextChanged += new System.EventHandler(this.txtCertificate_TextChanged);
            // 
            // lblCertificate
            // 
            this.lblCertificate.AutoSize = true;
            this.lblCertificate.Location = new System.Drawing.Point(19, 63);
            this.lblCertificate.Name = "lblCertificate";
            this.lblCertificate.Size = new System.Drawing.Size(57, 13);
            this.lblCertificate.TabIndex = 4;
            this.lblCertificate.Text = "Certificate:";
            // 
            // btnCertificate
            // 
            this.btnCertificate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCertificate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCertificate.Image = ((System.Drawing.Image)(resources.GetObject("btnCertificate.Image")));
            this.btnCertificate.Location = new System.Drawing.Point(228, 61);
            this.btnCertificate.Margin = new System.Windows.Forms.Padding(0);
            this.btnCertificate.Name = "btnCertificate";
            this.btnCertificate.Size = new System.Drawing.Size(20, 20);
            this.btnCertificate.TabIndex = 2;
            this.btnCertificate.UseVisualStyleBackColor = false;
            this.btnCertificate.Click += new System.EventHandler(this.btnCertificate_Click);
            // 
            // lblPort
            // 
            this.lblPort.AutoSize = true;
            this.lblPort.Location = new System.Drawing.Point(19, 26);
            this.lblPort.Name = "lblPort";
            this.lblPort.Size = new System.Drawing.Size(29, 13);
            this.lblPort.TabIndex = 2;
            this.lblPort.Text = "Port:";
            // 
            // txtPort
            // 
            this.txtPort.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtPort.Location = new System.Drawing.Point(87, 24);
            this.txtPort.Name = "txtPort";
            this.txtPort.Size = new System.Drawing.Size(70, 20);
            this.txtPort.TabIndex = 0;
            this.txtPort.TextChanged += new System.EventHandler(this.txtPort_TextChanged);
            // 
            // txtLog
            // 
            this.txtLog.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtLog.Location = new System.Drawing.Point(12, 163);
            this.txtLog.Multiline = true;
            this.txtLog.Name = "txtLog";
            this.txtLog.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtLog.Size = new System.Drawing.Size(645, 199);
            this.txtLog.TabIndex = 4;
            // 
            // lblLog
            // 
            this.lblLog.AutoSize = true;
            this.lblLog.Location = new System.Drawing.Point(12, 143);
            this.lblLog.Name = "lblLog";
            this.lblLog.Size = new System.Drawing.Size(40, 13);
            this.lblLog.TabIndex = 12;
            this.lblLog.Text = "Result:";
            // 
            // btnRemove
            // 
            this.btnRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRemove.Location = new System.Drawing.Point(389, 370);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(75, 27);
            this.btnRemove.TabIndex = 7;
            this.btnRemove.Text = "Remove";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAdd.Location = new System.Drawing.Point(263, 370);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(120, 27);
            this.btnAdd.TabIndex = 6;
            this.btnAdd.Text = "Add new...";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // frmProperties
            // 
            this.frmProperties.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.frmProperties.Location = new System.Drawing.Point(375, 28);
            this.frmProperties.Name = "frmProperties";
            this.frmProperties.Size = new System.Drawing.Size(282, 108);
            this.frmProperties.TabIndex = 5;
            this.frmProperties.TabStop = false;
            this.frmProperties.Text = "Properties:";
            // 
            // DialogMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.ClientSize = new System.Drawing.Size(669, 406);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.lblLog);
            this.Controls.Add(this.txtLog);
            this.Controls.Add(this.btnClearLog);
            this.Controls.Add(this.frmServers);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnTest);
            this.Controls.Add(this.menuStrip);
            this.Controls.Add(this.frmPropertiesGRpc);
            this.Controls.Add(this.frmPropertiesDCom);
            this.Controls.Add(this.frmProperties);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DialogMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "R-CARD M5 Client Security";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.DialogMain_HelpRequested);
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.frmServers.ResumeLayout(false);
            this.frmServers.PerformLayout();
            this.frmPropertiesDCom.ResumeLayout(false);
            this.frmPropertiesDCom.PerformLayout();
            this.frmPropertiesGRpc.ResumeLayout(false);
            this.frmPropertiesGRpc.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
