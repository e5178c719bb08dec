// Stand-in for the product's portal handler CaldeZaHandler.ashx (www.surveillance-portal.example):
// a user's device groups and map points, kept in the Store, and the auto-update answer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Script.Serialization;
using System.Xml.Linq;

namespace Cloud
{
    public class CaldeZaHandler : IHttpHandler
    {
        private const string NoGroupName = "监控中心(未分组)";

        public bool IsReusable { get { return true; } }

        public void ProcessRequest(HttpContext context)
        {
            string method = context.Request.QueryString["method"];
            string type = context.Request.QueryString["type"];
            string user = context.Request.QueryString["UserID"];
            var json = new JavaScriptSerializer();
            object reply;
            lock (Store.Sync)
            {
                if (method == "AutoUpdater")
                {
                    context.Response.ContentType = "text/xml";
                    context.Response.Write(new XElement("AutoUpdater", new XElement("Updater",
                        new XElement("UpdateUrl", "http://updates.example/AutoUpdater"),
                        new XElement("MainVersion", Store.MainVersion),
                        new XElement("LastUpdateTime", DateTime.Today.ToString("yyyy-MM-dd HH:mm:ss")),
                        new XElement("UpdateDescription", "当前已是最新版本"))).ToString(SaveOptions.DisableFormatting));
                    return;
                }
                if (type == "Save")
                    reply = Save(method, user, json.Deserialize<Dictionary<string, object>>(ReadContract(context.Request)));
                else if (method == "CaldeZa_DeviceGroup")
                    reply = GroupList(user);
                else if (method == "CaldeZa_DeviceGISMap")
                    reply = MapList(user);
                else if (method == "GISMapAddLn")
                    reply = new { gisMap = MapList(user), group = GroupList(user) };
                else
                    reply = Result(false, "未知的方法" + method);
            }
            context.Response.ContentType = "application/json";
            context.Response.Write(json.Serialize(reply));
        }

        /// <summary>The posted form is "Contract=" and the JSON, sent as it is (not url-encoded).</summary>
        private static string ReadContract(HttpRequest request)
        {
            string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
            return body.StartsWith("Contract=") ? body.Substring("Contract=".Length) : body;
        }

        private static object Save(string method, string user, Dictionary<string, object> contract)
        {
            if (Store.FindUser(user) == null)
                return Result(false, "用户不存在");
            List<GroupRecord> groups = Store.Groups.Where(g => g.UserCelId == user).ToList();
            switch (method)
            {
                case "GISMapAddLn":
                    string cameraIn = (string)contract["CameraIn"];
                    MapRecord point = Store.MapPoints.FirstOrDefault(m => m.UserCelId == user && m.CameraIn == cameraIn);
                    if (point == null)
                        Store.MapPoints.Add(point = new MapRecord { UserCelId = user, CameraIn = cameraIn });
                    point.CameraNickName = (string)contract["CameraNickName"];
                    point.lng = Convert.ToDouble(contract["lng"]);
                    point.lat = Convert.ToDouble(contract["lat"]);
                    point.address = (string)contract["address"];
                    return Result(true, "保存成功");
                case "BetchGroupAddDevice":
                    var group = new GroupRecord
                    {
                        UserCelId = user,
                        groupId = Store.Groups.Max(g => g.groupId) + 1,
                        pgroupid = Convert.ToInt32(contract["pgroupid"]),
                        groupname = (string)contract["groupname"],
                        Devices = new List<string>()
                    };
                    Store.Groups.Add(group);
                    MoveDevices(groups, (string)contract["CameraIns"], group);
                    return Result(true, "分组已增加");
                case "RenameGroup":
                    GroupRecord renamed = groups.FirstOrDefault(g => g.groupId == Convert.ToInt32(contract["groupId"]));
                    if (renamed == null)
                        return Result(false, "分组不存在");
                    renamed.groupname = (string)contract["groupname"];
                    return Result(true, "分组已重命名");
                case "DelGroup":
                    GroupRecord deleted = groups.FirstOrDefault(g => g.groupId == Convert.ToInt32(contract["groupId"]));
                    if (deleted == null || deleted.groupId == 1)
                        return Result(false, "分组不存在或不能删除");
                    // Its devices go back to the ungrouped list, its subgroups up to its parent.
                    MoveDevices(groups, string.Join(",", deleted.Devices), NoGroup(user, groups));
                    foreach (GroupRecord child in groups.Where(g => g.pgroupid == deleted.groupId))
                        child.pgroupid = deleted.pgroupid;
                    Store.Groups.Remove(deleted);
                    return Result(true, "分组已删除");
                case "BetchDeviceGroup":
                    int groupId = Convert.ToInt32(contract["GroupId"]);
                    GroupRecord target = groupId == -1 ? NoGroup(user, groups) : groups.FirstOrDefault(g => g.groupId == groupId);
                    if (target == null)
                        return Result(false, "分组不存在");
                    MoveDevices(groups, (string)contract["CameraIns"], target);
                    return Result(true, "设备已移动");
            }
            return Result(false, "未知的方法" + method);
        }

        /// <summary>Takes the comma-separated devices out of every group of the user and puts them in target.</summary>
        private static void MoveDevices(List<GroupRecord> groups, string cameraIns, GroupRecord target)
        {
            foreach (string cameraIn in cameraIns.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                foreach (GroupRecord g in groups)
                    g.Devices.Remove(cameraIn);
                target.Devices.Add(cameraIn);
            }
        }

        private static GroupRecord NoGroup(string user, List<GroupRecord> groups)
        {
            GroupRecord noGroup = groups.FirstOrDefault(g => g.groupId == 1);
            if (noGroup == null)
            {
                noGroup = new GroupRecord { UserCelId = user, groupId = 1, pgroupid = -1, groupname = NoGroupName, Devices = new List<string>() };
                Store.Groups.Add(noGroup);
                groups.Add(noGroup);
            }
            return noGroup;
        }

        /// <summary>The user's groups, group 1 (ungrouped) last, devices joined by '|'.</summary>
        private static List<object> GroupList(string user)
        {
            return Store.Groups.Where(g => g.UserCelId == user).OrderBy(g => g.groupId == 1)
                .Select(g => (object)new { g.groupId, g.pgroupid, g.groupname, devicelist = string.Join("|", g.Devices) })
                .ToList();
        }

        private static List<object> MapList(string user)
        {
            return Store.MapPoints.Where(m => m.UserCelId == user)
                .Select(m => (object)new { m.CameraIn, m.lng, m.lat, m.address }).ToList();
        }

        private static object Result(bool ok, string message)
        {
            return new { Result = ok ? "Success" : "Fail", Message = message };
        }
    }
}
