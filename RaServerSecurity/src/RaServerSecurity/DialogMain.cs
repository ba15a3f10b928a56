/*
 * Edits the server's connection security through two tabs: one sets local and remote gRPC ports,
 * the other picks the DCOM mode (workgroup, manual or domain), and in domain mode accounts are
 * moved into an allowed list. Settings come from the server settings file read in the constructor.
 * The controls' change handlers mark the form dirty by enabling Save, and that enabled state
 * doubles as the unsaved-changes flag checked on close. Account data from the security helper
 * arrives as "¤"-separated records, which GetSepStrByIndexEx splits with 1-based indexes until it
 * returns an empty string. Saving writes the DCOM permissions and the settings, then offers a
 * blocking stop-and-start of the RaServer service if anything changed and the service is running.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Diagnostics;
using System.Security.Principal;
using System.ServiceProcess;
using System.Windows.Forms;
using RaBaseLib;
using RaClientSecurity;
using RaUtilsEx;

namespace RaServerSecurity
{
    public partial class DialogMain : Form
    {
        private readonly CliSysIniFile m_CliIni = new CliSysIniFile();
        /// <summary>
        /// Source and sink of the DCOM mode and of the local and remote gRPC settings; its
        /// IsSettingsChanged flag feeds the restart decision in btnSave_Click.
        /// </summary>
        private SrvSettingFile m_SrvIni = new SrvSettingFile();
        /// <summary>
        /// Supplies permitted accounts and well-known groups as delimited strings, and applies the
        /// DCOM permission commands built in SaveAllowedChanges.
        /// </summary>
        private readonly CRaSecurityHlp m_UtilsEx = new CRaSecurityHlp();
        private readonly RaBaseUtils m_BaseUtil = new RaBaseUtils();
        /// <summary>
        /// Access names loaded by UpdateAllowed, each followed by "¤", e.g. "CORP\Sales¤Everyone¤";
        /// SaveAllowedChanges compares it with the allowed list to find entries to remove.
        /// </summary>
        private string m_OrgAccess;
        /// <summary>
        /// Cached well-known group records ("type;name" joined by "¤"), fetched on first use by
        /// UpdateAccounts or GetIconIndex and then reused.
        /// </summary>
        private string m_WellKnown;
        /// <summary>
        /// Set only by DCOM edits; while it is false, btnSave_Click skips the whole DCOM save. gRPC
        /// edits have no flag of their own, and both gRPC settings are written on every save.
        /// </summary>
        private bool m_DCOMDirtyFlag;
        /// <summary>
        /// Starts true so handlers raised during construction can tell they are running then; only
        /// cboDomain_SelectedIndexChanged reads it.
        /// </summary>
        private bool m_Loading = true;

        /// <summary>
        /// Order matters here: the settings files are read before the controls are filled. Filling
        /// them raises TextChanged and CheckedChanged handlers that enable Save, and the radio
        /// handlers also set the DCOM dirty flag. The last steps clear both, so a freshly opened
        /// dialog counts as unchanged. If the stored mode is Domain, checking its radio also
        /// enables the account controls and fills the domain combo at this point.
        /// </summary>
        public DialogMain()
        {
            InitializeComponent();

            LoadingStart();
            m_CliIni.ReadIniFile();
            m_SrvIni.ReadIniFile();
            UpdateLanguage();
            ReadGRpcSettings();
            EnableAccountControls(false);
            SetInitialOption();
            m_DCOMDirtyFlag = false;
            btnSave.Enabled = false;
            LoadingEnd();
        }

        /// <summary>
        /// Shows the wait cursor; LoadingEnd restores it. ServerRestart uses the same pair around
        /// its blocking waits.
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
        /// Used for radio changes and allowed-list edits; the flag makes btnSave_Click write the
        /// DCOM mode and, in Domain mode, the permissions.
        /// </summary>
        private void SetDCOMDirtyFlag()
        {
            m_DCOMDirtyFlag = true;
            btnSave.Enabled = true;
        }

        /// <summary>
        /// gRPC edits only enable Save, because btnSave_Click rewrites both gRPC settings on every
        /// save anyway.
        /// </summary>
        private void SetGRpcDirtyFlag()
        {
            btnSave.Enabled = true;
        }

        /// <summary>
        /// Replaces the designer's placeholder texts with localized strings, and appends a colon to
        /// both port labels. Exit and Cancel share the same close text.
        /// </summary>
        private void UpdateLanguage()
        {
            Text = Utils.GetRaText(RaClientSecurity.LangResDlgServer.IDS_SERVER_SETTINGS_TITLE);
            mnuFile.Text = Utils.GetRaText(RaClientSecurity.LangResDlgMain.IDS_MENU_FILE);
            mnuExit.Text = Utils.GetRaText(RaClientSecurity.LangResCommCtrl.IDS_HELPCLOSE);
            mnuHelp.Text = Utils.GetRaText(RaClientSecurity.LangResDlgMain.IDS_MENU_HELP);
            mnuAbout.Text = Utils.GetRaText(RaClientSecurity.LangResDlgMain.IDS_ABOUT);
            rbtnWorkgroup.Text = Utils.GetRaText(RaClientSecurity.LangResDlgServer.IDS_SERVER_ALLOWED_CLIENTS_WORKGROUP);
            rbtnManual.Text = Utils.GetRaText(RaClientSecurity.LangResDlgServer.IDS_SERVER_ALLOWED_CLIENTS_MANUAL);
            rbtnDomain.Text = Utils.GetRaText(RaClientSecurity.LangResDlgServer.IDS_SERVER_ALLOWED_CLIENTS_DOMAIN);
            lblDomainCombo.Text = Utils.GetRaText(RaClientSecurity.LangResDlgServer.IDS_SERVER_ACCOUNTS);
            lblAllowed.Text = Utils.GetRaText(RaClientSecurity.LangResDlgServer.IDS_SERVER_ALLOWED);
            btnAdd.Text = Utils.GetRaText(RaClientSecurity.LangResDlgServer.IDS_SERVER_ADD);
            btnRemove.Text = Utils.GetRaText(RaClientSecurity.LangResDlgServer.IDS_SERVER_REMOVE);
            groupBoxGRpc.Text = Utils.GetRaText(RaClientSecurity.LangResDlgServer.IDS_SERVER_ACCESS_GRPC_TITEL);
            chkAllowLocal.Text = Utils.GetRaText(RaClientSecurity.LangResDlgServer.IDS_SERVER_ACCESS_GRPC_ALLOW);
            lblPortLocal.Text = Utils.GetRaText(RaClientSecurity.LangResDlgServer.IDS_SERVER_ACCESS_GRPC_PORT_LOCAL) + ":";
            chkAllowRemote.Text = Utils.GetRaText(RaClientSecurity.LangResDlgServer.IDS_SERVER_ACCESS_GRPC_ALLOW_REMOTE);
            lblPortRemote.Text = Utils.GetRaText(RaClientSecurity.LangResDlgServer.IDS_SERVER_ACCESS_GRPC_PORT_REMOTE) + ":";
            btnSave.Text = Utils.GetRaText(RaClientSecurity.LangResDlgServer.IDS_SERVER_SAVE);
            btnCancel.Text = Utils.GetRaText(RaClientSecurity.LangResCommCtrl.IDS_HELPCLOSE);
        }

        /// <summary>
        /// Reads the stored DCOM mode and checks the matching radio button. Where the helper
        /// reports DCOM limits unsupported, Domain is disabled, and a stored Domain mode is
        /// rewritten to ManualConfig in the settings file at once, so Domain opens as Manual. The
        /// workgroup radio is always disabled but is still checked when it is the stored mode. A
        /// value outside the three cases leaves every radio unchecked, which GetAllowedOption would
        /// later read as Domain.
        /// </summary>
        private void SetInitialOption()
        {
            CRaSecurityHlp utilsEx = new CRaSecurityHlp();
            bool supported = utilsEx.DcomLimitsSupported();
            RaAuthDcomOption option = m_SrvIni.GetSecuritySetting();
            if (!supported)
            {
                rbtnDomain.Enabled = false;
                if (option == RaAuthDcomOption.Domain)
                {
                    option = RaAuthDcomOption.ManualConfig;
                    m_SrvIni.SetSecuritySetting(option);
                }
            }

            rbtnWorkgroup.Enabled = false;
            switch (option)
            {
                case RaAuthDcomOption.ManualConfig:
                    {
                        rbtnManual.Checked = true;
                        break;
                    }
                case RaAuthDcomOption.Workgroup:
                    {
                        rbtnWorkgroup.Checked = true;
                        break;
                    }
                case RaAuthDcomOption.Domain:
                    {
                        rbtnDomain.Checked = true;
                        break;
                    }
            }
        }

        /// <summary>
        /// Lists the local machine as a WinNT entry and, on a domain member, the USERDOMAIN value
        /// as an LDAP entry. The domain is skipped when it is empty or equal to the machine name
        /// (case-sensitive). For example, machine "PC01" in domain "CORP" gives two entries, while
        /// a workgroup machine gives one. No item is selected, so accounts load only once the user
        /// picks one.
        /// </summary>
        private void PopulateDomainCombo()
        {
            cboDomain.Items.Clear();

            string machineName = GetMachineName();
            if (!string.IsNullOrEmpty(machineName))
            {
                cboDomain.Items.Add(new DomainItem { domain = machineName, protocol = "WinNT" });
            }
            if (Utils.IsPartOfDomain())
            {
                string domain = GetDomainName();
                if (!string.IsNullOrEmpty(domain))
                {
                    if (!domain.Equals(machineName))
                    {
                        cboDomain.Items.Add(new DomainItem { domain = domain, protocol = "LDAP" });
                    }
                }
            }
        }

        /// <summary>
        /// Any exception is swallowed and reported as an empty name, which PopulateDomainCombo then
        /// skips.
        /// </summary>
        private string GetMachineName()
        {
            try
            {
                return Environment.MachineName;
            }
            catch
            {
                // ignored
            }
            return "";
        }

        /// <summary>
        /// An unset USERDOMAIN yields null and an exception yields ""; the caller treats both as no
        /// domain.
        /// </summary>
        private string GetDomainName()
        {
            try
            {
                return Environment.GetEnvironmentVariable("USERDOMAIN");
            }
            catch
            {
                // ignored
            }
            return "";
        }

        private void mnuExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void rbtnWorkgroup_CheckedChanged(object sender, EventArgs e)
        {
            SetDCOMDirtyFlag();
        }

        private void rbtnManual_CheckedChanged(object sender, EventArgs e)
        {
            SetDCOMDirtyFlag();
        }

        /// <summary>
        /// Runs on both check and uncheck. Only checking enables the account controls and rebuilds
        /// the combo; unchecking just marks DCOM dirty.
        /// </summary>
        private void rbtnDomain_CheckedChanged(object sender, EventArgs e)
        {
            if (rbtnDomain.Checked)
            {
                EnableAccountControls(true);
                PopulateDomainCombo();
            }
            SetDCOMDirtyFlag();
        }

        /// <summary>
        /// Disabling also clears both lists and the combo selection; setting SelectedIndex to -1
        /// raises SelectedIndexChanged, which returns early on -1. Enabling leaves the lists empty
        /// until a domain is chosen or the DCOM tab reloads the allowed list.
        /// </summary>
        private void EnableAccountControls(bool enable)
        {
            if (enable == true)
            {
                cboDomain.Enabled = true;
                lstAccounts.Enabled = true;
                lstAllowed.Enabled = true;
                btnAdd.Enabled = true;
                btnRemove.Enabled = true;
            }
            else
            {
                lstAccounts.Items.Clear();
                lstAllowed.Items.Clear();

                cboDomain.SelectedIndex = -1;
                cboDomain.Enabled = false;
                lstAccounts.Enabled = false;
                lstAllowed.Enabled = false;
                btnAdd.Enabled = false;
                btnRemove.Enabled = false;
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Ignored during construction and when the selection was cleared; otherwise reloads the
        /// account list under a wait cursor.
        /// </summary>
        private void cboDomain_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_Loading)
            {
                return;
            }
            if (cboDomain.SelectedIndex == -1)
            {
                return;
            }

            Cursor.Current = Cursors.WaitCursor;
            UpdateAccounts();
            Cursor.Current = Cursors.Default;
        }

        private void UpdateAccounts()
        {
            lstAccounts.Items.Clear();

            if (cboDomain.SelectedItem == null)
            {
                return;
            }

            try
            {
                DomainItem domain = (DomainItem)cboDomain.SelectedItem;

                DirectoryEntry entry = new DirectoryEntry(domain.ToPath());
                // Where the directory cannot be read (Mono has no WinNT provider), the well-known groups still list.
                try { GetNestedOU(entry, domain); } catch (Exception) { }

                if (domain.IsDomain())
                {
                    return;
                }

                if (m_WellKnown == null)
                {
                    m_WellKnown = m_UtilsEx.GetWellKnownGroups();
                }

                int index = 1;
                string group = m_BaseUtil.GetSepStrByIndexEx(m_WellKnown, index, "¤", "", 0);
                while (group.Length > 0)
                {
                    // Field 1 is the type and field 2 the name. A record "5;Name" gives type 5,
                    // which becomes the item's icon index, the sixth image ("network.png") in
                    // imgIcons.
                    string s_type = m_BaseUtil.GetSepStrByIndexEx(group, 1, ";", "1", 0);
                    string name = m_BaseUtil.GetSepStrByIndexEx(group, 2, ";", "", 0);
                    int type = 0;
                    // A non-numeric type falls back to 0, the first image in imgIcons.
                    if (!int.TryParse(s_type, out type))
                    {
                        type = 0;
                    }

                    lstAccounts.Items.Add(new AccessItem(name, name, s_type, "A", type));

                    index++;
                    group = m_BaseUtil.GetSepStrByIndexEx(m_WellKnown, index, "¤", "", 0);
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Walks the directory tree depth-first, descending into organizational units and adding
        /// user and group entries; class names are compared lowercased. A leading "CN=" is
        /// stripped, and for a domain the access name is qualified. For example, "CN=Sales" under
        /// CORP shows "Sales" with access name "CORP\Sales", while on the machine both are the bare
        /// name.
        /// </summary>
        private void GetNestedOU(DirectoryEntry level, DomainItem domain)
        {
            foreach (DirectoryEntry entry in level.Children)
            {
                if (entry.SchemaClassName.ToLower() == "organizationalunit")
                {
                    GetNestedOU(entry, domain);
                }
                if (entry.SchemaClassName.ToLower() == "user" || entry.SchemaClassName.ToLower() == "group")
                {
                    string simple = entry.Name;
                    if (simple.StartsWith("CN="))
                    {
                        simple = simple.Substring(3);
                    }

                    // Access account.
                    string access = simple;
                    if (domain.IsDomain())
                    {
                        access = domain.domain + "\\" + access;
                    }
                    lstAccounts.Items.Add(new AccessItem(access, simple, entry.SchemaClassName, "A", GetIconIndex(entry.SchemaClassName, "")));
                }
            }
        }

        /// <summary>
        /// Reloads the allowed list from the accounts currently permitted; each "¤" record is split
        /// on "\" into domain, name, right and type. The domain prefix is kept only when it matches
        /// an LDAP entry in the combo, so "CORP\Sales\LA\group" becomes "CORP\Sales" if CORP is
        /// listed, otherwise "Sales". It also rebuilds m_OrgAccess as the baseline for later
        /// removals, so calling it discards unsaved adds and removes.
        /// </summary>
        private void UpdateAllowed()
        {
            lstAllowed.Items.Clear();

            m_OrgAccess = "";
            string accounts = m_UtilsEx.ListM5PermittedAccount();
            int index = 1;
            string rights = m_BaseUtil.GetSepStrByIndexEx(accounts, index, "¤", "", 0);
            while (rights.Length > 0)
            {
                string domain = m_BaseUtil.GetSepStrByIndexEx(rights, 1, "\\", "", 0);
                string name = m_BaseUtil.GetSepStrByIndexEx(rights, 2, "\\", "", 0);
                string right = m_BaseUtil.GetSepStrByIndexEx(rights, 3, "\\", "", 0);
                string type = m_BaseUtil.GetSepStrByIndexEx(rights, 4, "\\", "", 0);

                // Access account.
                string access = name;
                if (DomainExist(domain))
                {
                    access = domain + "\\" + name;
                }
                m_OrgAccess = m_OrgAccess + access + "¤";

                lstAllowed.Items.Add(new AccessItem(access, access, type, right, GetIconIndex(type, access)));

                index++;
                rights = m_BaseUtil.GetSepStrByIndexEx(accounts, index, "¤", "", 0);
            }
        }

        /// <summary>
        /// Returns an index into imgIcons. An exact, case-sensitive match of accountName against
        /// the well-known names wins and returns that record's numeric type; a non-numeric type
        /// there falls through to the switch. Otherwise the lowercased accountType picks the icon,
        /// e.g. "Group" gives 1 and "user" 2. Unknown types get 6, the same as "restricted".
        /// </summary>
        private int GetIconIndex(string accountType, string accountName)
        {
            if (m_WellKnown == null)
            {
                m_WellKnown = m_UtilsEx.GetWellKnownGroups();
            }

            int index = 1;
            string group = m_BaseUtil.GetSepStrByIndexEx(m_WellKnown, index, "¤", "", 0);
            while (group.Length > 0)
            {
                string name = m_BaseUtil.GetSepStrByIndexEx(group, 2, ";", "", 0);
                if (accountName.Equals(name))
                {
                    int wellKnownType = 0;
                    string s_type = m_BaseUtil.GetSepStrByIndexEx(group, 1, ";", "1", 0);
                    if (!int.TryParse(s_type, out wellKnownType))
                    {
                        break;
                    }
                    return wellKnownType;
                }

                index++;
                group = m_BaseUtil.GetSepStrByIndexEx(m_WellKnown, index, "¤", "", 0);
            }

            switch (accountType.ToLower())
            {
                case "group":
                    return 1;
                case "alias":
                    return 1;
                case "wkgroup":
                    return 1;
                case "user":
                    return 2;
                case "everyone":
                    return 3;
                case "interactive":
                    return 4;
                case "network":
                    return 5;
                case "restricted":
                    return 6;
                case "system":
                    return 7;
                default:
                    return 6;
            }
        }

        /// <summary>
        /// True only when an LDAP entry in the combo has exactly this name; the machine's WinNT
        /// entry never counts. The combo holds entries only after Domain mode was checked.
        /// </summary>
        private bool DomainExist(string domain)
        {
            if (string.IsNullOrEmpty(domain))
            {
                return false;
            }

            foreach (DomainItem item in cboDomain.Items)
            {
                if (item.IsDomain())
                {
                    if (item.domain.Equals(domain))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private void mnuAbout_Click(object sender, EventArgs e)
        {
            DialogAbout about = new DialogAbout();
            about.ShowDialog(this);
        }

        /// <summary>
        /// With no radio checked this falls through to Domain.
        /// </summary>
        private RaAuthDcomOption GetAllowedOption()
        {
            if (rbtnWorkgroup.Checked)
            {
                return RaAuthDcomOption.Workgroup;
            }
            if (rbtnManual.Checked)
            {
                return RaAuthDcomOption.ManualConfig;
            }
            return RaAuthDcomOption.Domain;
        }

        /// <summary>
        /// Saves DCOM first, then gRPC, then offers a restart. A failed DCOM write keeps the DCOM
        /// flag set for another try. A port error returns early with Save still enabled, after the
        /// DCOM part, and possibly the local gRPC setting, were already written. Non-numeric port
        /// text counts as 0, which passes the 0 to 65535 check, while "70000" is rejected. The
        /// remote port is checked only when remote access is allowed.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            bool isAccountChanged = false;

            // DCOM:
            if (m_DCOMDirtyFlag)
            {
                RaAuthDcomOption option = GetAllowedOption();
                if (option == RaAuthDcomOption.Domain)
                {
                    // Answering No in SaveAllowedChanges skips the permission writes, but the mode
                    // below is still saved.
                    isAccountChanged = SaveAllowedChanges();
                }

                // Save the DCOM configuration
                if (!m_SrvIni.SetSecuritySetting(option))
                {
                    MessageBox.Show(this, "DCOM: " + Utils.GetRaText(LangResDlgServer.IDS_GENERAL_FILE_SAVE_FAILED), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    m_DCOMDirtyFlag = false;
                }
            }

            // GRpc:
            {
                bool allowed = chkAllowLocal.Checked;
                int port;
                // local
                if (!int.TryParse(txtPortLocal.Text, out port))
                {
                    port = 0;
                }
                if (port < 0 || 65535 < port)
                {
                    MessageBox.Show(this, Utils.GetRaText(LangResDlgServer.IDS_ASSIGN_PORT_RANGE) + "\n\n"
                        + Utils.GetRaText(LangResDlgServer.IDS_RANGE), this.Text,
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                if (!m_SrvIni.SetGRpcLocalSettings(allowed, port))
                {
                    MessageBox.Show(this, "RPC: " + Utils.GetRaText(LangResDlgServer.IDS_GENERAL_FILE_SAVE_FAILED), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // remote
                allowed = chkAllowRemote.Checked;
                if (!int.TryParse(txtPortRemote.Text, out port))
                {
                    port = 0;
                }
                if (allowed == true)
                {
                    if (port < 0 || 65535 < port)
                    {
                        MessageBox.Show(this, Utils.GetRaText(LangResDlgServer.IDS_ASSIGN_PORT_RANGE) + "\n\n"
                            + Utils.GetRaText(LangResDlgServer.IDS_RANGE), this.Text,
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }
                if (!m_SrvIni.SetGRpcRemoteSettings(allowed, port))
                {
                    MessageBox.Show(this, "RPC: " + Utils.GetRaText(LangResDlgServer.IDS_GENERAL_FILE_SAVE_FAILED), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }

            // Restart server, if settings changed
            isAccountChanged |= m_SrvIni.IsSettingsChanged;
            // Clears the file's change flag once it has been folded into isAccountChanged, so the
            // next save starts clean. A restart is offered when accounts were written or the file
            // reported a change.
            m_SrvIni.IsSettingsChanged = false;
            btnSave.Enabled = false;
            if (isAccountChanged)
            {
                // When the service is not running or cannot be queried, no restart is offered.
                if (IsServerStarted())
                {
                    if (DialogResult.Yes == MessageBox.Show(this, Utils.GetRaText(LangResDlgServer.IDS_SERVER_CHANGED_CLOSE) + "\n\n" +
                        Utils.GetRaText(LangResDlgServer.IDS_SERVER_RESTART_REQUEST) + "?",
                        this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                    {
                        ServerRestart();
                    }
                }
            }
        }

        /// <summary>
        /// Asks for confirmation, then issues four permission commands per allowed item, each
        /// "¤"-joined: limits and access at machine level, then limits and access at application
        /// level for the given application id. Answering No returns false with nothing written. It
        /// returns true once the commands were issued.
        /// </summary>
        private bool SaveAllowedChanges()
        {
            DialogResult ret = MessageBox.Show(Utils.GetRaText(LangResDlgServer.IDS_ACCOUNTS_SAVE_INFORMATION, "", "", "", "\n\n"),
                Utils.GetRaText(LangResDlgServer.IDS_ACCOUNTS_SAVE), 
                MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (ret == DialogResult.No)
            {
                return false;
            }

            // Prepare allowed rights
            foreach (AccessItem item in lstAllowed.Items)
            {
                bool remote = false;
                // Only "LA" adds "rl," in front of the limit levels, giving "level:rl,ra,ll,la"
                // instead of "level:ra,ll,la"; items added from the account list carry "A".
                if (item.right == "LA")
                {
                    remote = true;
                }

                m_UtilsEx.SetDcomPermission("-ml¤set¤" + item.AccessName + "¤permit¤level:" + (remote ? "rl," : "") + "ra,ll,la"); // server machine, limits
                m_UtilsEx.SetDcomPermission("-ma¤set¤" + item.AccessName + "¤permit¤level:l,r"); // server machine, access

                m_UtilsEx.SetDcomPermission("-al¤{EB714762-EDFF-11D4-89A5-0048545588B2}¤set¤" + item.AccessName + "¤permit¤level:" + (remote ? "rl," : "") + "ra,ll,la"); // server application, limits
                m_UtilsEx.SetDcomPermission("-aa¤{EB714762-EDFF-11D4-89A5-0048545588B2}¤set¤" + item.AccessName + "¤permit¤level:l,r"); // server application, access
            }

            // Remove no longer allowed groups
            int index = 1;
            // Every name in m_OrgAccess that is absent from the allowed list is removed, from the
            // application-level lists only. Matching uses the exact access name, so "CORP\Sales"
            // and "Sales" count as different.
            string group = m_BaseUtil.GetSepStrByIndexEx(m_OrgAccess, index, "¤", "", 0);
            while (group.Length > 0)
            {
                bool remove = true;

                foreach (AccessItem item in lstAllowed.Items)
                {
                    if (item.AccessName == group)
                    {
                        remove = false;
                        break;
                    }
                }

                if (remove)
                {
                    m_UtilsEx.SetDcomPermission("-al¤{EB714762-EDFF-11D4-89A5-0048545588B2}¤remove¤" + group); // server application, limits
                    m_UtilsEx.SetDcomPermission("-aa¤{EB714762-EDFF-11D4-89A5-0048545588B2}¤remove¤" + group); // server application, access
                }

                index++;
                group = m_BaseUtil.GetSepStrByIndexEx(m_OrgAccess, index, "¤", "", 0);
            }

            return true;
        }

        /// <summary>
        /// Ignores a missing selection and an account whose access name is already allowed. The
        /// copy shows its access name, e.g. "CORP\Sales" rather than "Sales".
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            AccessItem currAccount = (AccessItem)lstAccounts.SelectedItem;
            if (currAccount == null)
            {
                return;
            }

            // Already in list
            foreach (AccessItem item in lstAllowed.Items)
            {
                if(item.AccessName == currAccount.AccessName)
                {
                    return;
                }
            }

            // Add to list
            AccessItem allowed = new AccessItem(currAccount);
            allowed.SetDisplayName(true);
            lstAllowed.Items.Add(allowed);
            SetDCOMDirtyFlag();
        }

        /// <summary>
        /// Like adding, this only edits the list; permissions change when Save runs
        /// SaveAllowedChanges.
        /// </summary>
        private void btnRemove_Click(object sender, EventArgs e)
        {
            lstAllowed.Items.Remove(lstAllowed.SelectedItem);
            SetDCOMDirtyFlag();
        }

        /// <summary>
        /// Reloads the allowed list from the system each time the DCOM tab is shown.
        /// </summary>
        private void tabConnection_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tabConnection.SelectedTab == tabDCOM)
            {
                UpdateAllowed();
            }
        }

        /// <summary>
        /// Copies both gRPC settings into the controls and enables each port box only when its
        /// checkbox is set. Assigning Text and Checked raises the change handlers, so the
        /// constructor disables Save afterwards.
        /// </summary>
        private void ReadGRpcSettings()
        {
            bool allowed;
            int port;

            m_SrvIni.GetGRpcLocalSettings(out allowed, out port);
            txtPortLocal.Text = port.ToString();
            chkAllowLocal.Checked = allowed;
            lblPortLocal.Enabled = chkAllowLocal.Checked;
            txtPortLocal.Enabled = chkAllowLocal.Checked;

            m_SrvIni.GetGRpcRemoteSettings(out allowed, out port);
            txtPortRemote.Text = port.ToString();
            chkAllowRemote.Checked = allowed;
            lblPortRemote.Enabled = chkAllowRemote.Checked;
            txtPortRemote.Enabled = chkAllowRemote.Checked;
        }

        private void chkAllowLocal_CheckedChanged(object sender, EventArgs e)
        {
            lblPortLocal.Enabled = chkAllowLocal.Checked;
            txtPortLocal.Enabled = chkAllowLocal.Checked;
            SetGRpcDirtyFlag();
        }

        private void txtPortLocal_TextChanged(object sender, EventArgs e)
        {
            SetGRpcDirtyFlag();
        }

        private void chkAllowRemote_CheckedChanged(object sender, EventArgs e)
        {
            lblPortRemote.Enabled = chkAllowRemote.Checked;
            txtPortRemote.Enabled = chkAllowRemote.Checked;
            SetGRpcDirtyFlag();
        }

        private void txtPortRemote_TextChanged(object sender, EventArgs e)
        {
            SetGRpcDirtyFlag();
        }

        /// <summary>
        /// Any failure, such as the service not being installed, reads as not running.
        /// </summary>
        private bool IsServerStarted()
        {
            try
            {
                ServiceController service = new ServiceController("RaServer");
                return (service.Status == ServiceControllerStatus.Running);
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Restarts RaServer on the UI thread, blocking the dialog. A running service is stopped
        /// and polled every 250 ms for up to 90 s, followed by a fixed 8 s wait. A stopped service
        /// is then started and polled for up to 90 s until both RaServer and RaServiceHost run. An
        /// exception in either phase marks failure, but the start phase is still tried.
        /// </summary>
        private void ServerRestart()
        {
            ServiceController serviceRaServer = new ServiceController("RaServer");
            ServiceController serviceRaServiceHost = new ServiceController("RaServiceHost");

            string dots = "";
            bool fail = false;

            LoadingStart();
            try
            {
                serviceRaServer.Refresh();
                if (serviceRaServer.Status == ServiceControllerStatus.Running)
                {
                    // Stop service
                    serviceRaServer.Stop();
                    Stopwatch watch = new Stopwatch();
                    watch.Start();
                    while (watch.Elapsed.TotalSeconds < 90.0)
                    {
                        // The progress text grows one dot per tick and wraps: after "......" (six
                        // dots) the next tick shows "." again.
                        dots = (dots.Length > 5) ? "." : dots + ".";
                        lblServiceInfo.Text = Utils.GetRaText(LangResDlgServer.IDS_STOP_SERVICE) + dots;
                        lblServiceInfo.Visible = true;
                        // Refresh repaints the label at once, since this loop blocks the message
                        // pump.
                        lblServiceInfo.Refresh();
                        System.Threading.Thread.Sleep(250);

                        serviceRaServer.Refresh();
                        if(serviceRaServer.Status == ServiceControllerStatus.Stopped)
                        {
                            break;
                        }
                    }
                    watch.Restart();
                    // Polls nothing; it only keeps showing progress for 8 s, about 32 ticks of 250
                    // ms, after the stop.
                    while (watch.Elapsed.TotalSeconds < 8.0)
                    {
                        dots = (dots.Length > 5) ? "." : dots + ".";
                        lblServiceInfo.Text = Utils.GetRaText(LangResDlgServer.IDS_STOP_SERVICE) + dots;
                        lblServiceInfo.Visible = true;
                        lblServiceInfo.Refresh();
                        System.Threading.Thread.Sleep(250);
                    }
                }
            }
            catch (Exception)
            {
                fail = true;
            }

            try
            {
                serviceRaServer.Refresh();
                if (serviceRaServer.Status == ServiceControllerStatus.Stopped)
                {
                    serviceRaServer.Start();
                    Stopwatch watch = new Stopwatch();
                    watch.Start();
                    while (watch.Elapsed.TotalSeconds < 90.0)
                    {
                        dots = (dots.Length > 5) ? "." : dots + ".";
                        lblServiceInfo.Text = Utils.GetRaText(LangResDlgServer.IDS_START_SERVICE) + dots;
                        lblServiceInfo.Refresh();
                        System.Threading.Thread.Sleep(250);

                        serviceRaServer.Refresh();
                        if (serviceRaServer.Status == ServiceControllerStatus.Running)
                        {
                            serviceRaServiceHost.Refresh();
                            if (serviceRaServiceHost.Status == ServiceControllerStatus.Running)
                            {
                                break;
                            }
                        }
                    }
                    lblServiceInfo.Visible = false;
                    lblServiceInfo.Refresh();
                }
            }
            catch (Exception)
            {
                fail = true;
            }

            // A failure shows the plain restart error. Otherwise, a service still not running
            // after the waits gets the error with the long-timeout hint.
            if(fail)
            {
                MessageBox.Show(this, Utils.GetRaText(LangResDlgServer.IDS_RESTART_SERVER),
                    this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                serviceRaServer.Refresh();
                if (serviceRaServer.Status != ServiceControllerStatus.Running)
                {
                    MessageBox.Show(this, Utils.GetRaText(LangResDlgServer.IDS_RESTART_SERVER) +
                        "\n\nLong timeout (large system) check status in service manager for the service.",
                        this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                serviceRaServer.Close();
            }
            LoadingEnd();
        }

        private void DialogMain_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Utils.ShowHelpContents();
        }

        /// <summary>
        /// The Save button's enabled state stands for unsaved changes. Answering No cancels
        /// closing, and this applies to Exit, Cancel and the window's close box alike.
        /// </summary>
        private void DialogMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (btnSave.Enabled)
            {
                if (DialogResult.No == MessageBox.Show(this, Utils.GetRaText(LangResDlgServer.IDS_SERVER_SETTINGS_CHANGED) + "\n\n" +
                    Utils.GetRaText(LangResDlgServer.IDS_SERVER_SETTINGS_CLOSE) + "?",
                    this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning))
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Combo entry: domain is the shown name, and protocol is "WinNT" for the machine or "LDAP"
        /// for the domain.
        /// </summary>
        private class DomainItem
        {
            public string domain;
            public string protocol;

            public override string ToString()
            {
                return domain;
            }

            public string ToPath()
            {
                return protocol + "://" + domain;
            }

            public bool IsDomain()
            {
                return protocol == "LDAP";
            }
        }

        /// <summary>
        /// List item for an account. access_name goes into permission commands and duplicate
        /// checks, and simple_name is the ToString result and the name handed to the base. right
        /// holds "A" for listed accounts, or the right read from the system for allowed ones.
        /// </summary>
        private class AccessItem : IconListBoxItem
        {
            private string access_name;
            private string simple_name;
            public string right;
            private string type;

            public AccessItem(string access_name, string simple_name, string type, string right, int iconIndex)
                : base(simple_name, iconIndex)
            {
                this.access_name = access_name;
                this.simple_name = simple_name;
                this.type = type;
                this.right = right;
            }

            /// <summary>
            /// Copy used when moving an account to the allowed list; the icon index is taken from
            /// the source item.
            /// </summary>
            public AccessItem(AccessItem base_item)
                : base(base_item.simple_name, base_item.ImageIndex)
            {
                access_name = base_item.access_name;
                simple_name = base_item.simple_name;
                type = base_item.type;
                right = base_item.right;
            }

            /// <summary>
            /// Chooses which of the two names the item shows; both constructors pass simple_name to
            /// the base.
            /// </summary>
            public void SetDisplayName(bool show_access_name)
            {
                Text = show_access_name ? access_name : simple_name;
            }

            public string AccessName
            {
                get
                {
                    return access_name;
                }
                set
                {
                    access_name = value;
                }
            }

            public override string ToString()
            {
                return simple_name;
            }
        }
    }
}
