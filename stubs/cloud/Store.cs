// Stand-in for the product's servers (account, device, group, map, alarm and cloud-recording data):
// the in-memory state every handler of stubs/cloud works on, seeded from App_Data/seed.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Script.Serialization;

namespace Cloud
{
    public class UserRecord
    {
        public string UserCelId { get; set; }
        public string Password { get; set; }
        public string AgentId { get; set; }
        public string ServiceType { get; set; }
        public string AgentUrl { get; set; }
        public string Location { get; set; }
        public string LoginType { get; set; }
    }

    public class DeviceRecord
    {
        public string CameraIn { get; set; }
        public string CameraNickName { get; set; }
        public string Owner { get; set; }
        public List<string> SharedTo { get; set; }
        public string CameraServerUrl { get; set; }
        public string CameraType { get; set; }
        public string SupportService { get; set; }
        public string EquipAdmin { get; set; }
        public string EquipPass { get; set; }
        public int Status { get; set; }
        public string ActiveDate { get; set; }
        public string DeactiveDate { get; set; }
        public string WanIp { get; set; }
        public int AccessType { get; set; }
        public string IsForward { get; set; }
        public string DeviceType { get; set; }
        public string SAccesCode { get; set; }
        // DDNS state
        public int Online { get; set; }
        public int DeviceTypeId { get; set; }
        public int FactoryTypeId { get; set; }
        public int LinkTypeId { get; set; }
        public string LinkInfo { get; set; }
        // alarm service state
        public int Armed { get; set; }
        public string DevSn { get; set; }
        public bool BindEnabled { get; set; }
        // cloud recording: the 189 account holding this camera's recordings, and its order state
        public string CloudAccount { get; set; }
        public int OrderState { get; set; }
    }

    public class GroupRecord
    {
        public string UserCelId { get; set; }
        public int groupId { get; set; }
        public int pgroupid { get; set; }
        public string groupname { get; set; }
        public List<string> Devices { get; set; }
    }

    public class MapRecord
    {
        public string UserCelId { get; set; }
        public string CameraIn { get; set; }
        public string CameraNickName { get; set; }
        public double lng { get; set; }
        public double lat { get; set; }
        public string address { get; set; }
    }

    public class AlarmRecord
    {
        public string UserCelId { get; set; }
        public string Uid { get; set; }
        public string Rea { get; set; }
        public string Io { get; set; }
        public string SenderIp { get; set; }
        /// <summary>In the seed: days before today plus a time, e.g. "1 08:30:00".</summary>
        public string When { get; set; }
        public DateTime SendTime { get; set; }
        public bool AlertInSystem { get; set; }
        public bool IsExpireAlarm { get; set; }
    }

    public class CloudAccount
    {
        public string UserId { get; set; }
        public string AppKey { get; set; }
        public string AppSecret { get; set; }
    }

    public class CloudFile
    {
        public string CameraIn { get; set; }
        /// <summary>In the seed: days before today, start and end as HH:mm:ss.</summary>
        public int DaysAgo { get; set; }
        public string Start { get; set; }
        public string End { get; set; }
        public long Size { get; set; }
        public long Id { get; set; }
        public string Name { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
    }

    public class Seed
    {
        public string MainVersion { get; set; }
        public List<UserRecord> Users { get; set; }
        public List<DeviceRecord> Devices { get; set; }
        public List<GroupRecord> Groups { get; set; }
        public List<MapRecord> MapPoints { get; set; }
        public List<AlarmRecord> Alarms { get; set; }
        public List<CloudAccount> CloudAccounts { get; set; }
        public List<CloudFile> CloudFiles { get; set; }
    }

    /// <summary>
    /// The whole state. Every reader and writer locks Sync.
    /// </summary>
    public static class Store
    {
        public static readonly object Sync = new object();
        public static string MainVersion;
        public static List<UserRecord> Users;
        public static List<DeviceRecord> Devices;
        public static List<GroupRecord> Groups;
        public static List<MapRecord> MapPoints;
        public static List<AlarmRecord> Alarms;
        public static List<CloudAccount> CloudAccounts;
        public static List<CloudFile> CloudFiles;
        /// <summary>session id to UserCelId, filled by the ObtaRa login</summary>
        public static readonly Dictionary<string, string> Sessions = new Dictionary<string, string>();
        /// <summary>UserCelId to the push id registered by ClientPush.ashx actionType=10</summary>
        public static readonly Dictionary<string, string> PushIds = new Dictionary<string, string>();
        /// <summary>cloud access token to the account it was given to</summary>
        public static readonly Dictionary<string, CloudAccount> Tokens = new Dictionary<string, CloudAccount>();

        static Store()
        {
            string path = HttpRuntime.AppDomainAppPath + "App_Data/seed.json";
            var seed = new JavaScriptSerializer().Deserialize<Seed>(File.ReadAllText(path));
            MainVersion = seed.MainVersion;
            Users = seed.Users;
            Devices = seed.Devices;
            Groups = seed.Groups;
            MapPoints = seed.MapPoints;
            CloudAccounts = seed.CloudAccounts;
            Alarms = seed.Alarms;
            foreach (var alarm in Alarms)
            {
                string[] parts = alarm.When.Split(' ');
                alarm.SendTime = DateTime.Today.AddDays(-int.Parse(parts[0])).Add(TimeSpan.Parse(parts[1]));
            }
            CloudFiles = seed.CloudFiles;
            long id = 7000001;
            foreach (var file in CloudFiles)
            {
                DateTime day = DateTime.Today.AddDays(-file.DaysAgo);
                file.StartTime = day.Add(TimeSpan.Parse(file.Start));
                file.EndTime = day.Add(TimeSpan.Parse(file.End));
                file.Name = "TYY" + file.StartTime.ToString("yyyyMMddHHmmss") + "_" + file.EndTime.ToString("HHmmss") + ".mp4";
                file.Id = id++;
            }
        }

        public static UserRecord FindUser(string userCelId)
        {
            return Users.FirstOrDefault(u => u.UserCelId == userCelId);
        }

        public static DeviceRecord FindDevice(string cameraIn)
        {
            return Devices.FirstOrDefault(d => d.CameraIn == cameraIn);
        }

        /// <summary>The user of a session id, or null when the id was never given out.</summary>
        public static string SessionUser(string sessionId)
        {
            string user;
            return sessionId != null && Sessions.TryGetValue(sessionId, out user) ? user : null;
        }

        /// <summary>Devices a user owns, then those shared to the user.</summary>
        public static List<DeviceRecord> DevicesOf(string userCelId)
        {
            return Devices.Where(d => d.Owner == userCelId)
                .Concat(Devices.Where(d => d.SharedTo != null && d.SharedTo.Contains(userCelId))).ToList();
        }
    }
}
