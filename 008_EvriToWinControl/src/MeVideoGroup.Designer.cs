namespace EvriTo.WinControl
{
    partial class MeVideoGroup
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

       

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MeVideoGroup));
            this.panTree = new EvriTo.WinControl.MyPanel();
            this.panGroup = new EvriTo.WinControl.MyPanel();
            this.treeDevice = new System.Windows.Forms.TreeView();
            this.imgList = new System.Windows.Forms.ImageList(this.components);
            this.panGroupTool = new EvriTo.WinControl.MyPanel();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnModify = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnAddRoot = new System.Windows.Forms.Button();
            this.btnRefreshTree = new System.Windows.Forms.Button();
            this.panMove = new EvriTo.WinControl.MyPanel();
            this.btnMoveLeft = new System.Windows.Forms.Button();
            this.btnMoveRight = new System.Windows.Forms.Button();
            this.panDeivce = new EvriTo.WinControl.MyPanel();
            this.panDevice = new EvriTo.WinControl.MyPanel();
            this.lvDevice = new System.Windows.Forms.ListView();
            this.DUID = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.DName = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.DSatues = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.DShare = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.panDeviceTool = new EvriTo.WinControl.MyPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.panTree.SuspendLayout();
            this.panGroup.SuspendLayout();
            this.panGroupTool.SuspendLayout();
            this.panMove.SuspendLayout();
            this.panDeivce.SuspendLayout();
            this.panDevice.SuspendLayout();
            this.panDeviceTool.SuspendLayout();
            this.SuspendLayout();
            // 
            // panTree
            // 
            this.panTree.Controls.Add(this.panGroup);
            this.panTree.Controls.Add(this.panGroupTool);
            this.panTree.Dock = System.Windows.Forms.DockStyle.Right;
            this.panTree.Location = new System.Drawing.Point(550, 0);
            this.panTree.Name = "panTree";
            this.panTree.Size = new System.Drawing.Size(450, 600);
            this.panTree.TabIndex = 0;
            // 
            // panGroup
            // 
            this.panGroup.Controls.Add(this.treeDevice);
            this.panGroup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panGroup.Location = new System.Drawing.Point(0, 35);
            this.panGroup.Name = "panGroup";
            this.panGroup.Size = new System.Drawing.Size(450, 565);
            this.panGroup.TabIndex = 1;
            // 
            // treeDevice
            // 
            this.treeDevice.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.treeDevice.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeDevice.ImageIndex = 0;
            this.treeDevice.ImageList = this.imgList;
            this.treeDevice.Location = new System.Drawing.Point(0, 0);
            this.treeDevice.Name = "treeDevice";
            this.treeDevice.SelectedImageIndex = 0;
            this.treeDevice.Size = new System.Drawing.Size(450, 565);
            this.treeDevice.TabIndex = 1;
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
            // panGroupTool
            // 
            this.panGroupTool.Controls.Add(this.btnDelete);
            this.panGroupTool.Controls.Add(this.btnModify);
            this.panGroupTool.Controls.Add(this.btnAdd);
            this.panGroupTool.Controls.Add(this.btnAddRoot);
            this.panGroupTool.Controls.Add(this.btnRefreshTree);
            this.panGroupTool.Dock = System.Windows.Forms.DockStyle.Top;
            this.panGroupTool.Location = new System.Drawing.Point(0, 0);
            this.panGroupTool.Name = "panGroupTool";
            this.panGroupTool.Size = new System.Drawing.Size(450, 35);
            this.panGroupTool.TabIndex = 0;
            // 
            // btnDelete
            // 
            this.btnDelete.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(106)))), ((int)(((byte)(186)))), ((int)(((byte)(235)))));
            this.btnDelete.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDelete.ForeColor = System.Drawing.Color.White;
            this.btnDelete.Image = global::EvriTo.WinControl.Properties.Resources.Sync;
            this.btnDelete.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnDelete.Location = new System.Drawing.Point(376, 5);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(60, 23);
            this.btnDelete.TabIndex = 10;
            this.btnDelete.Text = "删除";
            this.btnDelete.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnDelete.UseVisualStyleBackColor = false;
            // 
            // btnModify
            // 
            this.btnModify.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(106)))), ((int)(((byte)(186)))), ((int)(((byte)(235)))));
            this.btnModify.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnModify.ForeColor = System.Drawing.Color.White;
            this.btnModify.Image = global::EvriTo.WinControl.Properties.Resources.Sync;
            this.btnModify.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnModify.Location = new System.Drawing.Point(310, 5);
            this.btnModify.Name = "btnModify";
            this.btnModify.Size = new System.Drawing.Size(60, 23);
            this.btnModify.TabIndex = 9;
            this.btnModify.Text = "修改";
            this.btnModify.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnModify.UseVisualStyleBackColor = false;
            // 
            // btnAdd
            // 
            this.btnAdd.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(106)))), ((int)(((byte)(186)))), ((int)(((byte)(235)))));
            this.btnAdd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAdd.ForeColor = System.Drawing.Color.White;
            this.btnAdd.Image = global::EvriTo.WinControl.Properties.Resources.Sync;
            this.btnAdd.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnAdd.Location = new System.Drawing.Point(215, 6);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(91, 23);
            this.btnAdd.TabIndex = 8;
            this.btnAdd.Text = "增加子节点";
            this.btnAdd.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnAdd.UseVisualStyleBackColor = false;
            // 
            // btnAddRoot
            // 
            this.btnAddRoot.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(106)))), ((int)(((byte)(186)))), ((int)(((byte)(235)))));
            this.btnAddRoot.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAddRoot.ForeColor = System.Drawing.Color.White;
            this.btnAddRoot.Image = global::EvriTo.WinControl.Properties.Resources.Sync;
            this.btnAddRoot.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnAddRoot.Location = new System.Drawing.Point(104, 6);
            this.btnAddRoot.Name = "btnAddRoot";
            this.btnAddRoot.Size = new System.Drawing.Size(105, 23);
            this.btnAddRoot.TabIndex = 7;
            this.btnAddRoot.Text = "增加顶级节点";
            this.btnAddRoot.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnAddRoot.UseVisualStyleBackColor = false;
            // 
            // btnRefreshTree
            // 
            this.btnRefreshTree.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(106)))), ((int)(((byte)(186)))), ((int)(((byte)(235)))));
            this.btnRefreshTree.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRefreshTree.ForeColor = System.Drawing.Color.White;
            this.btnRefreshTree.Image = global::EvriTo.WinControl.Properties.Resources.Sync;
            this.btnRefreshTree.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnRefreshTree.Location = new System.Drawing.Point(6, 6);
            this.btnRefreshTree.Name = "btnRefreshTree";
            this.btnRefreshTree.Size = new System.Drawing.Size(95, 23);
            this.btnRefreshTree.TabIndex = 6;
            this.btnRefreshTree.Text = "刷新显示树";
            this.btnRefreshTree.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnRefreshTree.UseVisualStyleBackColor = false;
            // 
            // panMove
            // 
            this.panMove.Controls.Add(this.btnMoveLeft);
            this.panMove.Controls.Add(this.btnMoveRight);
            this.panMove.Dock = System.Windows.Forms.DockStyle.Right;
            this.panMove.Location = new System.Drawing.Point(433, 0);
            this.panMove.Name = "panMove";
            this.panMove.Size = new System.Drawing.Size(117, 600);
            this.panMove.TabIndex = 1;
            // 
            // btnMoveLeft
            // 
            this.btnMoveLeft.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(106)))), ((int)(((byte)(186)))), ((int)(((byte)(235)))));
            this.btnMoveLeft.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(106)))), ((int)(((byte)(186)))), ((int)(((byte)(235)))));
            this.btnMoveLeft.FlatAppearance.BorderSize = 0;
            this.btnMoveLeft.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnMoveLeft.ForeColor = System.Drawing.Color.White;
            this.btnMoveLeft.Location = new System.Drawing.Point(13, 183);
            this.btnMoveLeft.Name = "btnMoveLeft";
            this.btnMoveLeft.Size = new System.Drawing.Size(80, 30);
            this.btnMoveLeft.TabIndex = 22;
            this.btnMoveLeft.Text = "<<移除";
            this.btnMoveLeft.UseVisualStyleBackColor = false;
            // 
            // btnMoveRight
            // 
            this.btnMoveRight.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(106)))), ((int)(((byte)(186)))), ((int)(((byte)(235)))));
            this.btnMoveRight.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(106)))), ((int)(((byte)(186)))), ((int)(((byte)(235)))));
            this.btnMoveRight.FlatAppearance.BorderSize = 0;
            this.btnMoveRight.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnMoveRight.ForeColor = System.Drawing.Color.White;
            this.btnMoveRight.Location = new System.Drawing.Point(13, 85);
            this.btnMoveRight.Name = "btnMoveRight";
            this.btnMoveRight.Size = new System.Drawing.Size(80, 30);
            this.btnMoveRight.TabIndex = 21;
            this.btnMoveRight.Text = "增加>>";
            this.btnMoveRight.UseVisualStyleBackColor = false;
            // 
            // panDeivce
            // 
            this.panDeivce.Controls.Add(this.panDevice);
            this.panDeivce.Controls.Add(this.panDeviceTool);
            this.panDeivce.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panDeivce.Location = new System.Drawing.Point(0, 0);
            this.panDeivce.Name = "panDeivce";
            this.panDeivce.Size = new System.Drawing.Size(433, 600);
            this.panDeivce.TabIndex = 2;
            // 
            // panDevice
            // 
            this.panDevice.Controls.Add(this.lvDevice);
            this.panDevice.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panDevice.Location = new System.Drawing.Point(0, 35);
            this.panDevice.Name = "panDevice";
            this.panDevice.Size = new System.Drawing.Size(433, 565);
            this.panDevice.TabIndex = 1;
            // 
            // lvDevice
            // 
            this.lvDevice.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.DUID,
            this.DName,
            this.DSatues,
            this.DShare});
            this.lvDevice.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvDevice.FullRowSelect = true;
            this.lvDevice.GridLines = true;
            this.lvDevice.LargeImageList = this.imgList;
            this.lvDevice.Location = new System.Drawing.Point(0, 0);
            this.lvDevice.Name = "lvDevice";
            this.lvDevice.Size = new System.Drawing.Size(433, 565);
            this.lvDevice.TabIndex = 0;
            this.lvDevice.UseCompatibleStateImageBehavior = false;
            this.lvDevice.View = System.Windows.Forms.View.Details;
            // 
            // DUID
            // 
            this.DUID.Text = "设备UID";
            this.DUID.Width = 100;
            // 
            // DName
            // 
            this.DName.Text = "设备名称";
            this.DName.Width = 200;
            // 
            // DSatues
            // 
            this.DSatues.Text = "设备状态 ";
            this.DSatues.Width = 80;
            // 
            // DShare
            // 
            this.DShare.Text = "设备服务器地址";
            this.DShare.Width = 220;
            // 
            // panDeviceTool
            // 
            this.panDeviceTool.Controls.Add(this.label1);
            this.panDeviceTool.Controls.Add(this.btnRefresh);
            this.panDeviceTool.Dock = System.Windows.Forms.DockStyle.Top;
            this.panDeviceTool.Location = new System.Drawing.Point(0, 0);
            this.panDeviceTool.Name = "panDeviceTool";
            this.panDeviceTool.Size = new System.Drawing.Size(433, 35);
            this.panDeviceTool.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(81, 11);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(89, 12);
            this.label1.TabIndex = 10;
            this.label1.Text = "未分组设备列表";
            // 
            // btnRefresh
            // 
            this.btnRefresh.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(106)))), ((int)(((byte)(186)))), ((int)(((byte)(235)))));
            this.btnRefresh.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRefresh.ForeColor = System.Drawing.Color.White;
            this.btnRefresh.Image = global::EvriTo.WinControl.Properties.Resources.Sync;
            this.btnRefresh.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnRefresh.Location = new System.Drawing.Point(15, 6);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(60, 23);
            this.btnRefresh.TabIndex = 9;
            this.btnRefresh.Text = "刷新";
            this.btnRefresh.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnRefresh.UseVisualStyleBackColor = false;
            // 
            // MeVideoGroup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panDeivce);
            this.Controls.Add(this.panMove);
            this.Controls.Add(this.panTree);
            this.Name = "MeVideoGroup";
            this.Size = new System.Drawing.Size(1000, 600);
            this.panTree.ResumeLayout(false);
            this.panGroup.ResumeLayout(false);
            this.panGroupTool.ResumeLayout(false);
            this.panMove.ResumeLayout(false);
            this.panDeivce.ResumeLayout(false);
            this.panDevice.ResumeLayout(false);
            this.panDeviceTool.ResumeLayout(false);
            this.panDeviceTool.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private MyPanel panTree;
        private MyPanel panGroup;
        private MyPanel panGroupTool;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnModify;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnAddRoot;
        private System.Windows.Forms.Button btnRefreshTree;
        private MyPanel panMove;
        private System.Windows.Forms.Button btnMoveLeft;
        private System.Windows.Forms.Button btnMoveRight;
        private MyPanel panDeivce;
        private MyPanel panDevice;
        private MyPanel panDeviceTool;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.TreeView treeDevice;
        private System.Windows.Forms.ListView lvDevice;
        private System.Windows.Forms.ColumnHeader DUID;
        private System.Windows.Forms.ColumnHeader DName;
        private System.Windows.Forms.ColumnHeader DSatues;
        private System.Windows.Forms.ColumnHeader DShare;
        private System.Windows.Forms.ContextMenuStrip MonitorParentNodeMenu;
        private System.Windows.Forms.ContextMenuStrip MonitorChildNodeMenu;
        private System.Windows.Forms.ImageList imgList;
    }
}
