// Replaces MahApps.Metro.Controls.ToggleSwitch: an on/off switch (bool? IsChecked, two-way by default) with a Header.
using System.Windows;
using System.Windows.Controls.Primitives;

namespace MahApps.Metro.Controls
{
    /// <summary>
    /// A toggle button that shows its Header as its content.
    /// </summary>
    public class ToggleSwitch : ToggleButton
    {
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(
            "Header", typeof(object), typeof(ToggleSwitch), new PropertyMetadata(null, (d, e) => ((ToggleSwitch)d).Content = e.NewValue));

        public object Header
        {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }
    }
}
