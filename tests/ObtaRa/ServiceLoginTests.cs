using System.Collections;
using System.Linq;
using PrireRex.Model;
using PrireRex.ObtaRa;
using Xunit;

namespace PrireRex.Tests.ObtaRa
{
    /// <summary>
    /// Against the stand-in of stubs/cloud (bash stubs/start-services.sh; http_proxy=http://127.0.0.1:8180),
    /// through the WCF endpoints of tests/App.config.
    /// </summary>
    public class ServiceLoginTests
    {
        [Fact]
        public void LoginInService_SignsInWithTheRightPasswordOnly()
        {
            var service = new ServiceLogin();
            LoginUserInfo user = service.LoginInService("admin", "admin123");
            // 106 is the code of a successful login; a refused login must give any other code,
            // along with a message.
            Assert.Equal(106, user.Code);
            Assert.False(string.IsNullOrEmpty(user.SessionId));
            Assert.False(string.IsNullOrEmpty(user.AgentId));
            Assert.Equal("admin", user.UserCelId);
            // The password given is expected back in UserPassword.
            Assert.Equal("admin123", user.UserPassword);

            LoginUserInfo refused = service.LoginInService("admin", "wrong");
            Assert.NotEqual(106, refused.Code);
            Assert.False(string.IsNullOrEmpty(refused.Message));
            Assert.Null(refused.SessionId);
            Assert.Null(refused.UserCelId);
        }

        [Fact]
        public void getDeviceList_ParsesOwnTwoChannelAndSharedDevices()
        {
            var service = new ServiceLogin();
            string session = service.LoginInService("admin", "admin123").SessionId;
            Hashtable devices = service.getDeviceList(session, "admin");
            Assert.NotEmpty(devices);
            foreach (DictionaryEntry entry in devices)
            {
                ItemDevice device = Assert.IsType<ItemDevice>(entry.Value);
                Assert.Equal(entry.Key, device.CameraIn);
                // Every row is expected online here; getDeviceStateList, not this list, is what
                // sets the DDNS state.
                Assert.Equal(1, device.OnlineStatus);
                Assert.False(string.IsNullOrEmpty(device.CameraServerUrl));
            }
            // A two-channel device comes as two rows "UID:1" and "UID:2".
            Assert.Contains(devices.Values.Cast<ItemDevice>().Where(d => d.CameraIn.Contains(":")).GroupBy(d => d.CameraIn.Split(':')[0]), g => g.Count() == 2);
            // cp carries the page index and pi the page size: the first page of two.
            Assert.Equal(2, service.getDeviceList(session, "admin", 2, 1).Count);

            Hashtable shared = service.getShareDeviceList(session, "admin");
            Assert.Contains(shared.Values.Cast<ItemDevice>(), d => d.CameraBelongTo != "admin");

            // An unknown session gives an empty table, not an error.
            Assert.Empty(service.getDeviceList("no-such-session", "admin"));
        }
    }
}
