namespace EvriTo.WinControl
{
    partial class GISVideo
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GISVideo));
            this.panel1 = new EvriTo.WinControl.MyPanel();
            this.panControl = new EvriTo.WinControl.MyPanel();
            this.panContorl = new EvriTo.WinControl.MyPanel();
            this.btnListen = new System.Windows.Forms.PictureBox();
            this.btnTalk = new System.Windows.Forms.PictureBox();
            this.btnVideo = new System.Windows.Forms.PictureBox();
            this.btnCamera = new System.Windows.Forms.PictureBox();
            this.panPTZControl = new EvriTo.WinControl.MyPanel();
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
            this.videoPlayer1 = new EvriTo.WinControl.VideoPlayer();
            this.panel1.SuspendLayout();
            this.panControl.SuspendLayout();
            this.panContorl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnListen)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnTalk)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnVideo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnCamera)).BeginInit();
            this.panPTZControl.SuspendLayout();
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
            // panel1
            // 
            this.panel1.Controls.Add(this.panControl);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel1.Location = new System.Drawing.Point(534, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(150, 462);
            this.panel1.TabIndex = 0;
            // 
            // panControl
            // 
            this.panControl.Controls.Add(this.panContorl);
            this.panControl.Controls.Add(this.panPTZControl);
            this.panControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.panControl.Location = new System.Drawing.Point(0, 0);
            this.panControl.Name = "panControl";
            this.panControl.Size = new System.Drawing.Size(150, 462);
            this.panControl.TabIndex = 2;
            // 
            // panContorl
            // 
            this.panContorl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panContorl.Controls.Add(this.btnListen);
            this.panContorl.Controls.Add(this.btnTalk);
            this.panContorl.Controls.Add(this.btnVideo);
            this.panContorl.Controls.Add(this.btnCamera);
            this.panContorl.Dock = System.Windows.Forms.DockStyle.Top;
            this.panContorl.Location = new System.Drawing.Point(0, 0);
            this.panContorl.Name = "panContorl";
            this.panContorl.Size = new System.Drawing.Size(150, 138);
            this.panContorl.TabIndex = 76;
            // 
            // btnListen
            // 
            this.btnListen.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnListen.Image = global::EvriTo.WinControl.Properties.Resources.offlistener;
            this.btnListen.Location = new System.Drawing.Point(12, 72);
            this.btnListen.Name = "btnListen";
            this.btnListen.Size = new System.Drawing.Size(60, 60);
            this.btnListen.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.btnListen.TabIndex = 77;
            this.btnListen.TabStop = false;
            // 
            // btnTalk
            // 
            this.btnTalk.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnTalk.Image = global::EvriTo.WinControl.Properties.Resources.offtalk;
            this.btnTalk.Location = new System.Drawing.Point(78, 72);
            this.btnTalk.Name = "btnTalk";
            this.btnTalk.Size = new System.Drawing.Size(60, 60);
            this.btnTalk.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.btnTalk.TabIndex = 76;
            this.btnTalk.TabStop = false;
            // 
            // btnVideo
            // 
            this.btnVideo.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnVideo.Image = global::EvriTo.WinControl.Properties.Resources.recplayvideo;
            this.btnVideo.Location = new System.Drawing.Point(78, 6);
            this.btnVideo.Name = "btnVideo";
            this.btnVideo.Size = new System.Drawing.Size(60, 60);
            this.btnVideo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.btnVideo.TabIndex = 75;
            this.btnVideo.TabStop = false;
            // 
            // btnCamera
            // 
            this.btnCamera.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnCamera.Image = global::EvriTo.WinControl.Properties.Resources.cameraphote;
            this.btnCamera.Location = new System.Drawing.Point(12, 6);
            this.btnCamera.Name = "btnCamera";
            this.btnCamera.Size = new System.Drawing.Size(60, 60);
            this.btnCamera.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.btnCamera.TabIndex = 74;
            this.btnCamera.TabStop = false;
            // 
            // panPTZControl
            // 
            this.panPTZControl.Controls.Add(this.pictureBox26);
            this.panPTZControl.Controls.Add(this.MovePreset);
            this.panPTZControl.Controls.Add(this.SetPreset);
            this.panPTZControl.Controls.Add(this.cbPreset);
            this.panPTZControl.Controls.Add(this.label4);
            this.panPTZControl.Controls.Add(this.ApertureOut);
            this.panPTZControl.Controls.Add(this.label3);
            this.panPTZControl.Controls.Add(this.ApertureIn);
            this.panPTZControl.Controls.Add(this.FocusOut);
            this.panPTZControl.Controls.Add(this.label2);
            this.panPTZControl.Controls.Add(this.FocusIn);
            this.panPTZControl.Controls.Add(this.btnZoomOut);
            this.panPTZControl.Controls.Add(this.label1);
            this.panPTZControl.Controls.Add(this.btnZoomIn);
            this.panPTZControl.Controls.Add(this.btnDown);
            this.panPTZControl.Controls.Add(this.btnUp);
            this.panPTZControl.Controls.Add(this.btnRight);
            this.panPTZControl.Controls.Add(this.btnLeft);
            this.panPTZControl.Controls.Add(this.pictureBox1);
            this.panPTZControl.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panPTZControl.Location = new System.Drawing.Point(0, 144);
            this.panPTZControl.Name = "panPTZControl";
            this.panPTZControl.Size = new System.Drawing.Size(150, 318);
            this.panPTZControl.TabIndex = 74;
            // 
            // pictureBox26
            // 
            this.pictureBox26.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox26.Image = global::EvriTo.WinControl.Properties.Resources.reset;
            this.pictureBox26.Location = new System.Drawing.Point(62, 54);
            this.pictureBox26.Name = "pictureBox26";
            this.pictureBox26.Size = new System.Drawing.Size(26, 21);
            this.pictureBox26.TabIndex = 79;
            this.pictureBox26.TabStop = false;
            // 
            // MovePreset
            // 
            this.MovePreset.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(106)))), ((int)(((byte)(186)))), ((int)(((byte)(235)))));
            this.MovePreset.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(106)))), ((int)(((byte)(186)))), ((int)(((byte)(235)))));
            this.MovePreset.FlatAppearance.BorderSize = 0;
            this.MovePreset.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.MovePreset.ForeColor = System.Drawing.Color.White;
            this.MovePreset.Location = new System.Drawing.Point(90, 293);
            this.MovePreset.Name = "MovePreset";
            this.MovePreset.Size = new System.Drawing.Size(50, 20);
            this.MovePreset.TabIndex = 78;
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
            this.SetPreset.Location = new System.Drawing.Point(10, 293);
            this.SetPreset.Name = "SetPreset";
            this.SetPreset.Size = new System.Drawing.Size(50, 20);
            this.SetPreset.TabIndex = 77;
            this.SetPreset.Text = "保 存";
            this.SetPreset.UseVisualStyleBackColor = false;
            // 
            // cbPreset
            // 
            this.cbPreset.FormattingEnabled = true;
            this.cbPreset.Location = new System.Drawing.Point(16, 254);
            this.cbPreset.Name = "cbPreset";
            this.cbPreset.Size = new System.Drawing.Size(124, 20);
            this.cbPreset.TabIndex = 76;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(13, 228);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(47, 12);
            this.label4.TabIndex = 75;
            this.label4.Text = "预置位:";
            // 
            // ApertureOut
            // 
            this.ApertureOut.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ApertureOut.Image = global::EvriTo.WinControl.Properties.Resources.minus;
            this.ApertureOut.Location = new System.Drawing.Point(99, 198);
            this.ApertureOut.Name = "ApertureOut";
            this.ApertureOut.Size = new System.Drawing.Size(22, 22);
            this.ApertureOut.TabIndex = 74;
            this.ApertureOut.TabStop = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.label3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(82)))), ((int)(((byte)(85)))), ((int)(((byte)(90)))));
            this.label3.Location = new System.Drawing.Point(61, 203);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(38, 12);
            this.label3.TabIndex = 73;
            this.label3.Text = "光 圈";
            // 
            // ApertureIn
            // 
            this.ApertureIn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ApertureIn.Image = global::EvriTo.WinControl.Properties.Resources.add;
            this.ApertureIn.Location = new System.Drawing.Point(34, 198);
            this.ApertureIn.Name = "ApertureIn";
            this.ApertureIn.Size = new System.Drawing.Size(22, 22);
            this.ApertureIn.TabIndex = 72;
            this.ApertureIn.TabStop = false;
            // 
            // FocusOut
            // 
            this.FocusOut.Cursor = System.Windows.Forms.Cursors.Hand;
            this.FocusOut.Image = global::EvriTo.WinControl.Properties.Resources.minus;
            this.FocusOut.Location = new System.Drawing.Point(99, 165);
            this.FocusOut.Name = "FocusOut";
            this.FocusOut.Size = new System.Drawing.Size(22, 22);
            this.FocusOut.TabIndex = 71;
            this.FocusOut.TabStop = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(82)))), ((int)(((byte)(85)))), ((int)(((byte)(90)))));
            this.label2.Location = new System.Drawing.Point(61, 170);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(38, 12);
            this.label2.TabIndex = 70;
            this.label2.Text = "聚 焦";
            // 
            // FocusIn
            // 
            this.FocusIn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.FocusIn.Image = global::EvriTo.WinControl.Properties.Resources.add;
            this.FocusIn.Location = new System.Drawing.Point(34, 165);
            this.FocusIn.Name = "FocusIn";
            this.FocusIn.Size = new System.Drawing.Size(22, 22);
            this.FocusIn.TabIndex = 69;
            this.FocusIn.TabStop = false;
            // 
            // btnZoomOut
            // 
            this.btnZoomOut.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnZoomOut.Image = global::EvriTo.WinControl.Properties.Resources.minus;
            this.btnZoomOut.Location = new System.Drawing.Point(99, 133);
            this.btnZoomOut.Name = "btnZoomOut";
            this.btnZoomOut.Size = new System.Drawing.Size(22, 22);
            this.btnZoomOut.TabIndex = 68;
            this.btnZoomOut.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(82)))), ((int)(((byte)(85)))), ((int)(((byte)(90)))));
            this.label1.Location = new System.Drawing.Point(59, 138);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(38, 12);
            this.label1.TabIndex = 67;
            this.label1.Text = "变 倍";
            // 
            // btnZoomIn
            // 
            this.btnZoomIn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnZoomIn.Image = global::EvriTo.WinControl.Properties.Resources.add;
            this.btnZoomIn.Location = new System.Drawing.Point(32, 133);
            this.btnZoomIn.Name = "btnZoomIn";
            this.btnZoomIn.Size = new System.Drawing.Size(22, 22);
            this.btnZoomIn.TabIndex = 66;
            this.btnZoomIn.TabStop = false;
            // 
            // btnDown
            // 
            this.btnDown.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnDown.Image = global::EvriTo.WinControl.Properties.Resources.down;
            this.btnDown.Location = new System.Drawing.Point(55, 88);
            this.btnDown.Name = "btnDown";
            this.btnDown.Size = new System.Drawing.Size(40, 20);
            this.btnDown.TabIndex = 65;
            this.btnDown.TabStop = false;
            // 
            // btnUp
            // 
            this.btnUp.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnUp.Image = global::EvriTo.WinControl.Properties.Resources.up;
            this.btnUp.Location = new System.Drawing.Point(55, 18);
            this.btnUp.Name = "btnUp";
            this.btnUp.Size = new System.Drawing.Size(40, 20);
            this.btnUp.TabIndex = 64;
            this.btnUp.TabStop = false;
            // 
            // btnRight
            // 
            this.btnRight.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnRight.Image = global::EvriTo.WinControl.Properties.Resources.right;
            this.btnRight.Location = new System.Drawing.Point(101, 45);
            this.btnRight.Name = "btnRight";
            this.btnRight.Size = new System.Drawing.Size(20, 39);
            this.btnRight.TabIndex = 63;
            this.btnRight.TabStop = false;
            // 
            // btnLeft
            // 
            this.btnLeft.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnLeft.Image = global::EvriTo.WinControl.Properties.Resources.left;
            this.btnLeft.Location = new System.Drawing.Point(29, 43);
            this.btnLeft.Name = "btnLeft";
            this.btnLeft.Size = new System.Drawing.Size(20, 39);
            this.btnLeft.TabIndex = 62;
            this.btnLeft.TabStop = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::EvriTo.WinControl.Properties.Resources.play;
            this.pictureBox1.Location = new System.Drawing.Point(19, 6);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(114, 116);
            this.pictureBox1.TabIndex = 61;
            this.pictureBox1.TabStop = false;
            // 
            // videoPlayer1
            // 
            this.videoPlayer1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.videoPlayer1.cameraItem = null;
            this.videoPlayer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.videoPlayer1.IsQueryRecord = false;
            this.videoPlayer1.Location = new System.Drawing.Point(0, 0);
            this.videoPlayer1.Name = "videoPlayer1";
            this.videoPlayer1.PhotoPath = null;
            this.videoPlayer1.Size = new System.Drawing.Size(534, 462);
            this.videoPlayer1.TabIndex = 1;
            this.videoPlayer1.VideoNum = 1;
            this.videoPlayer1.VideoPath = null;
            // 
            // GISVideo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(684, 462);
            this.Controls.Add(this.videoPlayer1);
            this.Controls.Add(this.panel1);
            this.Name = "GISVideo";
            this.Text = "GISVideo";
            this.panel1.ResumeLayout(false);
            this.panControl.ResumeLayout(false);
            this.panContorl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.btnListen)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnTalk)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnVideo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnCamera)).EndInit();
            this.panPTZControl.ResumeLayout(false);
            this.panPTZControl.PerformLayout();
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

        #endregion

        private System.Windows.Forms.ContextMenuStrip MonitorMenu;
        private MyPanel panel1;
        private MyPanel panControl;
        private MyPanel panPTZControl;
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
        private MyPanel panContorl;
        private System.Windows.Forms.PictureBox btnListen;
        private System.Windows.Forms.PictureBox btnTalk;
        private System.Windows.Forms.PictureBox btnVideo;
        private System.Windows.Forms.PictureBox btnCamera;
        private VideoPlayer videoPlayer1;
    }
}
