/*
 * Runs the login dialog. On load the fields are filled from the saved configuration, and when
 * auto-login is on and both fields hold text, the Shown handler clicks Login. The click hands the
 * user name and password to a BackgroundWorker. The worker signs in, and on code 106 it stores the
 * user in GlobalClass, loads devices, shared devices, groups and map marks, and creates the user's
 * SQLite tables. The completion handler runs on the UI thread and either shows the failure or
 * saves the login settings and sets DialogResult.OK.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using PrireRex.Core;
using PrireRex.Framework;
using PrireRex.Model;
using PrireRex.ObtaRa;

namespace PrireRexOS
{
    /// <summary>
    /// 用户登录：登录云端后读取设备、分享设备、分组和地图标注，建立用户的本地表
    /// </summary>
    public partial class Login : Form
    {
        /// <summary>
        /// 记住密码时配置文件中密码的DES密钥
        /// </summary>
        private const string PwdKey = "PrireRex";

        /// <summary>
        /// A single worker serves every attempt; the button stays disabled while it runs, because
        /// RunWorkerAsync throws if the worker is still busy.
        /// </summary>
        private BackgroundWorker bwLogin;    //后台登录

        public Login()
        {
            InitializeComponent();
            this.Text = GlobalClass.sysConfig.FullTitle + " - 用户登录";
            // The relative file name is resolved against the process's current directory, not the
            // executable's folder.
            this.Icon = new Icon("liansuo.ico");

            // The handlers are attached here rather than in the designer file.
            this.Load += new EventHandler(Login_Load);
            this.Shown += new EventHandler(Login_Shown);
            this.btnLogin.Click += new EventHandler(btnLogin_Click);
            this.chkRemember.CheckedChanged += new EventHandler(chkRemember_CheckedChanged);
            this.chkAutoLogin.CheckedChanged += new EventHandler(chkAutoLogin_CheckedChanged);

            bwLogin = new BackgroundWorker();
            bwLogin.DoWork += new DoWorkEventHandler(bwLogin_DoWork);
            bwLogin.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bwLogin_RunWorkerCompleted);
        }

        void Login_Load(object sender, EventArgs e)
        {
            txtUser.Text = GlobalClass.sysConfig.LoginUser;
            chkRemember.Checked = GlobalClass.sysConfig.IsRememberPWD;
            chkAutoLogin.Checked = GlobalClass.sysConfig.IsAutoLogin;
            // The password is decrypted only when remembering is on and a saved value exists; a
            // result starting with "error:" is treated as a failed decryption and is not shown.
            if (GlobalClass.sysConfig.IsRememberPWD && !string.IsNullOrEmpty(GlobalClass.sysConfig.LoginPwd))
            {
                string strPwd = Unitily.DesDecrypt(GlobalClass.sysConfig.LoginPwd, PwdKey);
                if (!strPwd.StartsWith("error:"))
                {
                    txtPwd.Text = strPwd;
                }
            }
        }

        void Login_Shown(object sender, EventArgs e)
        {
            //自动登录
            if (chkAutoLogin.Checked && txtUser.Text.Trim() != "" && txtPwd.Text != "")
            {
                // PerformClick runs btnLogin_Click, so auto-login goes through the same checks and
                // worker as a manual click, after the form is already visible.
                btnLogin.PerformClick();
            }
        }

        //自动登录需要记住密码
        void chkAutoLogin_CheckedChanged(object sender, EventArgs e)
        {
            // Together with the next handler this keeps auto-login implying remember. For example,
            // if the config has remember off and auto-login on, Load checks auto-login, which
            // checks remember here; the remember handler then finds nothing to change.
            if (chkAutoLogin.Checked) chkRemember.Checked = true;
        }

        void chkRemember_CheckedChanged(object sender, EventArgs e)
        {
            // Clearing remember also clears auto-login; the auto-login handler then sees it
            // unchecked and does nothing.
            if (!chkRemember.Checked) chkAutoLogin.Checked = false;
        }

        void btnLogin_Click(object sender, EventArgs e)
        {
            string strUser = txtUser.Text.Trim();
            string strPwd = txtPwd.Text;
            // The user name is trimmed but the password is used exactly as typed.
            if (strUser == "" || strPwd == "")
            {
                lbTip.Text = "请输入用户名和密码！";
                return;
            }
            lbTip.Text = "正在登录...";
            btnLogin.Enabled = false;
            this.Cursor = Cursors.WaitCursor;
            // Both values travel as one string array, which DoWork reads back as e.Argument.
            bwLogin.RunWorkerAsync(new string[] { strUser, strPwd });
        }

        /// <summary>
        /// 后台登录并读取用户数据(Mono下在界面线程上同步调用WCF会与界面消息循环死锁)
        /// </summary>
        void bwLogin_DoWork(object sender, DoWorkEventArgs e)
        {
            string[] account = (string[])e.Argument;
            ServiceLogin serviceLogin = new ServiceLogin();
            LoginUserInfo loginInfo = serviceLogin.LoginInService(account[0], account[1]);
            //106：登录成功
            if (loginInfo != null && loginInfo.Code == 106)
            {
                // This must come before LoadUserData, which reads the session and user id from
                // GlobalClass.LUserInfo.
                GlobalClass.LUserInfo = loginInfo;
                LoadUserData(serviceLogin);
                CreateUserTables(loginInfo.UserCelId);
            }
            // The result is set even on failure, so the completion handler can tell a null reply
            // apart from a rejection code.
            e.Result = loginInfo;
        }

        void bwLogin_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            btnLogin.Enabled = true;
            this.Cursor = Cursors.Default;
            // An exception from DoWork, including one from LoadUserData or CreateUserTables,
            // arrives here; it is checked first because reading e.Result while Error is set
            // throws.
            if (e.Error != null)
            {
                GlobalClass.log.Error("登录" + e.Error.ToString());
                lbTip.Text = "登录失败：" + e.Error.Message;
                return;
            }
            LoginUserInfo loginInfo = (LoginUserInfo)e.Result;
            if (loginInfo == null)
            {
                lbTip.Text = "无法连接服务器，请检查网络！";
                return;
            }
            if (loginInfo.Code != 106)
            {
                lbTip.Text = string.IsNullOrEmpty(loginInfo.Message) ? "用户名或密码错误！" : loginInfo.Message;
                return;
            }
            // Saves the user id and password from the server's reply, not the text typed in the
            // boxes.
            SaveLoginConfig(loginInfo.UserCelId, loginInfo.UserPassword);
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// 保存登录用户、记住密码和自动登录设置
        /// </summary>
        private void SaveLoginConfig(string strUser, string strPwd)
        {
            SysConfig config = GlobalClass.sysConfig;
            config.LoginUser = strUser;
            config.IsRememberPWD = chkRemember.Checked;
            config.IsAutoLogin = chkAutoLogin.Checked;
            // An empty string when not remembering, so a password saved earlier is cleared.
            config.LoginPwd = chkRemember.Checked ? Unitily.DesEncrypt(strPwd, PwdKey) : "";

            // The configuration file the program runs with, PrireRexOS.exe.config beside the executable.
            string configPath = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
            // When the file is missing, the new settings stay only in the in-memory SysConfig for
            // this run.
            if (System.IO.File.Exists(configPath))
            {
                Unitily.SetAppConfig(configPath, "LoginUser", config.LoginUser);
                Unitily.SetAppConfig(configPath, "LoginPwd", config.LoginPwd);
                Unitily.SetAppConfig(configPath, "IsRememberPWD", config.IsRememberPWD ? "1" : "0");
                Unitily.SetAppConfig(configPath, "IsAutoLogin", config.IsAutoLogin ? "1" : "0");
            }
        }

        /// <summary>
        /// 读取用户设备、分享设备、分组(未分组设备在最后的1号分组)和地图标注
        /// </summary>
        private void LoadUserData(ServiceLogin serviceLogin)
        {
            LoginUserInfo user = GlobalClass.LUserInfo;
            // The null fallbacks leave empty collections instead of null for the code that reads
            // them later.
            GlobalClass.hstDeviceList = serviceLogin.getDeviceList(user.SessionId, user.UserCelId) ?? new Hashtable();
            GlobalClass.hstShareDevices = serviceLogin.getShareDeviceList(user.SessionId, user.UserCelId) ?? new Hashtable();

            GetVELTETRAService gService = new GetVELTETRAService();
            List<GroupItem> lstCloudGroup = gService.getGroupInfo(user.UserCelId);
            GlobalClass.dtDeviceGroup = gService.getDeviceGroup(lstCloudGroup, GlobalClass.hstDeviceList);
            GlobalClass.dtGisMap = gService.getGISMap(user.UserCelId) ?? new List<GISMapItem>();
        }

        /// <summary>
        /// 建立用户的本地报警、客户和区域表
        /// </summary>
        private static void CreateUserTables(string UserCelId)
        {
            // Each table name is a base name plus UserCelId, for example OpenAlarm42 for id 42;
            // "if not exists" stops a repeat login from failing on tables that already exist, and
            // all three statements run from one command string.
            SqliteHelper.GetDBDataTable("User",
                "create table if not exists OpenAlarm" + UserCelId + "(Uid text,SendTime text,Io text,Rea text);" +
                "create table if not exists Area" + UserCelId + "(AreaID integer primary key autoincrement,AreaFZR text,AreaTEL text,AreaName text,ParentID integer);" +
                "create table if not exists UserInfo" + UserCelId + "(UserID integer primary key autoincrement,UserName text,UAddress text,UName1 text,UTel1 text,UserType text,AreaID integer,Device text);");
        }
    }
}
