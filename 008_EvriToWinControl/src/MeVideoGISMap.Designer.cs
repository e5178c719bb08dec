namespace EvriTo.WinControl
{
    partial class MeVideoGISMap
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MeVideoGISMap));
            this.panContainer = new MyPanel();
            this.panMap = new MyPanel();
            this.wbrMap = new System.Windows.Forms.WebBrowser();
            this.panSplit = new MyPanel();
            this.panDevice = new MyPanel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.imgList = new System.Windows.Forms.ImageList(this.components);
            this.panel1 = new MyPanel();
            this.treeDevice = new System.Windows.Forms.TreeView();
            this.panContainer.SuspendLayout();
            this.panMap.SuspendLayout();
            this.panDevice.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panContainer
            // 
            this.panContainer.Controls.Add(this.panMap);
            this.panContainer.Controls.Add(this.panSplit);
            this.panContainer.Controls.Add(this.panDevice);
            this.panContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panContainer.Location = new System.Drawing.Point(0, 0);
            this.panContainer.Name = "panContainer";
            this.panContainer.Size = new System.Drawing.Size(1000, 600);
            this.panContainer.TabIndex = 0;
            // 
            // panMap
            // 
            this.panMap.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panMap.Controls.Add(this.wbrMap);
            this.panMap.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panMap.Location = new System.Drawing.Point(0, 0);
            this.panMap.Name = "panMap";
            this.panMap.Size = new System.Drawing.Size(745, 600);
            this.panMap.TabIndex = 2;
            // 
            // wbrMap
            // 
            this.wbrMap.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wbrMap.Location = new System.Drawing.Point(0, 0);
            this.wbrMap.MinimumSize = new System.Drawing.Size(20, 20);
            this.wbrMap.Name = "wbrMap";
            this.wbrMap.Size = new System.Drawing.Size(743, 598);
            this.wbrMap.TabIndex = 0;
            // 
            // panSplit
            // 
            this.panSplit.Dock = System.Windows.Forms.DockStyle.Right;
            this.panSplit.Location = new System.Drawing.Point(745, 0);
            this.panSplit.Name = "panSplit";
            this.panSplit.Size = new System.Drawing.Size(20, 600);
            this.panSplit.TabIndex = 1;
            // 
            // panDevice
            // 
            this.panDevice.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panDevice.Controls.Add(this.panel1);
            this.panDevice.Controls.Add(this.pictureBox1);
            this.panDevice.Dock = System.Windows.Forms.DockStyle.Right;
            this.panDevice.Location = new System.Drawing.Point(765, 0);
            this.panDevice.Name = "panDevice";
            this.panDevice.Size = new System.Drawing.Size(235, 600);
            this.panDevice.TabIndex = 0;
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
            // panel1
            // 
            this.panel1.Controls.Add(this.treeDevice);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 30);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(233, 568);
            this.panel1.TabIndex = 2;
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
            this.treeDevice.TabIndex = 1;
            // 
            // MeVideoGISMap
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panContainer);
            this.Name = "MeVideoGISMap";
            this.Size = new System.Drawing.Size(1000, 600);
            this.panContainer.ResumeLayout(false);
            this.panMap.ResumeLayout(false);
            this.panDevice.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private MyPanel panContainer;
        private MyPanel panMap;
        private System.Windows.Forms.WebBrowser wbrMap;
        private MyPanel panSplit;
        private MyPanel panDevice;
        private System.Windows.Forms.ImageList imgList;
        private System.Windows.Forms.PictureBox pictureBox1;
        private MyPanel panel1;
        private System.Windows.Forms.TreeView treeDevice;
    }
}
