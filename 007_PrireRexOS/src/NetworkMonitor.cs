using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;

namespace PrireRexOS
{
    /// <summary>
    /// 网速监控：每秒读取被监控网卡的收发字节数，算出上下行速度
    /// </summary>
    public class NetworkMonitor
    {
        private readonly List<NetworkAdapter> monitoredAdapters = new List<NetworkAdapter>();
        private Timer timer;

        public NetworkMonitor()
        {
            // The adapter list is taken once. Interfaces that appear later are not listed.
            Adapters = NetworkInterface.GetAllNetworkInterfaces()
                .Where(nic => nic.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .Select(nic => new NetworkAdapter(nic))
                .ToArray();
        }

        /// <summary>
        /// 本机网卡(回环除外)
        /// </summary>
        public NetworkAdapter[] Adapters { get; private set; }

        /// <summary>
        /// 开始监控网卡，一秒后得到第一次速度
        /// </summary>
        public void StartMonitoring(NetworkAdapter adapter)
        {
            lock (monitoredAdapters)
            {
                // An adapter already monitored is skipped, so Init does not reset its baseline.
                if (monitoredAdapters.Contains(adapter)) return;
                adapter.Init();
                monitoredAdapters.Add(adapter);
                // One timer serves all adapters. It first fires after one second, then every
                // second.
                if (timer == null) timer = new Timer(Sample, null, 1000, 1000);
            }
        }

        /// <summary>
        /// 停止监控所有网卡
        /// </summary>
        public void StopMonitoring()
        {
            lock (monitoredAdapters)
            {
                if (timer != null)
                {
                    // Dispose does not wait for a running callback. The lock makes such a callback
                    // finish first or find the list empty.
                    timer.Dispose();
                    timer = null;
                }
                monitoredAdapters.Clear();
            }
        }

        private void Sample(object state)
        {
            // Timer callbacks run on pool threads and can overlap. The lock serialises them with
            // Start and Stop.
            lock (monitoredAdapters)
            {
                foreach (NetworkAdapter adapter in monitoredAdapters)
                {
                    adapter.Refresh();
                }
            }
        }
    }
}
