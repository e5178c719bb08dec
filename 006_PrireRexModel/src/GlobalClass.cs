/*
 * Holds process-wide static state: configuration, the logged-in user, a logger, and the map, group
 * and device lists. Only the logger is given a value here, so every other field reads null until
 * some code assigns it.
 */
using NLog;
using System.Collections;
using System.Collections.Generic;

namespace PrireRex.Model
{
    /// <summary>
    /// 记录全局变量
    /// </summary>
    public class GlobalClass
    {
        //系统配置
        public static SysConfig sysConfig;

        //当前登录后的用户信息
        public static LoginUserInfo LUserInfo;

        public static Logger log = LogManager.GetCurrentClassLogger();

        //设备的经纬度列表
        public static List<GISMapItem> dtGisMap;

        //分组的列表
        public static List<GroupDevice> dtDeviceGroup;

        //设备列表
        public static Hashtable hstDeviceList;

        //分享的设备列表
        public static Hashtable hstShareDevices;
    }
}
