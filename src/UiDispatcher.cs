using System;
using System.Threading;
using System.Windows.Threading;

namespace BeOpen.Front.UI
{
    /// <summary>
    /// All of the plug-in's windows live on one background STA thread that runs a WPF Dispatcher.
    /// </summary>
    public static class UiDispatcher
    {
        private static readonly Dispatcher dispatcher = StartUiThread();

        private static Dispatcher StartUiThread()
        {
            Dispatcher uiDispatcher = null;
            using (var started = new ManualResetEventSlim())
            {
                var thread = new Thread(() =>
                {
                    uiDispatcher = Dispatcher.CurrentDispatcher;
                    started.Set();
                    Dispatcher.Run();
                });
                thread.SetApartmentState(ApartmentState.STA);
                // The host's process may end while the UI thread still runs.
                thread.IsBackground = true;
                thread.Start();
                started.Wait();
            }
            return uiDispatcher;
        }

        /// <summary>
        /// Queues the action on the UI thread and returns without waiting for it to run.
        /// </summary>
        public static void DispatcherCallback(Action action)
        {
            dispatcher.BeginInvoke(action);
        }
    }
}
