// Stand-in for IpSearchLib, the LAN camera discovery library, which no registry serves. Cameras are
// devices: each searcher sends one UDP probe from the given local address and reports every host
// that answers, with what the answer tells. Hikvision-style cameras are probed with an XML inquiry on
// 239.255.255.250:37020; the other makers' searchers send a WS-Discovery probe on 239.255.255.250:3702.
// IPSEARCH_PROBE_ADDRESS, where set, replaces that group address (127.0.0.1 keeps runs on this machine).
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using PrireRex.Model;

namespace IpSearchLib
{
    public class SearchResultEventArgs : EventArgs
    {
        public string Ip { get; set; }
        public string Name { get; set; }
        public int Port { get; set; }
        public string Dns { get; set; }
        public string AppSoftware { get; set; }
        public bool EnableDhcp { get; set; }
        public string Getaway { get; set; }
        public string Mask { get; set; }
        public DeviceTypeEnum SearchType { get; set; }
        public string SysSoftware { get; set; }
    }

    public interface ISearch
    {
        event EventHandler<SearchResultEventArgs> OnResultGot;

        /// <summary>
        /// Sends the probe from localAddress (any when null) and local port localPort (0: any).
        /// </summary>
        void Start(IPAddress localAddress, int localPort);

        void Stop();
    }

    /// <summary>
    /// One maker's probe: where it goes, what it says and how an answer reads.
    /// </summary>
    public abstract class Searcher
    {
        protected static readonly IPAddress ProbeAddress =
            IPAddress.Parse(Environment.GetEnvironmentVariable("IPSEARCH_PROBE_ADDRESS") ?? "239.255.255.250");

        public abstract DeviceTypeEnum SearchType { get; }

        public virtual IPEndPoint Target => new IPEndPoint(ProbeAddress, 3702);

        public virtual string Probe =>
            "<?xml version=\"1.0\" encoding=\"utf-8\"?><e:Envelope xmlns:e=\"http://www.w3.org/2003/05/soap-envelope\" xmlns:w=\"http://schemas.xmlsoap.org/ws/2004/08/addressing\" xmlns:d=\"http://schemas.xmlsoap.org/ws/2005/04/discovery\">" +
            "<e:Header><w:MessageID>uuid:" + Guid.NewGuid() + "</w:MessageID><w:To>urn:schemas-xmlsoap-org:ws:2005:04:discovery</w:To><w:Action>http://schemas.xmlsoap.org/ws/2005/04/discovery/Probe</w:Action></e:Header>" +
            "<e:Body><d:Probe><d:Types xmlns:dn=\"http://www.onvif.org/ver10/network/wsdl\">dn:NetworkVideoTransmitter</d:Types></d:Probe></e:Body></e:Envelope>";

        /// <summary>
        /// Fills what the answer tells beyond the sender's address.
        /// </summary>
        public virtual void Read(string answer, SearchResultEventArgs result)
        {
        }

        protected static string Tag(string xml, string name)
        {
            Match m = Regex.Match(xml, "<(?:\\w+:)?" + name + ">([^<]*)<");
            return m.Success ? m.Groups[1].Value.Trim() : null;
        }
    }

    public class HkSearch : Searcher
    {
        public override DeviceTypeEnum SearchType => DeviceTypeEnum.Hk;

        public override IPEndPoint Target => new IPEndPoint(ProbeAddress, 37020);

        public override string Probe =>
            "<?xml version=\"1.0\" encoding=\"utf-8\"?><Probe><Uuid>" + Guid.NewGuid().ToString().ToUpper() + "</Uuid><Types>inquiry</Types></Probe>";

        public override void Read(string answer, SearchResultEventArgs result)
        {
            result.Ip = Tag(answer, "IPv4Address") ?? result.Ip;
            result.Name = Tag(answer, "DeviceDescription");
            int.TryParse(Tag(answer, "HttpPort"), out int port);
            result.Port = port;
            result.Mask = Tag(answer, "IPv4SubnetMask");
            result.Getaway = Tag(answer, "IPv4Gateway");
            result.Dns = Tag(answer, "DNS");
            result.EnableDhcp = Tag(answer, "DHCP") == "true";
            result.SysSoftware = Tag(answer, "SoftwareVersion");
            result.AppSoftware = Tag(answer, "DSPVersion");
        }
    }

    public class DyneSearch : Searcher
    {
        public override DeviceTypeEnum SearchType => DeviceTypeEnum.Dyne;
    }

    public class KlvSearch : Searcher
    {
        public override DeviceTypeEnum SearchType => DeviceTypeEnum.Klv;
    }

    public class HxSearch : Searcher
    {
        public override DeviceTypeEnum SearchType => DeviceTypeEnum.Hx;
    }

    public class VStartSearch : Searcher
    {
        public override DeviceTypeEnum SearchType => DeviceTypeEnum.VStar;
    }

    public class DhSearch : Searcher
    {
        public override DeviceTypeEnum SearchType => DeviceTypeEnum.Dh;
    }

    public class MultiCastSearchV2 : Searcher
    {
        public override DeviceTypeEnum SearchType => DeviceTypeEnum.MultiCastV2;
    }

    /// <summary>
    /// Runs searcher T: sends its probe, then raises OnResultGot for each answer until Stop.
    /// </summary>
    public class Search<T> : ISearch where T : Searcher, new()
    {
        private readonly T searcher = new T();
        private UdpClient udp;

        public event EventHandler<SearchResultEventArgs> OnResultGot;

        public void Start(IPAddress localAddress, int localPort)
        {
            Stop();
            try
            {
                udp = new UdpClient(new IPEndPoint(localAddress ?? IPAddress.Any, localPort));
                udp.EnableBroadcast = true;
                byte[] probe = Encoding.UTF8.GetBytes(searcher.Probe);
                udp.Send(probe, probe.Length, searcher.Target);
                udp.BeginReceive(Received, udp);
            }
            catch (SocketException)
            {
                // No route to the probe's address: nothing answers.
            }
        }

        private void Received(IAsyncResult ar)
        {
            UdpClient client = (UdpClient)ar.AsyncState;
            IPEndPoint from = null;
            byte[] answer;
            try
            {
                answer = client.EndReceive(ar, ref from);
            }
            catch (Exception ex) when (ex is ObjectDisposedException || ex is SocketException)
            {
                return;
            }
            SearchResultEventArgs result = new SearchResultEventArgs { Ip = from.Address.ToString(), SearchType = searcher.SearchType };
            searcher.Read(Encoding.UTF8.GetString(answer), result);
            OnResultGot?.Invoke(this, result);
            try
            {
                client.BeginReceive(Received, client);
            }
            catch (ObjectDisposedException)
            {
            }
        }

        public void Stop()
        {
            if (udp != null)
            {
                udp.Close();
                udp = null;
            }
        }
    }
}
