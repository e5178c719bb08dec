using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PrireRex.Core;
using PrireRex.Model;
using Xunit;

namespace PrireRex.Tests.Core
{
    /// <summary>Runs against the stand-in portal (stubs/cloud) through http_proxy.</summary>
    public class VELTETRAServiceTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so each test gets its own client.
        /// </summary>
        private readonly GetVELTETRAService service = new GetVELTETRAService();

        [Fact]
        public void DeviceGroup_KeepsTheUsersDevicesAndPutsTheRestUngrouped()
        {
            List<GroupItem> groups = service.getGroupInfo("admin");
            Assert.NotEmpty(groups);
            // devicelist holds device ids separated by '|'.
            GroupItem withFirst = groups.First(g => g.devicelist.Split('|').Contains("HMC100001"));
            var devices = new Hashtable();
            foreach (string uid in new[] { "HMC100001", "LAN000001" })
            {
                devices[uid] = new ItemDevice { CameraIn = uid };
            }

            List<GroupDevice> tree = service.getDeviceGroup(groups, devices);

            // There is one node per group and one extra, last node for the rest: LAN000001 is in
            // the hashtable but expected in no group, so it lands there with GroupID 1 and parent
            // -1.
            Assert.Equal(groups.Count + 1, tree.Count);
            // Group nodes keep only ids present in the hashtable passed in, so the group holding
            // HMC100001 lists nothing else, whatever other ids it has.
            Assert.Equal(new[] { "HMC100001" }, tree.First(g => g.GroupID == withFirst.groupId).DeviceUIDList);
            GroupDevice rest = tree.Last();
            Assert.Equal(1, rest.GroupID);
            Assert.Equal(-1, rest.ParentGroupID);
            Assert.Equal(new[] { "LAN000001" }, rest.DeviceUIDList);
        }

        [Fact]
        public void Group_IsAddedRenamedFilledAndDeleted()
        {
            // A six-character random suffix keeps the name unique, so Single finds exactly this
            // group even after earlier runs.
            string name = "前台" + Guid.NewGuid().ToString("N").Substring(0, 6);
            Assert.Equal("Success", service.SaveAddNewGroup("admin", -1, name, "HMC100003").Result);
            GroupItem added = service.getGroupInfo("admin").Single(g => g.groupname == name);
            Assert.Equal("HMC100003", added.devicelist);

            Assert.Equal("Success", service.SaveRenameGroup("admin", added.groupId, name + "改").Result);
            // Devices go in comma-separated and come back in devicelist joined with '|'.
            Assert.Equal("Success", service.BetchDeviceGroup("admin", "HMC100003,TXB400001", added.groupId).Result);
            GroupItem renamed = service.getGroupInfo("admin").Single(g => g.groupId == added.groupId);
            Assert.Equal(name + "改", renamed.groupname);
            Assert.Equal("HMC100003|TXB400001", renamed.devicelist);

            Assert.Equal("Success", service.SaveDelGroup("admin", added.groupId).Result);
            List<GroupItem> after = service.getGroupInfo("admin");
            Assert.DoesNotContain(after, g => g.groupId == added.groupId);
            // Deleting a group is expected to move its devices to group 1, and a second delete of
            // the same id answers "Fail".
            Assert.Contains("HMC100003", after.Single(g => g.groupId == 1).devicelist.Split('|'));
            Assert.Equal("Fail", service.SaveDelGroup("admin", added.groupId).Result);
        }

        [Fact]
        public void GISMap_SavedPointIsListed()
        {
            // Each run saves a new longitude between 113.000 and 113.999, so the listing can only
            // match if this save took effect. Single also expects a repeated save to replace the
            // camera's earlier point rather than add one.
            double lng = 113.0 + new Random().Next(1000) / 1000.0;
            ResultItem saved = service.SaveGISMapAddLn("admin", "HMC100002", "仓库", lng, 22.5, "仓库路1号");
            Assert.Equal("Success", saved.Result);

            GISMapItem point = service.getGISMap("admin").Single(p => p.CameraIn == "HMC100002");
            // Compared to six decimal places.
            Assert.Equal(lng, point.lng, 6);
            Assert.Equal(22.5, point.lat, 6);
            Assert.Equal("仓库路1号", point.address);
            DBGroupMap map = service.getDeviceGroupMap("admin");
            Assert.Contains(map.gisMap, p => p.CameraIn == "HMC100002" && p.address == "仓库路1号");
            Assert.NotEmpty(map.group);
        }

        [Fact]
        public void AutoUpdater_AnswersTheCurrentVersion()
        {
            AutoUpdater update = service.getAutoUpdater();
            Assert.Equal("V4.2.0.0", update.MainVersion);
            Assert.Equal("http://updates.example/AutoUpdater", update.UpdateUrl);
            // The update time is expected to be today.
            Assert.Equal(DateTime.Today, update.LastUpdateTime);
        }
    }
}
