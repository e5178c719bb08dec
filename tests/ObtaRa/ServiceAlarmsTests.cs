using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PrireRex.Model;
using PrireRex.ObtaRa;
using Xunit;

namespace PrireRex.Tests.ObtaRa
{
    /// <summary>
    /// Against the stand-in of stubs/cloud, signed in as the program does: ServiceAlarms sends
    /// GlobalClass.LUserInfo.
    /// </summary>
    public class ServiceAlarmsTests
    {
        /// <summary>
        /// Stores the login in GlobalClass.LUserInfo, which ServiceAlarms uses, and returns the
        /// ServiceLogin for the device lists.
        /// </summary>
        private static ServiceLogin SignIn()
        {
            var login = new ServiceLogin();
            GlobalClass.LUserInfo = login.LoginInService("admin", "admin123");
            return login;
        }

        [Fact]
        public void DeployAndDisarm_ChangeTheStatueOfOwnCamerasOnly()
        {
            ServiceLogin login = SignIn();
            var alarms = new ServiceAlarms();
            // A disarmed camera of the user's own, left disarmed again at the end.
            string own = login.getDeviceList(GlobalClass.LUserInfo.SessionId, "admin").Values.Cast<ItemDevice>()
                .First(d => d.CameraBelongTo == "admin" && alarms.GetAlarmStatue(d.CameraIn) == 0).CameraIn;
            // The first shared device belongs to another user, so arming it is expected to fail.
            string foreign = login.getShareDeviceList(GlobalClass.LUserInfo.SessionId, "admin").Values.Cast<ItemDevice>().First().CameraIn;
            Assert.True(alarms.DeployHostAlarm(own));
            Assert.Equal(1, alarms.GetAlarmStatue(own));
            // Disarming restores statue 0, so the next run can pick the same camera again.
            Assert.True(alarms.DisarmHostAlarm(own));
            Assert.Equal(0, alarms.GetAlarmStatue(own));
            Assert.False(alarms.DeployHostAlarm(foreign));
        }

        [Fact]
        public void getAlarmInfos_PagesTheAlarmsOfTheUserAndOfOneCamera()
        {
            SignIn();
            var alarms = new ServiceAlarms();
            // Up to yesterday, so alarms raised today by other tests don't move the pages.
            string start = DateTime.Today.AddDays(-7).ToString("yyyy-MM-dd"), end = DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd");
            // A first argument of 0 asks by user, and 1 (used below) asks by camera id. The page
            // index, here 0, starts at 0 and is followed by the page size.
            AlarmResult all = alarms.getAlarmInfos(0, "admin", start, end, 0, 100, 0);
            // More than three alarms are needed so that pages of three give at least two pages.
            Assert.True(all.ResultCount > 3);
            Assert.Equal(all.ResultCount, all.Alarms.Count);
            // The end date names yesterday but covers all of it, so every alarm falls before
            // today's midnight. The seed is dated relative to today: "1 08:30:00" is yesterday at
            // 08:30.
            Assert.All(all.Alarms, a => Assert.InRange(a.SendTime, DateTime.Today.AddDays(-7), DateTime.Today));
            Assert.Equal(all.Alarms.Select(a => a.SendTime).OrderByDescending(t => t), all.Alarms.Select(a => a.SendTime));

            AlarmResult first = alarms.getAlarmInfos(0, "admin", start, end, 0, 3, 0);
            Assert.Equal(all.ResultCount, first.ResultCount);
            // PageCount rounds up: seven alarms give (7 + 2) / 3 = 3 pages, holding 3, 3 and 1.
            Assert.Equal((all.ResultCount + 2) / 3, first.PageCount);
            var paged = new List<AlarmItem>();
            for (int i = 0; i < first.PageCount; i++)
            {
                paged.AddRange(alarms.getAlarmInfos(0, "admin", start, end, i, 3, 0).Alarms);
            }
            // The pages joined in order must equal the full list, compared by camera id plus send
            // time ticks.
            Assert.Equal(all.Alarms.Select(a => a.Uid + a.SendTime.Ticks), paged.Select(a => a.Uid + a.SendTime.Ticks));

            string camera = all.Alarms[0].Uid;
            AlarmResult byCamera = alarms.getAlarmInfos(1, camera, start, end, 0, 100, 0);
            Assert.Equal(all.Alarms.Count(a => a.Uid == camera), byCamera.ResultCount);
            Assert.All(byCamera.Alarms, a => Assert.Equal(camera, a.Uid));

            // A month long before the seeded alarms gives none.
            Assert.Equal(0, alarms.getAlarmInfos(0, "admin", "2001-01-01", "2001-01-31", 0, 3, 0).ResultCount);
        }

        [Fact]
        public void getBindAlarmDevice_GivesTheCamerasBoundToAReminderDevice()
        {
            ServiceLogin login = SignIn();
            Hashtable devices = login.getDeviceList(GlobalClass.LUserInfo.SessionId, "admin");
            // A reminder device has '1' at index 10 of SupportService (WinForm's alarm push).
            ItemDevice reminder = devices.Values.Cast<ItemDevice>().First(d => d.SupportService != null && d.SupportService.Length > 11 && d.SupportService[10] == '1');
            List<getTxbBindResult> bound = new ServiceAlarms().getBindAlarmDevice(GlobalClass.LUserInfo.AgentId, reminder.CameraIn, "admin", 2);
            Assert.NotEmpty(bound);
            // Each binding names the reminder as DevSn and a camera from the user's own list.
            Assert.All(bound, b => Assert.Equal(reminder.CameraIn, b.DevSn));
            Assert.All(bound, b => Assert.True(devices.ContainsKey(b.CameraIn)));
        }
    }
}
