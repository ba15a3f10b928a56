/*
 * Builds a fixed-size WinForms dialog in code, with a text box for the server name and three radio
 * buttons for the transport, RPC checked at start. The title, labels and DCOM choices take their
 * texts from Utils.GetRaText by number. Domain is enabled only when Utils.IsPartOfDomain says so.
 * After OK, the caller reads ServerLocation and CliTransport.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RaClientSecurity
{
    /// <summary>
    /// Asks for a new server's name and its connection type. The caller trims and upper-cases the name and refuses
    /// duplicates and this machine; Domain is offered only on a PC that is part of a domain.
    /// </summary>
    public class DialogAddNew : Form
    {
        private readonly TextBox txtServer = new TextBox { Location = new Point(100, 12), Width = 200 };
        private readonly RadioButton chkGRpc = new RadioButton { Text = "RPC", Location = new Point(100, 42), AutoSize = true, Checked = true };
        private readonly RadioButton chkWorkGroup = new RadioButton { Location = new Point(100, 66), AutoSize = true };
        private readonly RadioButton chkDomain = new RadioButton { Location = new Point(100, 90), AutoSize = true };

        public DialogAddNew()
        {
            Text = Utils.GetRaText(63620);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(320, 160);
            chkWorkGroup.Text = "DCOM " + Utils.GetRaText(63495);
            chkDomain.Text = "DCOM " + Utils.GetRaText(63496);
            chkDomain.Enabled = Utils.IsPartOfDomain();
            var btnOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(144, 124) };
            var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(228, 124) };
            // An empty or whitespace-only name sets DialogResult back to None, so OK, whether
            // clicked or pressed with Enter through AcceptButton, does not close the dialog.
            btnOk.Click += (sender, e) => { if (ServerLocation.Length == 0) DialogResult = DialogResult.None; };
            Controls.AddRange(new Control[] { new Label { Text = Utils.GetRaText(63493), Location = new Point(12, 15), AutoSize = true },
                txtServer, chkGRpc, chkWorkGroup, chkDomain, btnOk, btnCancel });
            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        public string ServerLocation => txtServer.Text.Trim();

        /// <summary>
        /// The three radio buttons share the form as container, so only one of them is checked. Any
        /// choice other than the two DCOM buttons maps to GRPC.
        /// </summary>
        public CliTransport CliTransport =>
            chkWorkGroup.Checked ? CliTransport.DCOM_WORKGROUP : chkDomain.Checked ? CliTransport.DCOM_DOMAIN : CliTransport.GRPC;
    }
}
