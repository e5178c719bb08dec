/*
 * Shows a popup for one camera alarm. It loops an alarm sound, plays the camera's live video,
 * shows an optional face picture and the alarm details, and lists that device's recent alarm
 * records in pages of 50. Callers set the public properties before the form loads. Load starts the
 * sound and a one-second timer, then InitAlarmInfo fills the labels, starts the background query
 * and connects the video. The query runs on a BackgroundWorker and pushes list updates through
 * UIThread; the paging buttons change iPageIndex and rerun the same worker.
 */
using PrireRex.Framework;
using PrireRex.Model;
using EvriTo.WinControl.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Media;
using System.Windows.Forms;

namespace EvriTo.WinControl
{
	public class RealAlarmForm : Form
	{
		/// <summary>
		/// Uid value the record query filters on; copied from DevSn in InitAlarm.
		/// </summary>
		private string ActionByData;

		private string startDate;

		private string endDate;

		private BackgroundWorker bwBindAlarm;

		/// <summary>
		/// Cached query result; it is reloaded only when the first page is requested or nothing is
		/// cached yet.
		/// </summary>
		private DataTable dtAlarm;

		private int ipageNum = 50;

		private int iPageIndex = 0;

		private int totalPage = 0;

		/// <summary>
		/// Counts timer ticks since load; playTimer_Tick uses it to stop the sound and later close
		/// the form.
		/// </summary>
		public int isecond = 0;

		private SoundPlayer SoSoftPlayer;

		private Label lbPageInfo;

		private Label label9;

		private Button btnPrev;

		private MyPanel panPageBtn;

		private Button btnNext;

		private ColumnHeader alarmAddress;

		private ColumnHeader alarmType;

		private ColumnHeader alarmDate;

		private ListView lvAlarm;

		private MyPanel panel2;

		private PictureBox pictureBox1;

		private MyPanel panel4;

		private Label lbAlarmDate;

		private Label label4;

		private Label lbDevice;

		private Label label1;

		private Label lbAlarmType;

		private Label lbAlarmForm;

		private Label label6;

		private MyPanel panel5;

		private Label label8;

		private MyPanel panel3;

		private MyPanel panel1;

		private VideoPlayer videoPlayer1;

		private IContainer components = null;

		private DateTime alarmDateTime;

		private string faceImgUrl;

		private ItemDevice device;

		private string devSn;

		private string alarmTypeText;

		private string alarmFormText;

		public DateTime DtAlarm
		{
			get
			{
				return alarmDateTime;
			}
			set
			{
				alarmDateTime = value;
			}
		}

		public string FaceImgUrl
		{
			get
			{
				return faceImgUrl;
			}
			set
			{
				faceImgUrl = value;
			}
		}

		public ItemDevice deviceItem
		{
			get
			{
				return device;
			}
			set
			{
				device = value;
			}
		}

		public string DevSn
		{
			get
			{
				return devSn;
			}
			set
			{
				devSn = value;
			}
		}

		public string stralarmType
		{
			get
			{
				return alarmTypeText;
			}
			set
			{
				alarmTypeText = value;
			}
		}

		public string alarmForm
		{
			get
			{
				return alarmFormText;
			}
			set
			{
				alarmFormText = value;
			}
		}

		public RealAlarmForm()
		{
			InitializeComponent();
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer, true);
			UpdateStyles();
			base.DoubleBuffered = true;
			btnPrev.Click += btnPrev_Click;
			btnNext.Click += btnNext_Click;
			// Paging stays disabled until the first query returns rows.
			panPageBtn.Enabled = false;
			base.FormClosing += AlarmForm_FormClosing;
			base.Load += RealAlarmForm_Load;
		}

		private void RealAlarmForm_Load(object sender, EventArgs e)
		{
			SoSoftPlayer = new SoundPlayer();
			// Unknown or null sound names fall back to ALARM1 in BindWAV.
			SoSoftPlayer.Stream = BindWAV(GlobalClass.sysConfig.AlarmMusic);
			if (SoSoftPlayer.Stream != null)
			{
				SoSoftPlayer.PlayLooping();
			}
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Tick += playTimer_Tick;
			timer.Interval = 1000;
			timer.Start();
			if (string.IsNullOrEmpty(FaceImgUrl))
			{
				// With no face image URL the picture box collapses, so the record list takes its
				// space.
				pictureBox1.Height = 0;
			}
			else
			{
				pictureBox1.ImageLocation = FaceImgUrl;
			}
			InitAlarmInfo();
		}

