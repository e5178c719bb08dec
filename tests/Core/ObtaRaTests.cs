using System.Collections.Generic;
using System.Linq;
using PrireRex.Core;
using PrireRex.Model;
using PrireRex.ObtaRa;
using Xunit;

namespace PrireRex.Tests.Core
{
    /// <summary>Runs against the stand-in ObtaRa service and DDNS (stubs/cloud) through http_proxy.</summary>
    public class ObtaRaTests
    {
        [Fact]
        public void HomcaDeviceLists_GiveTheSessionsDevicesWithTheirDdnsState()
        {
            string sessionId = new ServiceLogin().LoginInService("admin", "admin123").SessionId;
            var obtaRa = new GetObtaRa();
            Assert.True(obtaRa.HomcaCheckSessionId(sessionId));
            // "expired" was never handed out as a session id, so the check must fail.
            Assert.False(obtaRa.HomcaCheckSessionId("expired"));

            List<ItemDevice> devices = obtaRa.HomcaDeviceList(sessionId, 20, 1);
            ItemDevice gate = devices.Single(d => d.CameraIn == "HMC100001");
            Assert.Equal("大门", gate.CameraNickName);
            Assert.Equal(1, gate.OnlineStatus);
            Assert.Equal("1:IPCamera", gate.DeviceType);
            // Types come as "id:name", and the link type text must match exactly, its two spaces
            // included.
            Assert.Equal("2:  P2P (HOMCA)", gate.LinkType);
            Assert.Equal(0, devices.Single(d => d.CameraIn == "HMC100003").OnlineStatus);
            Assert.Equal("1:TCP (UPNP)", devices.Single(d => d.CameraIn == "NVR200001:2").LinkType);

            Assert.Equal(new[] { "HMC300001" }, obtaRa.HomcaShareDeviceList(sessionId, 20, 1).Select(d => d.CameraIn));
        }
    }
}
