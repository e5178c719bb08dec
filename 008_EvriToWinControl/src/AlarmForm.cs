/*
 * Shows one alarm's details beside a paged list of that device's alarms and a video player that
 * replays footage around the alarm time. On Load, InitAlarm fills the labels and starts
 * bwBindAlarm. That worker either pages through ServiceAlarms (when isAlarmAll) or reads a local
 * SQLite table once and pages it in memory, sending every control update through UIThread.
 * InitVideo starts bwBindVideo, which connects the camera, plays back the recording that covers
 * DtAlarm, or falls back to live view. Double-clicking a list row retargets DtAlarm and the labels
 * to that row and reruns the video worker. deviceItem must be set before Load, because InitAlarm
 * dereferences it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using PrireRex.Framework;
using PrireRex.ObtaRa;
using PrireRex.Model;
namespace EvriTo.WinControl
{
    public class AlarmForm : Form
    {
        private DateTime alarmTime;
        private ItemDevice device;
        private string devSn;
        private string alarmTypeText;
        private string alarmFormText;
        private bool alarmAll;
        public DateTime DtAlarm
        {
            get
            {
                return this.alarmTime;
            }
            set
            {
                this.alarmTime = value;
            }
        }
        public ItemDevice deviceItem
        {
            get
            {
                return this.device;
            }
            set
            {
                this.device = value;
            }
        }
        public string DevSn
        {
            get
            {
                return this.devSn;
            }
            set
            {
                this.devSn = value;
            }
        }
        public string stralarmType
        {
            get
            {
                return this.alarmTypeText;
            }
            set
            {
                this.alarmTypeText = value;
            }
        }
        public string alarmForm
        {
            get
            {
                return this.alarmFormText;
            }
            set
            {
                this.alarmFormText = value;
            }
        }
        public bool isAlarmAll
        {
            get
            {
                return this.alarmAll;
            }
            set
            {
                this.alarmAll = value;
            }
        }
        /// <summary>
        /// Device serial used as the filter in both alarm queries; copied from DevSn in InitAlarm.
        /// </summary>
        private string ActionByData;
        private string startDate;
        private string endDate;
        /// <summary>
        /// Passed unchanged as the first argument of getAlarmInfos.
        /// </summary>
        private int ActionBy = 1;
        /// <summary>
        /// Page size of 50; the local-table branch slices with a literal 50 and uses this field
        /// only for its single-page test.
        /// </summary>
        private int ipageNum = 50;
        /// <summary>
        /// Zero-based index of the page shown; the Prev and Next buttons move it within
        /// 0..totalPage-1.
        /// </summary>
        private int iPageIndex = 0;
        private int totalPage = 0;
        private BackgroundWorker bwBindAlarm;
        private BackgroundWorker bwBindVideo;
        /// <summary>
        /// Rows cached from the local database; reloaded only on page 0 or when still null, so
        /// paging reuses the same rows.
        /// </summary>
        private DataTable dtAlarm;
        /// <summary>
        /// Set by CheckIsSDCard; gates record search in bwBindVideo_DoWork and row double-click
        /// playback.
        /// </summary>
        private bool isHasSD = false;
        /// <summary>
        /// Makes the SD check run once, on the first run that finds the camera connected.
        /// </summary>
        private bool isFrist = true;
        private MyPanel panel1;
        private MyPanel panel3;
        private MyPanel panel5;
        private Label lbAlarmForm;
        private Label label6;
        private Label lbAlarmType;
        private Label label8;
        private MyPanel panel4;
        private Label lbAlarmDate;
        private Label label4;
        private Label lbDevice;
        private Label label1;
        private MyPanel panel2;
        private MyPanel panPageBtn;
        private Label lbPageInfo;
        private Label label9;
        private Button btnNext;
        private Button btnPrev;
        private ListView lvAlarm;
        private ColumnHeader alarmDate;
        private ColumnHeader alarmType;
        private ColumnHeader alarmAddress;
        private VideoPlayer videoPlayer1;
        private IContainer components = null;
        /// <summary>
        /// bwBindVideo is created here, but bwBindAlarm only in InitAlarm. The paging buttons stay
        /// unreachable until a page loads because panPageBtn starts disabled, so BindAlarm never
        /// runs before its worker exists.
        /// </summary>
        public AlarmForm()
        {
            this.InitializeComponent();
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer, true);
            this.UpdateStyles();
            this.DoubleBuffered = true;
            this.btnPrev.Click += new EventHandler(this.btnPrev_Click);
            this.btnNext.Click += new EventHandler(this.btnNext_Click);
            this.lvAlarm.DoubleClick += new EventHandler(this.lvAlarm_DoubleClick);
            this.panPageBtn.Enabled = false;
            base.FormClosing += new FormClosingEventHandler(this.AlarmForm_FormClosing);
            base.Load += new EventHandler(this.AlarmForm_Load);
            this.bwBindVideo = new BackgroundWorker();
            this.bwBindVideo.WorkerReportsProgress = true;
            this.bwBindVideo.WorkerSupportsCancellation = true;
            this.bwBindVideo.DoWork += new DoWorkEventHandler(this.bwBindVideo_DoWork);
        }
        /// <summary>
        /// Stops the stream only when a camera was assigned, that is after bwBindVideo has run
        /// ReConnectVideo.
        /// </summary>
        private void AlarmForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.videoPlayer1.cameraItem != null)
            {
                this.videoPlayer1.CloseVideo(false);
            }
        }
        private void AlarmForm_Load(object sender, EventArgs e)
        {
            this.InitAlarm();
            this.InitVideo();
        }
        /// <summary>
        /// The IsBusy guard avoids RunWorkerAsync throwing InvalidOperationException while a
        /// previous run is still in progress.
        /// </summary>
        public void InitVideo()
        {
            if (this.deviceItem != null)
            {
                if (!this.bwBindVideo.IsBusy)
                {
                    this.bwBindVideo.RunWorkerAsync();
                }
            }
        }
        /// <summary>
        /// Builds the camera from the device fields and the global decoder and stream settings,
        /// then blocks the calling worker thread while polling IsConnected every 100 ms. It returns
        /// false after 601 polls (about 60 s), or earlier once the player's reNum exceeds 5.
        /// bwBindVideo ignores the result and checks IsConnected again itself.
        /// </summary>
        public bool ReConnectVideo()
        {
            CameraItemInfo cameraItem = new CameraItemInfo(this.deviceItem.CameraIn, this.deviceItem.CameraNickName, this.deviceItem.CameraServerUrl, this.deviceItem.EquipAdmin, this.deviceItem.EquipPass, GlobalClass.sysConfig.DecoderType, GlobalClass.sysConfig.CodeStream, 1);
            this.videoPlayer1.cameraItem = cameraItem;
            this.videoPlayer1.IsQueryRecord = true;
            this.videoPlayer1.Init();
            this.videoPlayer1.connectToServer();
            int num = 0;
            while (!this.videoPlayer1.cameraItem.IsConnected)
            {
                if (num > 600)
                {
                    return false;
                }
                if (this.videoPlayer1.reNum > 5)
                {
                    return false;
                }
                num++;
                System.Threading.Thread.Sleep(100);
            }
            return true;
        }
        /// <summary>
        /// Searches a window from one minute before DtAlarm to one minute after it. For each record
        /// it takes the start time from Time and the end time from the 14 digits after the last
        /// underscore in Path. It plays back the first record whose span contains DtAlarm. When
        /// nothing matches, or no SD recordings exist, it shows the live view instead.
        /// </summary>
        private void bwBindVideo_DoWork(object sender, DoWorkEventArgs e)
        {
            if (this.videoPlayer1.cameraItem == null || !this.videoPlayer1.cameraItem.IsConnected)
            {
                this.ReConnectVideo();
            }
            if (this.videoPlayer1.cameraItem != null && this.videoPlayer1.cameraItem.IsConnected)
            {
                if (this.isFrist)
                {
                    this.CheckIsSDCard();
                    this.isFrist = false;
                }
                if (this.isHasSD)
                {
                    List<RecordFile> list = this.videoPlayer1.SearchRecord(this.DtAlarm.AddMinutes(-1.0).ToString("yyyyMMddHHmmss"), this.DtAlarm.AddMinutes(1.0).ToString("yyyyMMddHHmmss"), 0, 5);
                    if (list != null && list.Count > 0)
                    {
                        foreach (RecordFile current in list)
                        {
                            DateTime d = DateTime.ParseExact(current.Time, "yyyyMMddHHmmss", null);
                            // Takes everything after the last '_' in the path. A path ending "_"
                            // plus 14 digits yields those digits, which are then parsed as the
                            // record's end time.
                            string text = current.Path.Substring(current.Path.LastIndexOf('_') + 1, current.Path.Length - current.Path.LastIndexOf('_') - 1);
                            DateTime t = DateTime.ParseExact(text, "yyyyMMddHHmmss", null);
                            if (this.DtAlarm >= d && this.DtAlarm <= t)
                            {
                                this.videoPlayer1.PlayBack(current.Path, 0.0);
                                return;
                            }
                        }
                    }
                    this.videoPlayer1.RealPlay();
                    return;
                }
                this.videoPlayer1.RealPlay();
            }
        }
        /// <summary>
        /// Treats any recording found between five minutes and one minute ago as proof that storage
        /// exists. If the camera is connected and nothing is found, isHasSD keeps its previous
        /// value, which is false by default.
        /// </summary>
        public void CheckIsSDCard()
        {
            if (this.videoPlayer1.cameraItem != null && this.videoPlayer1.cameraItem.IsConnected)
            {
                List<RecordFile> list = this.videoPlayer1.SearchRecord(DateTime.Now.AddMinutes(-5.0).ToString("yyyyMMddHHmmss"), DateTime.Now.AddMinutes(-1.0).ToString("yyyyMMddHHmmss"), 0, 1);
                if (list != null && list.Count > 0)
                {
                    this.isHasSD = true;
                    return;
                }
            }
            else
            {
                this.isHasSD = false;
            }
        }
        /// <summary>
        /// Sets the query window from two days before the alarm to tomorrow, as yyyy-MM-dd strings.
        /// When DevSn is empty, it falls back to the device's CameraIn. It creates bwBindAlarm here
        /// and then loads the first page.
        /// </summary>
        public void InitAlarm()
        {
            this.startDate = this.DtAlarm.AddDays(-2.0).ToString("yyyy-MM-dd");
            this.endDate = DateTime.Now.AddDays(1.0).ToString("yyyy-MM-dd");
            this.lbAlarmDate.Text = this.DtAlarm.ToString("yyyy-MM-dd HH:mm:ss");
            this.lbAlarmForm.Text = this.alarmForm;
            this.lbAlarmType.Text = this.stralarmType;
            this.lbDevice.Text = this.deviceItem.CameraNickName;
            if (string.IsNullOrEmpty(this.DevSn))
            {
                this.DevSn = this.deviceItem.CameraIn;
            }
            this.ActionByData = this.DevSn;
            this.bwBindAlarm = new BackgroundWorker();
            this.bwBindAlarm.WorkerReportsProgress = true;
            this.bwBindAlarm.WorkerSupportsCancellation = true;
            this.bwBindAlarm.DoWork += new DoWorkEventHandler(this.bwBindAlarm_DoWork);
            this.BindAlarm();
        }
        /// <summary>
        /// Runs that come in while the worker is busy are dropped, so a quick second click on a
        /// paging button is lost after its index change.
        /// </summary>
        private void BindAlarm()
        {
            if (!this.bwBindAlarm.IsBusy)
            {
                this.bwBindAlarm.RunWorkerAsync();
            }
        }
        private void btnPrev_Click(object sender, EventArgs e)
        {
            // Never goes below page 0.
            if (this.iPageIndex - 1 >= 0)
            {
                this.iPageIndex--;
                this.BindAlarm();
            }
        }
        private void btnNext_Click(object sender, EventArgs e)
        {
            // Stops at the last page. With totalPage 3 and iPageIndex 2, 3 <= 2 fails and nothing
            // happens.
            if (this.iPageIndex + 1 <= this.totalPage - 1)
            {
                this.iPageIndex++;
                this.BindAlarm();
            }
        }
        /// <summary>
        /// Clears the list on the UI thread first, so a failed or empty query leaves it empty. It
        /// then fills one page either from the remote service or from the cached local table.
        /// </summary>
        private void bwBindAlarm_DoWork(object sender, DoWorkEventArgs e)
        {
            this.UIThread(delegate
            {
                this.lvAlarm.Items.Clear();
            });
            if (this.isAlarmAll)
            {
                ServiceAlarms serviceAlarms = new ServiceAlarms();
                AlarmResult alarmResult = serviceAlarms.getAlarmInfos(this.ActionBy, this.ActionByData, this.startDate, this.endDate, this.iPageIndex, this.ipageNum, 0);
                // Page count comes from the server here. An empty result falls through to the "no
                // records" message below.
                if (alarmResult != null && alarmResult.Alarms.Count > 0)
                {
                    this.totalPage = alarmResult.PageCount;
                    this.UIThread(delegate
                    {
                        using (List<AlarmItem>.Enumerator enumerator = alarmResult.Alarms.GetEnumerator())
                        {
                            while (enumerator.MoveNext())
                            {
                                AlarmItem current = enumerator.Current;
                                ListViewItem listViewItem = new ListViewItem();
                                listViewItem.SubItems[0].Text = current.SendTime.ToString("yyyy-MM-dd HH:mm:ss");
                                listViewItem.SubItems.Add(Common.getAlarmType(current.Io));
                                listViewItem.SubItems.Add(Common.getAlarmForm(current.Rea));
                                this.lvAlarm.Items.Add(listViewItem);
                            }
                        }
                        // Shows the total count and a 1-based "page of pages" indicator.
                        this.lbPageInfo.Text = string.Format("共{0}条，第{1}/{2}页", alarmResult.ResultCount, this.iPageIndex + 1, alarmResult.PageCount);
                        this.panPageBtn.Enabled = true;
                        // A total that fits in one page disables both buttons. Otherwise the first
                        // page enables only Next, the last page only Prev, and middle pages both.
                        if (alarmResult.ResultCount <= this.ipageNum)
                        {
                            this.btnPrev.Enabled = false;
                            this.btnNext.Enabled = false;
                            return;
                        }
                        if (this.iPageIndex == 0)
                        {
                            this.btnPrev.Enabled = false;
                            this.btnNext.Enabled = true;
                            return;
                        }
                        if (this.iPageIndex == alarmResult.PageCount - 1)
                        {
                            this.btnNext.Enabled = false;
                            this.btnPrev.Enabled = true;
                            return;
                        }
                        this.btnPrev.Enabled = true;
                        this.btnNext.Enabled = true;
                    });
                    return;
                }
                this.UIThread(delegate
                {
                    // Disables paging and shows a no-records message when the query returns
                    // nothing.
                    this.panPageBtn.Enabled = false;
                    this.lbPageInfo.Text = "暂未搜索到报警记录";
                });
                return;
            }
            else
            {
                if (this.iPageIndex == 0 || this.dtAlarm == null)
                {
                    // The table name carries the logged-in user's cell id, and single quotes in
                    // the serial are doubled so it stays one SQL string literal. The column order
                    // Uid, SendTime, Io, Rea matches the indexes 1–3 read below.
                    string sql = "select Uid,SendTime,Io,Rea from OpenAlarm" + GlobalClass.LUserInfo.UserCelId + "  where SendTime between  '" + this.startDate + "' and '" + this.endDate + "' and Uid='" + (this.ActionByData ?? string.Empty).Replace("'", "''") + "';";
                    this.dtAlarm = SqliteHelper.GetDBDataTable("User", sql);
                }
                if (this.dtAlarm != null && this.dtAlarm.Rows.Count > 0)
                {
                    // Ceiling of rows/50. For example, 120 rows gives 120 % 50 = 20, so 120/50 + 1
                    // = 3 pages.
                    this.totalPage = ((this.dtAlarm.Rows.Count % 50 == 0) ? (this.dtAlarm.Rows.Count / 50) : (this.dtAlarm.Rows.Count / 50 + 1));
                    this.UIThread(delegate
                    {
                        // Walks rows from the end of the table backward, so the last rows show on
                        // page 0. With 120 rows, page 0 lists rows 119 down to 70. Page 2 starts
                        // at 120-100-1 = 19, and its lower bound is -30, so the num2 < 0 break
                        // stops it after row 0, giving 20 rows.
                        int num2 = this.dtAlarm.Rows.Count - this.iPageIndex * 50 - 1;
                        while (num2 >= this.dtAlarm.Rows.Count - (this.iPageIndex + 1) * 50)
                        {
                            if (num2 < 0)
                            {
                                break;
                            }
                            ListViewItem listViewItem = new ListViewItem();
                            listViewItem.SubItems[0].Text = this.dtAlarm.Rows[num2][1].ToString();
                            listViewItem.SubItems.Add(Common.getAlarmType(this.dtAlarm.Rows[num2][2].ToString()));
                            listViewItem.SubItems.Add(Common.getAlarmForm(this.dtAlarm.Rows[num2][3].ToString()));
                            this.lvAlarm.Items.Add(listViewItem);
                            num2--;
                        }
                        this.lbPageInfo.Text = string.Format("共{0}条，第{1}/{2}页", this.dtAlarm.Rows.Count, this.iPageIndex + 1, this.totalPage);
                        this.panPageBtn.Enabled = true;
                        // Same button rules as the remote branch, using the locally computed
                        // totalPage.
                        if (this.dtAlarm.Rows.Count <= this.ipageNum)
                        {
                            this.btnPrev.Enabled = false;
                            this.btnNext.Enabled = false;
                            return;
                        }
                        if (this.iPageIndex == 0)
                        {
                            this.btnPrev.Enabled = false;
                            this.btnNext.Enabled = true;
                            return;
                        }
                        if (this.iPageIndex == this.totalPage - 1)
                        {
                            this.btnNext.Enabled = false;
                            this.btnPrev.Enabled = true;
                            return;
                        }
                        this.btnPrev.Enabled = true;
                        this.btnNext.Enabled = true;
                    });
                    return;
                }
                this.UIThread(delegate
                {
                    this.panPageBtn.Enabled = false;
                    this.lbPageInfo.Text = "暂未搜索到报警记录";
                });
                return;
            }
        }
        /// <summary>
        /// Acts only when the camera is connected and recordings exist. It copies the row back into
        /// the labels and properties, with column 0 as time, 1 as type and 2 as source, and then
        /// replays video for that row's time. If the video worker is busy, the labels still change
        /// but playback is not restarted.
        /// </summary>
        private void lvAlarm_DoubleClick(object sender, EventArgs e)
        {
            if (this.videoPlayer1.cameraItem != null && this.videoPlayer1.cameraItem.IsConnected && this.isHasSD && this.lvAlarm.SelectedItems.Count > 0)
            {
                ListViewItem listViewItem = this.lvAlarm.SelectedItems[0];
                if (listViewItem != null)
                {
                    this.lbAlarmDate.Text = listViewItem.SubItems[0].Text;
                    this.lbAlarmForm.Text = listViewItem.SubItems[2].Text;
                    this.lbAlarmType.Text = listViewItem.SubItems[1].Text;
                    // Parses the text that bwBindAlarm wrote, which for the remote branch is in
                    // yyyy-MM-dd HH:mm:ss form.
                    this.DtAlarm = DateTime.Parse(listViewItem.SubItems[0].Text);
                    this.stralarmType = listViewItem.SubItems[1].Text;
                    this.alarmForm = listViewItem.SubItems[2].Text;
                    this.PlayAlarmVideo();
                }
            }
        }
        /// <summary>
        /// Same as InitVideo, minus the device check; called after a row double-click has changed
        /// DtAlarm.
        /// </summary>
        public void PlayAlarmVideo()
        {
            if (!this.bwBindVideo.IsBusy)
            {
                this.bwBindVideo.RunWorkerAsync();
            }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Builds the layout. On the left, the video player fills the space above an info strip for
        /// device, time, type and source. On the right, the alarm list sits above the paging bar.
        /// The list's column order fixes the subitem indexes that lvAlarm_DoubleClick reads.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AlarmForm));
            this.panel1 = new MyPanel();
            this.panel3 = new MyPanel();
            this.panel5 = new MyPanel();
            this.lbAlarmForm = new Label();
            this.label6 = new Label();
            this.lbAlarmType = new Label();
            this.label8 = new Label();
            this.panel4 = new MyPanel();
            this.lbAlarmDate = new Label();
            this.label4 = new Label();
            this.lbDevice = new Label();
            this.label1 = new Label();
            this.panel2 = new MyPanel();
            this.lvAlarm = new ListView();
            this.alarmDate = new ColumnHeader();
            this.alarmType = new ColumnHeader();
            this.alarmAddress = new ColumnHeader();
            this.panPageBtn = new MyPanel();
            this.lbPageInfo = new Label();
            this.label9 = new Label();
            this.btnNext = new Button();
            this.btnPrev = new Button();
            this.videoPlayer1 = new VideoPlayer();
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panPageBtn.SuspendLayout();
            base.SuspendLayout();
            this.panel1.BackColor = Color.FromArgb(238, 237, 235);
            this.panel1.Controls.Add(this.videoPlayer1);
            this.panel1.Controls.Add(this.panel3);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(784, 462);
            this.panel1.TabIndex = 0;
            this.panel3.Controls.Add(this.panel5);
            this.panel3.Controls.Add(this.panel4);
            this.panel3.Dock = DockStyle.Bottom;
            this.panel3.Location = new Point(0, 382);
            this.panel3.Name = "panel3";
            this.panel3.Size = new Size(484, 80);
            this.panel3.TabIndex = 1;
            this.panel5.Controls.Add(this.lbAlarmForm);
            this.panel5.Controls.Add(this.label6);
            this.panel5.Controls.Add(this.lbAlarmType);
            this.panel5.Controls.Add(this.label8);
            this.panel5.Dock = DockStyle.Right;
            this.panel5.Location = new Point(284, 0);
            this.panel5.Name = "panel5";
            this.panel5.Size = new Size(200, 80);
            this.panel5.TabIndex = 1;
            this.lbAlarmForm.AutoSize = true;
            this.lbAlarmForm.Location = new Point(68, 52);
            this.lbAlarmForm.Name = "lbAlarmForm";
            this.lbAlarmForm.Size = new Size(41, 12);
            this.lbAlarmForm.TabIndex = 4;
            this.lbAlarmForm.Text = "label5";
            this.label6.AutoSize = true;
            this.label6.Location = new Point(3, 52);
            this.label6.Name = "label6";
            this.label6.Size = new Size(53, 12);
            this.label6.TabIndex = 3;
            this.label6.Text = "报警来源";
            this.lbAlarmType.AutoSize = true;
            this.lbAlarmType.ForeColor = Color.Red;
            this.lbAlarmType.Location = new Point(68, 19);
            this.lbAlarmType.Name = "lbAlarmType";
            this.lbAlarmType.Size = new Size(41, 12);
            this.lbAlarmType.TabIndex = 2;
            this.lbAlarmType.Text = "label7";
            this.label8.AutoSize = true;
            this.label8.Location = new Point(3, 19);
            this.label8.Name = "label8";
            this.label8.Size = new Size(53, 12);
            this.label8.TabIndex = 1;
            this.label8.Text = "报警类型";
            this.panel4.Controls.Add(this.lbAlarmDate);
            this.panel4.Controls.Add(this.label4);
            this.panel4.Controls.Add(this.lbDevice);
            this.panel4.Controls.Add(this.label1);
            this.panel4.Dock = DockStyle.Left;
            this.panel4.Location = new Point(0, 0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new Size(228, 80);
            this.panel4.TabIndex = 0;
            this.lbAlarmDate.AutoSize = true;
            this.lbAlarmDate.Location = new Point(88, 52);
            this.lbAlarmDate.Name = "lbAlarmDate";
            this.lbAlarmDate.Size = new Size(41, 12);
            this.lbAlarmDate.TabIndex = 4;
            this.lbAlarmDate.Text = "label3";
            this.label4.AutoSize = true;
            this.label4.Location = new Point(23, 52);
            this.label4.Name = "label4";
            this.label4.Size = new Size(65, 12);
            this.label4.TabIndex = 3;
            this.label4.Text = "报警时间：";
            this.lbDevice.AutoSize = true;
            this.lbDevice.Location = new Point(88, 19);
            this.lbDevice.Name = "lbDevice";
            this.lbDevice.Size = new Size(41, 12);
            this.lbDevice.TabIndex = 2;
            this.lbDevice.Text = "label2";
            this.label1.AutoSize = true;
            this.label1.Location = new Point(23, 19);
            this.label1.Name = "label1";
            this.label1.Size = new Size(65, 12);
            this.label1.TabIndex = 1;
            this.label1.Text = "视频设备：";
            this.panel2.Controls.Add(this.lvAlarm);
            this.panel2.Controls.Add(this.panPageBtn);
            this.panel2.Dock = DockStyle.Right;
            this.panel2.Location = new Point(484, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(300, 462);
            this.panel2.TabIndex = 0;
            this.lvAlarm.Columns.AddRange(new ColumnHeader[]
            {
                this.alarmDate,
                this.alarmType,
                this.alarmAddress
            });
            this.lvAlarm.Dock = DockStyle.Fill;
            this.lvAlarm.FullRowSelect = true;
            this.lvAlarm.GridLines = true;
            this.lvAlarm.Location = new Point(0, 0);
            this.lvAlarm.MultiSelect = false;
            this.lvAlarm.Name = "lvAlarm";
            this.lvAlarm.Size = new Size(300, 426);
            this.lvAlarm.TabIndex = 8;
            this.lvAlarm.UseCompatibleStateImageBehavior = false;
            this.lvAlarm.View = View.Details;
            this.alarmDate.Text = "报警时间";
            this.alarmDate.TextAlign = HorizontalAlignment.Center;
            this.alarmDate.Width = 150;
            this.alarmType.Text = "报警类型";
            this.alarmAddress.Text = "报警来源";
            this.panPageBtn.Controls.Add(this.lbPageInfo);
            this.panPageBtn.Controls.Add(this.label9);
            this.panPageBtn.Controls.Add(this.btnNext);
            this.panPageBtn.Controls.Add(this.btnPrev);
            this.panPageBtn.Dock = DockStyle.Bottom;
            this.panPageBtn.Location = new Point(0, 426);
            this.panPageBtn.Name = "panPageBtn";
            this.panPageBtn.Size = new Size(300, 36);
            this.panPageBtn.TabIndex = 1;
            this.lbPageInfo.AutoSize = true;
            this.lbPageInfo.Location = new Point(168, 11);
            this.lbPageInfo.Name = "lbPageInfo";
            this.lbPageInfo.Size = new Size(41, 12);
            this.lbPageInfo.TabIndex = 5;
            this.lbPageInfo.Text = "label5";
            this.label9.AutoSize = true;
            this.label9.Location = new Point(342, 8);
            this.label9.Name = "label9";
            this.label9.Size = new Size(0, 12);
            this.label9.TabIndex = 4;
            this.btnNext.Location = new Point(84, 6);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new Size(75, 23);
            this.btnNext.TabIndex = 2;
            this.btnNext.Text = "下一页";
            this.btnNext.UseVisualStyleBackColor = true;
            this.btnPrev.Location = new Point(3, 6);
            this.btnPrev.Name = "btnPrev";
            this.btnPrev.Size = new Size(75, 23);
            this.btnPrev.TabIndex = 1;
            this.btnPrev.Text = "上一页";
            this.btnPrev.UseVisualStyleBackColor = true;
            this.videoPlayer1.BackColor = Color.FromArgb(64, 64, 64);
            this.videoPlayer1.cameraItem = null;
            this.videoPlayer1.Dock = DockStyle.Fill;
            this.videoPlayer1.IsQueryRecord = false;
            this.videoPlayer1.Location = new Point(0, 0);
            this.videoPlayer1.Name = "videoPlayer1";
            this.videoPlayer1.PhotoPath = null;
            this.videoPlayer1.Size = new Size(484, 382);
            this.videoPlayer1.TabIndex = 2;
            this.videoPlayer1.VideoNum = 1;
            this.videoPlayer1.VideoPath = null;
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(784, 462);
            base.Controls.Add(this.panel1);
            base.Name = "AlarmForm";
            this.panel1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panPageBtn.ResumeLayout(false);
            this.panPageBtn.PerformLayout();
            base.ResumeLayout(false);
        }
    }
}
