using System;
using System.Collections.Generic;
using PrireRex.Model;
using System.Web.Script.Serialization;
namespace PrireRex.ObtaRa
{
    /// <summary>
    /// 报警服务：布防、撤防、布防状态、报警查询、提醒宝绑定设备
    /// Every call goes through the alarm web service's Action with the signed-in user
    /// (GlobalClass.LUserInfo) as JSON, an action code and the call's data. The reply is a
    /// ResultJson: Code "1" is success and Content carries the result (an alarm's SendTime as
    /// "yyyy-MM-dd HH:mm:ss"). A failed call, an error code and an unreadable reply all end in
    /// false, 0 or null.
    /// </summary>
    public class ServiceAlarms
    {
        private const int ActionDeploy = 1;
        private const int ActionDisarm = 2;
        private const int ActionAlarmStatue = 3;
        private const int ActionAlarmInfos = 4;
        private const int ActionBindAlarmDevice = 5;
        ZalnevanAlarmService.AlarmServiceSoapClient alarmClient;
        JavaScriptSerializer js = new JavaScriptSerializer();
        public ServiceAlarms()
        {
            alarmClient = new ZalnevanAlarmService.AlarmServiceSoapClient();
        }

        private ResultJson Action(int actionType, string data)
        {
            string userInfo = js.Serialize(new { GlobalClass.LUserInfo.UserCelId, GlobalClass.LUserInfo.UserPassword });
            try
            {
                string strMsg = alarmClient.Action(userInfo, actionType, data);
                if (!string.IsNullOrEmpty(strMsg))
                {
                    ResultJson result = js.Deserialize<ResultJson>(strMsg);
                    if (result != null && result.Code == "1")
                    {
                        return result;
                    }
                }
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// 设备布防
        /// </summary>
        public bool DeployHostAlarm(string cameraIn)
        {
            return Action(ActionDeploy, cameraIn) != null;
        }

        /// <summary>
        /// 设备撤防
        /// </summary>
        public bool DisarmHostAlarm(string cameraIn)
        {
            return Action(ActionDisarm, cameraIn) != null;
        }

        /// <summary>
        /// 获取设备布防状态 1布防，0未布防
        /// </summary>
        public int GetAlarmStatue(string cameraIn)
        {
            ResultJson result = Action(ActionAlarmStatue, cameraIn);
            int statue = 0;
            if (result != null)
            {
                int.TryParse(result.Content, out statue);
            }
            return statue;
        }

        /// <summary>
        /// 查询报警信息
        /// </summary>
        /// <param name="actionBy">0 all devices of the user (id is UserCelId), 1 one camera (id is CameraIn)</param>
        /// <param name="pageIndex">zero-based page index</param>
        /// <param name="alarmType">报警类型 (Io), 0 for every type</param>
        public AlarmResult getAlarmInfos(int actionBy, string id, string startDate, string endDate, int pageIndex, int pageSize, int alarmType)
        {
            string data = js.Serialize(new { ActionBy = actionBy, ActionByData = id, StartDate = startDate, EndDate = endDate, PageIndex = pageIndex, PageSize = pageSize, AlarmType = alarmType });
            ResultJson result = Action(ActionAlarmInfos, data);
            return result == null ? null : js.Deserialize<AlarmResult>(result.Content);
        }

        /// <summary>
        /// 根据提醒宝设备获取绑定的设备
        /// </summary>
        public List<getTxbBindResult> getBindAlarmDevice(string agentId, string cameraIn, string userCelId, int bindType)
        {
            string data = js.Serialize(new { AgentId = agentId, CameraIn = cameraIn, UserCelId = userCelId, BindType = bindType });
            ResultJson result = Action(ActionBindAlarmDevice, data);
            return result == null ? null : js.Deserialize<List<getTxbBindResult>>(result.Content);
        }
    }
}
