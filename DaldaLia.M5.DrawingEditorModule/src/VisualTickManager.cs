using System;
using System.Threading;

namespace DaldaLia.M5.DrawingEditorModule
{
    public class TickEventArgs : EventArgs
    {
        public TickEventArgs(bool isOn)
        {
            IsOn = isOn;
        }

        public bool IsOn { get; private set; }
    }

    /// <summary>
    /// The one blink clock of the program: IsOn turns on and off every half second, so every blinking item and
    /// notice blinks in step.
    /// </summary>
    public class VisualTickManager
    {
        private const int TickInterval = 500;

        private static readonly VisualTickManager _instance = new VisualTickManager();

        private readonly Timer _timer;

        private VisualTickManager()
        {
            _timer = new Timer(state => Tick(), null, TickInterval, TickInterval);
        }

        public static VisualTickManager Instance
        {
            get { return _instance; }
        }

        public bool IsOn { get; private set; }

        public event EventHandler<TickEventArgs> TickChange;

        private void Tick()
        {
            IsOn = !IsOn;
            TickChange?.Invoke(this, new TickEventArgs(IsOn));
        }
    }
}
