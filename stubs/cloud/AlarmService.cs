// Stand-in for the product's alarm web service AlarmService.asmx (alarm.example) that
// PrireRex.ObtaRa.ServiceAlarms calls: Action(userInfo, actionType, data) arms, disarms and reports
// a camera's arm state, searches alarms by user or camera and date range a page at a time, and
// lists the cameras bound to a reminder device, all on the Store. The reply is a ResultJson
// {Code, Message, Content}: Code "1" on success, "-1" with a message otherwise.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;
using System.Web.Services;

namespace Cloud
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class AlarmService : WebService
    {
        private readonly JavaScriptSerializer js = new JavaScriptSerializer();

        [WebMethod]
        public string Action(string userInfo, int actionType, string data)
        {
            var login = js.Deserialize<Dictionary<string, string>>(userInfo ?? "{}");
            lock (Store.Sync)
            {
                UserRecord user = login.ContainsKey("UserCelId") ? Store.FindUser(login["UserCelId"]) : null;
                if (user == null || !login.ContainsKey("UserPassword") || user.Password != login["UserPassword"])
                    return Reply(false, "用户名或密码错误", null);
                switch (actionType)
                {
                    case 1:
                    case 2:
                    case 3:
                        DeviceRecord device = Store.FindDevice(data);
                        if (device == null || device.Owner != user.UserCelId)
                            return Reply(false, "无权操作该设备", null);
                        if (actionType == 3)
                            return Reply(true, "", device.Armed.ToString());
                        device.Armed = actionType == 1 ? 1 : 0;
                        return Reply(true, actionType == 1 ? "布防成功" : "撤防成功", null);
                    case 4:
                        return SearchAlarms(user, js.Deserialize<Dictionary<string, object>>(data));
                    case 5:
                        var bind = js.Deserialize<Dictionary<string, object>>(data);
                        if ((string)bind["UserCelId"] != user.UserCelId || (string)bind["AgentId"] != user.AgentId)
                            return Reply(false, "无权查询该设备", null);
                        // The bind type the client sends is not told apart here.
                        var binds = Store.DevicesOf(user.UserCelId).Where(d => d.DevSn == (string)bind["CameraIn"])
                            .Select(d => new { d.CameraIn, d.DevSn, Enabled = d.BindEnabled });
                        return Reply(true, "", js.Serialize(binds));
                }
            }
            return Reply(false, "未知的操作类型" + actionType, null);
        }

        /// <summary>
        /// ActionBy 0: the alarms of user ActionByData (only the caller's own); 1: those of camera
        /// ActionByData among the caller's devices. Newest first, between StartDate and EndDate
        /// (whole days), of type AlarmType (Io) unless it is 0; page PageIndex (from 0) of PageSize.
        /// </summary>
        private string SearchAlarms(UserRecord user, Dictionary<string, object> query)
        {
            string id = (string)query["ActionByData"];
            IEnumerable<AlarmRecord> alarms;
            if ((int)query["ActionBy"] == 0)
            {
                if (id != user.UserCelId)
                    return Reply(false, "无权查询该用户", null);
                alarms = Store.Alarms.Where(a => a.UserCelId == id);
            }
            else
            {
                if (!Store.DevicesOf(user.UserCelId).Any(d => d.CameraIn == id))
                    return Reply(false, "无权查询该设备", null);
                alarms = Store.Alarms.Where(a => a.Uid == id);
            }
            DateTime start = DateTime.Parse((string)query["StartDate"]).Date;
            DateTime end = DateTime.Parse((string)query["EndDate"]).Date.AddDays(1);
            int type = (int)query["AlarmType"];
            var found = alarms.Where(a => a.SendTime >= start && a.SendTime < end && (type == 0 || a.Io == type.ToString()))
                .OrderByDescending(a => a.SendTime).ToList();
            int pageIndex = (int)query["PageIndex"], pageSize = Math.Max((int)query["PageSize"], 1);
            var page = found.Skip(pageIndex * pageSize).Take(pageSize).Select(a => new
            {
                a.UserCelId, a.Uid, a.Rea, a.Io, a.SenderIp,
                SendTime = a.SendTime.ToString("yyyy-MM-dd HH:mm:ss"),
                a.AlertInSystem, a.IsExpireAlarm
            });
            return Reply(true, "", js.Serialize(new
            {
                PageCount = (found.Count + pageSize - 1) / pageSize,
                ResultCount = found.Count,
                Alarms = page
            }));
        }

        private string Reply(bool ok, string message, string content)
        {
            return js.Serialize(new { Code = ok ? "1" : "-1", Message = message, Content = content });
        }
    }
}
