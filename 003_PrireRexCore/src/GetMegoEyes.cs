/*
 * Reads application settings from the appSettings section of an XML config file into a SysConfig.
 * It uses one helper for each value type: string, int and bool. Each helper falls back to the
 * default passed in when the section or the key is missing. Separately, the class builds a
 * database helper from a connection string and returns its table collection.
 */
using System;
using System.Xml;
using PrireRex.Model;
using System.IO;
using PrireRex.Framework;
using PrireRex.Core;
using Homca.Platform.Service;
using System.Data;

namespace PrireRex.Core
{
    /// <summary>
    /// 对获取到硬件的信息做处理  
    /// </summary>
    public class GetMegoEyes
    {
        #region  系统配置
        /// <summary>
        /// 读取应用程序配置文件
        /// </summary>
        public static SysConfig GetAppConfig(string configPath)
        {
            // A missing file returns this object just as constructed, so none of the defaults
            // given below apply in that case.
            SysConfig config = new SysConfig();
            if (System.IO.File.Exists(configPath))
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver set, external entities or DTDs referenced by the file are not
                // fetched while it loads.
                doc.XmlResolver = null;
                doc.Load(configPath);
                // If there is no appSettings element, xNode is null and every helper returns its
                // default.
                XmlNode xNode = doc.SelectSingleNode(@"//appSettings");
                #region 登录配置
                config.LoginUser = GetStrAppConfigKey("LoginUser", xNode, "");
                config.LoginPwd = GetStrAppConfigKey("LoginPwd", xNode, "");
                #endregion
                #region  全局配置参数
                config.CodeStream = GetIAppConfigKey("CodeStream", xNode, 0);
                config.CarouselSecond = GetIAppConfigKey("CarouselSecond", xNode, 10);
                // Path defaults sit under the application's base directory. For a base of C:\App\
                // this gives C:\App\Capture, because no separator is inserted and the path depends
                // on BaseDirectory ending with one.
                config.PhotographPath = GetStrAppConfigKey("PhotographPath", xNode, AppDomain.CurrentDomain.BaseDirectory + "Capture");
                config.VodiePath = GetStrAppConfigKey("VodiePath", xNode, AppDomain.CurrentDomain.BaseDirectory + "Video");
                config.DownLoadPath = GetStrAppConfigKey("DownLoadPath", xNode, AppDomain.CurrentDomain.BaseDirectory + "DownVideo");
                #endregion
                #region 报警配置
                config.AlarmMusic = GetStrAppConfigKey("AlarmMusic", xNode, "ALARM1");
                config.IsAlarmTip1 = GetBAppConfigKey("IsAlarmTip1", xNode, false);
                config.IsAlarmTip2 = GetBAppConfigKey("IsAlarmTip2", xNode, false);
                config.IsAlarmTip3 = GetBAppConfigKey("IsAlarmTip3", xNode, false);
                config.IsAlarmTip4 = GetBAppConfigKey("IsAlarmTip4", xNode, false);
                config.IsAlarmTip5 = GetBAppConfigKey("IsAlarmTip5", xNode, false);
                config.IsAlarmTip6 = GetBAppConfigKey("IsAlarmTip6", xNode, false);
                config.IsAlarmTip7 = GetBAppConfigKey("IsAlarmTip7", xNode, false);

                config.AlarmWindow = GetIAppConfigKey("AlarmWindow", xNode, 1);
                config.AlarmCloseSecond = GetIAppConfigKey("AlarmCloseSecond", xNode, 5);
                #endregion
                #region 系统自动登录
                config.IsAutoLogin = GetBAppConfigKey("IsAutoLogin", xNode, false);
                config.IsRememberPWD = GetBAppConfigKey("IsRememberPWD", xNode, false);
                #endregion
                #region 其余附加配置
                config.LockPWD = GetStrAppConfigKey("LockPWD", xNode, "");
                config.Version = GetStrAppConfigKey("Version", xNode, "");
                config.IsAutoUpdate = GetBAppConfigKey("IsAutoUpdate", xNode, true);
                #endregion
                config.author = GetStrAppConfigKey("author", xNode, "devuser");
                config.Copyright = GetStrAppConfigKey("Copyright", xNode, "示例科技");
                config.FullTitle = GetStrAppConfigKey("FullTitle", xNode, "手机看店连锁版");
                config.Instructions = GetStrAppConfigKey("Instructions", xNode, "");
                config.ShortTitle = GetStrAppConfigKey("ShortTitle", xNode, "");
                config.LogoIco = GetStrAppConfigKey("LogoIco", xNode, "");
                config.LogoIMG = GetStrAppConfigKey("LogoIMG", xNode, "");
            }
            return config;
        }

        private static int GetIAppConfigKey(string appKey, XmlNode xNode, int iValue)
        {

            int ivalue = iValue;
            if (xNode != null)
            {
                // A path starting with // searches the whole document, not just xNode, so the
                // first add element with this key anywhere in the file wins.
                XmlElement el = (XmlElement)xNode.SelectSingleNode("//add[@key='" + appKey + "']");
                if (el != null)
                {
                    int.TryParse(el.Attributes["value"].Value.Trim(), out ivalue);
                }
            }
            return ivalue;
        }
        public static string GetStrAppConfigKey(string appKey, XmlNode xNode, string strValue)
        {

            if (xNode != null)
            {
                XmlElement el = (XmlElement)xNode.SelectSingleNode("//add[@key='" + appKey + "']");
                if (el != null)
                {
                    // The value is returned untrimmed, unlike in the int and bool readers.
                    return el.Attributes["value"].Value;
                }
            }
            return strValue;
        }

        public static bool GetBAppConfigKey(string appKey, XmlNode xNode, bool bValue)
        {
            bool bvalue = bValue;
            if (xNode != null)
            {
                XmlElement el = (XmlElement)xNode.SelectSingleNode("//add[@key='" + appKey + "']");
                if (el != null)
                {
                    // Only the text 1, after trimming, counts as true. Values such as true or yes
                    // read as false.
                    bvalue = el.Attributes["value"].Value.Trim() == "1" ? true : false;
                }
            }
            return bvalue;
        }

        #endregion

        #region 系统数据库

        public static DataTableCollection GetDeviceInfoToDB(string sqlconn)
        {
            SqlHelper helper = new SqlHelper(sqlconn);
            // Passes an empty command, null parameters and true to SqlHelper.GetDatatables and
            // returns its result unchanged.
            return helper.GetDatatables("", null, true);
        }
        #endregion

        #region 获取SD卡目录信息

        public static void GetDeviceTree()
        {
        
        }
        #endregion

        #region 获取轮转图
        public static void GetRotateTree()
        {
          
        }
        #endregion

        #region WEB 端  

        public static void GetVodieHistory()
        { 

        }
        #endregion
    }
}
