using System;
using System.Windows.Forms;

namespace RaClientSecurity
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Must come before the first DCOM call, and the form's constructor makes some.
            DialogMain.InitDcomSecurity();
            Application.Run(new DialogMain());
        }
    }
}
