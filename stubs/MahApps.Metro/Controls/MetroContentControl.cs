// Replaces MahApps.Metro.Controls.MetroContentControl: the programs use it as a plain ContentControl.
using System.Windows.Controls;

namespace MahApps.Metro.Controls
{
    public class MetroContentControl : ContentControl
    {
    }
}
