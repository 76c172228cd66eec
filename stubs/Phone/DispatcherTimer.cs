// Stand-in for System.Windows.Threading.DispatcherTimer: there is no UI dispatcher here, so Tick
// is raised on a thread-pool thread each Interval until Stop.
using System.Threading;

namespace System.Windows.Threading
{
    public class DispatcherTimer
    {
        private Timer timer;

        public TimeSpan Interval { get; set; }

        public event EventHandler Tick;

        public void Start()
        {
            Stop();
            timer = new Timer(_ => Tick?.Invoke(this, EventArgs.Empty), null, Interval, Interval);
        }

        public void Stop()
        {
            timer?.Dispose();
            timer = null;
        }
    }
}
