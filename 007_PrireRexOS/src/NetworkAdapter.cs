/*
 * Wraps one network interface and turns the difference between two readings of its IPv4 byte
 * counters into kilobit-per-second rates. Init records the first reading and zeroes both speeds.
 * Each Refresh then computes the rates over the time since the previous reading and makes the
 * current reading the new baseline. For example, 250,000 bytes received over 2 seconds gives
 * 250000 × 8 / 1000 / 2 = 1000 kbps.
 */
using System;
using System.Net.NetworkInformation;

namespace PrireRexOS
{
    /// <summary>
    /// 一块网卡和它最近一次采样的上下行速度
    /// </summary>
    public class NetworkAdapter
    {
        private readonly NetworkInterface nic;
        private long lastReceived;
        private long lastSent;
        private DateTime lastTime;

        internal NetworkAdapter(NetworkInterface nic)
        {
            this.nic = nic;
        }

        /// <summary>
        /// 网卡描述，与 NetworkInterface.Description 相同
        /// </summary>
        public string Name
        {
            get { return nic.Description; }
        }

        /// <summary>
        /// 下行速度(千比特/秒)
        /// </summary>
        public double DownloadSpeedKbps { get; private set; }

        /// <summary>
        /// 上行速度(千比特/秒)
        /// </summary>
        public double UploadSpeedKbps { get; private set; }

        internal void Init()
        {
            IPv4InterfaceStatistics statistics = nic.GetIPv4Statistics();
            lastReceived = statistics.BytesReceived;
            lastSent = statistics.BytesSent;
            lastTime = DateTime.Now;
            DownloadSpeedKbps = 0;
            UploadSpeedKbps = 0;
        }

        internal void Refresh()
        {
            IPv4InterfaceStatistics statistics = nic.GetIPv4Statistics();
            DateTime now = DateTime.Now;
            // If the clock did not advance or went back, the previous speeds are kept.
            double seconds = (now - lastTime).TotalSeconds;
            if (seconds > 0)
            {
                // Bytes are counted, so 125 bytes in one second is 1 kbps.
                DownloadSpeedKbps = (statistics.BytesReceived - lastReceived) * 8 / 1000.0 / seconds;
                UploadSpeedKbps = (statistics.BytesSent - lastSent) * 8 / 1000.0 / seconds;
            }
            // The baseline moves even when no speed was computed, so the next Refresh measures
            // only from this reading.
            lastReceived = statistics.BytesReceived;
            lastSent = statistics.BytesSent;
            lastTime = now;
        }
    }
}
