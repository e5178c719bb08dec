// Stand-in for the product's account service ObtaRa.asmx (service5000.homca.com:8011) and its
// ShareCamera.asmx (share5000.homca.com:8011): QueryWebService answers login (01R08), the device
// list (01R11) and the shared devices (01R27) from the Store, as the XML string ServiceLogin reads.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Xml.Linq;

namespace Cloud
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class ObtaRa : WebService
    {
        [WebMethod]
        public string QueryWebService(string terminalType, string serialNo, string opCode, string queryCondition)
        {
            XElement query = XElement.Parse(queryCondition).Element("queryCondition");
            lock (Store.Sync)
            {
                switch (opCode)
                {
                    case "01R08":
                        return Login((string)query.Element("usercelid"), (string)query.Element("password"));
                    case "01R11":
                    case "01R27":
                        string user = Store.SessionUser((string)query.Element("sessionid"));
                        if (user == null)
                            return Reply(108, "会话已失效，请重新登录", null);
                        List<DeviceRecord> devices = opCode == "01R11"
                            ? Store.DevicesOf(user)
                            : Store.Devices.Where(d => d.SharedTo != null && d.SharedTo.Contains(user)).ToList();
                        int pageIndex = (int?)query.Element("cp") ?? 1;
                        int pageSize = (int?)query.Element("pi") ?? devices.Count;
                        var page = devices.Skip((Math.Max(pageIndex, 1) - 1) * pageSize).Take(pageSize);
                        return Reply(1, "", new XElement("body", page.Select(d => Row(d, user))));
                }
            }
            return Reply(0, "未知的操作码" + opCode, null);
        }

        private static string Login(string userCelId, string password)
        {
            UserRecord user = Store.FindUser(userCelId);
            if (user == null || user.Password != password)
                return Reply(107, "用户名或密码错误", null);
            string sessionId = Guid.NewGuid().ToString("N");
            Store.Sessions[sessionId] = user.UserCelId;
            return Reply(106, "登录成功", new XElement("body",
                new XElement("sessionid", sessionId),
                new XElement("agentid", user.AgentId),
                new XElement("servicetype", user.ServiceType),
                new XElement("agenturl", user.AgentUrl),
                new XElement("location", user.Location),
                new XElement("logintype", user.LoginType)));
        }

        private static XElement Row(DeviceRecord d, string user)
        {
            return new XElement("row",
                new XElement("camerain", d.CameraIn),
                new XElement("cameranickname", d.CameraNickName),
                new XElement("cameraserverurl", d.CameraServerUrl),
                new XElement("camera_type", d.CameraType),
                new XElement("linkedtype", d.Owner == user ? 1 : 2),
                new XElement("supportservice", d.SupportService),
                new XElement("equipadmin", d.EquipAdmin),
                new XElement("equippass", d.EquipPass),
                new XElement("status", d.Status),
                new XElement("activedate", d.ActiveDate),
                new XElement("deactivedate", d.DeactiveDate),
                new XElement("wanip", d.WanIp),
                new XElement("access_type", d.AccessType),
                new XElement("isForward", d.IsForward),
                new XElement("camerabelongto", d.Owner),
                new XElement("devicetype", d.DeviceType),
                new XElement("saccescode", d.SAccesCode));
        }

        /// <summary>The reply every operation gives: head with code and url-encoded message, then the body.</summary>
        private static string Reply(int code, string message, XElement body)
        {
            return new XElement("root",
                new XElement("head", new XElement("code", code), new XElement("message", HttpUtility.UrlEncode(message))),
                body ?? new XElement("body")).ToString(SaveOptions.DisableFormatting);
        }
    }
}
