/*
 * Builds the main window of a video-surveillance client. Seven full-size views share one docked
 * content panel, and the toolbar buttons switch between them using the shared index showindex. A
 * background worker refreshes the online and arming status of shared and user devices, then
 * redraws whichever view is showing. A push client subscribes to a per-session channel and turns
 * each alarm into a popup window, an entry in the JSON list shown by the embedded header page, and
 * a row in a per-user SQLite table. A 60-second timer re-establishes the push connection and
 * periodically restarts the status refresh, while a faster timer shows adapter upload and download
 * speed in the status bar.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using PrireRex.Framework;
using System.IO;
using P2PSdkWrapper;
using PrireRex.ObtaRa;
using VALMEBEX.WebSync.Core;
using Newtonsoft.Json;
using PrireRex.Model;
using EvriTo.WinControl;
using System.Runtime.InteropServices;
using System.Net.NetworkInformation;

namespace PrireRexOS
{
    /// <summary>
    /// 系统界面设计类
    /// </summary>
     [ComVisibleAttribute(true)]   
    public partial class WinForm : Form
    {
        /// <summary>
        /// Win32 SendMessage import from User32, with the message and both parameters passed as
        /// plain ints.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern int SendMessage(IntPtr hwnd, int msg, int wParam, int lParam);  

        /// <summary>
        /// All adapters reported by the network monitor, read once in NetWorkSpeedMonitor.
        /// </summary>
        private NetworkAdapter[] adapters;
        /// <summary>
        /// Speed monitor; it is stopped and restarted on the single adapter chosen in
        /// NetWorkSpeedMonitor.
        /// </summary>
        private NetworkMonitor monitor;

        /// <summary>
        /// The seven views below are created once in Init and never recreated; switching only
        /// toggles their Visible flags.
        /// </summary>
        EvriTo.WinControl.MeVideoMonitor meVideoMonitor;    //电视墙显示
        EvriTo.WinControl.MeVideoReplay meVideoReplay;      //录像回放显示
        EvriTo.WinControl.MeVideoGISMap meVideoGISMap;      //地图 
        EvriTo.WinControl.MeVideoGroup meVideoGroup;        //设备分组 
        EvriTo.WinControl.MeVideoSetting meVideoSetting;    //参数配置
        EvriTo.WinControl.MeVideoWarning meVideoWarning;    //报警显示
        EvriTo.WinControl.MeVideoUserInfo meViedeoUserInfo;    //用户信息
        /// <summary>
        /// Adapter whose speeds TimerCounter_Tick prints; it stays null if no adapter was found,
        /// and in that case the tick timer is never started.
        /// </summary>
        private NetworkAdapter meNetAdapter = null;

  

        /// <summary>
        /// 当前显示界面索引（0代表视频监控，1代表录像回放，2、报警查看）
        /// </summary>
        int showindex = 0;

        /// <summary>
        /// Comma-joined JSON objects without the surrounding brackets, for example {..},{..}; it is
        /// cleared once it grows past 1024 characters, so it only holds recent alarms.
        /// </summary>
        private String AlarmPushsJson;          //实时推送的报警JSON

        /// <summary>
        /// Replaced by a new Client on every full reconnect in AlarmRealPush.
        /// </summary>
        Client alarmClient;
        //报警和设备状态推送互相关联，都需要在保持连接状态下才能正确执行
        private bool isConnect = false;         //记录推送服务,断开重连标识
        /// <summary>
        /// Set by the subscribe callbacks; when the connection is up but this is false, the timer
        /// only re-subscribes.
        /// </summary>
        private bool isRealPush = false;        //记录报警推送状态
        /// <summary>
        /// Fires every 60 seconds on the UI thread to check the push state and count toward the
        /// next status refresh.
        /// </summary>
        System.Windows.Forms.Timer timerRealPush;

        /// <summary>
        /// Runs bwDeviceState_DoWork once from the constructor and again from timerRealPush_Tick.
        /// </summary>
        private BackgroundWorker bwDeviceState;  //后台刷新设备状态
        /// <summary>
        /// Incremented once per timerRealPush tick and reset to 0 when DoWork starts, so a refresh
        /// is launched about every twenty minutes.
        /// </summary>
        private int iRefreshState;               //设备状态刷新计数

        /// <summary>
        /// 窗口初始化
        /// </summary>
        public WinForm()
        {
            // The designer controls must exist before the images, the URL and the click handlers
            // below are attached to them.
            InitializeComponent();
            // These styles paint everything in WM_PAINT through a back buffer; together with
            // WndProc ignoring background erases, this keeps the many docked panels from
            // flickering.
            this.SetStyle(ControlStyles.DoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint, true);
            this.UpdateStyles();
            this.DoubleBuffered = true;

            // The caption comes from the global system configuration, which must already be loaded
            // when the form is constructed.
            this.Text = GlobalClass.sysConfig.FullTitle;
            // The relative file name is resolved against the current working directory, not the
            // executable folder as the web page path below is.
            Icon liansuo_windows = new Icon("liansuo.ico");

            this.Icon = liansuo_windows;
            // Image.FromFile holds the logo file open for as long as the image is alive.
            this.pictureBox1.Image = Image.FromFile("dxlogo.png");

            // The header page is loaded from the map folder next to the running executable.
            webTop.Url = new Uri(Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName) + "/map/tophead.html");
            // Lets script in the header page call public members of this form; the class is marked
            // COM-visible because WebBrowser requires that of its scripting object.
            webTop.ObjectForScripting = this;


            // The closing handler can cancel the close, and on confirmation it saves map groups
            // and shuts down the SDK.
            this.FormClosing += new FormClosingEventHandler(WinForm_FormClosing);   //程序关闭事件

            btnMonitor.Click += new EventHandler(btnMonitor_Click);
            btnAlarm.Click += new EventHandler(btnAlarm_Click);
            btnGISMap.Click += new EventHandler(btnGISMap_Click);
            btnGroup.Click += new EventHandler(btnGroup_Click);
            btnPlayback.Click += new EventHandler(btnPlayback_Click);
            btnSetting.Click += new EventHandler(btnSetting_Click);
            btnUser.Click += new EventHandler(btnUser_Click);

            // Init must run before the worker starts, because DoWork's UI refresh calls methods on
            // the views that Init creates.
            Init();

            //后台刷新设备在线状态
            bwDeviceState = new BackgroundWorker();
            // Progress reporting and cancellation are enabled but not used here; DoWork never
            // checks for cancellation.
            bwDeviceState.WorkerReportsProgress = true;
            bwDeviceState.WorkerSupportsCancellation = true;
            bwDeviceState.DoWork += new DoWorkEventHandler(bwDeviceState_DoWork);
            // The first status refresh starts at once instead of waiting for the timer's twentieth
            // tick.
            bwDeviceState.RunWorkerAsync();
        }

        /// <summary>
        /// 刷新分享设备和用户设备的在线状态、布防状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bwDeviceState_DoWork(object sender, DoWorkEventArgs e)
        {
            // Restarts the tick count so that the next timer-driven refresh comes about twenty
            // ticks after this one.
            iRefreshState = 0;
            ServiceLogin serviceLogin = new ServiceLogin();

            //分享设备状态
            if (GlobalClass.hstShareDevices != null && GlobalClass.hstShareDevices.Count > 0)
            {
                // Shared devices are updated in place inside the global table; each one costs one
                // status request, made in sequence.
                foreach (ItemDevice shareDevice in GlobalClass.hstShareDevices.Values)
                {
                    if (shareDevice != null)
                    {
                        // A missing or non-numeric Status leaves TryParse at 0, which counts as
                        // offline; for example "1" gives 1 and "abc" gives 0.
                        int status = 0;
                        DDNSJsonDevice deviceState = serviceLogin.getDeviceState(shareDevice);
                        if (deviceState != null)
                        {
                            int.TryParse(deviceState.Status, out status);
                            shareDevice.OnlineStatus = status;
                            shareDevice.LinkInfo = deviceState.LinkInfo;
                        }
                        else
                        {
                            // No response from the status service also marks the device offline,
                            // but its previous LinkInfo is kept.
                            shareDevice.OnlineStatus = 0;
                        }
                    }
                }
            }

            //用户设备状态
            if (GlobalClass.hstDeviceList != null && GlobalClass.hstDeviceList.Count > 0 && GlobalClass.dtDeviceGroup != null && GlobalClass.dtDeviceGroup.Count > 0)
            {
                // User devices are only refreshed when both the device table and the group list
                // are non-empty, and the on-screen refresh below only happens in that case.
                ServiceAlarms serviceAlarms = new ServiceAlarms();
                foreach (ItemDevice device in GlobalClass.hstDeviceList.Values)
                {
                    if (device != null)
                    {
                        int status = 0;
                        DDNSJsonDevice deviceState = serviceLogin.getDeviceState(device);
                        if (deviceState != null)
                        {
                            int.TryParse(deviceState.Status, out status);
                            device.OnlineStatus = status;
                            device.LinkInfo = deviceState.LinkInfo;
                        }
                        else
                        {
                            device.OnlineStatus = 0;
                        }
                        // The arming state is fetched separately for each device by its CameraIn.
                        device.iDeployStatues = serviceAlarms.GetAlarmStatue(device.CameraIn);
                    }
                }

                //刷新当前显示界面的设备列表
                this.UIThread(new System.Action(() =>
                {
                    // Redraws only the view that is visible now; any index other than 1 to 4 falls
                    // to the default and reloads the monitor view's device list.
                    switch (showindex)
                    {
                        case 1:
                            meVideoReplay.InitDevice();
                            break;
                        case 2:
                            meVideoWarning.InitDevice();
                            break;
                        case 3:
                            meVideoGISMap.InitDevice();
                            break;
                        case 4:
                            meVideoGroup.InitGroup();
                            break;
                        default:
                            meVideoMonitor.InitDevice();
                            break;
                    }
                }));
            }
        }

        /// <summary>
        /// 窗口关闭禁用相应按钮,退出界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void WinForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancel sets e.Cancel and returns, so nothing is saved and the SDK stays initialised.
            DialogResult dr = MessageBox.Show("你确认要关闭此系统？", "关闭提示", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
            if (dr == DialogResult.Cancel)
            {
                e.Cancel = true;
                return;
            }
            else
            {
                // The per-user folder under the startup path is created first so that the write
                // below has a directory to write into.
                if (!Directory.Exists(Path.Combine(Application.StartupPath, "User")))
                {   //不存在创建目录
                    Directory.CreateDirectory(Path.Combine(Application.StartupPath, "User"));
                }
                //保存新添的电子地图
                String GISStr = Unitily.getGISGroup(GlobalClass.dtDeviceGroup, GlobalClass.dtGisMap);
                // The map group text is saved to User/<UserCelId>.config under the startup path.
                Unitily.WriteGISGroup(GISStr, Path.Combine(Application.StartupPath, "User", GlobalClass.LUserInfo.UserCelId + ".config"));
            }
            // SDK shutdown runs only after the user confirms, just before the UI thread's message
            // loop is ended.
            RayNetSdk.COM_AVD_DEV_DeInit();   //停止ICE服务
            // ExitThread ends the message loop of the UI thread rather than calling
            // Application.Exit.
            Application.ExitThread();
        }

        #region 界面切换页面事件
        /// <summary>
        /// 页面初始化事件
        /// </summary>
        public void Init()
        {
            //默认显示用户电视墙
            meVideoMonitor = new MeVideoMonitor();
            // The monitor view is the only one initialised, added and left visible here, which
            // matches the starting showindex of 0.
            meVideoMonitor.InitMonitor();
            this.ConPanel.Controls.Add(meVideoMonitor);
            meVideoMonitor.Dock = System.Windows.Forms.DockStyle.Fill;
           
            //报警查看
            meVideoWarning = new MeVideoWarning();
            // The alarm view loads its alarm data at start-up although it is hidden; the other
            // hidden views defer their loading to their button handlers.
            meVideoWarning.InitAlarm();
            this.ConPanel.Controls.Add(meVideoWarning);
            meVideoWarning.Dock = System.Windows.Forms.DockStyle.Fill;
            // Each view fills the panel, so exactly one of them should be visible at a time;
            // showindex records which one.
            meVideoWarning.Visible = false;

            //录像回放显示
            meVideoReplay = new MeVideoReplay();
            this.ConPanel.Controls.Add(meVideoReplay);
            meVideoReplay.Dock = System.Windows.Forms.DockStyle.Fill;
            meVideoReplay.Visible = false;

            //GISMap显示
            meVideoGISMap = new MeVideoGISMap();
            this.ConPanel.Controls.Add(meVideoGISMap);
            meVideoGISMap.Dock = System.Windows.Forms.DockStyle.Fill;
            meVideoGISMap.Visible = false;

            //地图分组显示
            meVideoGroup = new MeVideoGroup();
            this.ConPanel.Controls.Add(meVideoGroup);
            meVideoGroup .Dock = System.Windows.Forms.DockStyle.Fill;
            meVideoGroup.Visible = false;

            //系统配置
            meVideoSetting = new MeVideoSetting();
            this.ConPanel.Controls.Add(meVideoSetting);
            meVideoSetting.Dock = System.Windows.Forms.DockStyle.Fill;
            meVideoSetting.Visible = false;

            //用户管理
            meViedeoUserInfo = new MeVideoUserInfo();
            this.ConPanel.Controls.Add(meViedeoUserInfo);
            meViedeoUserInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            meViedeoUserInfo.Visible = false;
            //开启报警实时推送
            AlarmRealPush();

            // The push client is started before this timer, so the timer only handles reconnects
            // and the periodic status refresh.
            timerRealPush = new System.Windows.Forms.Timer();
            // 60000 ms is one minute; with the count of 20 in the tick handler, this sets the
            // status refresh period.
            timerRealPush.Interval = 60000;
            timerRealPush.Tick += new EventHandler(timerRealPush_Tick);
            timerRealPush.Start();
        }

        /// <summary>
        /// All seven button handlers follow one pattern: clicking the current view only reloads it,
        /// while switching hides the old view, initialises the new one, shows it and then stores
        /// its index.
        /// </summary>
        void btnMonitor_Click(object sender, EventArgs e)
        {
            if (showindex == 0)
            {
                meVideoMonitor.InitDevice();
                return;
            }
            // HideWinContorl reads showindex, so it must run before showindex is changed to the
            // new value.
            HideWinContorl();
            meVideoMonitor.InitDevice();
            meVideoMonitor.Visible = true;
            showindex = 0;
        }
        void btnPlayback_Click(object sender, EventArgs e)
        {
            if (showindex == 1)
            {
                meVideoReplay.InitDevice();
                return;
            }
            HideWinContorl();
            meVideoReplay.InitDevice();
            meVideoReplay.Visible = true;
            showindex = 1;
        }

        void btnAlarm_Click(object sender, EventArgs e)
        {
            if (showindex == 2)
            {
                meVideoWarning.InitDevice();
                return;
            }
            HideWinContorl();
            meVideoWarning.InitDevice();
            meVideoWarning.Visible = true;
            showindex = 2;
        }

        /// <summary>
        /// The map view reloads only its coordinates when clicked again, but runs a full InitGISMap
        /// when switched to.
        /// </summary>
        void btnGISMap_Click(object sender, EventArgs e)
        {
            if (showindex == 3)
            {
                meVideoGISMap.LoadGISCoord();
                return;
            }
            HideWinContorl();
            meVideoGISMap.InitGISMap();
            meVideoGISMap.Visible = true;
            showindex = 3;
        }

        void btnGroup_Click(object sender, EventArgs e)
        {
            if (showindex == 4)
            {
                meVideoGroup.InitGroup();
                return;
            }
            HideWinContorl();
            meVideoGroup.InitGroup();
            meVideoGroup.Visible = true;
            showindex = 4;
        }

        /// <summary>
        /// The user view uses index 6 and the settings view uses index 5, even though the settings
        /// button sits to the right of the user button.
        /// </summary>
        void btnUser_Click(object sender, EventArgs e)
        {
            if (showindex == 6)
            {
                meViedeoUserInfo.InitUser();
                return;
            }
            HideWinContorl();
            meViedeoUserInfo.InitUser();
            meViedeoUserInfo.Visible = true;
            showindex = 6;
        }

        void btnSetting_Click(object sender, EventArgs e)
        {
            if (showindex == 5)
            {
                meVideoSetting.InitConfig();
                return;
            }
            HideWinContorl();
            meVideoSetting.InitConfig();
            meVideoSetting.Visible = true;
            showindex = 5;
        }

        /// <summary>
        /// Hides only the view that showindex names; an index outside 0 to 6 hides nothing.
        /// </summary>
        public void HideWinContorl()
        {
            switch (showindex)
            {
                case 0:
                    meVideoMonitor.Visible = false;
                    break;
                case 1:
                    meVideoReplay.Visible = false;
                    break;
                case 2:
                    meVideoWarning.Visible = false;
                    break;
                case 3:
                    meVideoGISMap.Visible = false;
                    break;
                case 4:
                    meVideoGroup.Visible = false;
                    break;
                case 5:
                    meVideoSetting.Visible = false;
                    break;
                case 6:
                    meViedeoUserInfo.Visible = false;
                    break;
                default:
                    break;
            }
        }
        #endregion

        #region 报警推送服务
        //监听报警推送连接状态,断开自动重连
        private void alarmClientConnect()
        {
            //请求发送服务
            alarmClient.Connect(new ConnectArgs()
            {
                OnSuccess = successArgs =>
                {
                    // Success sets the flag directly, while the two failure callbacks below
                    // marshal their update onto the UI thread with Invoke.
                    isConnect = true;       //与推送消息服务器连接正常
                },
                OnFailure = failureArgs =>
                {
                    // Clearing isConnect makes the next timer tick rebuild the whole client and
                    // its subscription.
                    this.Invoke(new MethodInvoker(() => { isConnect = false; }));
                    GlobalClass.log.Debug("The client could not connect... " + failureArgs.Exception.Message + ".");
                },
                OnStreamFailure = streamFailureArgs =>
                {
                    this.Invoke(new MethodInvoker(() => { isConnect = false; }));
                    GlobalClass.log.Debug("The client could not stream... " + streamFailureArgs.Exception.Message + ".The client " + (streamFailureArgs.WillReconnect ? "will" : "will not") + " automatically reconnect.");
                }
            });
        }
        //重连服务连接重连实时推送连接
        private void AlarmRealPushConnect()
        {
            //将命令的请求参数定义于类中  
            string strGUID = Guid.NewGuid().ToString("N");
            // A fresh 32-hex-digit GUID ("N" format) names this session's push id; the same value
            // is used for the channel subscribed to below.
            string infoOut = "actionType=10&pushId=" + strGUID + "&userId=" + GlobalClass.LUserInfo.UserCelId;
            // Registers the push id and user id with the push service before subscribing; the
            // response text is not inspected.
            string dataInfo = Unitily.getHttpWebRequest("http://alarm.example/ClientPush.ashx?" + infoOut ,10000);

            alarmClient.Subscribe(new SubscribeArgs()
            {
                Channel = "/channel/" + strGUID,
                OnReceive = receiveArgs =>
                {
                    // Any payload containing "Face" is handled as a face-recognition alarm, and
                    // every other payload is parsed as a device alarm.
                    if (!string.IsNullOrEmpty(receiveArgs.DataJson))
                    {
                        if (receiveArgs.DataJson.Contains("Face"))
                        {
                            // Face alarms are shown only when IsAlarmTip7 is enabled and the
                            // camera is in the user's device table.
                            if (GlobalClass.sysConfig.IsAlarmTip7)
                            {
                                FacePayPush AlarmData = Newtonsoft.Json.JsonConvert.DeserializeObject<FacePayPush>(receiveArgs.DataJson);   //解析设备报警信息
                                if (GlobalClass.hstDeviceList != null && GlobalClass.hstDeviceList.ContainsKey(AlarmData.CameraId))
                                {
                                    ItemDevice dItem = GlobalClass.hstDeviceList[AlarmData.CameraId] as ItemDevice;
                                    string FaceImgUrl = "";
                                    // Joins the base URL and the first ';'-separated file name,
                                    // adding '/' only when it is missing; for example "img/dir"
                                    // with "a.jpg;b.jpg" gives "img/dir/a.jpg".
                                    if (AlarmData.FaceImgUrl[AlarmData.FaceImgUrl.Length - 1] == '/')
                                        FaceImgUrl = AlarmData.FaceImgUrl + AlarmData.FaceFileNames.Split(';')[0];
                                    else
                                        FaceImgUrl = AlarmData.FaceImgUrl + "/" + AlarmData.FaceFileNames.Split(';')[0];

                                    // The receive callback is not on the UI thread, so the window
                                    // is created through UIThread; face alarms always open a new
                                    // window rather than reusing one.
                                    this.UIThread(new System.Action(() =>
                                    {
                                        RealAlarmForm frm = new RealAlarmForm();
                                        frm.deviceItem = dItem;
                                        frm.DevSn = dItem.CameraIn;
                                        frm.Text = dItem.CameraNickName + ":报警提示";
                                        Icon liansuo_windows = new Icon("liansuo.ico");
                                        frm.Icon = liansuo_windows;
                                        frm.DtAlarm = AlarmData.DateTime;
                                        frm.stralarmType = "人脸报警";                                     
                                        frm.alarmForm = "人脸识别";
                                        frm.FaceImgUrl = FaceImgUrl;
                                        frm.Visible = true;
                                    }));
                                }
                            }
                        }
                        else
                        {
                            // Device alarms are dropped unless the payload, its CameraId and a
                            // matching entry in the user's device table are all present.
                            AlarmPush dataAlarmPush = Newtonsoft.Json.JsonConvert.DeserializeObject<AlarmPush>(receiveArgs.DataJson);   //解析设备报警信息
 
                            if (dataAlarmPush.PayLoadData != null && !string.IsNullOrEmpty(dataAlarmPush.PayLoadData.CameraId) && GlobalClass.hstDeviceList != null && GlobalClass.hstDeviceList.ContainsKey(dataAlarmPush.PayLoadData.CameraId))
                            {
                                ItemDevice iDevice = GlobalClass.hstDeviceList[dataAlarmPush.PayLoadData.CameraId] as ItemDevice;  //推送报警消息列表
                                //报警信息过滤
                                if (dataAlarmPush.PayLoadData.Rea == "2")   //判断移动侦测
                                {
                                    // A string of at least 12 characters whose 11th character, at
                                    // index 10, is '1' selects the reminder path gated by
                                    // IsAlarmTip5; all other devices use IsAlarmTip2.
                                    if (iDevice.SupportService != null && iDevice.SupportService.Length > 11 && iDevice.SupportService.ToArray()[10] == '1')
                                    {
                                        if (GlobalClass.sysConfig.IsAlarmTip5)  //显示提醒宝框
                                        {
                                            //界面显示主界面弹框信息
                                            this.UIThread(new System.Action(() =>
                                            {
                                                BindDeviceTopTip(dataAlarmPush, iDevice);
                                            }));
                                            //根据设备SN获取设备绑定关系。（设备绑定需要在下级代理内进行设置，如果当前用户为下级代理，则不需要进行设备绑定）
                                            ServiceAlarms getReminderDevice = new ServiceAlarms();
                                            // Looks up the device bound to this sender for the
                                            // current agent and user; only the first binding
                                            // returned is used.
                                            List<getTxbBindResult> dataDevice = getReminderDevice.getBindAlarmDevice(GlobalClass.LUserInfo.AgentId, iDevice.CameraIn, GlobalClass.LUserInfo.UserCelId, 2);
                                            if (dataDevice != null && dataDevice.Count > 0)
                                            {
                                                string strCameraIn = dataDevice[0].CameraIn;
                                                ItemDevice dItem = iDevice;
                                                // The popup uses the bound device's item when it is
                                                // known, but keeps the sender's CameraIn and name
                                                // with the reminder suffix, so the window is keyed
                                                // to the sender.
                                                if(GlobalClass.hstDeviceList != null && GlobalClass.hstDeviceList.ContainsKey(strCameraIn))
                                                {
                                                    dItem = GlobalClass.hstDeviceList[strCameraIn] as ItemDevice;
                                                }
                                                    
                                                AlarmWindowTip(dItem, dataAlarmPush.PayLoadData, iDevice.CameraIn, iDevice.CameraNickName + "(提醒宝)");
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // The header list update is marshalled to the UI thread,
                                        // while AlarmWindowTip runs its database insert on this
                                        // callback thread and marshals its own UI work.
                                        if (GlobalClass.sysConfig.IsAlarmTip2)   //显示普通设备移动侦测 
                                        {
                                            //界面显示主界面弹框信息
                                            this.UIThread(new System.Action(() =>
                                            {
                                                BindDeviceTopTip(dataAlarmPush, iDevice);
                                            }));
                                            AlarmWindowTip(iDevice, dataAlarmPush.PayLoadData, iDevice.CameraIn, iDevice.CameraNickName);
                                        }
                                    }
                                }
                                else
                                {
                                    //从设备端接口获取报警信息【设备导入云端自动获取报警状态】
                                    if (dataAlarmPush.PayLoadData.Rea == "1")   //外部报警输入
                                    {
                                        if (GlobalClass.sysConfig.IsAlarmTip1)
                                        {
                                            //界面显示主界面弹框信息
                                            this.UIThread(new System.Action(() =>
                                            {
                                                BindDeviceTopTip(dataAlarmPush, iDevice);
                                            }));
                                            AlarmWindowTip(iDevice, dataAlarmPush.PayLoadData, iDevice.CameraIn, iDevice.CameraNickName);
                                        }
                                    }
                                    else if (dataAlarmPush.PayLoadData.Rea == "3")  //遮挡报警
                                    {
                                        if (GlobalClass.sysConfig.IsAlarmTip3)
                                        {
                                            //界面显示主界面弹框信息
                                            this.UIThread(new System.Action(() =>
                                            {
                                                BindDeviceTopTip(dataAlarmPush, iDevice);
                                            }));
                                            AlarmWindowTip(iDevice, dataAlarmPush.PayLoadData, iDevice.CameraIn, iDevice.CameraNickName);
                                        }
                                    }
                                    else if (dataAlarmPush.PayLoadData.Rea == "4")  //防拆报警提示
                                    {
                                        if (GlobalClass.sysConfig.IsAlarmTip4)
                                        {
                                            //界面显示主界面弹框信息
                                            this.UIThread(new System.Action(() =>
                                            {
                                                BindDeviceTopTip(dataAlarmPush, iDevice);
                                            }));
                                            AlarmWindowTip(iDevice, dataAlarmPush.PayLoadData, iDevice.CameraIn, iDevice.CameraNickName);
                                        }
                                    }
                                    else if (dataAlarmPush.PayLoadData.Rea == "6")  //声音报警提示
                                    {
                                        if (GlobalClass.sysConfig.IsAlarmTip6)
                                        {
                                            //界面显示主界面弹框信息
                                            this.UIThread(new System.Action(() =>
                                            {
                                                BindDeviceTopTip(dataAlarmPush, iDevice);
                                            }));
                                            AlarmWindowTip(iDevice, dataAlarmPush.PayLoadData, iDevice.CameraIn, iDevice.CameraNickName);
                                        }
                                    }
                                }
                            }
                        }
                    }
                },
                //订阅成功 
                OnSuccess = successArgs =>
                {
                    // Set on a successful subscription; the timer uses this flag to tell a lost
                    // subscription apart from a lost connection.
                    isRealPush = true;
                },
                OnFailure = failureArgs =>
                {
                    isRealPush = false;
                    GlobalClass.log.Debug("The client could not subscribe to " + ("/channel/" + strGUID) + "... " + failureArgs.Exception.Message + ".");
                }
            });
        }
        //报警实时推送开启服务
        private void AlarmRealPush()
        {
            // A new client is built on every call, so a reconnect also creates a new push id and
            // channel through AlarmRealPushConnect.
            alarmClient = new Client(new ClientArgs
            {
                RequestUrl = "http://alarm.example/request.ashx"
            });
            // Connect is called before Subscribe; the two flags they set are checked separately by
            // the timer.
            alarmClientConnect();
            AlarmRealPushConnect();
        }
        //查看推送服务是否连接正常，并定时刷新设备状态。
        void timerRealPush_Tick(object sender, EventArgs e)
        {
            //断开自动重连
            if (!isConnect)
            {
                // The order of checks means a lost connection always triggers a full rebuild, and
                // a subscription alone is only redone while connected.
                AlarmRealPush();
                GlobalClass.log.Debug("重连报警推送1");
            }
            else if (isConnect && !isRealPush)
            {
                AlarmRealPushConnect();
                GlobalClass.log.Debug("重连报警推送2");
            }
            // The refresh starts only when the counter equals exactly 20 and the worker is idle;
            // at one tick per minute that is about twenty minutes after DoWork last reset the
            // counter.
            if (iRefreshState == 20 && !bwDeviceState.IsBusy)
            {
                bwDeviceState.RunWorkerAsync();
            }
            iRefreshState++;
        }
        //实时推送消息接收服务，界面右上角弹框显示提示
        private void BindDeviceTopTip(AlarmPush dataAlarmPush, ItemDevice iDevice)
        {
            if (dataAlarmPush != null && iDevice != null)
            {
                // The text is cleared before appending once it is over 1024 characters, so the
                // list restarts from the newest alarm.
                if (!string.IsNullOrEmpty(AlarmPushsJson) && AlarmPushsJson.Length > 1024)
                {
                    AlarmPushsJson = "";    //设置为空
                }
                // Builds the members of one JSON object by hand, with the alarm time, type and
                // form names from Common, and the device id and nickname.
                string strAlarmFormat = string.Format("\"DtAlarm\":\"{0}\",\"alarmType\":\"{1}\",\"alarmForm\":\"{2}\",\"CameraIn\":\"{3}\",\"CameraNickName\":\"{4}\"",
                     dataAlarmPush.PayLoadData.DateTime, Common.getAlarmType(dataAlarmPush.PayLoadData.Io), Common.getAlarmForm(dataAlarmPush.PayLoadData.Rea), 
                     iDevice.CameraIn, iDevice.CameraNickName);
                // The first alarm gives "{...}", and each later one appends ",{...}", so the text
                // stays a valid array body.
                if (!string.IsNullOrEmpty(AlarmPushsJson))
                {
                    AlarmPushsJson += ",{" + strAlarmFormat + "}";     
                }
                else
                {
                    AlarmPushsJson += "{" + strAlarmFormat + "}";
                }
            }
            // Sends the list wrapped in brackets, for example "[{...},{...}]", to the page's
            // BindDevice script function; errors, for example before the page has loaded, are
            // swallowed so the alarm flow continues. This runs even when both arguments are null.
            try
            {
                object[] param = new object[] { "[" + AlarmPushsJson + "]" };
                webTop.Document.InvokeScript("BindDevice", param); 
            }
            catch
            {
            }
        }

        /// <summary>
        /// 报警窗口提示
        /// </summary>
        /// <param name="dItem">设备基本信息</param>
        /// <param name="PayLoadData">报警推送消息内容</param>
        private void AlarmWindowTip(ItemDevice dItem, AlarmPayLoad PayLoadData, string CameraIn, string CameraNickName)
        {
            //保存报警信息
            String strsql = "insert into OpenAlarm"+GlobalClass.LUserInfo.UserCelId+"(Uid,SendTime,Io,Rea) values(\"" + EscapeSqlValue(CameraIn) + "\",\"" + PayLoadData.DateTime.ToString("yyyy-MM-dd HH:mm:ss") + "\",\"" + EscapeSqlValue(PayLoadData.Io) + "\",\"" + EscapeSqlValue(PayLoadData.Rea) + "\");";
            // Each alarm is written to the per-user table OpenAlarm<UserCelId> in the "User"
            // database before any window is shown; the time is stored as yyyy-MM-dd HH:mm:ss.
            SqliteHelper.GetDBDataTable("User", strsql);

            // AlarmWindow 0 selects one alarm window per device, reused for later alarms; any
            // other value hands the alarm and the configured sound to Common.AlertAlarmWin.
            if (GlobalClass.sysConfig.AlarmWindow == 0)
            {
                this.UIThread(new System.Action(() =>
                {
                    // The window name, CameraIn plus "_RealAlarm", is the key that
                    // checkChildFrmExist searches for.
                    if (!checkChildFrmExist(CameraIn + "_RealAlarm", PayLoadData))
                    {
                        RealAlarmForm frm = new RealAlarmForm();
                        frm.Name = CameraIn + "_RealAlarm";
                        frm.deviceItem = dItem;
                        frm.DevSn = CameraIn;
                        Icon liansuo_windows = new Icon("liansuo.ico");
                        frm.Icon = liansuo_windows;
                        frm.Text = CameraNickName + ":报警提示";
                        frm.DtAlarm = PayLoadData.DateTime;
                        frm.stralarmType = Common.getAlarmType(PayLoadData.Io);
                        frm.alarmForm = Common.getAlarmForm(PayLoadData.Rea);
                        frm.Visible = true;
                    }
                }));
            }
            else
            {
                this.UIThread(new System.Action(() =>
                {
                    Common.AlertAlarmWin(dItem, PayLoadData, GlobalClass.sysConfig.AlarmMusic);
                }));
            }

        }

        /// <summary>
        /// SQL字符串值转义（双引号加倍）
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSqlValue(object value)
        {
            // Doubles each double quote so the value fits inside the double-quoted literals above;
            // for example ab"c becomes ab""c.
            string text = Convert.ToString(value);
            return text == null ? "" : text.Replace("\"", "\"\"");
        }

        /// <summary>
        /// 判断窗口是否存在，存在修改内容
        /// </summary>
        /// <param name="childFrmName"></param>
        /// <param name="PayLoadData"></param>
        /// <returns></returns>
        private bool checkChildFrmExist(string childFrmName, AlarmPayLoad PayLoadData)
        {
            // Scans every open form by Name; the first match wins.
            foreach (Form frm in Application.OpenForms)
            {
                if (frm.Name == childFrmName)
                {
                    // A minimised window is restored before it is activated, so a repeated alarm
                    // brings it back into view.
                    if (frm.WindowState == FormWindowState.Minimized)
                    {
                        frm.WindowState = FormWindowState.Normal;
                    }
                    if (frm is RealAlarmForm)
                    {
                        RealAlarmForm realFrm = frm as RealAlarmForm;
                        realFrm.DtAlarm = PayLoadData.DateTime;
                        realFrm.stralarmType = Common.getAlarmType(PayLoadData.Io);
                        realFrm.alarmForm = Common.getAlarmForm(PayLoadData.Rea);
                        // Resets the window's isecond counter to 0 and re-runs InitAlarm, so the
                        // existing window shows the newest alarm as if it had just opened.
                        realFrm.isecond = 0;
                        realFrm.InitAlarm();
                    }
                    // Any form with a matching name is activated and counted as existing, even if
                    // it is not a RealAlarmForm.
                    frm.Activate();
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region 网速监控
        /// <summary>
        /// Called from Load, so the speed labels start updating after the form has been
        /// constructed.
        /// </summary>
        private void NetWorkSpeedMonitor()
        {
            monitor = new NetworkMonitor();

            adapters = monitor.Adapters;

            // With no adapters the method returns before the timer is started, so both labels keep
            // their designer text.
            if (adapters.Length == 0)
            {
                MessageBox.Show("未检测到网卡！.");

                return;
            }

            // Only interfaces that are up are considered; the first one with the fixed name in the
            // check below ends the scan and supplies its Description, while earlier ones are
            // recorded as Description to Name.
            string NetName = "";
            Hashtable hashtable_status = new Hashtable();
            System.Net.NetworkInformation.NetworkInterface[] adapters_ =
              System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces();
            foreach (System.Net.NetworkInformation.NetworkInterface adapter in adapters_)
            {
                if (adapter.OperationalStatus == OperationalStatus.Up)
                {
                    if (adapter.Name == "本地连接")
                    {
                        NetName = adapter.Description;
                        break;
                    }
                    hashtable_status.Add(adapter.Description, adapter.Name);
                }
            }
            // 默认使用最后一个网卡
            meNetAdapter = adapters[adapters.Length - 1];

            // 如果找到了本地连接设置为默认网卡
            foreach (NetworkAdapter adapter in adapters)
            {
                // Monitor adapter names are compared with interface descriptions; once the
                // fixed-name interface has been found, only an exact match is taken, with no
                // fallback to other interfaces that are up.
                if (NetName != "")
                {
                    if (NetName == adapter.Name)
                    {
                        meNetAdapter = adapter;
                        break;
                    }
                    continue;
                }
                else if (hashtable_status != null && hashtable_status.ContainsKey(adapter.Name))
                {
                    meNetAdapter = adapter;
                    break;
                }
            }

            // Stops any earlier monitoring before watching the chosen adapter.
            monitor.StopMonitoring();
            monitor.StartMonitoring(meNetAdapter);
            // No Interval is set on TimerCounter in the designer, so it ticks at the Windows Forms
            // default of 100 ms.
            TimerCounter.Tick += new EventHandler(TimerCounter_Tick);//计时器事件处理网速
            TimerCounter.Start();

        }

        private void TimerCounter_Tick(object sender, EventArgs e)
        {
            // The "n" format uses group separators and two decimals in the current culture; for
            // example 1234.5 shows as "1,234.50 kbps" under en-US.
            LabelDownloadValue.Text = String.Format("{0:n} kbps", meNetAdapter.DownloadSpeedKbps);
            LabelUploadValue.Text = String.Format("{0:n} kbps", meNetAdapter.UploadSpeedKbps);
        }
        #endregion

        /// <summary>
        /// Ignoring the erase-background message leaves all painting to the double-buffered
        /// WM_PAINT path set up in the constructor.
        /// </summary>
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            if (m.Msg == 0x14)  //当为WM_ERASEBKGND消息，即重画背景消息时，直接return;
                return;
            base.WndProc(ref m);  //否则调用基类的WndProc（）；
        }

        private void WinForm_Load(object sender, EventArgs e)
        {
            // Starts the speed monitor only once the form loads.
            NetWorkSpeedMonitor();
        }
    }
}
