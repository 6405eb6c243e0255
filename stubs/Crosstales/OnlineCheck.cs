// Stands in for Crosstales OnlineCheck. Refresh really checks: it opens a TCP connection (2 s limit) to the host
// and port of env var ONLINECHECK_URL (default https://downloads.example/, the vendor's download host), after
// the PLAYER_HOSTS mapping of UnityWebRequest. isInternetAvailable is true when that connection succeeded.
// Unlike the real package the check runs at once, so the value read right after Refresh is the current one.
using System;
using System.Net.Sockets;

namespace Crosstales.OnlineCheck
{
    public class OnlineCheck : Common.Util.Singleton<OnlineCheck>
    {
        public bool isInternetAvailable { get; private set; }

        public void Refresh(bool triggerCallbacks = true)
        {
            string target = Environment.GetEnvironmentVariable("ONLINECHECK_URL");
            target = UnityEngine.Networking.UnityWebRequest.MapUrl(string.IsNullOrEmpty(target) ? "https://downloads.example/" : target);
            try
            {
                var uri = new Uri(target);
                using (var client = new TcpClient())
                    isInternetAvailable = client.ConnectAsync(uri.Host, uri.Port).Wait(TimeSpan.FromSeconds(2)) && client.Connected;
            }
            catch (Exception) { isInternetAvailable = false; }
        }
    }
}
