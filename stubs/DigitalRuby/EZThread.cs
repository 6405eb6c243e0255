// Stands in for DigitalRuby EZThread: ExecuteInBackground runs the action on a new background thread.
using System;
using System.Threading;

namespace DigitalRuby.Threading
{
    public static class EZThread
    {
        public static void ExecuteInBackground(Action action)
        {
            new Thread(() => action()) { IsBackground = true, Name = "EZThread" }.Start();
        }
    }
}
