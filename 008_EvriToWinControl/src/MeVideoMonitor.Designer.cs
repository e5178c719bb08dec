namespace EvriTo.WinControl
{
    partial class MeVideoMonitor
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MeVideoMonitor));
            this.imgList = new System.Windows.Forms.ImageList(this.components);
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.panMonitor = new MyPanel();
            this.panLeft = new MyPanel();
            this.panContainer = new MyPanel();
            this.panVideoShow = new MyPanel();
            this.VideoPanel = new MyPanel();
            this.panScreen = new MyPanel();
            this.panControl2 = new MyPanel();
            this.btnAlarm = new System.Windows.Forms.PictureBox();
            this.btnDirection = new System.Windows.Forms.PictureBox();
            this.panel3 = new MyPanel();
            this.btnStopRotate = new System.Windows.Forms.Button();
            this.pboxV1 = new System.Windows.Forms.PictureBox();
            this.pboxV4 = new System.Windows.Forms.PictureBox();
            this.pboxV6 = new System.Windows.Forms.PictureBox();
            this.pboxV8 = new System.Windows.Forms.PictureBox();
            this.pboxV9 = new System.Windows.Forms.PictureBox();
            this.pboxV12 = new System.Windows.Forms.PictureBox();
            this.pboxV16 = new System.Windows.Forms.PictureBox();
            this.pboxFullScreen = new System.Windows.Forms.PictureBox();
            this.btnListen = new System.Windows.Forms.PictureBox();
            this.btnTalk = new System.Windows.Forms.PictureBox();
            this.btnVideo = new System.Windows.Forms.PictureBox();
            this.btnCamera = new System.Windows.Forms.PictureBox();
            this.panSplit = new MyPanel();
            this.panRight = new MyPanel();
            this.panTree = new MyPanel();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.treeDevice = new System.Windows.Forms.TreeView();
            this.myPanel1 = new MyPanel();
            this.txtSearch = new System.Windows.Forms.TextBox();
            this.pboxSearchbtn = new System.Windows.Forms.PictureBox();
            this.pboxSearchtxt = new System.Windows.Forms.PictureBox();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.panel2 = new MyPanel();
            this.treeLocalDevice = new System.Windows.Forms.TreeView();
            this.panel1 = new MyPanel();
            this.btnSearchLocal = new System.Windows.Forms.Button();
            this.panControl = new MyPanel();
            this.pictureBox26 = new System.Windows.Forms.PictureBox();
            this.MovePreset = new System.Windows.Forms.Button();
            this.SetPreset = new System.Windows.Forms.Button();
            this.cbPreset = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.ApertureOut = new System.Windows.Forms.PictureBox();
            this.label3 = new System.Windows.Forms.Label();
            this.ApertureIn = new System.Windows.Forms.PictureBox();
            this.FocusOut = new System.Windows.Forms.PictureBox();
            this.label2 = new System.Windows.Forms.Label();
            this.FocusIn = new System.Windows.Forms.PictureBox();
            this.btnZoomOut = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnZoomIn = new System.Windows.Forms.PictureBox();
            this.btnDown = new System.Windows.Forms.PictureBox();
            this.btnUp = new System.Windows.Forms.PictureBox();
            this.btnRight = new System.Windows.Forms.PictureBox();
            this.btnLeft = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panMonitor.SuspendLayout();
            this.panLeft.SuspendLayout();
            this.panContainer.SuspendLayout();
            this.panVideoShow.SuspendLayout();
            this.panControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnAlarm)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnDirection)).BeginInit();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pboxV1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pboxV4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pboxV6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pboxV8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pboxV9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pboxV12)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pboxV16)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pboxFullScreen)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnListen)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnTalk)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnVideo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnCamera)).BeginInit();
            this.panRight.SuspendLayout();
            this.panTree.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.myPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pboxSearchbtn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pboxSearchtxt)).BeginInit();
            this.tabPage3.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox26)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ApertureOut)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ApertureIn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FocusOut)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FocusIn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnZoomOut)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnZoomIn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnUp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnRight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnLeft)).BeginInit();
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
            // panMonitor
            // 
            this.panMonitor.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(237)))), ((int)(((byte)(235)))));
            this.panMonitor.Controls.Add(this.panLeft);
            this.panMonitor.Controls.Add(this.panSplit);
            this.panMonitor.Controls.Add(this.panRight);
            this.panMonitor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panMonitor.Location = new System.Drawing.Point(0, 0);
            this.panMonitor.Name = "panMonitor";
            this.panMonitor.Size = new System.Drawing.Size(1000, 600);
            this.panMonitor.TabIndex = 0;
            // 
            // panLeft
            // 
            this.panLeft.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(237)))), ((int)(((byte)(235)))));
            this.panLeft.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panLeft.Controls.Add(this.panContainer);
            this.panLeft.Controls.Add(this.panControl2);
            this.panLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panLeft.Location = new System.Drawing.Point(0, 0);
            this.panLeft.Name = "panLeft";
            this.panLeft.Size = new System.Drawing.Size(740, 600);
            this.panLeft.TabIndex = 2;
            // 
            // panContainer
            // 
            this.panContainer.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.panContainer.Controls.Add(this.panVideoShow);
            this.panContainer.Controls.Add(this.panScreen);
            this.panContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panContainer.Location = new System.Drawing.Point(0, 0);
            this.panContainer.Name = "panContainer";
            this.panContainer.Size = new System.Drawing.Size(678, 598);
            this.panContainer.TabIndex = 1;
            // 
            // panVideoShow
            // 
            this.panVideoShow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.panVideoShow.Controls.Add(this.VideoPanel);
            this.panVideoShow.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panVideoShow.Location = new System.Drawing.Point(0, 3);
            this.panVideoShow.Name = "panVideoShow";
            this.panVideoShow.Size = new System.Drawing.Size(678, 595);
            this.panVideoShow.TabIndex = 4;
            // 
            // VideoPanel
            // 
            this.VideoPanel.BackColor = System.Drawing.Color.Black;
            this.VideoPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.VideoPanel.ForeColor = System.Drawing.Color.AliceBlue;
            this.VideoPanel.Location = new System.Drawing.Point(0, 0);
            this.VideoPanel.Name = "VideoPanel";
            this.VideoPanel.Size = new System.Drawing.Size(678, 595);
            this.VideoPanel.TabIndex = 32;
            // 
            // panScreen
            // 
            this.panScreen.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(237)))), ((int)(((byte)(235)))));
            this.panScreen.Dock = System.Windows.Forms.DockStyle.Top;
            this.panScreen.Location = new System.Drawing.Point(0, 0);
            this.panScreen.Name = "panScreen";
            this.panScreen.Size = new System.Drawing.Size(678, 3);
            this.panScreen.TabIndex = 3;
            // 
            // panControl2
            // 
            this.panControl2.Controls.Add(this.btnAlarm);
            this.panControl2.Controls.Add(this.btnDirection);
            this.panControl2.Controls.Add(this.panel3);
            this.panControl2.Controls.Add(this.btnListen);
            this.panControl2.Controls.Add(this.btnTalk);
            this.panControl2.Controls.Add(this.btnVideo);
            this.panControl2.Controls.Add(this.btnCamera);
            this.panControl2.Dock = System.Windows.Forms.DockStyle.Right;
            this.panControl2.Location = new System.Drawing.Point(678, 0);
            this.panControl2.Name = "panControl2";
            this.panControl2.Size = new System.Drawing.Size(60, 598);
            this.panControl2.TabIndex = 0;
            // 
            // btnAlarm
            // 
            this.btnAlarm.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnAlarm.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnAlarm.Image = global::EvriTo.WinControl.Properties.Resources.alarm;
            this.btnAlarm.Location = new System.Drawing.Point(0, 300);
            this.btnAlarm.Name = "btnAlarm";
            this.btnAlarm.Size = new System.Drawing.Size(60, 60);
            this.btnAlarm.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.btnAlarm.TabIndex = 8;
            this.btnAlarm.TabStop = false;
            // 
            // btnDirection
            // 
            this.btnDirection.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnDirection.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnDirection.Image = global::EvriTo.WinControl.Properties.Resources.downmirror;
            this.btnDirection.Location = new System.Drawing.Point(0, 240);
            this.btnDirection.Name = "btnDirection";
            this.btnDirection.Size = new System.Drawing.Size(60, 60);
            this.btnDirection.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.btnDirection.TabIndex = 7;
            this.btnDirection.TabStop = false;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.btnStopRotate);
            this.panel3.Controls.Add(this.pboxV1);
            this.panel3.Controls.Add(this.pboxV4);
            this.panel3.Controls.Add(this.pboxV6);
            this.panel3.Controls.Add(this.pboxV8);
            this.panel3.Controls.Add(this.pboxV9);
            this.panel3.Controls.Add(this.pboxV12);
            this.panel3.Controls.Add(this.pboxV16);
            this.panel3.Controls.Add(this.pboxFullScreen);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel3.Location = new System.Drawing.Point(0, 369);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(60, 229);
            this.panel3.TabIndex = 5;
            // 
            // btnStopRotate
            // 
            this.btnStopRotate.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(106)))), ((int)(((byte)(186)))), ((int)(((byte)(235)))));
            this.btnStopRotate.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnStopRotate.ForeColor = System.Drawing.Color.White;
            this.btnStopRotate.Location = new System.Drawing.Point(1, 10);
            this.btnStopRotate.Name = "btnStopRotate";
            this.btnStopRotate.Size = new System.Drawing.Size(58, 23);
            this.btnStopRotate.TabIndex = 59;
            this.btnStopRotate.Text = "停止轮转";
            this.btnStopRotate.UseVisualStyleBackColor = false;
            this.btnStopRotate.Visible = false;
            // 
            // pboxV1
            // 
            this.pboxV1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pboxV1.Image = global::EvriTo.WinControl.Properties.Resources.v1;
            this.pboxV1.Location = new System.Drawing.Point(21, 44);
            this.pboxV1.Name = "pboxV1";
            this.pboxV1.Size = new System.Drawing.Size(17, 17);
            this.pboxV1.TabIndex = 57;
            this.pboxV1.TabStop = false;
            // 
            // pboxV4
            // 
            this.pboxV4.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pboxV4.Image = global::EvriTo.WinControl.Properties.Resources.v4;
            this.pboxV4.Location = new System.Drawing.Point(21, 67);
            this.pboxV4.Name = "pboxV4";
            this.pboxV4.Size = new System.Drawing.Size(17, 17);
            this.pboxV4.TabIndex = 56;
            this.pboxV4.TabStop = false;
            // 
            // pboxV6
            // 
            this.pboxV6.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pboxV6.Image = global::EvriTo.WinControl.Properties.Resources.v6;
            this.pboxV6.Location = new System.Drawing.Point(21, 90);
            this.pboxV6.Name = "pboxV6";
            this.pboxV6.Size = new System.Drawing.Size(17, 17);
            this.pboxV6.TabIndex = 55;
            this.pboxV6.TabStop = false;
            // 
            // pboxV8
            // 
            this.pboxV8.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pboxV8.Image = global::EvriTo.WinControl.Properties.Resources.v8;
            this.pboxV8.Location = new System.Drawing.Point(21, 113);
            this.pboxV8.Name = "pboxV8";
            this.pboxV8.Size = new System.Drawing.Size(17, 17);
            this.pboxV8.TabIndex = 54;
            this.pboxV8.TabStop = false;
            // 
            // pboxV9
            // 
            this.pboxV9.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pboxV9.Image = global::EvriTo.WinControl.Properties.Resources.v9;
            this.pboxV9.Location = new System.Drawing.Point(21, 136);
            this.pboxV9.Name = "pboxV9";
            this.pboxV9.Size = new System.Drawing.Size(17, 17);
            this.pboxV9.TabIndex = 53;
            this.pboxV9.TabStop = false;
            // 
            // pboxV12
            // 
            this.pboxV12.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pboxV12.Image = global::EvriTo.WinControl.Properties.Resources.v12;
            this.pboxV12.Location = new System.Drawing.Point(21, 159);
            this.pboxV12.Name = "pboxV12";
            this.pboxV12.Size = new System.Drawing.Size(17, 17);
            this.pboxV12.TabIndex = 52;
            this.pboxV12.TabStop = false;
            // 
            // pboxV16
            // 
            this.pboxV16.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pboxV16.Image = global::EvriTo.WinControl.Properties.Resources.v16;
            this.pboxV16.Location = new System.Drawing.Point(21, 182);
            this.pboxV16.Name = "pboxV16";
            this.pboxV16.Size = new System.Drawing.Size(17, 17);
            this.pboxV16.TabIndex = 51;
            this.pboxV16.TabStop = false;
            // 
            // pboxFullScreen
            // 
            this.pboxFullScreen.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.pboxFullScreen.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pboxFullScreen.Image = global::EvriTo.WinControl.Properties.Resources.fullscreen;
            this.pboxFullScreen.Location = new System.Drawing.Point(21, 205);
            this.pboxFullScreen.Name = "pboxFullScreen";
            this.pboxFullScreen.Size = new System.Drawing.Size(17, 17);
            this.pboxFullScreen.TabIndex = 50;
            this.pboxFullScreen.TabStop = false;
            // 
            // btnListen
            // 
            this.btnListen.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnListen.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnListen.Image = global::EvriTo.WinControl.Properties.Resources.offlistener;
            this.btnListen.Location = new System.Drawing.Point(0, 180);
            this.btnListen.Name = "btnListen";
            this.btnListen.Size = new System.Drawing.Size(60, 60);
            this.btnListen.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.btnListen.TabIndex = 4;
            this.btnListen.TabStop = false;
            // 
            // btnTalk
            // 
            this.btnTalk.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnTalk.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnTalk.Image = global::EvriTo.WinControl.Properties.Resources.offtalk;
            this.btnTalk.Location = new System.Drawing.Point(0, 120);
            this.btnTalk.Name = "btnTalk";
            this.btnTalk.Size = new System.Drawing.Size(60, 60);
            this.btnTalk.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.btnTalk.TabIndex = 3;
            this.btnTalk.TabStop = false;
            // 
            // btnVideo
            // 
            this.btnVideo.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnVideo.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnVideo.Image = global::EvriTo.WinControl.Properties.Resources.recplayvideo;
            this.btnVideo.Location = new System.Drawing.Point(0, 60);
            this.btnVideo.Name = "btnVideo";
            this.btnVideo.Size = new System.Drawing.Size(60, 60);
            this.btnVideo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.btnVideo.TabIndex = 1;
            this.btnVideo.TabStop = false;
            // 
            // btnCamera
            // 
            this.btnCamera.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnCamera.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnCamera.Image = global::EvriTo.WinControl.Properties.Resources.cameraphote;
            this.btnCamera.Location = new System.Drawing.Point(0, 0);
            this.btnCamera.Name = "btnCamera";
            this.btnCamera.Size = new System.Drawing.Size(60, 60);
            this.btnCamera.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.btnCamera.TabIndex = 0;
            this.btnCamera.TabStop = false;
            // 
            // panSplit
            // 
            this.panSplit.Dock = System.Windows.Forms.DockStyle.Right;
            this.panSplit.Location = new System.Drawing.Point(740, 0);
            this.panSplit.Name = "panSplit";
            this.panSplit.Size = new System.Drawing.Size(10, 600);
            this.panSplit.TabIndex = 1;
            // 
            // panRight
            // 
            this.panRight.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panRight.Controls.Add(this.panTree);
            this.panRight.Controls.Add(this.panControl);
            this.panRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.panRight.Location = new System.Drawing.Point(750, 0);
            this.panRight.Name = "panRight";
            this.panRight.Size = new System.Drawing.Size(250, 600);
            this.panRight.TabIndex = 0;
            // 
            // panTree
            // 
            this.panTree.Controls.Add(this.tabControl1);
            this.panTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panTree.Location = new System.Drawing.Point(0, 0);
            this.panTree.Name = "panTree";
            this.panTree.Size = new System.Drawing.Size(248, 418);
            this.panTree.TabIndex = 2;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(248, 418);
            this.tabControl1.TabIndex = 7;
            // 
            // tabPage1
            // 
            this.tabPage1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(237)))), ((int)(((byte)(235)))));
            this.tabPage1.Controls.Add(this.treeDevice);
            this.tabPage1.Controls.Add(this.myPanel1);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(240, 392);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "设备列表";
            // 
            // treeDevice
            // 
            this.treeDevice.AllowDrop = true;
            this.treeDevice.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(216)))), ((int)(((byte)(216)))), ((int)(((byte)(216)))));
            this.treeDevice.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeDevice.ImageIndex = 0;
            this.treeDevice.ImageList = this.imgList;
            this.treeDevice.Location = new System.Drawing.Point(3, 33);
            this.treeDevice.Name = "treeDevice";
            this.treeDevice.SelectedImageIndex = 0;
            this.treeDevice.ShowNodeToolTips = true;
            this.treeDevice.Size = new System.Drawing.Size(234, 356);
            this.treeDevice.TabIndex = 1;
            // 
            // myPanel1
            // 
            this.myPanel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(216)))), ((int)(((byte)(216)))), ((int)(((byte)(216)))));
            this.myPanel1.Controls.Add(this.txtSearch);
            this.myPanel1.Controls.Add(this.pboxSearchbtn);
            this.myPanel1.Controls.Add(this.pboxSearchtxt);
            this.myPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.myPanel1.Location = new System.Drawing.Point(3, 3);
            this.myPanel1.Name = "myPanel1";
            this.myPanel1.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.myPanel1.Size = new System.Drawing.Size(234, 30);
            this.myPanel1.TabIndex = 0;
            // 
            // txtSearch
            // 
            this.txtSearch.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(238)))), ((int)(((byte)(238)))));
            this.txtSearch.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtSearch.Location = new System.Drawing.Point(16, 8);
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.Size = new System.Drawing.Size(170, 14);
            this.txtSearch.TabIndex = 2;
            // 
            // pboxSearchbtn
            // 
            this.pboxSearchbtn.BackgroundImage = global::EvriTo.WinControl.Properties.Resources.btnsearch;
            this.pboxSearchbtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pboxSearchbtn.Dock = System.Windows.Forms.DockStyle.Left;
            this.pboxSearchbtn.Location = new System.Drawing.Point(191, 0);
            this.pboxSearchbtn.Name = "pboxSearchbtn";
            this.pboxSearchbtn.Size = new System.Drawing.Size(34, 30);
            this.pboxSearchbtn.TabIndex = 1;
            this.pboxSearchbtn.TabStop = false;
            // 
            // pboxSearchtxt
            // 
            this.pboxSearchtxt.BackgroundImage = global::EvriTo.WinControl.Properties.Resources.search;
            this.pboxSearchtxt.Dock = System.Windows.Forms.DockStyle.Left;
            this.pboxSearchtxt.Location = new System.Drawing.Point(5, 0);
            this.pboxSearchtxt.Name = "pboxSearchtxt";
            this.pboxSearchtxt.Size = new System.Drawing.Size(186, 30);
            this.pboxSearchtxt.TabIndex = 0;
            this.pboxSearchtxt.TabStop = false;
            // 
            // tabPage3
            // 
            this.tabPage3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(237)))), ((int)(((byte)(235)))));
            this.tabPage3.Controls.Add(this.panel2);
            this.tabPage3.Controls.Add(this.panel1);
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(240, 392);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "局域网";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.treeLocalDevice);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(3, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(234, 360);
            this.panel2.TabIndex = 1;
            // 
            // treeLocalDevice
            // 
            this.treeLocalDevice.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(216)))), ((int)(((byte)(216)))), ((int)(((byte)(216)))));
            this.treeLocalDevice.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeLocalDevice.ImageIndex = 0;
            this.treeLocalDevice.ImageList = this.imgList;
            this.treeLocalDevice.Location = new System.Drawing.Point(0, 0);
            this.treeLocalDevice.Name = "treeLocalDevice";
            this.treeLocalDevice.SelectedImageIndex = 0;
            this.treeLocalDevice.Size = new System.Drawing.Size(234, 360);
            this.treeLocalDevice.TabIndex = 1;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(237)))), ((int)(((byte)(235)))));
            this.panel1.Controls.Add(this.btnSearchLocal);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(3, 363);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(234, 26);
            this.panel1.TabIndex = 0;
            // 
            // btnSearchLocal
            // 
            this.btnSearchLocal.Location = new System.Drawing.Point(75, 2);
            this.btnSearchLocal.Name = "btnSearchLocal";
            this.btnSearchLocal.Size = new System.Drawing.Size(75, 23);
            this.btnSearchLocal.TabIndex = 0;
            this.btnSearchLocal.Text = "搜索局域网设备";
            this.btnSearchLocal.UseVisualStyleBackColor = true;
            // 
            // panControl
            // 
            this.panControl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(242)))), ((int)(((byte)(242)))));
            this.panControl.Controls.Add(this.pictureBox26);
            this.panControl.Controls.Add(this.MovePreset);
            this.panControl.Controls.Add(this.SetPreset);
            this.panControl.Controls.Add(this.cbPreset);
            this.panControl.Controls.Add(this.label4);
            this.panControl.Controls.Add(this.ApertureOut);
            this.panControl.Controls.Add(this.label3);
            this.panControl.Controls.Add(this.ApertureIn);
            this.panControl.Controls.Add(this.FocusOut);
            this.panControl.Controls.Add(this.label2);
            this.panControl.Controls.Add(this.FocusIn);
            this.panControl.Controls.Add(this.btnZoomOut);
            this.panControl.Controls.Add(this.label1);
            this.panControl.Controls.Add(this.btnZoomIn);
            this.panControl.Controls.Add(this.btnDown);
            this.panControl.Controls.Add(this.btnUp);
            this.panControl.Controls.Add(this.btnRight);
            this.panControl.Controls.Add(this.btnLeft);
            this.panControl.Controls.Add(this.pictureBox1);
            this.panControl.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panControl.Location = new System.Drawing.Point(0, 418);
            this.panControl.Name = "panControl";
            this.panControl.Size = new System.Drawing.Size(248, 180);
            this.panControl.TabIndex = 1;
            // 
            // pictureBox26
            // 
            this.pictureBox26.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox26.Image = global::EvriTo.WinControl.Properties.Resources.reset;
            this.pictureBox26.Location = new System.Drawing.Point(56, 54);
            this.pictureBox26.Name = "pictureBox26";
            this.pictureBox26.Size = new System.Drawing.Size(26, 21);
            this.pictureBox26.TabIndex = 60;
            this.pictureBox26.TabStop = false;
            // 
            // MovePreset
            // 
            this.MovePreset.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(106)))), ((int)(((byte)(186)))), ((int)(((byte)(235)))));
            this.MovePreset.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(106)))), ((int)(((byte)(186)))), ((int)(((byte)(235)))));
            this.MovePreset.FlatAppearance.BorderSize = 0;
            this.MovePreset.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.MovePreset.ForeColor = System.Drawing.Color.White;
            this.MovePreset.Location = new System.Drawing.Point(175, 151);
            this.MovePreset.Name = "MovePreset";
            this.MovePreset.Size = new System.Drawing.Size(50, 20);
            this.MovePreset.TabIndex = 59;
            this.MovePreset.Text = "调 用";
            this.MovePreset.UseVisualStyleBackColor = false;
            // 
            // SetPreset
            // 
            this.SetPreset.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(106)))), ((int)(((byte)(186)))), ((int)(((byte)(235)))));
            this.SetPreset.Cursor = System.Windows.Forms.Cursors.Hand;
            this.SetPreset.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(106)))), ((int)(((byte)(186)))), ((int)(((byte)(235)))));
            this.SetPreset.FlatAppearance.BorderSize = 0;
            this.SetPreset.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.SetPreset.ForeColor = System.Drawing.Color.White;
            this.SetPreset.Location = new System.Drawing.Point(19, 151);
            this.SetPreset.Name = "SetPreset";
            this.SetPreset.Size = new System.Drawing.Size(50, 20);
            this.SetPreset.TabIndex = 57;
            this.SetPreset.Text = "保 存";
            this.SetPreset.UseVisualStyleBackColor = false;
            // 
            // cbPreset
            // 
            this.cbPreset.FormattingEnabled = true;
            this.cbPreset.Location = new System.Drawing.Point(71, 125);
            this.cbPreset.Name = "cbPreset";
            this.cbPreset.Size = new System.Drawing.Size(155, 20);
            this.cbPreset.TabIndex = 56;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(17, 130);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(47, 12);
            this.label4.TabIndex = 55;
            this.label4.Text = "预置位:";
            // 
            // ApertureOut
            // 
            this.ApertureOut.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ApertureOut.Image = global::EvriTo.WinControl.Properties.Resources.minus;
            this.ApertureOut.Location = new System.Drawing.Point(202, 90);
            this.ApertureOut.Name = "ApertureOut";
            this.ApertureOut.Size = new System.Drawing.Size(22, 22);
            this.ApertureOut.TabIndex = 54;
            this.ApertureOut.TabStop = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.label3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(82)))), ((int)(((byte)(85)))), ((int)(((byte)(90)))));
            this.label3.Location = new System.Drawing.Point(164, 95);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(38, 12);
            this.label3.TabIndex = 53;
            this.label3.Text = "光 圈";
            // 
            // ApertureIn
            // 
            this.ApertureIn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ApertureIn.Image = global::EvriTo.WinControl.Properties.Resources.add;
            this.ApertureIn.Location = new System.Drawing.Point(137, 90);
            this.ApertureIn.Name = "ApertureIn";
            this.ApertureIn.Size = new System.Drawing.Size(22, 22);
            this.ApertureIn.TabIndex = 52;
            this.ApertureIn.TabStop = false;
            // 
            // FocusOut
            // 
            this.FocusOut.Cursor = System.Windows.Forms.Cursors.Hand;
            this.FocusOut.Image = global::EvriTo.WinControl.Properties.Resources.minus;
            this.FocusOut.Location = new System.Drawing.Point(202, 52);
            this.FocusOut.Name = "FocusOut";
            this.FocusOut.Size = new System.Drawing.Size(22, 22);
            this.FocusOut.TabIndex = 51;
            this.FocusOut.TabStop = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(82)))), ((int)(((byte)(85)))), ((int)(((byte)(90)))));
            this.label2.Location = new System.Drawing.Point(164, 57);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(38, 12);
            this.label2.TabIndex = 50;
            this.label2.Text = "聚 焦";
            // 
            // FocusIn
            // 
            this.FocusIn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.FocusIn.Image = global::EvriTo.WinControl.Properties.Resources.add;
            this.FocusIn.Location = new System.Drawing.Point(137, 52);
            this.FocusIn.Name = "FocusIn";
            this.FocusIn.Size = new System.Drawing.Size(22, 22);
            this.FocusIn.TabIndex = 49;
            this.FocusIn.TabStop = false;
            // 
            // btnZoomOut
            // 
            this.btnZoomOut.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnZoomOut.Image = global::EvriTo.WinControl.Properties.Resources.minus;
            this.btnZoomOut.Location = new System.Drawing.Point(202, 12);
            this.btnZoomOut.Name = "btnZoomOut";
            this.btnZoomOut.Size = new System.Drawing.Size(22, 22);
            this.btnZoomOut.TabIndex = 48;
            this.btnZoomOut.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(82)))), ((int)(((byte)(85)))), ((int)(((byte)(90)))));
            this.label1.Location = new System.Drawing.Point(162, 17);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(38, 12);
            this.label1.TabIndex = 47;
            this.label1.Text = "变 倍";
            // 
            // btnZoomIn
            // 
            this.btnZoomIn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnZoomIn.Image = global::EvriTo.WinControl.Properties.Resources.add;
            this.btnZoomIn.Location = new System.Drawing.Point(135, 12);
            this.btnZoomIn.Name = "btnZoomIn";
            this.btnZoomIn.Size = new System.Drawing.Size(22, 22);
            this.btnZoomIn.TabIndex = 46;
            this.btnZoomIn.TabStop = false;
            // 
            // btnDown
            // 
            this.btnDown.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnDown.Image = global::EvriTo.WinControl.Properties.Resources.down;
            this.btnDown.Location = new System.Drawing.Point(49, 88);
            this.btnDown.Name = "btnDown";
            this.btnDown.Size = new System.Drawing.Size(40, 20);
            this.btnDown.TabIndex = 45;
            this.btnDown.TabStop = false;
            // 
            // btnUp
            // 
            this.btnUp.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnUp.Image = global::EvriTo.WinControl.Properties.Resources.up;
            this.btnUp.Location = new System.Drawing.Point(49, 18);
            this.btnUp.Name = "btnUp";
            this.btnUp.Size = new System.Drawing.Size(40, 20);
            this.btnUp.TabIndex = 44;
            this.btnUp.TabStop = false;
            // 
            // btnRight
            // 
            this.btnRight.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnRight.Image = global::EvriTo.WinControl.Properties.Resources.right;
            this.btnRight.Location = new System.Drawing.Point(95, 45);
            this.btnRight.Name = "btnRight";
            this.btnRight.Size = new System.Drawing.Size(20, 39);
            this.btnRight.TabIndex = 43;
            this.btnRight.TabStop = false;
            // 
            // btnLeft
            // 
            this.btnLeft.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnLeft.Image = global::EvriTo.WinControl.Properties.Resources.left;
            this.btnLeft.Location = new System.Drawing.Point(23, 43);
            this.btnLeft.Name = "btnLeft";
            this.btnLeft.Size = new System.Drawing.Size(20, 39);
            this.btnLeft.TabIndex = 42;
            this.btnLeft.TabStop = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::EvriTo.WinControl.Properties.Resources.play;
            this.pictureBox1.Location = new System.Drawing.Point(13, 6);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(114, 116);
            this.pictureBox1.TabIndex = 41;
            this.pictureBox1.TabStop = false;
            // 
            // MeVideoMonitor
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoSize = true;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(236)))), ((int)(((byte)(233)))), ((int)(((byte)(235)))));
            this.Controls.Add(this.panMonitor);
            this.Name = "MeVideoMonitor";
            this.Size = new System.Drawing.Size(1000, 600);
            this.panMonitor.ResumeLayout(false);
            this.panLeft.ResumeLayout(false);
            this.panContainer.ResumeLayout(false);
            this.panVideoShow.ResumeLayout(false);
            this.panControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.btnAlarm)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnDirection)).EndInit();
            this.panel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pboxV1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pboxV4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pboxV6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pboxV8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pboxV9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pboxV12)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pboxV16)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pboxFullScreen)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnListen)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnTalk)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnVideo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnCamera)).EndInit();
            this.panRight.ResumeLayout(false);
            this.panTree.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.myPanel1.ResumeLayout(false);
            this.myPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pboxSearchbtn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pboxSearchtxt)).EndInit();
            this.tabPage3.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panControl.ResumeLayout(false);
            this.panControl.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox26)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ApertureOut)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ApertureIn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.FocusOut)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.FocusIn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnZoomOut)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnZoomIn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnUp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnRight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnLeft)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }

        private MyPanel panRight;
        private MyPanel panTree;
        private System.Windows.Forms.ImageList imgList;
        private MyPanel panControl;
        private System.Windows.Forms.PictureBox pictureBox26;
        private System.Windows.Forms.Button MovePreset;
        private System.Windows.Forms.Button SetPreset;
        private System.Windows.Forms.ComboBox cbPreset;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.PictureBox ApertureOut;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.PictureBox ApertureIn;
        private System.Windows.Forms.PictureBox FocusOut;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.PictureBox FocusIn;
        private System.Windows.Forms.PictureBox btnZoomOut;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox btnZoomIn;
        private System.Windows.Forms.PictureBox btnDown;
        private System.Windows.Forms.PictureBox btnUp;
        private System.Windows.Forms.PictureBox btnRight;
        private System.Windows.Forms.PictureBox btnLeft;
        private System.Windows.Forms.PictureBox pictureBox1;
        private MyPanel panSplit;
        private MyPanel panLeft;
        private MyPanel panContainer;
        private MyPanel panVideoShow;
        private MyPanel VideoPanel;
        private MyPanel panScreen;
        private MyPanel panControl2;
        private System.Windows.Forms.PictureBox btnListen;
        private System.Windows.Forms.PictureBox btnTalk;
        private System.Windows.Forms.PictureBox btnVideo;
        private System.Windows.Forms.PictureBox btnCamera;
        private MyPanel panMonitor;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage3;
        private MyPanel panel2;
        private System.Windows.Forms.TreeView treeLocalDevice;
        private MyPanel panel1;
        private System.Windows.Forms.Button btnSearchLocal;
        private System.Windows.Forms.Timer timer1;
        private MyPanel panel3;
        private System.Windows.Forms.Button btnStopRotate;
        private System.Windows.Forms.PictureBox pboxV1;
        private System.Windows.Forms.PictureBox pboxV4;
        private System.Windows.Forms.PictureBox pboxV6;
        private System.Windows.Forms.PictureBox pboxV8;
        private System.Windows.Forms.PictureBox pboxV9;
        private System.Windows.Forms.PictureBox pboxV12;
        private System.Windows.Forms.PictureBox pboxV16;
        private System.Windows.Forms.PictureBox pboxFullScreen;
        private System.Windows.Forms.PictureBox btnAlarm;
        private System.Windows.Forms.PictureBox btnDirection;
        private System.Windows.Forms.TreeView treeDevice;
        private MyPanel myPanel1;
        private System.Windows.Forms.PictureBox pboxSearchbtn;
        private System.Windows.Forms.PictureBox pboxSearchtxt;
        private System.Windows.Forms.TextBox txtSearch;
    }
}
