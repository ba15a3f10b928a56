/*
 * Builds a fixed-size About dialog in code, centred on its owner, with one label listing the
 * assembly attributes that Utils exposes, one per line, and one OK button.
 */
using System.Drawing;
using System.Windows.Forms;

namespace RaClientSecurity
{
    /// <summary>
    /// The About box of both security tools: the program's assembly title, version, description, product, copyright
    /// and company.
    /// </summary>
    public class DialogAbout : Form
    {
        public DialogAbout()
        {
            Text = Utils.AssemblyTitle;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(360, 170);
            var info = new Label
            {
                Location = new Point(12, 12),
                Size = new Size(336, 112),
                Text = string.Join("\n", Utils.AssemblyProduct, "Version " + Utils.AssemblyVersion, Utils.AssemblyDescription,
                    Utils.AssemblyCopyright, Utils.AssemblyCompany)
            };
            var btnOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(273, 134) };
            Controls.AddRange(new Control[] { info, btnOk });
            // OK is both accept and cancel button, so Enter and Escape each close the dialog with
            // DialogResult.OK.
            AcceptButton = CancelButton = btnOk;
        }
    }
}
