/*
 * Shows a searchable, paged list of alarm records for the logged-in user's devices, with a device
 * tree on the right to narrow the search to one camera. InitAlarm must run first: it sets the
 * default scope, builds the tree and a device-to-customer map, and creates the background worker
 * that BindAlarm starts. The search button and the four paging buttons set the dates or iPageIndex
 * and then call BindAlarm. The worker either reads the local OpenAlarm table and pages it in
 * memory, or asks ServiceAlarms for one page, and fills the list via UIThread. Double-clicking a
 * row opens an AlarmForm built from that row's cells.
 */
using PrireRex.Framework;
using PrireRex.ObtaRa;
using PrireRex.Model;
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace EvriTo.WinControl
{
    public class MeVideoWarning : UserControl
    {
        /// <summary>
        /// Scope value passed to the queries: the user's cell id when ActionBy is 0, or a device's
        /// CameraIn when ActionBy is 1.
        /// </summary>
        private string ActionByData;
        private string startDate;
        private string endDate;
        private BackgroundWorker bwBindAlarm;
        /// <summary>
        /// Maps a device id to the UserInfoDB of the customer it belongs to; filled by InitLoadUser
        /// and read when rows are built.
        /// </summary>
        private Hashtable hstUserInfo;
        /// <summary>
        /// Full result of the last OpenAlarm query, kept so the paging buttons can page it without
        /// querying again.
        /// </summary>
        private DataTable dtAlarm;
        private MyPanel panDevice;
        private MyPanel panel2;
        private MyPanel panContainer;
        private MyPanel panTool;
        private Button btnSearch;
        private DateTimePicker dtEnd;
        private Label label3;
        private DateTimePicker dtStart;
        private Label label2;
        private Label label1;
        private MyPanel panAlarm;
   
        private MyPanel panPage;

        private MyPanel panPageBtn;
        private Button btnLast;
        private Button btnNext;
        private Button btnPrev;
        private Button btnFrist;
        private ListView lvAlarm;
        private ColumnHeader alarmID;
        private ColumnHeader alarmDate;
        private ColumnHeader alarmDevice;
        private ColumnHeader alarmType;
        private ColumnHeader alarmAddress;
        
        private PictureBox pictureBox1;
        private Label lbPageInfo;
        private Label label4;
        private Label lbDeviceName;
        private MyPanel panTree;
        private TreeView treeDevice;
        private ImageList imgList;
        private ColumnHeader alermUID;
        private ColumnHeader Online;
        private ColumnHeader customer;
        private ColumnHeader contacter;
        private ColumnHeader fzr;
        private RadioButton rbopen;
        private RadioButton rball;
        /// <summary>
        /// 0 searches all of the user's devices, 1 restricts the search to the single device in
        /// ActionByData.
        /// </summary>
        private int ActionBy = 0;
        /// <summary>
        /// Page size sent to ServiceAlarms and used for the button thresholds; the OpenAlarm branch
        /// uses a literal 50 in its arithmetic, so changing this alone does not change that branch.
        /// </summary>
        private int ipageNum = 50;
        /// <summary>
        /// Zero-based page shown; reset to 0 by each new search.
        /// </summary>
        private int iPageIndex = 0;
        private int totalPage = 0;
        /// <summary>
        /// Records which branch produced the current rows, so AlarmForm knows how the row was
        /// obtained.
        /// </summary>
        private bool searchAll = true;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Wires the search, tree and paging events and keeps the pager disabled until a search
        /// returns rows.
        /// </summary>
        public MeVideoWarning()
        {
            this.InitializeComponent();
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer, true);
            this.UpdateStyles();
            this.DoubleBuffered = true;
            this.btnSearch.Click += new EventHandler(this.btnSearch_Click);
            // Default range covers the last seven days up to midnight of tomorrow, so alarms from
            // today fall inside the string range.
            this.dtStart.Value = DateTime.Now.AddDays(-7.0).Date;
            this.dtEnd.Value = DateTime.Now.AddDays(1.0).Date;
            this.treeDevice.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(this.treeDevice_NodeMouseDoubleClick);
            this.btnFrist.Click += new EventHandler(this.btnFrist_Click);
            this.btnPrev.Click += new EventHandler(this.btnPrev_Click);
            this.btnNext.Click += new EventHandler(this.btnNext_Click);
            this.btnLast.Click += new EventHandler(this.btnLast_Click);
            this.panPageBtn.Enabled = false;
            this.lvAlarm.DoubleClick += new EventHandler(this.lvAlarm_DoubleClick);
        }

        /// <summary>
        /// Must run before any search, because BindAlarm uses the worker created here.
        /// </summary>
        public void InitAlarm()
        {
            this.ActionByData = GlobalClass.LUserInfo.UserCelId;
            this.InitDevice();
            this.bwBindAlarm = new BackgroundWorker();
            this.bwBindAlarm.WorkerReportsProgress = true;
            this.bwBindAlarm.WorkerSupportsCancellation = true;
            this.bwBindAlarm.DoWork += new DoWorkEventHandler(this.bwBindAlarm_DoWork);
        }

        /// <summary>
        /// Resets the dates, rebuilds the tree only when group data has entries, and then reloads
        /// the customer map.
        /// </summary>
        public void InitDevice()
        {
            this.dtStart.Value = DateTime.Now.AddDays(-7.0).Date;
            this.dtEnd.Value = DateTime.Now.AddDays(1.0).Date;
            this.treeDevice.Nodes.Clear();
            if ((GlobalClass.dtDeviceGroup != null) && (GlobalClass.dtDeviceGroup.Count > 0))
            {
                Common.InitDeviceTree(GlobalClass.dtDeviceGroup, this.treeDevice, GlobalClass.LUserInfo.UserCelId, true, false, true);
            }
            this.InitLoadUser();
        }

        public void InitLoadUser()
        {
            this.hstUserInfo = new Hashtable();
            // Table names carry the user's cell id as a suffix; the column indexes read below
            // follow this select order, with 10 being the Device list.
            string commandText = "select A.UserID,A.UserName,A.UAddress,A.UName1,A.UTel1,A.UserType,B.AreaID,B.AreaName,B.AreaFZR,B.AreaTEL,A.Device from UserInfo" + GlobalClass.LUserInfo.UserCelId + "  as A join Area" + GlobalClass.LUserInfo.UserCelId + "  as B on A.AreaID=B.AreaID";
            DataTable allUser = SqliteHelper.GetDBDataTable("User", commandText);
            if ((allUser != null) && (allUser.Rows.Count > 0))
            {
                for (int i = 0; i < allUser.Rows.Count; i++)
                {
                    // Customers with an empty Device list are skipped entirely.
                    if (!string.IsNullOrEmpty(allUser.Rows[i][10].ToString()))
                    {
                        UserInfoDB fuser = new UserInfoDB();
                        fuser.UserID = allUser.Rows[i][0].ToString();
                        fuser.UserName = allUser.Rows[i][1].ToString();
                        fuser.UAddress = allUser.Rows[i][2].ToString();
                        fuser.UName1 = allUser.Rows[i][3].ToString();
                        fuser.UTel1 = allUser.Rows[i][4].ToString();
                        fuser.UserType = allUser.Rows[i][5].ToString();
                        fuser.AreaName = allUser.Rows[i][7].ToString();
                        fuser.AreaFZR = allUser.Rows[i][8].ToString();
                        fuser.AreaTEL = allUser.Rows[i][9].ToString();
                        // The Device column holds '@'-separated ids; for "A@B", both A and B map
                        // to the same UserInfoDB, but only if they are in the global device list.
                        string[] strDevices = allUser.Rows[i][10].ToString().Split(new char[] { '@' });
                        if (strDevices.Length > 0)
                        {
                            foreach (string str2 in strDevices)
                            {
                                if (GlobalClass.hstDeviceList.ContainsKey(str2))
                                {
                                    // When two customers list the same device, the first one read
                                    // keeps it.
                                    if (!this.hstUserInfo.ContainsKey(str2))
                                    {
                                        this.hstUserInfo.Add(str2, fuser);
                                    }
                                    continue;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Calls made while the worker is busy are dropped, so a second click during a search does
        /// nothing; DoWork restores the button at its end.
        /// </summary>
        public void BindAlarm()
        {
            if (!this.bwBindAlarm.IsBusy)
            {
                this.btnSearch.Enabled = false;
                this.btnSearch.Text = "正在搜索";
                this.bwBindAlarm.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Right-button double-clicks are ignored; a node tagged with an ItemDevice narrows the
        /// scope, and any other node resets it to all devices.
        /// </summary>
        private void treeDevice_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
            {
                ItemDevice tag = this.treeDevice.SelectedNode.Tag as ItemDevice;
                if (tag != null)
                {
                    this.ActionBy = 1;
                    this.ActionByData = tag.CameraIn;
                    this.lbDeviceName.Text = this.treeDevice.SelectedNode.Text;
                }
                else
                {
                    this.ActionBy = 0;
                    this.ActionByData = GlobalClass.LUserInfo.UserCelId;
                    this.lbDeviceName.Text = "全部设备";
                }
            }
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            // Dates are formatted as yyyy-MM-dd, the same text form the OpenAlarm query compares
            // against.
            this.startDate = this.dtStart.Value.ToString("yyyy-MM-dd");
            this.endDate = this.dtEnd.Value.ToString("yyyy-MM-dd");
            // Going back to page 0 also makes the OpenAlarm branch run its query again instead of
            // reusing dtAlarm.
            this.iPageIndex = 0;
            this.BindAlarm();
        }

        private void btnLast_Click(object sender, EventArgs e)
        {
            // Only acts when not already on the last page; totalPage comes from the last completed
            // search.
            if (this.iPageIndex < (this.totalPage - 1))
            {
                this.iPageIndex = this.totalPage - 1;
                this.BindAlarm();
            }
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            // Only acts when a next page exists, so on page 3 of 3 nothing is reloaded.
            if ((this.iPageIndex + 1) <= (this.totalPage - 1))
            {
                this.iPageIndex++;
                this.BindAlarm();
            }
        }

        private void btnPrev_Click(object sender, EventArgs e)
        {
            if ((this.iPageIndex - 1) >= 0)
            {
                this.iPageIndex--;
                this.BindAlarm();
            }
        }

        private void btnFrist_Click(object sender, EventArgs e)
        {
            if (this.iPageIndex > 0)
            {
                this.iPageIndex = 0;
                this.BindAlarm();
            }
        }

        /// <summary>
        /// Runs on the worker thread; every change to a control goes through UIThread, and the list
        /// is cleared before either branch fills it.
        /// </summary>
        private void bwBindAlarm_DoWork(object sender, DoWorkEventArgs e)
        {
            this.UIThread(() => this.lvAlarm.Items.Clear());
            if (this.rbopen.Checked)
            {
                this.searchAll = false;
                // The table is queried only on the first page or when nothing is cached; paging to
                // later pages reuses the rows from that query.
                if ((this.iPageIndex == 0) || (this.dtAlarm == null))
                {
                    // String comparison with between on SendTime; in single-device mode a Uid
                    // filter is added with any quotes doubled.
                    string commandText = "select Uid,SendTime,Io,Rea from OpenAlarm" + GlobalClass.LUserInfo.UserCelId + "  where SendTime between  '" + this.startDate + "' and '" + this.endDate + "' " + ((this.ActionBy == 1) ? ("and Uid='" + (this.ActionByData ?? "").Replace("'", "''") + "'") : "") + ";";
                    this.dtAlarm = SqliteHelper.GetDBDataTable("User", commandText);
                }
                if ((this.dtAlarm != null) && (this.dtAlarm.Rows.Count > 0))
                {
                    this.UIThread(delegate
                    {
                        // Ceiling of rows over 50: for 120 rows, 120 % 50 is 20, so totalPage is
                        // 120 / 50 + 1 = 3.
                        this.totalPage = (this.dtAlarm.Rows.Count % 50) == 0 ? (this.dtAlarm.Rows.Count / 50) : ((this.dtAlarm.Rows.Count / 50) + 1);
                        // Walks the table backwards from the last row: with 120 rows, page 0
                        // covers j = 119 down to 70, and page 2 covers j = 19 down to 0, with the
                        // j >= 0 check stopping the short last page.
                        for (int j = ((this.dtAlarm.Rows.Count - (this.iPageIndex * 50)) - 1); j >= (this.dtAlarm.Rows.Count - ((this.iPageIndex + 1) * 50)) && j >= 0; j--)
                        {
                            // Rows whose device is not in the global list are skipped, so a page
                            // can show fewer than 50 rows while its numbering still counts them.
                            if ((GlobalClass.hstDeviceList != null) && GlobalClass.hstDeviceList.ContainsKey(this.dtAlarm.Rows[j][0].ToString()))
                            {
                                ItemDevice device = GlobalClass.hstDeviceList[this.dtAlarm.Rows[j][0].ToString()] as ItemDevice;
                                // Row number is Rows.Count - j, so j = 119 of 120 shows as 1 and j
                                // = 70 shows as 50.
                                ListViewItem item = new ListViewItem
                                {
                                    SubItems = { [0] = { Text = (this.dtAlarm.Rows.Count - j).ToString() } }
                                };
                                item.SubItems.Add(this.dtAlarm.Rows[j][1].ToString());
                                item.SubItems.Add(device.CameraNickName + "(" + this.dtAlarm.Rows[j][0].ToString() + ")");
                                if (device.OnlineStatus == 1)
                                {
                                    item.SubItems.Add("在线");
                                }
                                else
                                {
                                    item.SubItems.Add("离线");
                                }
                                item.SubItems.Add(Common.getAlarmType(this.dtAlarm.Rows[j][2].ToString()));
                                item.SubItems.Add(Common.getAlarmForm(this.dtAlarm.Rows[j][3].ToString()));
                                // The UID lands in cell 6 and the raw time in cell 1;
                                // lvAlarm_DoubleClick reads these cells by index, so the order of
                                // these Add calls must not change.
                                item.SubItems.Add(this.dtAlarm.Rows[j][0].ToString());
                                // Customer, contact and responsible-person cells are added only
                                // when the device has a mapped customer, so other rows end after
                                // the UID cell.
                                if ((this.hstUserInfo != null) && this.hstUserInfo.ContainsKey(this.dtAlarm.Rows[j][0].ToString()))
                                {
                                    UserInfoDB uinfo = this.hstUserInfo[this.dtAlarm.Rows[j][0].ToString()] as UserInfoDB;
                                    item.SubItems.Add(uinfo.UserName);
                                    item.SubItems.Add(uinfo.UName1 + "(" + uinfo.UTel1 + ")");
                                    item.SubItems.Add(uinfo.AreaFZR + "(" + uinfo.AreaTEL + ")");
                                }
                                this.lvAlarm.Items.Add(item);
                            }
                        }
                        this.lbPageInfo.Text = string.Format("共{0}条，第{1}/{2}页", this.dtAlarm.Rows.Count, this.iPageIndex + 1, this.totalPage);
                        this.panPageBtn.Enabled = true;
                        // When all rows fit on one page, every paging button is off; otherwise the
                        // first page enables only forward, the last page only backward, and middle
                        // pages everything.
                        if (this.dtAlarm.Rows.Count <= this.ipageNum)
                        {
                            this.btnNext.Enabled = false;
                            this.btnLast.Enabled = false;
                            this.btnFrist.Enabled = false;
                            this.btnPrev.Enabled = false;
                        }
                        else if (this.iPageIndex == 0)
                        {
                            this.btnFrist.Enabled = false;
                            this.btnPrev.Enabled = false;
                            this.btnNext.Enabled = true;
                            this.btnLast.Enabled = true;
                        }
                        else if (this.iPageIndex == (this.totalPage - 1))
                        {
                            this.btnNext.Enabled = false;
                            this.btnLast.Enabled = false;
                            this.btnFrist.Enabled = true;
                            this.btnPrev.Enabled = true;
                        }
                        else
                        {
                            this.btnFrist.Enabled = true;
                            this.btnPrev.Enabled = true;
                            this.btnNext.Enabled = true;
                            this.btnLast.Enabled = true;
                        }
                    });
                }
                else
                {
                    this.UIThread(delegate
                    {
                        this.panPageBtn.Enabled = false;
                        this.lbPageInfo.Text = "暂未搜索到报警记录";
                    });
                }
            }
            else if (this.rball.Checked)
            {
                this.searchAll = true;
                ServiceAlarms alarms = new ServiceAlarms();
                // The service does the paging itself, and receives the zero-based page index and
                // the page size.
                AlarmResult alarmResult = alarms.getAlarmInfos(this.ActionBy, this.ActionByData, this.startDate, this.endDate, this.iPageIndex, this.ipageNum, 0);
                if ((alarmResult != null) && (alarmResult.Alarms != null) && (alarmResult.Alarms.Count > 0))
                {
                    // Page count comes from the service here, unlike the OpenAlarm branch, which
                    // computes it from the cached rows.
                    this.totalPage = alarmResult.PageCount;
                    this.UIThread(delegate
                    {
                        int i = 1;
                        foreach (AlarmItem alarm in alarmResult.Alarms)
                        {
                            if ((GlobalClass.hstDeviceList != null) && GlobalClass.hstDeviceList.ContainsKey(alarm.Uid))
                            {
                                ItemDevice device = GlobalClass.hstDeviceList[alarm.Uid] as ItemDevice;
                                // Numbers continue across pages: with 50 per page, the first shown
                                // row of page index 1 is 51, and i only advances for rows that are
                                // shown.
                                ListViewItem item = new ListViewItem
                                {
                                    SubItems = { [0] = { Text = (this.iPageIndex * this.ipageNum + i).ToString() } }
                                };
                                // Formatted so that DateTime.Parse in lvAlarm_DoubleClick can read
                                // the cell back.
                                item.SubItems.Add(alarm.SendTime.ToString("yyyy-MM-dd HH:mm:ss"));
                                item.SubItems.Add(device.CameraNickName + "(" + alarm.Uid + ")");
                                if (device.OnlineStatus == 1)
                                {
                                    item.SubItems.Add("在线");
                                }
                                else
                                {
                                    item.SubItems.Add("离线");
                                }
                                item.SubItems.Add(Common.getAlarmType(alarm.Io));
                                item.SubItems.Add(Common.getAlarmForm(alarm.Rea));
                                item.SubItems.Add(alarm.Uid);
                                if ((this.hstUserInfo != null) && this.hstUserInfo.ContainsKey(alarm.Uid))
                                {
                                    UserInfoDB uinfo = this.hstUserInfo[alarm.Uid] as UserInfoDB;
                                    item.SubItems.Add(uinfo.UserName);
                                    item.SubItems.Add(uinfo.UName1 + "(" + uinfo.UTel1 + ")");
                                    item.SubItems.Add(uinfo.AreaFZR + "(" + uinfo.AreaTEL + ")");
                                }
                                this.lvAlarm.Items.Add(item);
                                i++;
                            }
                        }
                        this.lbPageInfo.Text = string.Format("共{0}条，第{1}/{2}页", alarmResult.ResultCount, this.iPageIndex + 1, alarmResult.PageCount);
                        this.panPageBtn.Enabled = true;
                        // Same button rules as the OpenAlarm branch, but based on the service's
                        // ResultCount and PageCount.
                        if (alarmResult.ResultCount <= this.ipageNum)
                        {
                            this.btnNext.Enabled = false;
                            this.btnLast.Enabled = false;
                            this.btnFrist.Enabled = false;
                            this.btnPrev.Enabled = false;
                        }
                        else if (this.iPageIndex == 0)
                        {
                            this.btnFrist.Enabled = false;
                            this.btnPrev.Enabled = false;
                            this.btnNext.Enabled = true;
                            this.btnLast.Enabled = true;
                        }
                        else if (this.iPageIndex == (alarmResult.PageCount - 1))
                        {
                            this.btnNext.Enabled = false;
                            this.btnLast.Enabled = false;
                            this.btnFrist.Enabled = true;
                            this.btnPrev.Enabled = true;
                        }
                        else
                        {
                            this.btnFrist.Enabled = true;
                            this.btnPrev.Enabled = true;
                            this.btnNext.Enabled = true;
                            this.btnLast.Enabled = true;
                        }
                    });
                }
                else
                {
                    this.UIThread(delegate
                    {
                        this.panPageBtn.Enabled = false;
                        this.lbPageInfo.Text = "暂未搜索到报警记录";
                    });
                }
            }
            // Runs after both branches, including when nothing was found, so the search button is
            // always restored after a search.
            this.UIThread(delegate
            {
                this.btnSearch.Enabled = true;
                this.btnSearch.Text = "搜索";
                this.bwBindAlarm.CancelAsync();
            });
        }

        /// <summary>
        /// Rebuilds the alarm details from the cells DoWork wrote: 1 is the time, 4 the type, 5 the
        /// source and 6 the device UID.
        /// </summary>
        private void lvAlarm_DoubleClick(object sender, EventArgs e)
        {
            if (this.lvAlarm.SelectedItems.Count > 0)
            {
                ListViewItem item = this.lvAlarm.SelectedItems[0];
                string uid = item.SubItems[6].Text;
                // Nothing opens when the UID is no longer in the global device list.
                if (GlobalClass.hstDeviceList.ContainsKey(uid))
                {
                    AlarmForm form = new AlarmForm();
                    form.deviceItem = GlobalClass.hstDeviceList[uid] as ItemDevice;
                    // Relative path, so the icon file is looked up in the process's current
                    // directory.
                    Icon icon = new Icon("liansuo.ico");
                    form.Icon = icon;
                    form.Text = form.deviceItem.CameraNickName + ":报警提示";
                    // In OpenAlarm mode this cell holds the raw SendTime text from the table, so
                    // it has to be in a form that DateTime.Parse accepts.
                    form.DtAlarm = DateTime.Parse(item.SubItems[1].Text);
                    form.stralarmType = item.SubItems[4].Text;
                    form.alarmForm = item.SubItems[5].Text;
                    form.isAlarmAll = this.searchAll;
                    form.Show();
                }
            }
        }

        /// <summary>
        /// Standard designer disposal; the components container owns imgList.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a tool row on top, a pager at the bottom and the list filling the space
        /// between, plus a 20-pixel spacer and the device tree docked on the right. The alarm-type
        /// and UID columns have width 0, so they are hidden but still hold the text the
        /// double-click handler reads. rball starts checked, so a search goes to ServiceAlarms
        /// unless the user picks rbopen.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EvriTo.WinControl.MeVideoWarning));
            this.imgList = new System.Windows.Forms.ImageList(this.components);
            this.panContainer = new EvriTo.WinControl.MyPanel();
            this.panAlarm = new EvriTo.WinControl.MyPanel();
            this.lvAlarm = new System.Windows.Forms.ListView();
            this.alarmID = new System.Windows.Forms.ColumnHeader();
            this.alarmDate = new System.Windows.Forms.ColumnHeader();
            this.alarmDevice = new System.Windows.Forms.ColumnHeader();
            this.Online = new System.Windows.Forms.ColumnHeader();
            this.alarmType = new System.Windows.Forms.ColumnHeader();
            this.alarmAddress = new System.Windows.Forms.ColumnHeader();
            this.alermUID = new System.Windows.Forms.ColumnHeader();
            this.customer = new System.Windows.Forms.ColumnHeader();
            this.contacter = new System.Windows.Forms.ColumnHeader();
            this.fzr = new System.Windows.Forms.ColumnHeader();
            this.panPage = new EvriTo.WinControl.MyPanel();
            this.panPageBtn = new EvriTo.WinControl.MyPanel();
            this.lbPageInfo = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.btnLast = new System.Windows.Forms.Button();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnPrev = new System.Windows.Forms.Button();
            this.btnFrist = new System.Windows.Forms.Button();
            this.panTool = new EvriTo.WinControl.MyPanel();
            this.rbopen = new System.Windows.Forms.RadioButton();
            this.rball = new System.Windows.Forms.RadioButton();
            this.lbDeviceName = new System.Windows.Forms.Label();
            this.btnSearch = new System.Windows.Forms.Button();
            this.dtEnd = new System.Windows.Forms.DateTimePicker();
            this.label3 = new System.Windows.Forms.Label();
            this.dtStart = new System.Windows.Forms.DateTimePicker();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.panel2 = new EvriTo.WinControl.MyPanel();
            this.panDevice = new EvriTo.WinControl.MyPanel();
            this.panTree = new EvriTo.WinControl.MyPanel();
            this.treeDevice = new System.Windows.Forms.TreeView();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panContainer.SuspendLayout();
            this.panAlarm.SuspendLayout();
            this.panPage.SuspendLayout();
            this.panPageBtn.SuspendLayout();
            this.panTool.SuspendLayout();
            this.panDevice.SuspendLayout();
            this.panTree.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // imgList
            // 
            this.imgList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgList.ImageStream")));
            this.imgList.TransparentColor = System.Drawing.Color.Transparent;
            this.imgList.Images.SetKeyName(0, "unline.png");
            this.imgList.Images.SetKeyName(1, "online.png");
            this.imgList.Images.SetKeyName(2, "playonline.png");
            this.imgList.Images.SetKeyName(3, "house.png");
            this.imgList.Images.SetKeyName(4, "computer.png");
            // 
            // panContainer
            // 
            this.panContainer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panContainer.Controls.Add(this.panAlarm);
            this.panContainer.Controls.Add(this.panPage);
            this.panContainer.Controls.Add(this.panTool);
            this.panContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panContainer.Location = new System.Drawing.Point(0, 0);
            this.panContainer.Name = "panContainer";
            this.panContainer.Size = new System.Drawing.Size(745, 600);
            this.panContainer.TabIndex = 2;
            // 
            // panAlarm
            // 
            this.panAlarm.Controls.Add(this.lvAlarm);
            this.panAlarm.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panAlarm.Location = new System.Drawing.Point(0, 40);
            this.panAlarm.Name = "panAlarm";
            this.panAlarm.Size = new System.Drawing.Size(743, 528);
            this.panAlarm.TabIndex = 3;
            // 
            // lvAlarm
            // 
            this.lvAlarm.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.alarmID,
            this.alarmDate,
            this.alarmDevice,
            this.Online,
            this.alarmType,
            this.alarmAddress,
            this.alermUID,
            this.customer,
            this.contacter,
            this.fzr});
            this.lvAlarm.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvAlarm.FullRowSelect = true;
            this.lvAlarm.GridLines = true;
            this.lvAlarm.Location = new System.Drawing.Point(0, 0);
            this.lvAlarm.MultiSelect = false;
            this.lvAlarm.Name = "lvAlarm";
            this.lvAlarm.Size = new System.Drawing.Size(743, 528);
            this.lvAlarm.TabIndex = 1;
            this.lvAlarm.UseCompatibleStateImageBehavior = false;
            this.lvAlarm.View = System.Windows.Forms.View.Details;
            // 
            // alarmID
            // 
            this.alarmID.Text = "报警ID";
            // 
            // alarmDate
            // 
            this.alarmDate.Text = "报警时间";
            this.alarmDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.alarmDate.Width = 160;
            // 
            // alarmDevice
            // 
            this.alarmDevice.Text = "报警设备";
            this.alarmDevice.Width = 260;
            // 
            // Online
            // 
            this.Online.Text = "在线状态";
            // 
            // alarmType
            // 
            this.alarmType.Text = "报警类型";
            this.alarmType.Width = 0;
            // 
            // alarmAddress
            // 
            this.alarmAddress.Text = "报警来源";
            this.alarmAddress.Width = 100;
            // 
            // alermUID
            // 
            this.alermUID.Text = "设备UID";
            this.alermUID.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.alermUID.Width = 0;
            // 
            // customer
            // 
            this.customer.Text = "客户姓名";
            this.customer.Width = 100;
            // 
            // contacter
            // 
            this.contacter.Text = "联系人";
            this.contacter.Width = 160;
            // 
            // fzr
            // 
            this.fzr.Text = "负责人";
            this.fzr.Width = 160;
            // 
            // panPage
            // 
            this.panPage.Controls.Add(this.panPageBtn);
            this.panPage.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panPage.Location = new System.Drawing.Point(0, 568);
            this.panPage.Name = "panPage";
            this.panPage.Size = new System.Drawing.Size(743, 30);
            this.panPage.TabIndex = 2;
            // 
            // panPageBtn
            // 
            this.panPageBtn.Controls.Add(this.lbPageInfo);
            this.panPageBtn.Controls.Add(this.label4);
            this.panPageBtn.Controls.Add(this.btnLast);
            this.panPageBtn.Controls.Add(this.btnNext);
            this.panPageBtn.Controls.Add(this.btnPrev);
            this.panPageBtn.Controls.Add(this.btnFrist);
            this.panPageBtn.Dock = System.Windows.Forms.DockStyle.Right;
            this.panPageBtn.Location = new System.Drawing.Point(254, 0);
            this.panPageBtn.Name = "panPageBtn";
            this.panPageBtn.Size = new System.Drawing.Size(489, 30);
            this.panPageBtn.TabIndex = 0;
            // 
            // lbPageInfo
            // 
            this.lbPageInfo.AutoSize = true;
            this.lbPageInfo.Location = new System.Drawing.Point(349, 7);
            this.lbPageInfo.Name = "lbPageInfo";
            this.lbPageInfo.Size = new System.Drawing.Size(41, 12);
            this.lbPageInfo.TabIndex = 5;
            this.lbPageInfo.Text = "label5";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(342, 8);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(0, 12);
            this.label4.TabIndex = 4;
            // 
            // btnLast
            // 
            this.btnLast.Location = new System.Drawing.Point(260, 4);
            this.btnLast.Name = "btnLast";
            this.btnLast.Size = new System.Drawing.Size(75, 23);
            this.btnLast.TabIndex = 3;
            this.btnLast.Text = "尾页";
            this.btnLast.UseVisualStyleBackColor = true;
            // 
            // btnNext
            // 
            this.btnNext.Location = new System.Drawing.Point(179, 3);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(75, 23);
            this.btnNext.TabIndex = 2;
            this.btnNext.Text = "下一页";
            this.btnNext.UseVisualStyleBackColor = true;
            // 
            // btnPrev
            // 
            this.btnPrev.Location = new System.Drawing.Point(98, 4);
            this.btnPrev.Name = "btnPrev";
            this.btnPrev.Size = new System.Drawing.Size(75, 23);
            this.btnPrev.TabIndex = 1;
            this.btnPrev.Text = "上一页";
            this.btnPrev.UseVisualStyleBackColor = true;
            // 
            // btnFrist
            // 
            this.btnFrist.Location = new System.Drawing.Point(17, 4);
            this.btnFrist.Name = "btnFrist";
            this.btnFrist.Size = new System.Drawing.Size(75, 23);
            this.btnFrist.TabIndex = 0;
            this.btnFrist.Text = "首页";
            this.btnFrist.UseVisualStyleBackColor = true;
            // 
            // panTool
            // 
            this.panTool.Controls.Add(this.rbopen);
            this.panTool.Controls.Add(this.rball);
            this.panTool.Controls.Add(this.lbDeviceName);
            this.panTool.Controls.Add(this.btnSearch);
            this.panTool.Controls.Add(this.dtEnd);
            this.panTool.Controls.Add(this.label3);
            this.panTool.Controls.Add(this.dtStart);
            this.panTool.Controls.Add(this.label2);
            this.panTool.Controls.Add(this.label1);
            this.panTool.Dock = System.Windows.Forms.DockStyle.Top;
            this.panTool.Location = new System.Drawing.Point(0, 0);
            this.panTool.Name = "panTool";
            this.panTool.Size = new System.Drawing.Size(743, 40);
            this.panTool.TabIndex = 1;
            // 
            // rbopen
            // 
            this.rbopen.AutoSize = true;
            this.rbopen.Location = new System.Drawing.Point(231, 14);
            this.rbopen.Name = "rbopen";
            this.rbopen.Size = new System.Drawing.Size(71, 16);
            this.rbopen.TabIndex = 9;
            this.rbopen.Text = "弹屏记录";
            this.rbopen.UseVisualStyleBackColor = true;
            // 
            // rball
            // 
            this.rball.AutoSize = true;
            this.rball.Checked = true;
            this.rball.Location = new System.Drawing.Point(178, 15);
            this.rball.Name = "rball";
            this.rball.Size = new System.Drawing.Size(47, 16);
            this.rball.TabIndex = 8;
            this.rball.TabStop = true;
            this.rball.Text = "全部";
            this.rball.UseVisualStyleBackColor = true;
            // 
            // lbDeviceName
            // 
            this.lbDeviceName.AutoSize = true;
            this.lbDeviceName.ForeColor = System.Drawing.Color.Red;
            this.lbDeviceName.Location = new System.Drawing.Point(71, 16);
            this.lbDeviceName.Name = "lbDeviceName";
            this.lbDeviceName.Size = new System.Drawing.Size(53, 12);
            this.lbDeviceName.TabIndex = 7;
            this.lbDeviceName.Text = "全部设备";
            // 
            // btnSearch
            // 
            this.btnSearch.Location = new System.Drawing.Point(658, 8);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(75, 23);
            this.btnSearch.TabIndex = 6;
            this.btnSearch.Text = "搜索";
            this.btnSearch.UseVisualStyleBackColor = true;
            // 
            // dtEnd
            // 
            this.dtEnd.Location = new System.Drawing.Point(539, 9);
            this.dtEnd.Name = "dtEnd";
            this.dtEnd.Size = new System.Drawing.Size(105, 21);
            this.dtEnd.TabIndex = 5;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(479, 14);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(53, 12);
            this.label3.TabIndex = 4;
            this.label3.Text = "截止日期";
            // 
            // dtStart
            // 
            this.dtStart.CustomFormat = "";
            this.dtStart.Location = new System.Drawing.Point(368, 11);
            this.dtStart.Name = "dtStart";
            this.dtStart.Size = new System.Drawing.Size(105, 21);
            this.dtStart.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(308, 16);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "开始日期";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "设备名称";
            // 
            // panel2
            // 
            this.panel2.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel2.Location = new System.Drawing.Point(745, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(20, 600);
            this.panel2.TabIndex = 1;
            // 
            // panDevice
            // 
            this.panDevice.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panDevice.Controls.Add(this.panTree);
            this.panDevice.Controls.Add(this.pictureBox1);
            this.panDevice.Dock = System.Windows.Forms.DockStyle.Right;
            this.panDevice.Location = new System.Drawing.Point(765, 0);
            this.panDevice.Name = "panDevice";
            this.panDevice.Size = new System.Drawing.Size(235, 600);
            this.panDevice.TabIndex = 0;
            // 
            // panTree
            // 
            this.panTree.Controls.Add(this.treeDevice);
            this.panTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panTree.Location = new System.Drawing.Point(0, 30);
            this.panTree.Name = "panTree";
            this.panTree.Size = new System.Drawing.Size(233, 568);
            this.panTree.TabIndex = 2;
            // 
            // treeDevice
            // 
            this.treeDevice.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeDevice.ImageIndex = 0;
            this.treeDevice.ImageList = this.imgList;
            this.treeDevice.Location = new System.Drawing.Point(0, 0);
            this.treeDevice.Name = "treeDevice";
            this.treeDevice.SelectedImageIndex = 0;
            this.treeDevice.Size = new System.Drawing.Size(233, 568);
            this.treeDevice.TabIndex = 0;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.pictureBox1.Image = global::EvriTo.WinControl.Properties.Resources.rtitle;
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(233, 30);
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            // 
            // MeVideoWarning
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panContainer);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panDevice);
            this.Name = "MeVideoWarning";
            this.Size = new System.Drawing.Size(1000, 600);
            this.panContainer.ResumeLayout(false);
            this.panAlarm.ResumeLayout(false);
            this.panPage.ResumeLayout(false);
            this.panPageBtn.ResumeLayout(false);
            this.panPageBtn.PerformLayout();
            this.panTool.ResumeLayout(false);
            this.panTool.PerformLayout();
            this.panDevice.ResumeLayout(false);
            this.panTree.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
