using MeltaRo;

namespace Diarium
{
    /// <summary>
    /// Debounces an action: it runs once the given time has passed since the last ResetAndTick, so a
    /// burst of calls (keystrokes, edits) runs it once. With onUiThread it runs on the main thread,
    /// otherwise on a worker thread.
    /// </summary>
    internal sealed class Delayer : IDisposable
    {
        private readonly int milliseconds;
        private readonly Action action;
        private readonly bool onUiThread;
        private readonly System.Threading.Timer timer;

        public Delayer(int milliseconds, Action action, bool onUiThread = false)
        {
            this.milliseconds = milliseconds;
            this.action = action;
            this.onUiThread = onUiThread;
            timer = new System.Threading.Timer(_ => Run(), null, System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
        }

        /// <summary>
        /// (Re)starts the wait: the action runs when no other call comes within the delay.
        /// </summary>
        public void ResetAndTick() => timer.Change(milliseconds, System.Threading.Timeout.Infinite);

        /// <summary>
        /// Drops a pending run.
        /// </summary>
        public void Cancel() => timer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);

        private void Run()
        {
            try
            {
                if (onUiThread)
                    Tools.RunOnUiThread(action);
                else
                    action();
            }
            catch (Exception ex)
            {
                ex.LogException(nameof(Delayer));
            }
        }

        public void Dispose() => timer.Dispose();
    }
}