		public void InitAlarmInfo()
		{
			InitAlarm();
			InitVideo();
		}

		private void AlarmForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// cameraItem is only assigned when InitVideo had a device, so this skips forms that
			// never opened video.
			if (videoPlayer1.cameraItem != null)
			{
				videoPlayer1.CloseVideo(false);
			}
		}

		public void InitVideo()
		{
			if (deviceItem != null)
			{
				CameraItemInfo cameraItem = new CameraItemInfo(deviceItem.CameraIn, deviceItem.CameraNickName, deviceItem.CameraServerUrl, deviceItem.EquipAdmin, deviceItem.EquipPass, GlobalClass.sysConfig.DecoderType, GlobalClass.sysConfig.CodeStream, 1);
				videoPlayer1.cameraItem = cameraItem;
				videoPlayer1.Init();
				videoPlayer1.connectToServer();
			}
		}

		public Stream BindWAV(string strAlarmMusic)
		{
			string text = strAlarmMusic;
			if (text != null)
			{
				switch (text)
				{
				case "ALARM2":
					return Resources.ALARM2;
				case "ALARM3":
					return Resources.ALARM3;
				case "ALARM4":
					return Resources.ALARM4;
				case "ALARM5":
					return Resources.ALARM5;
				}
			}
			return Resources.ALARM1;
		}

		/// <summary>
		/// deviceItem must be set before this runs, because CameraNickName is read without a null
		/// check. An empty DevSn falls back to the device's CameraIn.
		/// </summary>
		public void InitAlarm()
		{
			// The date window runs from two days before the alarm to tomorrow, as yyyy-MM-dd
			// strings compared with BETWEEN.
			startDate = DtAlarm.AddDays(-2.0).ToString("yyyy-MM-dd");
			endDate = DateTime.Now.AddDays(1.0).ToString("yyyy-MM-dd");
			lbAlarmDate.Text = DtAlarm.ToString("yyyy-MM-dd HH:mm:ss");
			lbAlarmForm.Text = alarmForm;
			lbAlarmType.Text = stralarmType;
			lbDevice.Text = deviceItem.CameraNickName;
			if (string.IsNullOrEmpty(DevSn))
			{
				DevSn = deviceItem.CameraIn;
			}
			ActionByData = DevSn;
			bwBindAlarm = new BackgroundWorker();
			bwBindAlarm.WorkerReportsProgress = true;
			bwBindAlarm.WorkerSupportsCancellation = true;
			bwBindAlarm.DoWork += bwBindAlarm_DoWork;
			BindAlarm();
		}

		public void BindAlarm()
		{
			// A request made while a query is still running is dropped rather than queued.
			if (!bwBindAlarm.IsBusy)
			{
				bwBindAlarm.RunWorkerAsync();
			}
		}

		private void btnPrev_Click(object sender, EventArgs e)
		{
			if (iPageIndex - 1 >= 0)
			{
				iPageIndex--;
				BindAlarm();
			}
		}

		private void btnNext_Click(object sender, EventArgs e)
		{
			if (iPageIndex + 1 <= totalPage - 1)
			{
				iPageIndex++;
				BindAlarm();
			}
		}

		private void bwBindAlarm_DoWork(object sender, DoWorkEventArgs e)
		{
			if (iPageIndex == 0 || dtAlarm == null)
			{
				// The table name takes the logged-in user's UserCelId as a suffix. Single quotes
				// in the Uid are doubled so the value stays inside its SQL literal.
				string sqlcmd = "select Uid,SendTime,Io,Rea from OpenAlarm" + GlobalClass.LUserInfo.UserCelId + "  where SendTime between  '" + startDate + "' and '" + endDate + "' and Uid='" + (ActionByData ?? string.Empty).Replace("'", "''") + "';";
				dtAlarm = SqliteHelper.GetDBDataTable("User", sqlcmd);
			}
			this.UIThread(delegate
			{
				lvAlarm.Items.Clear();
			});
			if (dtAlarm != null && dtAlarm.Rows.Count > 0)
			{
				// Rounds up, so 120 rows give 3 pages.
				totalPage = ((dtAlarm.Rows.Count % 50 == 0) ? (dtAlarm.Rows.Count / 50) : (dtAlarm.Rows.Count / 50 + 1));
				this.UIThread(delegate
				{
					int num = 1;
					// Rows are listed from the end of the table backwards. With 120 rows, page 0
					// shows indices 119 to 70, and page 2 shows 19 down to 0 because the >= 0 test
					// clips the lower bound of -30.
					for (int num2 = dtAlarm.Rows.Count - iPageIndex * 50 - 1; num2 >= dtAlarm.Rows.Count - (iPageIndex + 1) * 50 && num2 >= 0; num2--)
					{
						ListViewItem listViewItem = new ListViewItem();
						listViewItem.SubItems[0].Text = dtAlarm.Rows[num2][1].ToString();
						listViewItem.SubItems.Add(Common.getAlarmType(dtAlarm.Rows[num2][2].ToString()));
						listViewItem.SubItems.Add(Common.getAlarmForm(dtAlarm.Rows[num2][3].ToString()));
						lvAlarm.Items.Add(listViewItem);
						num++;
					}
					lbPageInfo.Text = $"共{dtAlarm.Rows.Count}条，第{iPageIndex + 1}/{totalPage}页";
					panPageBtn.Enabled = true;
					// One page or less disables both buttons. The checks below may then re-enable
					// one; for a single page they also disable both.
					if (dtAlarm.Rows.Count <= ipageNum)
					{
						btnPrev.Enabled = false;
						btnNext.Enabled = false;
					}
					if (iPageIndex == 0)
					{
						btnPrev.Enabled = false;
						if (totalPage == 1)
						{
							btnNext.Enabled = false;
						}
						else
						{
							btnNext.Enabled = true;
						}
					}
					else if (iPageIndex == totalPage - 1)
					{
						btnNext.Enabled = false;
						if (totalPage == 1)
						{
							btnPrev.Enabled = false;
						}
						else
						{
							btnPrev.Enabled = true;
						}
					}
					else
					{
						btnPrev.Enabled = true;
						btnNext.Enabled = true;
					}
				});
			}
			else
			{
				this.UIThread(delegate
				{
					panPageBtn.Enabled = false;
					lbPageInfo.Text = "暂未搜索到报警记录";
				});
			}
		}

		private void playTimer_Tick(object sender, EventArgs e)
		{
			// The first tick finds the player already created by Load. The check recreates it only
			// if it is null during the first ten ticks.
			if (isecond < 10)
			{
				if (SoSoftPlayer == null)
				{
					SoSoftPlayer = new SoundPlayer();
					SoSoftPlayer.Stream = BindWAV(GlobalClass.sysConfig.AlarmMusic);
					if (SoSoftPlayer.Stream != null)
					{
						SoSoftPlayer.PlayLooping();
					}
				}
			}
			else if (isecond == 10)
			{
				// At isecond 10, on the eleventh tick, about eleven seconds in, the sound is
				// stopped and released for good.
				if (SoSoftPlayer != null)
				{
					SoSoftPlayer.Stop();
					SoSoftPlayer.Dispose();
					SoSoftPlayer = null;
				}
			}
			else if (isecond > 600)
			{
				// The form closes once isecond passes 600, about ten minutes after load. The
				// counter is no longer incremented after that.
				Close();
				return;
			}
			isecond++;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The video player fills the left area above a bottom strip with device, time, type and
		/// source labels. A 300-pixel right column stacks the face picture, the record list and the
		/// paging bar.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(EvriTo.WinControl.RealAlarmForm));
			this.lbPageInfo = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.btnPrev = new System.Windows.Forms.Button();
			this.panPageBtn = new EvriTo.WinControl.MyPanel();
			this.btnNext = new System.Windows.Forms.Button();
			this.alarmAddress = new System.Windows.Forms.ColumnHeader();
			this.alarmType = new System.Windows.Forms.ColumnHeader();
			this.alarmDate = new System.Windows.Forms.ColumnHeader();
			this.lvAlarm = new System.Windows.Forms.ListView();
			this.panel2 = new EvriTo.WinControl.MyPanel();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.panel4 = new EvriTo.WinControl.MyPanel();
			this.lbAlarmDate = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.lbDevice = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.lbAlarmType = new System.Windows.Forms.Label();
			this.lbAlarmForm = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.panel5 = new EvriTo.WinControl.MyPanel();
			this.label8 = new System.Windows.Forms.Label();
			this.panel3 = new EvriTo.WinControl.MyPanel();
			this.panel1 = new EvriTo.WinControl.MyPanel();
			this.videoPlayer1 = new EvriTo.WinControl.VideoPlayer();
			((System.ComponentModel.ISupportInitialize)this.pictureBox1).BeginInit();
			this.panPageBtn.SuspendLayout();
			this.panel2.SuspendLayout();
			this.panel4.SuspendLayout();
			this.panel5.SuspendLayout();
			this.panel3.SuspendLayout();
			this.panel1.SuspendLayout();
			base.SuspendLayout();
			this.lbPageInfo.AutoSize = true;
			this.lbPageInfo.Location = new System.Drawing.Point(168, 11);
			this.lbPageInfo.Name = "lbPageInfo";
			this.lbPageInfo.Size = new System.Drawing.Size(41, 12);
			this.lbPageInfo.TabIndex = 5;
			this.lbPageInfo.Text = "label5";
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(342, 8);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(0, 12);
			this.label9.TabIndex = 4;
			this.btnPrev.Location = new System.Drawing.Point(3, 6);
			this.btnPrev.Name = "btnPrev";
			this.btnPrev.Size = new System.Drawing.Size(75, 23);
			this.btnPrev.TabIndex = 1;
			this.btnPrev.Text = "上一页";
			this.btnPrev.UseVisualStyleBackColor = true;
			this.panPageBtn.Controls.Add(this.lbPageInfo);
			this.panPageBtn.Controls.Add(this.label9);
			this.panPageBtn.Controls.Add(this.btnNext);
			this.panPageBtn.Controls.Add(this.btnPrev);
			this.panPageBtn.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panPageBtn.Location = new System.Drawing.Point(0, 426);
			this.panPageBtn.Name = "panPageBtn";
			this.panPageBtn.Size = new System.Drawing.Size(300, 36);
			this.panPageBtn.TabIndex = 1;
			this.btnNext.Location = new System.Drawing.Point(84, 6);
			this.btnNext.Name = "btnNext";
			this.btnNext.Size = new System.Drawing.Size(75, 23);
			this.btnNext.TabIndex = 2;
			this.btnNext.Text = "下一页";
			this.btnNext.UseVisualStyleBackColor = true;
			this.alarmAddress.Text = "报警来源";
			this.alarmType.Text = "报警类型";
			this.alarmDate.Text = "报警时间";
			this.alarmDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.alarmDate.Width = 150;
			this.lvAlarm.Columns.AddRange(new System.Windows.Forms.ColumnHeader[3]
			{
				this.alarmDate,
				this.alarmType,
				this.alarmAddress
			});
			this.lvAlarm.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lvAlarm.FullRowSelect = true;
			this.lvAlarm.GridLines = true;
			this.lvAlarm.Location = new System.Drawing.Point(0, 192);
			this.lvAlarm.MultiSelect = false;
			this.lvAlarm.Name = "lvAlarm";
			this.lvAlarm.Size = new System.Drawing.Size(300, 234);
			this.lvAlarm.TabIndex = 8;
			this.lvAlarm.UseCompatibleStateImageBehavior = false;
			this.lvAlarm.View = System.Windows.Forms.View.Details;
			this.panel2.Controls.Add(this.lvAlarm);
			this.panel2.Controls.Add(this.pictureBox1);
			this.panel2.Controls.Add(this.panPageBtn);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Right;
			this.panel2.Location = new System.Drawing.Point(484, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(300, 462);
			this.panel2.TabIndex = 0;
			this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Top;
			this.pictureBox1.Location = new System.Drawing.Point(0, 0);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(300, 192);
			this.pictureBox1.TabIndex = 2;
			this.pictureBox1.TabStop = false;
			this.panel4.Controls.Add(this.lbAlarmDate);
			this.panel4.Controls.Add(this.label4);
			this.panel4.Controls.Add(this.lbDevice);
			this.panel4.Controls.Add(this.label1);
			this.panel4.Dock = System.Windows.Forms.DockStyle.Left;
			this.panel4.Location = new System.Drawing.Point(0, 0);
			this.panel4.Name = "panel4";
			this.panel4.Size = new System.Drawing.Size(228, 80);
			this.panel4.TabIndex = 0;
			this.lbAlarmDate.AutoSize = true;
			this.lbAlarmDate.Location = new System.Drawing.Point(88, 52);
			this.lbAlarmDate.Name = "lbAlarmDate";
			this.lbAlarmDate.Size = new System.Drawing.Size(41, 12);
			this.lbAlarmDate.TabIndex = 4;
			this.lbAlarmDate.Text = "label3";
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(23, 52);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(65, 12);
			this.label4.TabIndex = 3;
			this.label4.Text = "报警时间：";
			this.lbDevice.AutoSize = true;
			this.lbDevice.Location = new System.Drawing.Point(88, 19);
			this.lbDevice.Name = "lbDevice";
			this.lbDevice.Size = new System.Drawing.Size(41, 12);
			this.lbDevice.TabIndex = 2;
			this.lbDevice.Text = "label2";
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(23, 19);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(65, 12);
			this.label1.TabIndex = 1;
			this.label1.Text = "视频设备：";
			this.lbAlarmType.AutoSize = true;
			this.lbAlarmType.ForeColor = System.Drawing.Color.Red;
			this.lbAlarmType.Location = new System.Drawing.Point(68, 19);
			this.lbAlarmType.Name = "lbAlarmType";
			this.lbAlarmType.Size = new System.Drawing.Size(41, 12);
			this.lbAlarmType.TabIndex = 2;
			this.lbAlarmType.Text = "label7";
			this.lbAlarmForm.AutoSize = true;
			this.lbAlarmForm.Location = new System.Drawing.Point(68, 52);
			this.lbAlarmForm.Name = "lbAlarmForm";
			this.lbAlarmForm.Size = new System.Drawing.Size(41, 12);
			this.lbAlarmForm.TabIndex = 4;
			this.lbAlarmForm.Text = "label5";
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(3, 52);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(53, 12);
			this.label6.TabIndex = 3;
			this.label6.Text = "报警来源";
			this.panel5.Controls.Add(this.lbAlarmForm);
			this.panel5.Controls.Add(this.label6);
			this.panel5.Controls.Add(this.lbAlarmType);
			this.panel5.Controls.Add(this.label8);
			this.panel5.Dock = System.Windows.Forms.DockStyle.Right;
			this.panel5.Location = new System.Drawing.Point(284, 0);
			this.panel5.Name = "panel5";
			this.panel5.Size = new System.Drawing.Size(200, 80);
			this.panel5.TabIndex = 1;
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(3, 19);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(53, 12);
			this.label8.TabIndex = 1;
			this.label8.Text = "报警类型";
			this.panel3.Controls.Add(this.panel5);
			this.panel3.Controls.Add(this.panel4);
			this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel3.Location = new System.Drawing.Point(0, 382);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(484, 80);
			this.panel3.TabIndex = 1;
			this.panel1.BackColor = System.Drawing.Color.FromArgb(238, 237, 235);
			this.panel1.Controls.Add(this.videoPlayer1);
			this.panel1.Controls.Add(this.panel3);
			this.panel1.Controls.Add(this.panel2);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(784, 462);
			this.panel1.TabIndex = 1;
			this.videoPlayer1.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
			this.videoPlayer1.cameraItem = null;
			this.videoPlayer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.videoPlayer1.IsQueryRecord = false;
			this.videoPlayer1.Location = new System.Drawing.Point(0, 0);
			this.videoPlayer1.Name = "videoPlayer1";
			this.videoPlayer1.PhotoPath = null;
			this.videoPlayer1.Size = new System.Drawing.Size(484, 382);
			this.videoPlayer1.TabIndex = 2;
			this.videoPlayer1.VideoNum = 1;
			this.videoPlayer1.VideoPath = null;
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.ClientSize = new System.Drawing.Size(784, 462);
			base.Controls.Add(this.panel1);
			base.Name = "RealAlarmForm";
			this.Text = "RealAlarmForm";
			((System.ComponentModel.ISupportInitialize)this.pictureBox1).EndInit();
			this.panPageBtn.ResumeLayout(false);
			this.panPageBtn.PerformLayout();
			this.panel2.ResumeLayout(false);
			this.panel4.ResumeLayout(false);
			this.panel4.PerformLayout();
			this.panel5.ResumeLayout(false);
			this.panel5.PerformLayout();
			this.panel3.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			base.ResumeLayout(false);
		}
	}
}
