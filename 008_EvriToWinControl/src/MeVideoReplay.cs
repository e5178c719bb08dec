/*
 * Lets the user pick a device from a tree, find its recordings on the camera's SD card, in cloud
 * storage or in a local folder, and play them one after another in an embedded VLC player. A tree
 * double-click sets deviceItem. The search button calls InitSearch to reset shared state, sets the
 * player up for the chosen source, and starts a BackgroundWorker whose DoWork fills RecordFileList
 * and the first list page. Its completion starts tmPlay, and each tick plays
 * RecordFileList[lvRowNum] and sets the next interval to that clip's length. Cloud results can be
 * batch-downloaded with WebClient, and isDownVideo blocks new searches until every file finishes.
 * The Load handler must run before any search, since it creates the worker and the timer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using PrireRex.Core;
using PrireRex.Framework;
using PrireRex.Model;
using EvriTo.WinControl.Properties;

namespace EvriTo.WinControl
{
    /// <summary>
    /// The player fills the left side, the device tree and search panel are docked right, and the
    /// paged result list is docked under the player, hidden until a search returns rows.
    /// </summary>
    public class MeVideoReplay : UserControl

    {
        /// <summary>
        /// Created in the Load handler rather than the constructor, so InitSearch and
        /// btnSearch_Click need the control to have been loaded first.
        /// </summary>
        private BackgroundWorker m_SearchWorker;
        /// <summary>
        /// Index into RecordFileList of the first row on the current list page; the paging buttons
        /// move it in steps of 10.
        /// </summary>
        private int ipage = 0;
        /// <summary>
        /// Row count of the first page built by DoWork and the threshold for enabling Next; the
        /// paging buttons step by a literal 10, so the two agree only while this stays 10.
        /// </summary>
        private int pagenum = 10;
        /// <summary>
        /// Built in InitSearch from the calendar's selected day plus the first time picker, so both
        /// ends of the range always fall on the same day.
        /// </summary>
        private DateTime startDate;
        private DateTime endDate;
        /// <summary>
        /// Zero-based index into RecordFileList of the next clip the timer will play; it is
        /// incremented after every playing tick, so while a clip plays it points one past that
        /// clip.
        /// </summary>
        private int lvRowNum = 0;
        /// <summary>
        /// Drives sequential playback: callers set Interval to 100 ms to make the next clip start
        /// soon, and each tick sets it to the length of the clip it just started.
        /// </summary>
        private System.Windows.Forms.Timer tmPlay;
        /// <summary>
        /// Cloud files queued in the current batch download; completions remove their entry, and an
        /// empty list marks the batch as finished.
        /// </summary>
        private List<SynFileInfo> DownFileList;
        //查询结果
        private List<RecordFileInfo> RecordFileList;
        /// <summary>
        /// Set by a tree double-click; searches, downloads and the local folder path all read its
        /// camera fields, so it must be non-null before a search starts.
        /// </summary>
        private ItemDevice deviceItem;
        //查询录像类型  0：查询SD卡录像 1：云录像 2:本地录像
        private int searchType = 0;
        /// <summary>
        /// True from the start of a batch download until its last file completes; InitSearch
        /// refuses to search while it is set.
        /// </summary>
        private bool isDownVideo = false;
        /// <summary>
        /// Set by any failed or cancelled file in the batch and read when the last file finishes to
        /// pick the final message.
        /// </summary>
        private bool isDownFailed = false;
        /// <summary>
        /// Holds only the designer-created ImageList and ToolTip, which Dispose releases.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.ImageList imgList;
        private System.Windows.Forms.ToolTip toolTip1;
        private MyPanel panControl;
        private MyPanel panTree;
        private MyPanel panel2;
        private System.Windows.Forms.TreeView treeDevice;
        private System.Windows.Forms.PictureBox pictureBox1;
        private MyPanel panSearch;
        private MyPanel myPanel1;
        private System.Windows.Forms.RadioButton rbLocation;
        private System.Windows.Forms.RadioButton rbCloud;
        private System.Windows.Forms.RadioButton rbSDCard;
        private System.Windows.Forms.Label lbDeviceInfo;
        private System.Windows.Forms.Label lbDevice;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.DateTimePicker vTimePicker2;
        private System.Windows.Forms.DateTimePicker vTimePicker1;
        private System.Windows.Forms.Button btnSearch;
        private System.Windows.Forms.MonthCalendar vCalendar;
        private MyPanel panRecordList;
        private MyPanel myPanel2;
        private System.Windows.Forms.Button btnRPrev;
        private System.Windows.Forms.Button btnRNext;
        private VLCPlayer vlcPlayer1;
        private MyPanel panPlayback;
        /// <summary>
        /// Column order is fixed: 0 row number (absolute index plus one), 1 start, 2 end, 3
        /// duration, 4 size in MB, 5 path and 6 size in bytes (both zero width), 7 speed, 8
        /// progress; the download handlers address 7 and 8 by index and match rows by column 0.
        /// </summary>
        private System.Windows.Forms.ListView serchresListView;
        private System.Windows.Forms.ColumnHeader xuhao;
        private System.Windows.Forms.ColumnHeader startTime;
        private System.Windows.Forms.ColumnHeader endTime;
        private System.Windows.Forms.ColumnHeader timespans;
        private System.Windows.Forms.ColumnHeader fileSize;
        private System.Windows.Forms.ColumnHeader filepath;
        private System.Windows.Forms.ColumnHeader FileID;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.Button batchDown;
        private System.Windows.Forms.ColumnHeader columnHeader1;

        /// <summary>
        /// 子窗口挂架到父窗口控件
        /// </summary>
        /// <param name="hWndChild">子窗口句柄</param>
        /// <param name="hWndNewParent">父窗体控件句柄</param>
        /// <returns></returns>
        [System.Runtime.InteropServices.DllImport("user32.dll", SetLastError = true)]
        private static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; the worker, the timer and any download
            // clients are created without it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MeVideoReplay));
            this.imgList = new System.Windows.Forms.ImageList(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panPlayback = new MyPanel();
            this.vlcPlayer1 = new VLCPlayer();
            this.panRecordList = new MyPanel();
            this.serchresListView = new System.Windows.Forms.ListView();
            this.xuhao = new System.Windows.Forms.ColumnHeader();
            this.startTime = new System.Windows.Forms.ColumnHeader();
            this.endTime = new System.Windows.Forms.ColumnHeader();
            this.timespans = new System.Windows.Forms.ColumnHeader();
            this.fileSize = new System.Windows.Forms.ColumnHeader();
            this.filepath = new System.Windows.Forms.ColumnHeader();
            this.FileID = new System.Windows.Forms.ColumnHeader();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.myPanel2 = new MyPanel();
            this.batchDown = new System.Windows.Forms.Button();
            this.btnRPrev = new System.Windows.Forms.Button();
            this.btnRNext = new System.Windows.Forms.Button();
            this.panControl = new MyPanel();
            this.panTree = new MyPanel();
            this.panel2 = new MyPanel();
            this.treeDevice = new System.Windows.Forms.TreeView();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panSearch = new MyPanel();
            this.myPanel1 = new MyPanel();
            this.rbLocation = new System.Windows.Forms.RadioButton();
            this.rbCloud = new System.Windows.Forms.RadioButton();
            this.rbSDCard = new System.Windows.Forms.RadioButton();
            this.lbDeviceInfo = new System.Windows.Forms.Label();
            this.lbDevice = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.vTimePicker2 = new System.Windows.Forms.DateTimePicker();
            this.vTimePicker1 = new System.Windows.Forms.DateTimePicker();
            this.btnSearch = new System.Windows.Forms.Button();
            this.vCalendar = new System.Windows.Forms.MonthCalendar();
            this.panPlayback.SuspendLayout();
            this.panRecordList.SuspendLayout();
            this.myPanel2.SuspendLayout();
            this.panControl.SuspendLayout();
            this.panTree.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panSearch.SuspendLayout();
            this.myPanel1.SuspendLayout();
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
            // panPlayback
            // 
            this.panPlayback.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panPlayback.Controls.Add(this.vlcPlayer1);
            this.panPlayback.Controls.Add(this.panRecordList);
            this.panPlayback.Controls.Add(this.panControl);
            this.panPlayback.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panPlayback.Location = new System.Drawing.Point(0, 0);
            this.panPlayback.Name = "panPlayback";
            this.panPlayback.Size = new System.Drawing.Size(1000, 600);
            this.panPlayback.TabIndex = 1;
            // 
            // vlcPlayer1
            // 
            this.vlcPlayer1.cameraItem = null;
            this.vlcPlayer1.DisplayName = null;
            this.vlcPlayer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vlcPlayer1.duration = 0D;
            this.vlcPlayer1.IsAutoPlay = false;
            this.vlcPlayer1.IsLocation = false;
            this.vlcPlayer1.isPlaying = false;
            this.vlcPlayer1.IsReplay = false;
            this.vlcPlayer1.Location = new System.Drawing.Point(0, 0);
            this.vlcPlayer1.MediaSource = null;
            this.vlcPlayer1.Name = "vlcPlayer1";
            this.vlcPlayer1.Size = new System.Drawing.Size(763, 448);
            this.vlcPlayer1.TabIndex = 2;
            // 
            // panRecordList
            // 
            this.panRecordList.Controls.Add(this.serchresListView);
            this.panRecordList.Controls.Add(this.myPanel2);
            this.panRecordList.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panRecordList.Location = new System.Drawing.Point(0, 448);
            this.panRecordList.Name = "panRecordList";
            this.panRecordList.Size = new System.Drawing.Size(763, 150);
            this.panRecordList.TabIndex = 1;
            // 
            // serchresListView
            // 
            this.serchresListView.CheckBoxes = true;
            this.serchresListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.xuhao,
            this.startTime,
            this.endTime,
            this.timespans,
            this.fileSize,
            this.filepath,
            this.FileID,
            this.columnHeader1,
            this.columnHeader2});
            this.serchresListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.serchresListView.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.serchresListView.FullRowSelect = true;
            this.serchresListView.GridLines = true;
            this.serchresListView.Location = new System.Drawing.Point(0, 0);
            this.serchresListView.Name = "serchresListView";
            this.serchresListView.Size = new System.Drawing.Size(763, 125);
            this.serchresListView.TabIndex = 2;
            this.serchresListView.UseCompatibleStateImageBehavior = false;
            this.serchresListView.View = System.Windows.Forms.View.Details;
            // 
            // xuhao
            // 
            this.xuhao.Text = "序号";
            this.xuhao.Width = 50;
            // 
            // startTime
            // 
            this.startTime.Text = "开始时间";
            this.startTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.startTime.Width = 160;
            // 
            // endTime
            // 
            this.endTime.Text = "截止时间";
            this.endTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.endTime.Width = 160;
            // 
            // timespans
            // 
            this.timespans.Text = "时长(秒)";
            this.timespans.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.timespans.Width = 120;
            // 
            // fileSize
            // 
            this.fileSize.Text = "文件大小";
            this.fileSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.fileSize.Width = 100;
            // 
            // filepath
            // 
            this.filepath.Text = "文件路径";
            this.filepath.Width = 0;
            // 
            // FileID
            // 
            this.FileID.Text = "文件ID";
            this.FileID.Width = 0;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "速度";
            this.columnHeader1.Width = 80;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "进度";
            this.columnHeader2.Width = 80;
            // 
            // myPanel2
            // 
            this.myPanel2.Controls.Add(this.batchDown);
            this.myPanel2.Controls.Add(this.btnRPrev);
            this.myPanel2.Controls.Add(this.btnRNext);
            this.myPanel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.myPanel2.Location = new System.Drawing.Point(0, 125);
            this.myPanel2.Name = "myPanel2";
            this.myPanel2.Size = new System.Drawing.Size(763, 25);
            this.myPanel2.TabIndex = 0;
            // 
            // batchDown
            // 
            this.batchDown.Dock = System.Windows.Forms.DockStyle.Right;
            this.batchDown.Enabled = false;
            this.batchDown.Location = new System.Drawing.Point(688, 0);
            this.batchDown.Name = "batchDown";
            this.batchDown.Size = new System.Drawing.Size(75, 25);
            this.batchDown.TabIndex = 4;
            this.batchDown.Text = "批量下载";
            this.batchDown.UseVisualStyleBackColor = true;
            // 
            // btnRPrev
            // 
            this.btnRPrev.Enabled = false;
            this.btnRPrev.Location = new System.Drawing.Point(5, 1);
            this.btnRPrev.Name = "btnRPrev";
            this.btnRPrev.Size = new System.Drawing.Size(75, 23);
            this.btnRPrev.TabIndex = 3;
            this.btnRPrev.Text = "上一页";
            this.btnRPrev.UseVisualStyleBackColor = true;
            // 
            // btnRNext
            // 
            this.btnRNext.Enabled = false;
            this.btnRNext.Location = new System.Drawing.Point(95, 1);
            this.btnRNext.Name = "btnRNext";
            this.btnRNext.Size = new System.Drawing.Size(75, 23);
            this.btnRNext.TabIndex = 1;
            this.btnRNext.Text = "下一页";
            this.btnRNext.UseVisualStyleBackColor = true;
            // 
            // panControl
            // 
            this.panControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panControl.Controls.Add(this.panTree);
            this.panControl.Controls.Add(this.panSearch);
            this.panControl.Dock = System.Windows.Forms.DockStyle.Right;
            this.panControl.Location = new System.Drawing.Point(763, 0);
            this.panControl.Name = "panControl";
            this.panControl.Size = new System.Drawing.Size(235, 598);
            this.panControl.TabIndex = 0;
            // 
            // panTree
            // 
            this.panTree.Controls.Add(this.panel2);
            this.panTree.Controls.Add(this.pictureBox1);
            this.panTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panTree.Location = new System.Drawing.Point(0, 0);
            this.panTree.Name = "panTree";
            this.panTree.Size = new System.Drawing.Size(233, 294);
            this.panTree.TabIndex = 1;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.treeDevice);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 30);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(233, 264);
            this.panel2.TabIndex = 2;
            // 
            // treeDevice
            // 
            this.treeDevice.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeDevice.ImageIndex = 0;
            this.treeDevice.ImageList = this.imgList;
            this.treeDevice.Location = new System.Drawing.Point(0, 0);
            this.treeDevice.Name = "treeDevice";
            this.treeDevice.SelectedImageIndex = 0;
            this.treeDevice.Size = new System.Drawing.Size(233, 264);
            this.treeDevice.TabIndex = 1;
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
            // panSearch
            // 
            this.panSearch.Controls.Add(this.myPanel1);
            this.panSearch.Controls.Add(this.lbDeviceInfo);
            this.panSearch.Controls.Add(this.lbDevice);
            this.panSearch.Controls.Add(this.label1);
            this.panSearch.Controls.Add(this.label2);
            this.panSearch.Controls.Add(this.vTimePicker2);
            this.panSearch.Controls.Add(this.vTimePicker1);
            this.panSearch.Controls.Add(this.btnSearch);
            this.panSearch.Controls.Add(this.vCalendar);
            this.panSearch.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panSearch.Location = new System.Drawing.Point(0, 294);
            this.panSearch.Name = "panSearch";
            this.panSearch.Size = new System.Drawing.Size(233, 302);
            this.panSearch.TabIndex = 0;
            // 
            // myPanel1
            // 
            this.myPanel1.Controls.Add(this.rbLocation);
            this.myPanel1.Controls.Add(this.rbCloud);
            this.myPanel1.Controls.Add(this.rbSDCard);
            this.myPanel1.Location = new System.Drawing.Point(7, 241);
            this.myPanel1.Name = "myPanel1";
            this.myPanel1.Size = new System.Drawing.Size(220, 25);
            this.myPanel1.TabIndex = 9;
            // 
            // rbLocation
            // 
            this.rbLocation.AutoSize = true;
            this.rbLocation.Location = new System.Drawing.Point(145, 6);
            this.rbLocation.Name = "rbLocation";
            this.rbLocation.Size = new System.Drawing.Size(71, 16);
            this.rbLocation.TabIndex = 2;
            this.rbLocation.Text = "本地录像";
            this.rbLocation.UseVisualStyleBackColor = true;
            // 
            // rbCloud
            // 
            this.rbCloud.AutoSize = true;
            this.rbCloud.Location = new System.Drawing.Point(69, 4);
            this.rbCloud.Name = "rbCloud";
            this.rbCloud.Size = new System.Drawing.Size(59, 16);
            this.rbCloud.TabIndex = 1;
            this.rbCloud.Text = "云存储";
            this.rbCloud.UseVisualStyleBackColor = true;
            // 
            // rbSDCard
            // 
            this.rbSDCard.AutoSize = true;
            this.rbSDCard.Checked = true;
            this.rbSDCard.Location = new System.Drawing.Point(16, 4);
            this.rbSDCard.Name = "rbSDCard";
            this.rbSDCard.Size = new System.Drawing.Size(47, 16);
            this.rbSDCard.TabIndex = 0;
            this.rbSDCard.TabStop = true;
            this.rbSDCard.Text = "SD卡";
            this.rbSDCard.UseVisualStyleBackColor = true;
            // 
            // lbDeviceInfo
            // 
            this.lbDeviceInfo.AutoSize = true;
            this.lbDeviceInfo.Location = new System.Drawing.Point(124, 9);
            this.lbDeviceInfo.Name = "lbDeviceInfo";
            this.lbDeviceInfo.Size = new System.Drawing.Size(0, 12);
            this.lbDeviceInfo.TabIndex = 8;
            this.lbDeviceInfo.Visible = false;
            // 
            // lbDevice
            // 
            this.lbDevice.AutoSize = true;
            this.lbDevice.ForeColor = System.Drawing.Color.Red;
            this.lbDevice.Location = new System.Drawing.Point(77, 10);
            this.lbDevice.Name = "lbDevice";
            this.lbDevice.Size = new System.Drawing.Size(113, 12);
            this.lbDevice.TabIndex = 7;
            this.lbDevice.Text = "请选择要查看的设备";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(16, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 12);
            this.label1.TabIndex = 6;
            this.label1.Text = "设备名称";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(107, 218);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(17, 12);
            this.label2.TabIndex = 5;
            this.label2.Text = "到";
            // 
            // vTimePicker2
            // 
            this.vTimePicker2.CustomFormat = "HH:mm:ss";
            this.vTimePicker2.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.vTimePicker2.Location = new System.Drawing.Point(152, 216);
            this.vTimePicker2.Name = "vTimePicker2";
            this.vTimePicker2.ShowUpDown = true;
            this.vTimePicker2.Size = new System.Drawing.Size(75, 21);
            this.vTimePicker2.TabIndex = 3;
            // 
            // vTimePicker1
            // 
            this.vTimePicker1.CustomFormat = "HH:mm:ss";
            this.vTimePicker1.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.vTimePicker1.Location = new System.Drawing.Point(7, 218);
            this.vTimePicker1.Name = "vTimePicker1";
            this.vTimePicker1.ShowUpDown = true;
            this.vTimePicker1.Size = new System.Drawing.Size(75, 21);
            this.vTimePicker1.TabIndex = 2;
            // 
            // btnSearch
            // 
            this.btnSearch.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(106)))), ((int)(((byte)(186)))), ((int)(((byte)(235)))));
            this.btnSearch.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSearch.ForeColor = System.Drawing.Color.White;
            this.btnSearch.Location = new System.Drawing.Point(51, 267);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(150, 30);
            this.btnSearch.TabIndex = 1;
            this.btnSearch.Text = "查 询";
            this.btnSearch.UseVisualStyleBackColor = false;
            // 
            // vCalendar
            // 
            this.vCalendar.Location = new System.Drawing.Point(7, 29);
            this.vCalendar.Name = "vCalendar";
            this.vCalendar.TabIndex = 0;
            // 
            // MeVideoReplay
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panPlayback);
            this.Name = "MeVideoReplay";
            this.Size = new System.Drawing.Size(1000, 600);
            this.panPlayback.ResumeLayout(false);
            this.panRecordList.ResumeLayout(false);
            this.myPanel2.ResumeLayout(false);
            this.panControl.ResumeLayout(false);
            this.panTree.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panSearch.ResumeLayout(false);
            this.panSearch.PerformLayout();
            this.myPanel1.ResumeLayout(false);
            this.myPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// 同步文件信息
        /// </summary>
        private class SynFileInfo
        {
            //下载文件序列号
            private int docID;
            /// <summary>
            /// 文件名称
            /// </summary>
            private string docName;

            /// <summary>
            /// 文件大小
            /// </summary>
            private Int64 fileSize;

            /// <summary>
            /// 下载地址
            /// </summary>
            private Uri downPath;
            /// <summary>
            /// 相机下载地址
            /// </summary>
            private string downSDPath;
            /// <summary>
            /// 保存地址
            /// </summary>
            private string savePath;

            /// <summary>
            /// 上一次下载时间
            /// </summary>
            private DateTime lastTime;

            //下载文件序列号
            public int DocID
            {
                // Holds the index into RecordFileList, not a server id; the download handlers find
                // the list row whose number column equals DocID + 1.
                get { return docID; }
                set { docID = value; }
            }

            /// <summary>
            /// 文件名称
            /// </summary>
            public string DocName
            {
                // Built without an extension in batchDown_Click; StartDownLoad appends ".mp4" when
                // naming the target file.
                get { return docName; }
                set { docName = value; }
            }

            /// <summary>
            /// 文件大小
            /// </summary>
            public Int64 FileSize
            {
                get { return fileSize; }
                set { fileSize = value; }
            }

            /// <summary>
            /// 下载地址
            /// </summary>
            public Uri DownPath
            {
                // The URL resolved from the cloud file id at queue time.
                get { return downPath; }
                set { downPath = value; }
            }

            /// <summary>
            /// 相机下载地址
            /// </summary>
            public string DownSDPath
            {
                get { return downSDPath; }
                set { downSDPath = value; }
            }

            /// <summary>
            /// 保存地址
            /// </summary>
            public string SavePath
            {
                // A directory, not a file path; StartDownLoad combines it with DocName.
                get { return savePath; }
                set { savePath = value; }
            }

            /// <summary>
            /// 上一次下载时间
            /// </summary>
            public DateTime LastTime
            {
                // Set when the download starts; the progress handler divides all bytes received by
                // the seconds since then, so the shown speed is an average for the whole file.
                get { return lastTime; }
                set { lastTime = value; }
            }
        }

        /// <summary>
        /// One search result, whatever the source. Path means different things: for SD card results
        /// the camera's path string passed to PlayBack, for cloud results the file id passed to
        /// getDownFileURL, and for local results the full file path.
        /// </summary>
        private class RecordFileInfo
        {
            /// <summary>
            /// 录像路径
            /// </summary>
            private string path;

            /// <summary>
            /// 录像大小
            /// </summary>
            private long size;

            /// <summary>
            /// 开始时间
            /// </summary>
            private DateTime startTime;

            /// <summary>
            /// 结束时间
            /// </summary>
            private DateTime endTime;

            private int _Progress = 0;

            /// <summary>
            /// Set only to 100, when a cloud download succeeds; batchDown_Click skips entries that
            /// are not 0, so a downloaded file is not queued again within the same result set.
            /// </summary>
            public int Progress
            {
                get { return _Progress; }
                set { _Progress = value; }
            }

            /// <summary>
            /// 录像路径
            /// </summary>
            public string Path
            {
                get { return path; }
                set { path = value; }
            }

            /// <summary>
            /// 录像大小
            /// </summary>
            public long Size
            {
                // In bytes; the list shows it divided by 1024 * 1024 with two decimals, and the
                // download speed calculation does not use it.
                get { return size; }
                set { size = value; }
            }

            /// <summary>
            /// 开始时间
            /// </summary>
            public DateTime StartTime
            {
                get { return startTime; }
                set { startTime = value; }
            }

            /// <summary>
            /// 结束时间
            /// </summary>
            public DateTime EndTime
            {
                get { return endTime; }
                set { endTime = value; }
            }
        }

        /// <summary>
        /// Only wires events here; the search worker and the play timer are created later in the
        /// Load handler.
        /// </summary>
        public MeVideoReplay()
        {
            InitializeComponent();
            this.SetStyle(ControlStyles.UserPaint |
            ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer, true);
            this.UpdateStyles();
            this.DoubleBuffered = true;
            this.Load += MeVideoMonitor_Load;
            this.treeDevice.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(treeDevice_NodeMouseDoubleClick);
            this.btnSearch.Click += new EventHandler(btnSearch_Click);
            this.serchresListView.MouseDoubleClick += new MouseEventHandler(serchresListView_MouseDoubleClick);
            this.btnRPrev.Click += new EventHandler(btnRPrev_Click);
            this.btnRNext.Click += new EventHandler(btnRNext_Click);
            this.batchDown.Click += new EventHandler(batchDown_Click);
            this.vlcPlayer1.ClickPlayListBtn += new Action(vlcPlayer1_ClickPlayListBtn);
            this.vlcPlayer1.ClickNextPrevBtn += new Action<bool>(vlcPlayer1_ClickNextPrevBtn);
            this.vlcPlayer1.ClickOpenPlayBtn += new Action(vlcPlayer1_ClickOpenPlayBtn);
            this.vlcPlayer1.ClickFullscreenBtn += new Action<bool>(vlcPlayer1_ClickFullscreenBtn);
            this.vlcPlayer1.ClickPlayState += new Action<bool>(vlcPlayer1_ClickPlayState);
            // Revealed by SearchWorker_RunWorkerCompleted when rows are found, or toggled by the
            // player's playlist button.
            this.panRecordList.Visible = false;
        }

        /// <summary>
        /// Called with true to resume timer-driven playback and false to pause it. Because lvRowNum
        /// already points past the clip that was playing, resuming starts the next clip rather than
        /// the paused one.
        /// </summary>
        private void vlcPlayer1_ClickPlayState(bool obj)
        {
            if (obj)
            {
                // Count > lvRowNum - 1 means Count >= lvRowNum. With 5 results and lvRowNum 5 the
                // timer still starts, and its first tick stops it because no row is left.
                if (this.RecordFileList != null && this.RecordFileList.Count > this.lvRowNum - 1)
                {
                    this.UIThread(delegate ()
                    {
                        if (tmPlay == null || !tmPlay.Enabled)
                        {
                            tmPlay.Enabled = true;
                            tmPlay.Start();
                        }
                        // A short interval makes the next tick, which plays
                        // RecordFileList[lvRowNum], come soon instead of after the previous clip's
                        // full length.
                        tmPlay.Interval = 100;
                    });
                }
            }
            else
            {
                this.UIThread(delegate ()
                {
                    // Stopping the timer is what pauses the sequence; no tick means no next clip
                    // is started.
                    if (tmPlay != null && tmPlay.Enabled)
                    {
                        tmPlay.Enabled = false;
                        tmPlay.Stop();
                    }
                });
            }
        }

        private void vlcPlayer1_ClickFullscreenBtn(bool obj)
        {
            // true detaches the player to fill the primary screen; false puts it back into
            // panPlayback.
            if (obj)
                this.FullScreen();
            else
            {
                this.ExitFullScreen();
            }
        }

        private void vlcPlayer1_ClickOpenPlayBtn()
        {
            //播放本地视频
            System.Windows.Forms.OpenFileDialog open = new System.Windows.Forms.OpenFileDialog();
            // Plays a file chosen by the user outside the search results, starting in the
            // process's current directory.
            open.InitialDirectory = Environment.CurrentDirectory;
            open.Filter = "视频文件(mp4,wmv,avi,mpeg)|*.mp4;*.wmv;*.avi;*.mpeg";
            if (open.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                //播放
                if (tmPlay != null && tmPlay.Enabled)
                {
                    tmPlay.Enabled = false;
                    tmPlay.Stop();
                }
                if (this.vlcPlayer1.isPlaying)
                {
                    this.vlcPlayer1.Stop();
                }
                this.vlcPlayer1.Play(open.FileName, "", false, true, false);
            }
        }

        private void vlcPlayer1_ClickNextPrevBtn(bool obj)
        {
            // true means next and false means previous. Next needs only a short interval because
            // lvRowNum already points to the following clip.
            if (obj)
            {
                if (this.RecordFileList != null && this.RecordFileList.Count > this.lvRowNum - 1)
                {
                    this.tmPlay.Interval = 100;
                }
            }
            else
            {
                // lvRowNum is one past the playing clip, so stepping back two selects the one
                // before it. Example: while index 3 plays, lvRowNum is 4, becomes 2, and index 2
                // plays next. The check keeps the result from going below 0, so Previous does
                // nothing on the first clip.
                if (this.RecordFileList != null && this.lvRowNum > 1)
                {
                    this.lvRowNum -= 2;
                    this.tmPlay.Interval = 100;
                }
            }
        }

        private void vlcPlayer1_ClickPlayListBtn()
        {
            // Shows or hides the result list under the player without changing the search results.
            this.panRecordList.Visible = !this.panRecordList.Visible;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void InitMonitor()
        {
            // Just rebuilds the device tree and resets the date controls.
            this.InitDevice();
        }

        /// <summary>
        /// 初始化设备列表
        /// </summary>
        public void InitDevice()
        {
            // Stops the calendar from selecting future days.
            this.vCalendar.MaxDate = DateTime.Now;
            // The date-only string trims the time, so TodayDate is midnight of the current day.
            this.vCalendar.TodayDate = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd"));
            // The end picker defaults to the current time; the start picker keeps its designer
            // default.
            this.vTimePicker2.Value = DateTime.Now;
            this.treeDevice.Nodes.Clear();
            // With no device groups loaded the tree stays empty and no device can be chosen.
            if (GlobalClass.dtDeviceGroup != null && GlobalClass.dtDeviceGroup.Count > 0)
            {
                Common.InitDeviceTree(GlobalClass.dtDeviceGroup, this.treeDevice, GlobalClass.LUserInfo.UserCelId, true, false, true);
            }

        }

        /// <summary>
        /// Returns true only when no download is running, the worker is idle, a device is chosen
        /// and the start time is not after the end time; only then are the result lists, page
        /// index, row index and list view reset. Every refusal except the download case returns
        /// false without any message.
        /// </summary>
        public bool InitSearch()
        {
            if (this.isDownVideo)
            {
                MessageBox.Show("正在下载录像，稍后查询");
                return false;
            }
            if (this.m_SearchWorker.IsBusy)
            {
                // CancelAsync only sets a request flag, and IsBusy stays true until the worker's
                // completion runs, so while a search is running the check below normally fails and
                // false is returned.
                this.m_SearchWorker.CancelAsync();
            }
            if (!this.m_SearchWorker.IsBusy)
            {
                if (this.deviceItem != null)
                {
                    string datestr = this.vCalendar.SelectionStart.ToString("yyyy-MM-dd");
                    string timestr1 = vTimePicker1.Value.ToString("HH:mm:ss");
                    string timestr2 = vTimePicker2.Value.ToString("HH:mm:ss");
                    // The selected day is joined with each picker's time of day. Example: day D
                    // with pickers at 08:00:00 and 09:30:00 gives D 08:00:00 to D 09:30:00.
                    startDate = DateTime.Parse(datestr + " " + timestr1);
                    endDate = DateTime.Parse(datestr + " " + timestr2);
                    if (startDate <= endDate)
                    {
                        // Stops sequential playback of the old results before they are discarded.
                        if (this.tmPlay != null && this.tmPlay.Enabled)
                        {
                            this.tmPlay.Enabled = false;
                            this.tmPlay.Stop();
                        }
                        // New lists replace the old ones, so entries the timer or a paging button
                        // still refers to by index belong to the new search from here on.
                        this.RecordFileList = new List<RecordFileInfo>();
                        this.DownFileList = new List<SynFileInfo>();
                        ipage = 0;
                        this.lvRowNum = 0;
                        this.serchresListView.Items.Clear();
                        return true;
                    }
                }
            }
            return false;
        }

        private static Action bj;

        //初始化
        private void MeVideoMonitor_Load(object sender, EventArgs e)
        {
            // Runs once when the control loads and creates the objects that searching and playback
            // need.
            this.vCalendar.MaxDate = DateTime.Now;
            this.m_SearchWorker = new BackgroundWorker();
            m_SearchWorker.WorkerReportsProgress = true;
            m_SearchWorker.WorkerSupportsCancellation = true;
            m_SearchWorker.DoWork += new DoWorkEventHandler(SearchWorker_DoWork);
            m_SearchWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(SearchWorker_RunWorkerCompleted);

            tmPlay = new System.Windows.Forms.Timer();//创建定时器
            tmPlay.Tick += new EventHandler(timer_PlayVideo);
            // The timer is only configured here; SearchWorker_RunWorkerCompleted or a row
            // double-click starts it.
            tmPlay.Interval = 100;//设置定时器每次执行间隔时间（单位毫秒）100

        }

        //查询设备录像
        private void treeDevice_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Right-button double-clicks are ignored.
            if (e.Button == MouseButtons.Right)
                return;
            if (this.treeDevice.SelectedNode != null)
            {
                // The node's Name is the key into the global device table; nodes without an entry
                // leave deviceItem unchanged.
                if (GlobalClass.hstDeviceList != null && GlobalClass.hstDeviceList.ContainsKey(this.treeDevice.SelectedNode.Name))
                {
                    // If the entry is not an ItemDevice, the "as" cast sets deviceItem to null and
                    // the label keeps its old text.
                    deviceItem = GlobalClass.hstDeviceList[this.treeDevice.SelectedNode.Name] as ItemDevice;

                    if (this.deviceItem != null)
                    {
                        this.lbDevice.Text = this.treeDevice.SelectedNode.Text;
                    }

                }
            }
        }

        /// <summary>
        /// Sets the player up for the selected source, closing down whatever the previous search
        /// used, then runs the search on the worker thread.
        /// </summary>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            if (InitSearch())
            {
                if (this.rbSDCard.Checked)
                {
                    // SD card results cannot be downloaded, so the list shows no checkboxes for
                    // them.
                    this.serchresListView.CheckBoxes = false;
                    // If the previous search used the normal player, it is stopped and
                    // uninitialised; if it used the SD card, an open SD connection is closed, so
                    // each SD search reconnects.
                    if (this.searchType != 0)
                    {
                        if (this.vlcPlayer1.isPlaying)
                        {
                            this.vlcPlayer1.Stop();
                        }
                        this.vlcPlayer1.UnInit();

                    }
                    else
                    {
                        if (this.vlcPlayer1.cameraItem != null && this.vlcPlayer1.cameraItem.IsConnected)
                        {
                            this.vlcPlayer1.UnInitSDCard();
                        }
                    }
                    this.searchType = 0;
                    // Builds the camera connection from the selected device's details and the
                    // global decoder and stream settings; SearchSDCardVideo then waits for it to
                    // connect.
                    CameraItemInfo item = new CameraItemInfo(this.deviceItem.CameraIn, this.deviceItem.CameraNickName, this.deviceItem.CameraServerUrl, this.deviceItem.EquipAdmin, this.deviceItem.EquipPass, GlobalClass.sysConfig.DecoderType, GlobalClass.sysConfig.CodeStream, 1);
                    this.vlcPlayer1.cameraItem = item;
                    this.vlcPlayer1.isSDCard = true;
                    this.vlcPlayer1.InitSDCard();


                }
                else
                {
                    this.serchresListView.CheckBoxes = true;
                    // The reverse switch: close the SD connection if the previous search used it,
                    // otherwise reset the normal player before calling Init again.
                    if (this.searchType == 0)
                    {
                        if (this.vlcPlayer1.cameraItem != null && this.vlcPlayer1.cameraItem.IsConnected)
                        {
                            this.vlcPlayer1.UnInitSDCard();
                        }

                    }
                    else
                    {
                        if (this.vlcPlayer1.isPlaying)
                        {
                            this.vlcPlayer1.Stop();
                        }
                        this.vlcPlayer1.UnInit();

                    }
                    // The cloud button gives 1; otherwise the local button must be checked, giving
                    // 2.
                    this.searchType = this.rbCloud.Checked ? 1 : 2;
                    this.vlcPlayer1.isSDCard = false;
                    this.vlcPlayer1.Init();

                }
                // The button stays disabled with the searching text until
                // SearchWorker_RunWorkerCompleted restores it.
                this.btnSearch.Enabled = false;
                this.btnSearch.ForeColor = Color.White;
                this.btnSearch.Text = "正在搜索中...";
                this.m_SearchWorker.RunWorkerAsync();
            }

        }

        //下一页
        private void btnRNext_Click(object sender, EventArgs e)
        {
            // Only runs when rows exist beyond the current page.
            if (this.RecordFileList != null && ipage + 10 < this.RecordFileList.Count)
            {
                this.serchresListView.Items.Clear();
                if (this.RecordFileList != null && this.RecordFileList.Count > 0)
                {
                    // The guard above makes ipage + 10 less than Count, so k always starts at the
                    // next page.
                    int k = (ipage + 10) > this.RecordFileList.Count ? ipage : (ipage + 10);
                    // Shows up to 10 rows. Example: with 25 results and ipage 10, rows 20 to 24
                    // appear, ipage becomes 20, and since 30 is not below 25 Next is disabled.
                    while (k < (ipage + 20) && k < this.RecordFileList.Count)
                    {
                        RecordFileInfo itemrec = this.RecordFileList[k];
                        var item = new ListViewItem();
                        item.SubItems[0].Text = (k + 1).ToString();
                        item.SubItems.Add(itemrec.StartTime.ToString("yyyy-MM-dd HH:mm:ss"));
                        item.SubItems.Add(itemrec.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                        item.SubItems.Add(Unitily.getTimeSpans(itemrec.StartTime, itemrec.EndTime));
                        item.SubItems.Add(Math.Round((itemrec.Size / 1024 / 1024.0), 2).ToString() + "M");
                        item.SubItems.Add(itemrec.Path);
                        item.SubItems.Add(itemrec.Size.ToString());
                        item.SubItems.Add("0KB/S");
                        item.SubItems.Add(itemrec.Progress + "%");
                        // Shading uses the absolute index, so the stripe pattern matches the one
                        // DoWork builds.
                        if (k % 2 == 0)
                            item.BackColor = ColorTranslator.FromHtml("#BABABA");
                        this.UIThread(delegate
                        {
                            this.serchresListView.Items.Add(item);
                        });
                        k++;
                    }
                    // After advancing, ipage is always below Count, so Previous is enabled.
                    ipage += 10;
                    if (ipage < RecordFileList.Count)
                        btnRPrev.Enabled = true;
                    if (!(ipage + 10 < this.RecordFileList.Count))
                        btnRNext.Enabled = false;

                }
            }
        }

        //上一页
        private void btnRPrev_Click(object sender, EventArgs e)
        {
            // Clears the list before any check, unlike btnRNext_Click.
            this.serchresListView.Items.Clear();
            if (this.RecordFileList != null && this.RecordFileList.Count > 0)
            {

                // ipage is the start of the current page, so rows ipage - 10 to ipage - 1 form the
                // previous page. Example: with ipage 20, rows 10 to 19 are shown and ipage becomes
                // 10.
                int k = (ipage - 10) >= 0 ? (ipage - 10) : 0;
                while (k < ipage && k < this.RecordFileList.Count)
                {
                    RecordFileInfo itemrec = this.RecordFileList[k];
                    var item = new ListViewItem();
                    item.SubItems[0].Text = (k + 1).ToString();
                    item.SubItems.Add(itemrec.StartTime.ToString("yyyy-MM-dd HH:mm:ss"));
                    item.SubItems.Add(itemrec.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                    item.SubItems.Add(Unitily.getTimeSpans(itemrec.StartTime, itemrec.EndTime));
                    item.SubItems.Add(Math.Round((itemrec.Size / 1024 / 1024.0), 2).ToString() + "M");
                    item.SubItems.Add(itemrec.Path);
                    item.SubItems.Add(itemrec.Size.ToString());
                    item.SubItems.Add("0KB/S");
                    item.SubItems.Add(itemrec.Progress + "%");
                    if (k % 2 == 0)
                        item.BackColor = ColorTranslator.FromHtml("#BABABA");
                    this.UIThread(delegate
                    {
                        this.serchresListView.Items.Add(item);
                    });
                    k++;
                }
                // Next is re-enabled whenever the page being left started at 10 or later.
                if (!(ipage < 10))
                    btnRNext.Enabled = true;
                ipage = ((ipage - 10) >= 0 ? (ipage - 10) : 0);
                // Back on the first page, Previous is disabled again.
                if (ipage == 0)
                    btnRPrev.Enabled = false;
            }
        }

        //列表双击播放视频
        private void serchresListView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Makes the double-clicked row the next clip the timer plays.
            if (this.serchresListView.SelectedItems != null && this.serchresListView.SelectedItems.Count > 0)
            {
                //序号
                this.lvRowNum = int.Parse(this.serchresListView.SelectedItems[0].SubItems[0].Text) - 1;
                this.UIThread(delegate
                {
                    // A stopped timer is started, and a running one has its wait shortened to 100
                    // ms; either way the next tick plays the chosen row.
                    if (tmPlay == null || !tmPlay.Enabled)
                    {
                        tmPlay.Interval = 100;
                        tmPlay.Start();
                    }
                    else
                    {
                        tmPlay.Interval = 100;
                    }
                });


            }
        }

        //批量下载
        private void batchDown_Click(object sender, EventArgs e)
        {
            // Acts on the checked rows only, and what it does depends on the source of the current
            // results.
            if (this.serchresListView.CheckedItems.Count > 0)
            {
                if (this.searchType == 1)
                {
                    // Set before queuing so that InitSearch refuses new searches while files
                    // download.
                    this.isDownVideo = true;
                    this.isDownFailed = false;

                    this.batchDown.Enabled = false;
                    foreach (ListViewItem item in this.serchresListView.CheckedItems)
                    {
                        // Row number minus one gives the record's index in RecordFileList.
                        int k = int.Parse(item.SubItems[0].Text) - 1;
                        if (this.RecordFileList != null && this.RecordFileList.Count > k)
                        {
                            RecordFileInfo itemrec = this.RecordFileList[k];
                            // Files already downloaded in this result set have Progress 100 and
                            // are skipped.
                            if (itemrec.Progress == 0)
                            {
                                if (this.DownFileList != null)
                                {
                                    SynFileInfo m_SynFileInfo = new SynFileInfo();
                                    m_SynFileInfo.DocID = k;
                                    // The name joins the start timestamp and the end time of day,
                                    // for example "Cloud" + start as yyyyMMddHHmmss + "_" + end as
                                    // HHmmss.
                                    m_SynFileInfo.DocName = "Cloud" + itemrec.StartTime.ToString("yyyyMMddHHmmss") + "_" + itemrec.EndTime.ToString("HHmmss");
                                    GetCloudSevice GServices = new GetCloudSevice(this.deviceItem.CameraIn);
                                    // Path holds the cloud file id here; it is turned into a
                                    // download URL for each file when the file is queued.
                                    var url = GServices.getDownFileURL(itemrec.Path);
                                    m_SynFileInfo.DownPath = new Uri(url.URL);
                                    m_SynFileInfo.FileSize = itemrec.Size;
                                    // Files go to a folder named after the camera under the
                                    // download directory, which is created if missing.
                                    m_SynFileInfo.SavePath = Path.Combine(GlobalClass.sysConfig.DownLoadPath, this.deviceItem.CameraNickName);
                                    if (!System.IO.Directory.Exists(m_SynFileInfo.SavePath))
                                    {
                                        System.IO.Directory.CreateDirectory(m_SynFileInfo.SavePath);
                                    }
                                    this.DownFileList.Add(m_SynFileInfo);
                                }
                            }

                        }
                    }
                    // If every checked row was already downloaded, nothing is queued and the
                    // button and flag are reset at once.
                    if (this.DownFileList.Count > 0)
                    {
                        // Caps the process-wide thread pool, not only these downloads.
                        System.Threading.ThreadPool.SetMaxThreads(3, 3);
                        // WebClient raises its events through the synchronization context captured
                        // when each download starts, here the UI thread, so completions cannot
                        // remove items from DownFileList while this loop runs, and the handlers
                        // can touch the list view directly.
                        foreach (var item in this.DownFileList)
                        {
                            StartDownLoad(item);
                        }
                    }
                    else
                    {
                        isDownVideo = false;
                        this.batchDown.Enabled = true;
                    }

                }
                else if (this.searchType == 0)
                {
                    // SD card recordings cannot be downloaded; the message tells the user to read
                    // the card on a computer.
                    MessageBox.Show("暂不支持下载，请将设备存储卡在电脑上查看");
                }
                else if (this.searchType == 2)
                {
                    // Local recordings are already on disk, so their folder is opened in Explorer
                    // instead.
                    System.Diagnostics.Process.Start("explorer.exe", Path.Combine(GlobalClass.sysConfig.VodiePath, this.deviceItem.CameraNickName));
                }

            }

        }


        /// <summary>
        /// Starts one asynchronous download per file with its own WebClient and passes the
        /// SynFileInfo as user state, so both handlers know which record and row each event belongs
        /// to.
        /// </summary>
        private void StartDownLoad(SynFileInfo m_SynFileInfo)
        {
            //开始读取
            m_SynFileInfo.LastTime = DateTime.Now;
            WebClient myWebClient = new WebClient();
            myWebClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(client_DownloadProgressChanged);
            myWebClient.DownloadFileCompleted += new AsyncCompletedEventHandler(client_DownloadFileCompleted);
            myWebClient.DownloadFileAsync(m_SynFileInfo.DownPath, Path.Combine(m_SynFileInfo.SavePath, m_SynFileInfo.DocName + ".mp4"), m_SynFileInfo);
        }

        //下载完成
        private void client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // A download counts as done only when it ended with no error and was not cancelled.
            SynFileInfo item = (SynFileInfo)e.UserState;
            bool isDone = e.Error == null && !e.Cancelled;
            if (!isDone)
                this.isDownFailed = true;
            // InitSearch refuses to run while isDownVideo is set, so RecordFileList is still the
            // list the batch was built from and DocID stays a valid index.
            if (this.RecordFileList != null && this.RecordFileList.Count > item.DocID)
            {
                // Progress 100 keeps this record out of later batches from the same results.
                if (isDone)
                    this.RecordFileList[item.DocID].Progress = 100;
                if (this.DownFileList != null)
                {
                    this.DownFileList.Remove(item);
                }
            }
            // Only the current page is in the list view, so a file whose row is on another page
            // updates nothing here but still has its Progress recorded.
            foreach (ListViewItem lvitem in this.serchresListView.Items)
            {
                if (lvitem.SubItems[0].Text == (item.DocID + 1).ToString())
                {
                    lvitem.SubItems[8].Text = isDone ? "100%" : "0%";
                    lvitem.SubItems[7].Text = "0 KB/S";
                    break;
                }
            }
            // When the last queued file finishes, the button is re-enabled, the result is
            // reported, the download folder is opened and searching is allowed again.
            if (this.DownFileList.Count == 0)
            {
                this.batchDown.Enabled = true;
                System.Windows.Forms.MessageBox.Show(this.isDownFailed ? "部分录像下载失败" : "下载完成");
                System.Diagnostics.Process.Start("explorer.exe", Path.Combine(GlobalClass.sysConfig.DownLoadPath, this.deviceItem.CameraNickName));
                this.isDownVideo = false;
            }
        }

        //进度
        private void client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // Updates the progress and average-speed columns of the file's row if that row is on
            // the current page.
            SynFileInfo item = (SynFileInfo)e.UserState;
            foreach (ListViewItem lvitem in this.serchresListView.Items)
            {
                if (lvitem.SubItems[0].Text == (item.DocID + 1).ToString())
                {
                    lvitem.SubItems[8].Text = e.ProgressPercentage + "%";
                    // Average speed since the start: 5 MB (5242880 bytes) received after 10 s
                    // gives 524288 B/s, shown as "512KB/S".
                    double timespan = (DateTime.Now - item.LastTime).TotalSeconds;
                    lvitem.SubItems[7].Text = GetAutoSizeString(Convert.ToDouble(e.BytesReceived / timespan), 2) + "/S";
                    break;
                }
            }

        }

        /// <summary>
        /// Picks the largest unit in which the value is below 1024 and rounds it to roundCount
        /// decimals. Example: 1536 with 2 gives "1.5KB".
        /// </summary>
        private string GetAutoSizeString(double size, int roundCount)
        {
            // The 1L makes the terabyte threshold a long; 1024 to the fourth power does not fit in
            // an int, while the smaller thresholds do.
            if (1024 > size)
                return Math.Round(size, roundCount) + "B";
            else if (1024 * 1024 > size)
                return Math.Round(size / 1024, roundCount) + "KB";
            else if (1024 * 1024 * 1024 > size)
                return Math.Round(size / 1024 / 1024, roundCount) + "MB";
            else if (1L * 1024 * 1024 * 1024 * 1024 > size)
                return Math.Round(size / 1024 / 1024 / 1024, roundCount) + "GB";
            else
                return Math.Round(size / 1024 / 1024 / 1024 / 1024, roundCount) + "TB";

        }



        /// <summary>
        /// 搜索录像结果
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SearchWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread; searchType was set by btnSearch_Click before
            // RunWorkerAsync.
            if (this.searchType == 0)
            {
                this.SearchSDCardVideo();
            }
            else if (this.searchType == 2)
            {
                this.SearchLocationVideo();
            }
            else if (this.searchType == 1)
            {
                this.SearchCloudVideo();
            }
            if (this.RecordFileList != null && this.RecordFileList.Count > 0)
            {
                // DoWork runs on the worker thread, so list view changes go through UIThreadInvoke.
                // Each waits until it has been applied: Mono's message queue can run posted
                // delegates out of order once more are pending than it holds, and the rows must be
                // in place, in order, before the completion starts playback.
                this.UIThreadInvoke(delegate
                {
                    this.serchresListView.Items.Clear();
                });
                // Builds the first page: ipage is 0 after InitSearch, so rows 0 to pagenum - 1 are
                // added.
                for (int k = ipage; k < ipage + pagenum && k < this.RecordFileList.Count; k++)
                {
                    RecordFileInfo itemrec = this.RecordFileList[k];
                    var item = new ListViewItem();
                    item.SubItems[0].Text = (k + 1).ToString();
                    item.SubItems.Add(itemrec.StartTime.ToString("yyyy-MM-dd HH:mm:ss"));
                    item.SubItems.Add(itemrec.EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                    item.SubItems.Add(Unitily.getTimeSpans(itemrec.StartTime, itemrec.EndTime));
                    item.SubItems.Add(Math.Round((itemrec.Size / 1024 / 1024.0), 2).ToString() + "M");
                    item.SubItems.Add(itemrec.Path);
                    item.SubItems.Add(itemrec.Size.ToString());
                    item.SubItems.Add("0KB/S");
                    item.SubItems.Add(itemrec.Progress + "%");
                    if (k % 2 == 0)
                        item.BackColor = ColorTranslator.FromHtml("#BABABA");
                    this.UIThreadInvoke(delegate
                    {
                        this.serchresListView.Items.Add(item);
                    });
                }

                Thread.Sleep(200);
            }
            else
            {
                // No message for cloud searches: SearchCloudVideo shows the server's message when
                // the call fails, and an empty successful result shows nothing.
                if (this.searchType != 1)
                {
                    // The message box is routed through UIThread because this code runs on the
                    // worker thread.
                    this.UIThread(delegate
                    {
                        MessageBox.Show("未查询到录像", "录像查询结果");
                    });
                }

            }
        }

        //搜索完成
        private void SearchWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs on the UI thread. The timer starts even when nothing was found; its first tick
            // then finds no row and stops it, and otherwise the first tick plays row 0.
            if (tmPlay == null || !tmPlay.Enabled)
            {
                tmPlay.Interval = 100;
                tmPlay.Enabled = true;
                tmPlay.Start();
            }
            if (this.RecordFileList != null && this.RecordFileList.Count > 0)
            {
                this.btnRPrev.Enabled = false;
                // Next is enabled only when there is more than one page.
                if (this.RecordFileList.Count > pagenum)
                {
                    this.btnRNext.Enabled = true;
                }
                this.panRecordList.Visible = true;
                // Batch download is offered for cloud and local results only.
                if (this.searchType != 0)
                    this.batchDown.Enabled = true;
            }
            else
            {
                this.btnRPrev.Enabled = false;
                this.btnRNext.Enabled = false;
                this.batchDown.Enabled = false;
            }
            // Restores the button changed in btnSearch_Click.
            this.btnSearch.Enabled = true;
            this.btnSearch.Text = "查 询";
        }

        //播放视频
        private void timer_PlayVideo(object sender, EventArgs e)
        {
            // Past the last row, the sequence ends by stopping the timer.
            if (RecordFileList == null || lvRowNum >= RecordFileList.Count)
            {
                this.tmPlay.Stop();
                return;
            }
            // Default wait used when nothing below sets one, for example when the SD camera is not
            // connected; that row is then skipped and the next is tried after 20 s.
            tmPlay.Interval = 20000;
            if (this.searchType == 0)
            {
                if (this.vlcPlayer1.cameraItem != null && this.vlcPlayer1.cameraItem.IsConnected && this.RecordFileList.Count > this.lvRowNum)
                {
                    RecordFileInfo itemrec = this.RecordFileList[this.lvRowNum];
                    // The cast applies to TotalSeconds before multiplying, so whole seconds are
                    // kept: a 90.7 s clip gives 90000 ms.
                    this.UIThread(delegate { this.tmPlay.Interval = (int)(itemrec.EndTime - itemrec.StartTime).TotalSeconds * 1000; });
                    //sd卡回放视频播放
                    this.vlcPlayer1.PlayBack(itemrec.Path, (itemrec.EndTime - itemrec.StartTime).TotalSeconds, -1);
                }
            }
            else if (this.searchType == 1)
            {
                // Cloud files are played by URL, which is looked up afresh from the stored file id
                // on every tick.
                RecordFileInfo itemrec = this.RecordFileList[this.lvRowNum];
                GetCloudSevice GServices = new GetCloudSevice(this.deviceItem.CameraIn);
                var url = GServices.getDownFileURL(itemrec.Path);
                this.vlcPlayer1.Play(url.URL, "", false, true, false);
                this.UIThread(delegate
                {
                    // Uses the duration the player reports when it is above 0, otherwise the
                    // record's start-to-end span.
                    if (this.vlcPlayer1.duration > 0)
                    {
                        this.tmPlay.Interval = (int)(this.vlcPlayer1.duration * 1000);
                    }
                    else
                    {
                        this.tmPlay.Interval = (int)(itemrec.EndTime - itemrec.StartTime).TotalSeconds * 1000;
                    }
                });
            }
            else if (this.searchType == 2)
            {
                RecordFileInfo itemrec = this.RecordFileList[this.lvRowNum];

                // Local files are played from their full path.
                this.vlcPlayer1.Play(itemrec.Path, "", false, true, false);
                this.UIThread(delegate
                {
                    if (this.vlcPlayer1.duration > 0)
                    {
                        // Same choice as for cloud, except that a span of 0 or less leaves the 20
                        // s default in place.
                        this.tmPlay.Interval = (int)(this.vlcPlayer1.duration * 1000);
                    }
                    else if ((int)(itemrec.EndTime - itemrec.StartTime).TotalSeconds > 0)
                    {
                        this.tmPlay.Interval = (int)(itemrec.EndTime - itemrec.StartTime).TotalSeconds * 1000;
                    }
                });
            }
            //启动列表下一条
            lvRowNum++;
        }

        //搜索SD卡视频
        private void SearchSDCardVideo()
        {
            // Runs on the worker thread and polls every 200 ms until the camera connection opened
            // in btnSearch_Click is up; it gives up with a message once the player's reNum reaches
            // 20.
            while (!this.vlcPlayer1.cameraItem.IsConnected)
            {
                if (this.vlcPlayer1.reNum >= 20)
                {
                    MessageBox.Show("设备连接不成功，无法查询到相机录像", "搜索设备录像失败");
                    return;
                }
                Thread.Sleep(200);
            }
            try
            {

                // The search range is passed as yyyyMMddHHmmss strings.
                List<RecordFile> list = this.vlcPlayer1.SearchRecord(startDate.ToString("yyyyMMddHHmmss"), endDate.ToString("yyyyMMddHHmmss"), 0, 1000);

                if (list != null && list.Count > 0)
                {
                    foreach (RecordFile item in list)
                    {
                        DateTime start = DateTime.ParseExact(item.Time, "yyyyMMddHHmmss", null);
                        // The end time is taken from the text after the last '_' in the path,
                        // which must be exactly 14 digits in yyyyMMddHHmmss form.
                        string endstr = item.Path.Substring(item.Path.LastIndexOf('_') + 1, item.Path.Length - item.Path.LastIndexOf('_') - 1);
                        DateTime end = DateTime.ParseExact(endstr, "yyyyMMddHHmmss", null);
                        RecordFileInfo itemrec = new RecordFileInfo();
                        itemrec.Path = item.Path;
                        // A parse failure here, or in either date, throws into the catch below,
                        // which ends the loop; records added before it stay in the list.
                        itemrec.Size = int.Parse(item.Size);
                        itemrec.StartTime = start;
                        itemrec.EndTime = end;
                        this.RecordFileList.Add(itemrec);
                    }
                }
            }
            catch (Exception)
            {
                //录像查询失败
            }
        }

        //读取云存储视频
        private void SearchCloudVideo()
        {
            // Runs on the worker thread and keeps only the files lying entirely inside the
            // requested range.
            GetCloudSevice GServices = new GetCloudSevice(this.deviceItem.CameraIn);
            var result = GServices.getCloudFileList(this.deviceItem.CameraIn, startDate, endDate, 1, 2000);
            // Code 1 is the only result treated as success; any other code shows the server's
            // message.
            if (result != null && result.Code == 1)
            {
                List<PrireRex.Model.File> list = result.FileList;
                foreach (var objfile in list)
                {
                    // Times come from the file name, with the creation and last-operation dates as
                    // fallbacks when the name cannot be parsed.
                    DateTime start = GetFileDateTime(objfile.Name, true, DateTime.Parse(objfile.CreateDate));
                    DateTime end = GetFileDateTime(objfile.Name, false, DateTime.Parse(objfile.LastOpTime));
                    // The end time from a name carries the start's date, so a recording across
                    // midnight parses as ending before it starts. Example: start 23:58:00, end
                    // read as 00:02:00 the same day, moved to the next day.
                    if (start > end)
                    {
                        end = end.AddDays(1);
                    }
                    // Files that only overlap the start or end of the range are dropped.
                    if (start >= startDate && end <= endDate)
                    {
                        RecordFileInfo itemrec = new RecordFileInfo();
                        itemrec.StartTime = start;
                        itemrec.EndTime = end;
                        // The file id is kept as Path and later passed to getDownFileURL for both
                        // playback and download.
                        itemrec.Path = objfile.Id.ToString();
                        itemrec.Size = objfile.Size;
                        this.RecordFileList.Add(itemrec);
                    }
                }
            }
            else if (result != null)
            {
                MessageBox.Show(result.Message);
            }
        }

        /// <summary>
        /// 从录像文件名解析开始或结束时间，解析失败时返回默认时间
        /// </summary>
        /// <param name="fileName">录像文件名</param>
        /// <param name="isStartDt">true：开始时间 false：结束时间</param>
        /// <param name="dt">默认时间</param>
        /// <returns></returns>
        private DateTime GetFileDateTime(string fileName, bool isStartDt, DateTime dt)
        {
            // Returns dt unless the name parses, so any mismatch or exception leaves the fallback
            // in place.
            DateTime result = dt;
            try
            {
                // "TYY" plus 14 digits is 17 characters, so a name without an underscore gets one
                // between the start stamp and the end time; a shorter name makes Insert throw,
                // which the catch below absorbs.
                if (fileName.IndexOf("_") < 0)
                {
                    fileName = fileName.Insert(17, "_");
                }
                // Groups 1 to 6 are the start date and time, and 7 to 9 the end time of day; the
                // end has no date of its own, so it borrows the start's.
                string pattern = "TYY(\\d{4})(\\d{2})(\\d{2})(\\d{2})(\\d{2})(\\d{2})_(\\d{2})(\\d{2})(\\d{2})[.]mp4";
                string datestr;
                if (isStartDt)
                    datestr = Regex.Replace(fileName, pattern, "${1}-${2}-${3} ${4}:${5}:${6}", RegexOptions.IgnoreCase | RegexOptions.Multiline);
                else
                    datestr = Regex.Replace(fileName, pattern, "${1}-${2}-${3} ${7}:${8}:${9}", RegexOptions.IgnoreCase | RegexOptions.Multiline);
                if (!string.IsNullOrEmpty(datestr))
                {
                    DateTime parsed;
                    if (DateTime.TryParse(datestr, out parsed))
                        result = parsed;
                }
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        /// 读取本地视频
        /// </summary>
        private void SearchLocationVideo()
        {
            // Reads the same camera-named folder that batchDown_Click opens for local results; the
            // search's date and time range is not applied to local files.
            DirectoryInfo dirInfo = new DirectoryInfo(Path.Combine(GlobalClass.sysConfig.VodiePath, this.deviceItem.CameraNickName));

            // A missing folder leaves the list empty, so DoWork reports that nothing was found.
            if (dirInfo.Exists)
            {
                // 递归获取文件夹下所有文件
                this.RecurGetFiles(dirInfo);
            }

        }

        // 递归获取文件夹下所有文件
        private void RecurGetFiles(DirectoryInfo dirInfo)
        {
            // 检索表示当前目录的文件和子目录
            FileInfo[] files = dirInfo.GetFiles();
            // Files of the current folder are added before its subfolders are searched
            // depth-first.
            for (int i = 0; i < files.Length; i++)
            {
                var fileinfo = files[i];
                // The extension check is case-insensitive and accepts the same four types as the
                // open-file dialog.
                if (fileinfo.Extension.ToUpper() == ".MP4" || fileinfo.Extension.ToUpper() == ".WMV" || fileinfo.Extension.ToUpper() == ".AVI" || fileinfo.Extension.ToUpper() == ".MPEG")
                {
                    RecordFileInfo itemFile = new RecordFileInfo();
                    itemFile.Path = fileinfo.FullName;
                    // File system times stand in for the recording span: creation time as start
                    // and last write time as end.
                    itemFile.StartTime = fileinfo.CreationTime;
                    itemFile.EndTime = fileinfo.LastWriteTime;
                    itemFile.Size = fileinfo.Length;
                    this.RecordFileList.Add(itemFile);
                }
            }
            // 获得子文件夹
            var paths = dirInfo.GetDirectories();
            for (int i = 0; i < paths.Length; i++)
            {
                var d = paths[i];
                // 递归调用
                RecurGetFiles(d);
            }
        }



        // 全屏播放
        private void FullScreen()
        {
            // 播放器全屏化  
            this.vlcPlayer1.Dock = DockStyle.None;
            // The player is undocked and sized to the primary screen before it leaves its panel.
            this.vlcPlayer1.Left = 0;
            this.vlcPlayer1.Top = 0;
            this.vlcPlayer1.Width = Screen.PrimaryScreen.Bounds.Width;
            this.vlcPlayer1.Height = Screen.PrimaryScreen.Bounds.Height;
            // Hooks Escape on the player and all its child controls so that whichever has focus
            // can end full screen.
            this.AddEventKeyUp(this.vlcPlayer1);
            // A zero parent handle makes the player a top-level window on the desktop.
            MeVideoReplay.SetParent(this.vlcPlayer1.Handle, IntPtr.Zero);
            // Hides the hosting form so only the player remains visible; ExitFullScreen shows it
            // again.
            this.FindForm().Hide();
            this.vlcPlayer1.Focus();
        }

        /// <summary> 
        /// 对控件及其子控件添加键盘按下后的事件
        /// </summary> 
        /// <param name="control">控件局柄</param> 
        private void AddEventKeyUp(Control control)
        {
            // Walks the control tree recursively and attaches the same handler at every level.
            if (control != null)
            {
                control.KeyUp += new KeyEventHandler
                    (this.control_KeyUp);
                foreach (Control subControl in control.Controls)
                {
                    this.AddEventKeyUp(subControl);
                }
            }
        }

        void control_KeyUp(object sender, KeyEventArgs e)
        {
            // Escape is the only key handled; it leaves full screen.
            if (e.KeyCode == Keys.Escape)
            {
                if (this.vlcPlayer1 != null)
                {
                    this.ExitFullScreen();
                }
            }
        }

        //退出全屏
        private void ExitFullScreen()
        {
            // Reverses FullScreen: the player goes back into panPlayback, fills it again, and the
            // hosting form reappears. It is reached from Escape or from the player's full-screen
            // button with false.
            MeVideoReplay.SetParent(this.vlcPlayer1.Handle, this.panPlayback.Handle);
            this.vlcPlayer1.Dock = DockStyle.Fill;
            this.FindForm().Show();
        }
    }
}
