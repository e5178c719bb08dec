namespace PrireRexOS
{
    partial class WinForm
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.checkBoxX1 = new DevComponents.DotNetBar.Controls.CheckBoxX();
            this.TimerCounter = new System.Windows.Forms.Timer(this.components);
            this.panControl = new EvriTo.WinControl.MyPanel();
            this.ConPanel = new EvriTo.WinControl.MyPanel();
            this.panBottom = new EvriTo.WinControl.MyPanel();
            this.panel1 = new EvriTo.WinControl.MyPanel();
            this.LabelDownloadValue = new System.Windows.Forms.Label();
            this.LabelUploadValue = new System.Windows.Forms.Label();
            this.lbDown = new System.Windows.Forms.Label();
            this.lbUp = new System.Windows.Forms.Label();
            this.TopPanel = new EvriTo.WinControl.MyPanel();
            this.myPanel3 = new EvriTo.WinControl.MyPanel();
            this.webTop = new System.Windows.Forms.WebBrowser();
            this.myPanel2 = new EvriTo.WinControl.MyPanel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.myPanel1 = new EvriTo.WinControl.MyPanel();
            this.btnUser = new DevComponents.DotNetBar.ButtonX();
            this.btnSetting = new DevComponents.DotNetBar.ButtonX();
            this.btnGroup = new DevComponents.DotNetBar.ButtonX();
            this.btnGISMap = new DevComponents.DotNetBar.ButtonX();
            this.btnAlarm = new DevComponents.DotNetBar.ButtonX();
            this.btnPlayback = new DevComponents.DotNetBar.ButtonX();
            this.btnMonitor = new DevComponents.DotNetBar.ButtonX();
            this.panControl.SuspendLayout();
            this.panBottom.SuspendLayout();
            this.panel1.SuspendLayout();
            this.TopPanel.SuspendLayout();
            this.myPanel3.SuspendLayout();
            this.myPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.myPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkBoxX1
            // 
            this.checkBoxX1.Location = new System.Drawing.Point(-2, 0);
            this.checkBoxX1.Name = "checkBoxX1";
            this.checkBoxX1.Size = new System.Drawing.Size(0, 0);
            this.checkBoxX1.TabIndex = 2;
            // 
            // panControl
            // 
            this.panControl.BackColor = System.Drawing.Color.FromArgb(24, 84, 145);
            this.panControl.Controls.Add(this.ConPanel);
            this.panControl.Controls.Add(this.panBottom);
            this.panControl.Controls.Add(this.TopPanel);
            this.panControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panControl.Location = new System.Drawing.Point(0, 0);
            this.panControl.Name = "panControl";
            this.panControl.Size = new System.Drawing.Size(1085, 675);
            this.panControl.TabIndex = 3;
            // 
            // ConPanel
            // 
            this.ConPanel.BackColor = System.Drawing.Color.FromArgb(238, 237, 235);
            this.ConPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ConPanel.Location = new System.Drawing.Point(0, 110);
            this.ConPanel.Name = "ConPanel";
            this.ConPanel.Size = new System.Drawing.Size(1085, 545);
            this.ConPanel.TabIndex = 7;
            // 
            // panBottom
            // 
            this.panBottom.BackColor = System.Drawing.Color.FromArgb(238, 237, 235);
            this.panBottom.Controls.Add(this.panel1);
            this.panBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panBottom.Location = new System.Drawing.Point(0, 655);
            this.panBottom.Name = "panBottom";
            this.panBottom.Size = new System.Drawing.Size(1085, 20);
            this.panBottom.TabIndex = 6;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.LabelDownloadValue);
            this.panel1.Controls.Add(this.LabelUploadValue);
            this.panel1.Controls.Add(this.lbDown);
            this.panel1.Controls.Add(this.lbUp);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel1.Location = new System.Drawing.Point(706, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(379, 20);
            this.panel1.TabIndex = 0;
            // 
            // LabelDownloadValue
            // 
            this.LabelDownloadValue.AutoSize = true;
            this.LabelDownloadValue.ForeColor = System.Drawing.Color.Red;
            this.LabelDownloadValue.Location = new System.Drawing.Point(262, 4);
            this.LabelDownloadValue.Name = "LabelDownloadValue";
            this.LabelDownloadValue.Size = new System.Drawing.Size(29, 12);
            this.LabelDownloadValue.TabIndex = 7;
            this.LabelDownloadValue.Text = "未知";
            // 
            // LabelUploadValue
            // 
            this.LabelUploadValue.AutoSize = true;
            this.LabelUploadValue.ForeColor = System.Drawing.Color.Green;
            this.LabelUploadValue.Location = new System.Drawing.Point(99, 4);
            this.LabelUploadValue.Name = "LabelUploadValue";
            this.LabelUploadValue.Size = new System.Drawing.Size(29, 12);
            this.LabelUploadValue.TabIndex = 6;
            this.LabelUploadValue.Text = "未知";
            // 
            // lbDown
            // 
            this.lbDown.AutoSize = true;
            this.lbDown.Location = new System.Drawing.Point(191, 4);
            this.lbDown.Name = "lbDown";
            this.lbDown.Size = new System.Drawing.Size(65, 12);
            this.lbDown.TabIndex = 5;
            this.lbDown.Text = "下行速度：";
            // 
            // lbUp
            // 
            this.lbUp.AutoSize = true;
            this.lbUp.Location = new System.Drawing.Point(38, 4);
            this.lbUp.Name = "lbUp";
            this.lbUp.Size = new System.Drawing.Size(65, 12);
            this.lbUp.TabIndex = 4;
            this.lbUp.Text = "上行速度：";
            // 
            // TopPanel
            // 
            this.TopPanel.BackColor = System.Drawing.Color.FromArgb(24, 84, 145);
            this.TopPanel.Controls.Add(this.myPanel3);
            this.TopPanel.Controls.Add(this.myPanel2);
            this.TopPanel.Controls.Add(this.myPanel1);
            this.TopPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.TopPanel.Location = new System.Drawing.Point(0, 0);
            this.TopPanel.Margin = new System.Windows.Forms.Padding(0);
            this.TopPanel.Name = "TopPanel";
            this.TopPanel.Size = new System.Drawing.Size(1085, 110);
            this.TopPanel.TabIndex = 5;
            // 
            // myPanel3
            // 
            this.myPanel3.Controls.Add(this.webTop);
            this.myPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.myPanel3.Location = new System.Drawing.Point(560, 0);
            this.myPanel3.Name = "myPanel3";
            this.myPanel3.Size = new System.Drawing.Size(321, 110);
            this.myPanel3.TabIndex = 10;
            // 
            // webTop
            // 
            this.webTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webTop.Location = new System.Drawing.Point(0, 0);
            this.webTop.MinimumSize = new System.Drawing.Size(20, 20);
            this.webTop.Name = "webTop";
            this.webTop.ScrollBarsEnabled = false;
            this.webTop.Size = new System.Drawing.Size(321, 110);
            this.webTop.TabIndex = 1;
            // 
            // myPanel2
            // 
            this.myPanel2.BackColor = System.Drawing.Color.FromArgb(24, 84, 145);
            this.myPanel2.Controls.Add(this.pictureBox1);
            this.myPanel2.Dock = System.Windows.Forms.DockStyle.Right;
            this.myPanel2.Location = new System.Drawing.Point(881, 0);
            this.myPanel2.Name = "myPanel2";
            this.myPanel2.Size = new System.Drawing.Size(204, 110);
            this.myPanel2.TabIndex = 9;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(204, 110);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // myPanel1
            // 
            this.myPanel1.Controls.Add(this.btnUser);
            this.myPanel1.Controls.Add(this.btnSetting);
            this.myPanel1.Controls.Add(this.btnGroup);
            this.myPanel1.Controls.Add(this.btnGISMap);
            this.myPanel1.Controls.Add(this.btnAlarm);
            this.myPanel1.Controls.Add(this.btnPlayback);
            this.myPanel1.Controls.Add(this.btnMonitor);
            this.myPanel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.myPanel1.Location = new System.Drawing.Point(0, 0);
            this.myPanel1.Name = "myPanel1";
            this.myPanel1.Size = new System.Drawing.Size(560, 110);
            this.myPanel1.TabIndex = 8;
            // 
            // btnUser
            // 
            this.btnUser.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnUser.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.btnUser.ForeColor = System.Drawing.Color.White;
            this.btnUser.Image = global::PrireRexOS.Properties.Resources.t7;
            this.btnUser.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.btnUser.Location = new System.Drawing.Point(400, 16);
            this.btnUser.Name = "btnUser";
            this.btnUser.Size = new System.Drawing.Size(80, 79);
            this.btnUser.TabIndex = 13;
            this.btnUser.Text = "客户管理";
            // 
            // btnSetting
            // 
            this.btnSetting.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnSetting.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.btnSetting.ForeColor = System.Drawing.Color.White;
            this.btnSetting.Image = global::PrireRexOS.Properties.Resources.t6;
            this.btnSetting.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.btnSetting.Location = new System.Drawing.Point(480, 16);
            this.btnSetting.Name = "btnSetting";
            this.btnSetting.Size = new System.Drawing.Size(80, 79);
            this.btnSetting.TabIndex = 11;
            this.btnSetting.Text = "系统设置";
            // 
            // btnGroup
            // 
            this.btnGroup.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnGroup.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.btnGroup.ForeColor = System.Drawing.Color.White;
            this.btnGroup.Image = global::PrireRexOS.Properties.Resources.t5;
            this.btnGroup.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.btnGroup.Location = new System.Drawing.Point(320, 16);
            this.btnGroup.Name = "btnGroup";
            this.btnGroup.Size = new System.Drawing.Size(80, 79);
            this.btnGroup.TabIndex = 10;
            this.btnGroup.Text = "设备分组";
            // 
            // btnGISMap
            // 
            this.btnGISMap.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnGISMap.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.btnGISMap.ForeColor = System.Drawing.Color.White;
            this.btnGISMap.Image = global::PrireRexOS.Properties.Resources.t4;
            this.btnGISMap.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.btnGISMap.Location = new System.Drawing.Point(240, 16);
            this.btnGISMap.Name = "btnGISMap";
            this.btnGISMap.Size = new System.Drawing.Size(80, 79);
            this.btnGISMap.TabIndex = 9;
            this.btnGISMap.Text = "电子地图";
            // 
            // btnAlarm
            // 
            this.btnAlarm.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnAlarm.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.btnAlarm.ForeColor = System.Drawing.Color.White;
            this.btnAlarm.Image = global::PrireRexOS.Properties.Resources.t3;
            this.btnAlarm.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.btnAlarm.Location = new System.Drawing.Point(160, 16);
            this.btnAlarm.Name = "btnAlarm";
            this.btnAlarm.Size = new System.Drawing.Size(80, 79);
            this.btnAlarm.TabIndex = 8;
            this.btnAlarm.Text = "布防报警";
            // 
            // btnPlayback
            // 
            this.btnPlayback.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnPlayback.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.btnPlayback.ForeColor = System.Drawing.Color.White;
            this.btnPlayback.Image = global::PrireRexOS.Properties.Resources.t2;
            this.btnPlayback.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.btnPlayback.Location = new System.Drawing.Point(80, 16);
            this.btnPlayback.Name = "btnPlayback";
            this.btnPlayback.Size = new System.Drawing.Size(80, 79);
            this.btnPlayback.TabIndex = 7;
            this.btnPlayback.Text = "录像回放";
            // 
            // btnMonitor
            // 
            this.btnMonitor.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnMonitor.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.btnMonitor.ForeColor = System.Drawing.Color.White;
            this.btnMonitor.Image = global::PrireRexOS.Properties.Resources.t1;
            this.btnMonitor.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.btnMonitor.Location = new System.Drawing.Point(0, 16);
            this.btnMonitor.Name = "btnMonitor";
            this.btnMonitor.Size = new System.Drawing.Size(80, 79);
            this.btnMonitor.TabIndex = 6;
            this.btnMonitor.Text = "实时视频";
            // 
            // WinForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(238, 237, 235);
            this.ClientSize = new System.Drawing.Size(1085, 675);
            this.Controls.Add(this.panControl);
            this.Controls.Add(this.checkBoxX1);
            this.DoubleBuffered = true;
            this.MinimumSize = new System.Drawing.Size(1000, 700);
            this.Name = "WinForm";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.WinForm_Load);
            this.panControl.ResumeLayout(false);
            this.panBottom.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.TopPanel.ResumeLayout(false);
            this.myPanel3.ResumeLayout(false);
            this.myPanel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.myPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX1;
        private EvriTo.WinControl.MyPanel panControl;
        private EvriTo.WinControl.MyPanel ConPanel;
        private System.Windows.Forms.Timer TimerCounter;
        private EvriTo.WinControl.MyPanel panBottom;
        private EvriTo.WinControl.MyPanel panel1;
        private System.Windows.Forms.Label LabelDownloadValue;
        private System.Windows.Forms.Label LabelUploadValue;
        private System.Windows.Forms.Label lbDown;
        private System.Windows.Forms.Label lbUp;
        private EvriTo.WinControl.MyPanel TopPanel;
        private EvriTo.WinControl.MyPanel myPanel1;
        private DevComponents.DotNetBar.ButtonX btnSetting;
        private DevComponents.DotNetBar.ButtonX btnGroup;
        private DevComponents.DotNetBar.ButtonX btnGISMap;
        private DevComponents.DotNetBar.ButtonX btnAlarm;
        private DevComponents.DotNetBar.ButtonX btnPlayback;
        private DevComponents.DotNetBar.ButtonX btnMonitor;
        private EvriTo.WinControl.MyPanel myPanel3;
        private System.Windows.Forms.WebBrowser webTop;
        private EvriTo.WinControl.MyPanel myPanel2;
        private System.Windows.Forms.PictureBox pictureBox1;
        private DevComponents.DotNetBar.ButtonX btnUser;
    }
}
