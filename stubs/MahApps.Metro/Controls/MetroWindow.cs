// Replaces MahApps.Metro.Controls.MetroWindow: the programs use it as a plain Window.
using System.Windows;

namespace MahApps.Metro.Controls
{
    public class MetroWindow : Window
    {
        /// <summary>
        /// Every window derived from this one takes the style that the current theme keys to MetroWindow.
        /// </summary>
        public MetroWindow()
        {
            SetResourceReference(StyleProperty, typeof(MetroWindow));
        }
    }
}
