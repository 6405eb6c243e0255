// Stands in for SRDebugger's entry point (SRDebugger.SRDebug). Only Init and the panel are used by src:
// showing the panel prints `SRDebugger panel shown`, with ` (entry code required)` when requireEntryCode is true.
using System;

namespace SRDebugger
{
    public interface IDebugService
    {
        bool IsDebugPanelVisible { get; }
        void ShowDebugPanel(bool requireEntryCode = true);
    }

    public static class SRDebug
    {
        sealed class Service : IDebugService
        {
            public bool IsDebugPanelVisible { get; private set; }
            public void ShowDebugPanel(bool requireEntryCode = true)
            {
                IsDebugPanelVisible = true;
                Console.WriteLine("SRDebugger panel shown" + (requireEntryCode ? " (entry code required)" : ""));
            }
        }

        public static IDebugService Instance { get; private set; }
        public static void Init() { Instance ??= new Service(); }
    }
}
