using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PrireRex.Model;
using PrireRex.ObtaRa;
using Xunit;

namespace PrireRex.Tests.ObtaRa
{
    /// <summary>
    /// The DDNS state refresh, against the stand-in of stubs/cloud (bash stubs/start-services.sh;
    /// http_proxy=http://127.0.0.1:8180).
    /// </summary>
    public class DeviceStateTests
    {
        [Fact]
        public void getDeviceStateList_SetsOnlineStatusAndLinkInfoFromTheAddressServer()
        {
            var service = new ServiceLogin();
            string session = service.LoginInService("admin", "admin123").SessionId;
            List<ItemDevice> devices = service.getDeviceList(session, "admin").Values.Cast<ItemDevice>().ToList();
            var unknown = new ItemDevice { CameraIn = "NOSUCH01", CameraServerUrl = devices[0].CameraServerUrl, OnlineStatus = 1 };
            devices.Add(unknown);

            Hashtable states = service.getDeviceStateList(devices);

            Assert.Equal(devices.Count, states.Count);
            Assert.Equal(0, ((ItemDevice)states["HMC100003"]).OnlineStatus);
            // Both channels of a two-channel device ask for the part before ':'.
            Assert.Equal("127.0.0.1:8001", ((ItemDevice)states["NVR200001:2"]).LinkInfo);
            Assert.Equal(1, ((ItemDevice)states["NVR200001:2"]).OnlineStatus);
            // A device the address server does not know keeps what the list gave it.
            Assert.Equal(1, unknown.OnlineStatus);
            Assert.Null(unknown.LinkInfo);
        }
    }
}
