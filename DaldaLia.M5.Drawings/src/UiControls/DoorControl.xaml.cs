/*
 * Defines a door user control with two bindable boolean dependency properties, IsOpen and
 * ShowIcon, both false by default. The CLR properties only wrap GetValue and SetValue, so XAML and
 * bindings get the same values as code.
 */
using System.Windows;
using System.Windows.Controls;

namespace DaldaLia.M5.Drawings.UiControls
{
    /// <summary>
    /// Interaction logic for DoorControl.xaml
    /// </summary>
    public partial class DoorControl : UserControl
    {
        public DoorControl()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The registered name "IsOpen" must match the wrapper property for bindings to resolve.
        /// </summary>
        public static readonly DependencyProperty IsOpenProperty = DependencyProperty.Register(
            "IsOpen",
            typeof(bool),
            typeof(DoorControl),
            new UIPropertyMetadata(false, OnIsOpenPropertyChanged));

        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }

        private static void OnIsOpenPropertyChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Registered like IsOpen, with ShowIcon changes routed to OnShowIconPropertyChanged.
        /// </summary>
        public static readonly DependencyProperty ShowIconProperty = DependencyProperty.Register(
            "ShowIcon",
            typeof(bool),
            typeof(DoorControl),
            new UIPropertyMetadata(false, OnShowIconPropertyChanged));

        public bool ShowIcon
        {
            get { return (bool)GetValue(ShowIconProperty); }
            set { SetValue(ShowIconProperty, value); }
        }

        private static void OnShowIconPropertyChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }
    }
}
