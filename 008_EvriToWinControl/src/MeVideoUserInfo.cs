/*
 * A WinForms control that lists customers joined with their areas, and beside them, in a 200-pixel
 * pane docked right, the devices linked to the selected customer. InitUser queries the database
 * and fills lvUser, then fills lvDevice from the first row. A selection change rebuilds lvDevice
 * from the selected row's hidden device-UID column, looking each UID up in
 * GlobalClass.hstDeviceList. Add and modify open a MeUserInfo dialog whose DataChange event calls
 * DataChanged, which reloads both lists. Delete runs one delete statement per selected row, then
 * reloads. Neither the constructor nor Load fills the lists; only InitUser does.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using PrireRex.Framework;
using PrireRex.Model;

using System.Data;
using PrireRex.Core;
using System.ComponentModel;
using System.Windows.Forms;
using PrireRex.ObtaRa;
using System.Linq;
namespace EvriTo.WinControl
{
    /// <summary>
    /// 用户列表
    /// </summary>
    public class MeVideoUserInfo : UserControl
    {
        #region Define

        private ColumnHeader UserType;
        private ColumnHeader UserAddress;


        private ColumnHeader UserName;
        private ColumnHeader UserID;
  
        private ImageList imgList;


        private MyPanel panDevice;
        private MyPanel panDeivce;
        private MyPanel panDeviceTool;
        private Label label1;
        private MyPanel panGroup;
        private MyPanel panTree;
        private ColumnHeader UserLink;
        private ColumnHeader UserTel;
        private ColumnHeader UserArea;
        private ColumnHeader AreaFZR;
        private ColumnHeader AreaTel;
        private MyPanel panGroupTool;
        private ListView lvDevice;
        private ColumnHeader UID;
        private ColumnHeader UName;
        private ListView lvUser;
        private MyPanel myPanel1;
        private Button btnAdd;
        private Button btnDel;
        private Button btnModify;
        /// <summary>
        /// Hidden column (width 0) that holds the '@'-separated device UIDs, which are read back
        /// through SubItems[9].
        /// </summary>
        private ColumnHeader DeivceList;
        private ColumnHeader lineStatue;

        #endregion



        public MeVideoUserInfo()
        {
            InitializeComponent();

            // Handlers are wired in Load rather than here, so the buttons and list react only once
            // the control has loaded.
            this.Load += new EventHandler(DevicePanel_Load);
        }

        void DevicePanel_Load(object sender, EventArgs e)
        {
           

            this.btnAdd.Click += new EventHandler(btnAdd_Click);
            this.btnDel.Click += new EventHandler(btnDel_Click);
            this.btnModify.Click += new EventHandler(btnModify_Click);
            this.lvUser.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(lvUser_ItemSelectionChanged);
            // Double-click reuses the modify handler; a method taking EventArgs binds to
            // MouseEventHandler through delegate contravariance.
            lvUser.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(btnModify_Click);

  
        }

        /// <summary>
        /// 初始化客户列表
        /// </summary>
        public void InitUser()
        {
            // Both table names get GlobalClass.LUserInfo.UserCelId as a suffix. The inner join
            // drops users whose AreaID has no Area row. The loop below reads columns by position,
            // so their order here must not change.
            string strSql = "select A.UserID,A.UserName,A.UAddress,A.UName1,A.UTel1,A.UserType,B.AreaID,B.AreaName,B.AreaFZR,B.AreaTEL,A.Device from UserInfo" +
                GlobalClass.LUserInfo.UserCelId + "  as A join Area" + GlobalClass.LUserInfo.UserCelId + "  as B on A.AreaID=B.AreaID";

            DataTable dtTemp = SqliteHelper.GetDBDataTable("User", strSql);
            // Both lists are cleared before the null/empty check, so an empty or null result
            // leaves them blank.
            lvUser.Items.Clear();
            lvDevice.Items.Clear();
            if (dtTemp != null && dtTemp.Rows.Count > 0)
            {
                for (int i = 0; i < dtTemp.Rows.Count; i++)
                {
                    ListViewItem lvItem = new ListViewItem();
                    // Result column 6 (AreaID) is skipped, so subitems take columns 0–5 and then
                    // 7–10. Subitem 9 therefore holds the Device column, which matches the ten
                    // headers of lvUser.
                    lvItem.SubItems[0].Text = dtTemp.Rows[i][0].ToString();
                    lvItem.SubItems.Add(dtTemp.Rows[i][1].ToString());
                    lvItem.SubItems.Add(dtTemp.Rows[i][2].ToString());
                    lvItem.SubItems.Add(dtTemp.Rows[i][3].ToString());
                    lvItem.SubItems.Add(dtTemp.Rows[i][4].ToString());
                    lvItem.SubItems.Add(dtTemp.Rows[i][5].ToString());
                    lvItem.SubItems.Add(dtTemp.Rows[i][7].ToString());
                    lvItem.SubItems.Add(dtTemp.Rows[i][8].ToString());
                    lvItem.SubItems.Add(dtTemp.Rows[i][9].ToString());
                    lvItem.SubItems.Add(dtTemp.Rows[i][10].ToString());
                    lvUser.Items.Add(lvItem);

                }
                // After every reload the device pane shows the first row's devices, not the
                // earlier selection. Example: "A1@B2" splits into A1 and B2; each UID found in
                // GlobalClass.hstDeviceList gets a row, and the others are skipped.
                string[] strdevice = lvUser.Items[0].SubItems[9].Text.Split('@');
                if(strdevice.Length>0)
                {
                    foreach(string uid in strdevice)
                    {
                      
                          if (GlobalClass.hstDeviceList.ContainsKey(uid))
                          {
                              ItemDevice item = GlobalClass.hstDeviceList[uid] as ItemDevice;
                              ListViewItem lvItem = new ListViewItem();
                              // OnlineStatus 1 gives black text and "在线"; any other value gives
                              // red text and "不在线".
                              lvItem.ForeColor =item.OnlineStatus==1? Color.Black:Color.Red;
                              lvItem.SubItems[0].Text = uid;
                              lvItem.SubItems.Add(item.CameraNickName);
                              lvItem.SubItems.Add(item.OnlineStatus == 1 ? "在线" : "不在线");
                              lvDevice.Items.Add(lvItem);
                              
                          }
                        
                    }
                }
            
            }


        }
        /// <summary>
        /// 数据变更事件
        /// </summary>
        public void DataChanged(object sender, DataChangeEventArgs args)
        {
            // Handler for MeUserInfo.DataChange; it rebuilds both lists from the database, which
            // drops the current selection.
            InitUser();
        }
   

        void lvUser_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            // This event also fires on deselection; with nothing selected, the device list is left
            // unchanged.
            if (lvUser.SelectedItems.Count > 0)
            {
                ListViewItem lviItem = lvUser.SelectedItems[0];
                lvDevice.Items.Clear();
                // Only rows with exactly ten subitems, as built by InitUser, are expanded; the
                // lookup repeats the one in InitUser.
                if(lviItem !=null && lviItem.SubItems.Count==10)
                {
                    
                    string[] strdevice = lviItem.SubItems[9].Text.Split('@');
                    if (strdevice.Length > 0)
                    {
                        foreach (string uid in strdevice)
                        {

                            if (GlobalClass.hstDeviceList.ContainsKey(uid))
                            {
                                ItemDevice item = GlobalClass.hstDeviceList[uid] as ItemDevice;
                                ListViewItem lvItem = new ListViewItem();
                                lvItem.ForeColor = item.OnlineStatus == 1 ? Color.Black : Color.Red;
                                lvItem.SubItems[0].Text = uid;
                                lvItem.SubItems.Add(item.CameraNickName);
                                lvItem.SubItems.Add(item.OnlineStatus == 1 ? "在线" : "不在线");
                                lvDevice.Items.Add(lvItem);

                            }

                        }
                    }
                }

               
            }
            
        }

      
        /// <summary>
        /// 用户信息修改
        /// </summary>
       private void btnModify_Click(object sender, EventArgs e)
       {
            // Only the first selected row is edited; its subitem 0 (UserID) goes to the dialog
            // with bAdd set to false.
            if (lvUser.SelectedItems.Count > 0)
            {
                MeUserInfo dlg = new MeUserInfo();
                // The icon is read from a path relative to the working directory on every click.
                Icon Hicon = new Icon(@"liansuo.ico");
                dlg.Text = "用户信息设置";
                dlg.Icon = Hicon;
                dlg.bAdd = false;
                dlg.UserId = lvUser.SelectedItems[0].SubItems[0].Text;
                dlg.DataChange += new MeUserInfo.DataChangeHandler(DataChanged);
                // ShowDialog blocks until the dialog closes; the list refreshes through
                // DataChange, not through the dialog result.
                dlg.ShowDialog();
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("请选择要修改的用户");
            }
        
       }

       private void btnDel_Click(object sender, EventArgs e)
       {
           if (lvUser.SelectedItems.Count > 0)
           {
               DialogResult dlg = System.Windows.Forms.MessageBox.Show("你确认要删除该用户信息？", "用户管理提示", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
               if (dlg == DialogResult.OK)
               {
                   // Every selected row is deleted with its own statement, and the list is
                   // reloaded once afterwards.
                   foreach (ListViewItem item in lvUser.SelectedItems)
                   {
                       string userId = item.SubItems[0].Text;
                       long numericId;
                       // A numeric ID goes in unquoted; anything else becomes a quoted literal
                       // with each single quote doubled. For example, 42 stays 42, while O'Neil
                       // becomes 'O''Neil'.
                       string sqlId = long.TryParse(userId, out numericId)
                           ? numericId.ToString()
                           : "'" + userId.Replace("'", "''") + "'";
                       // GetDBDataTable is used here only to run the delete; the table it returns
                       // is ignored.
                       SqliteHelper.GetDBDataTable("User", "delete from  " + "UserInfo" + GlobalClass.LUserInfo.UserCelId +
                           " where UserID=" + sqlId);
                   }
                   InitUser();
                   System.Windows.Forms.MessageBox.Show("删除成功");
               }
           }
           else 
           {
               System.Windows.Forms.MessageBox.Show("请选择要删除的用户");
           }
       }

  

        void btnAdd_Click(object sender, EventArgs e)
       {
           // Same dialog setup as modify, but with bAdd set to true and no UserId.
           MeUserInfo dlg = new MeUserInfo();
           Icon Hicon = new Icon(@"liansuo.ico");
           dlg.Text = "用户信息设置";
           dlg.Icon = Hicon;
           dlg.bAdd = true;
           dlg.DataChange += new MeUserInfo.DataChangeHandler(DataChanged);
           dlg.ShowDialog();
       }


        #region 组件设计器生成的代码
        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // components owns only imgList here; child controls are disposed by base.Dispose
            // through the Controls collection.
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// Container created in InitializeComponent; imgList is registered with it so that Dispose
        /// releases it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器
        /// 修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MeVideoUserInfo));
            this.imgList = new System.Windows.Forms.ImageList(this.components);
            this.panDeivce = new EvriTo.WinControl.MyPanel();
            this.panDevice = new EvriTo.WinControl.MyPanel();
            this.lvUser = new System.Windows.Forms.ListView();
            this.UserID = new System.Windows.Forms.ColumnHeader();
            this.UserName = new System.Windows.Forms.ColumnHeader();
            this.UserAddress = new System.Windows.Forms.ColumnHeader();
            this.UserLink = new System.Windows.Forms.ColumnHeader();
            this.UserTel = new System.Windows.Forms.ColumnHeader();
            this.UserType = new System.Windows.Forms.ColumnHeader();
            this.UserArea = new System.Windows.Forms.ColumnHeader();
            this.AreaFZR = new System.Windows.Forms.ColumnHeader();
            this.AreaTel = new System.Windows.Forms.ColumnHeader();
            this.DeivceList = new System.Windows.Forms.ColumnHeader();
            this.panDeviceTool = new EvriTo.WinControl.MyPanel();
            this.myPanel1 = new EvriTo.WinControl.MyPanel();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnDel = new System.Windows.Forms.Button();
            this.btnModify = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.panTree = new EvriTo.WinControl.MyPanel();
            this.panGroup = new EvriTo.WinControl.MyPanel();
            this.lvDevice = new System.Windows.Forms.ListView();
            this.UID = new System.Windows.Forms.ColumnHeader();
            this.UName = new System.Windows.Forms.ColumnHeader();
            this.lineStatue = new System.Windows.Forms.ColumnHeader();
            this.panGroupTool = new EvriTo.WinControl.MyPanel();


            this.panDeivce.SuspendLayout();
            this.panDevice.SuspendLayout();
            this.panDeviceTool.SuspendLayout();
            this.myPanel1.SuspendLayout();
            this.panTree.SuspendLayout();
            this.panGroup.SuspendLayout();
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
            // panDeivce
            // 
            this.panDeivce.Controls.Add(this.panDevice);
            this.panDeivce.Controls.Add(this.panDeviceTool);
            this.panDeivce.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panDeivce.Location = new System.Drawing.Point(0, 0);
            this.panDeivce.Name = "panDeivce";
            this.panDeivce.Size = new System.Drawing.Size(800, 600);
            this.panDeivce.TabIndex = 5;
            // 
            // panDevice
            // 
            this.panDevice.Controls.Add(this.lvUser);
            this.panDevice.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panDevice.Location = new System.Drawing.Point(0, 35);
            this.panDevice.Name = "panDevice";
            this.panDevice.Size = new System.Drawing.Size(800, 565);
            this.panDevice.TabIndex = 1;
            // 
            // lvUser
            // 
            this.lvUser.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.UserID,
            this.UserName,
            this.UserAddress,
            this.UserLink,
            this.UserTel,
            this.UserType,
            this.UserArea,
            this.AreaFZR,
            this.AreaTel,
            this.DeivceList});
            this.lvUser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvUser.FullRowSelect = true;
            this.lvUser.GridLines = true;
            this.lvUser.LargeImageList = this.imgList;
            this.lvUser.Location = new System.Drawing.Point(0, 0);
            this.lvUser.Name = "lvUser";
            this.lvUser.Size = new System.Drawing.Size(800, 565);
            this.lvUser.TabIndex = 0;
            this.lvUser.UseCompatibleStateImageBehavior = false;
            this.lvUser.View = System.Windows.Forms.View.Details;
            // 
            // UserID
            // 
            this.UserID.Text = "客户编号";
            // 
            // UserName
            // 
            this.UserName.Text = "客户名称";
            this.UserName.Width = 120;
            // 
            // UserAddress
            // 
            this.UserAddress.Text = "客户地址";
            this.UserAddress.Width = 260;
            // 
            // UserLink
            // 
            this.UserLink.Text = "联系人员";
            this.UserLink.Width = 80;
            // 
            // UserTel
            // 
            this.UserTel.Text = "联系电话";
            this.UserTel.Width = 80;
            // 
            // UserType
            // 
            this.UserType.Text = "用户类型";
            // 
            // UserArea
            // 
            this.UserArea.Text = "所属区域";
            this.UserArea.Width = 80;
            // 
            // AreaFZR
            // 
            this.AreaFZR.Text = "负责人";
            this.AreaFZR.Width = 80;
            // 
            // AreaTel
            // 
            this.AreaTel.Text = "负责人电话";
            this.AreaTel.Width = 80;
            // 
            // DeivceList
            // 
            this.DeivceList.Text = "设备UID列表";
            this.DeivceList.Width = 0;
            // 
            // panDeviceTool
            // 
            this.panDeviceTool.Controls.Add(this.myPanel1);
            this.panDeviceTool.Controls.Add(this.label1);
            this.panDeviceTool.Dock = System.Windows.Forms.DockStyle.Top;
            this.panDeviceTool.Location = new System.Drawing.Point(0, 0);
            this.panDeviceTool.Name = "panDeviceTool";
            this.panDeviceTool.Size = new System.Drawing.Size(800, 35);
            this.panDeviceTool.TabIndex = 0;
            // 
            // myPanel1
            // 
            this.myPanel1.Controls.Add(this.btnAdd);
            this.myPanel1.Controls.Add(this.btnDel);
            this.myPanel1.Controls.Add(this.btnModify);
            this.myPanel1.Dock = System.Windows.Forms.DockStyle.Right;
            this.myPanel1.Location = new System.Drawing.Point(600, 0);
            this.myPanel1.Name = "myPanel1";
            this.myPanel1.Size = new System.Drawing.Size(200, 35);
            this.myPanel1.TabIndex = 11;
            // 
            // btnAdd
            // 
            this.btnAdd.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(106)))), ((int)(((byte)(186)))), ((int)(((byte)(235)))));
            this.btnAdd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAdd.ForeColor = System.Drawing.Color.White;
            this.btnAdd.Image = global::EvriTo.WinControl.Properties.Resources.Sync;
            this.btnAdd.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnAdd.Location = new System.Drawing.Point(4, 6);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(60, 23);
            this.btnAdd.TabIndex = 16;
            this.btnAdd.Text = "增加";
            this.btnAdd.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnAdd.UseVisualStyleBackColor = false;
            // 
            // btnDel
            // 
            this.btnDel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(106)))), ((int)(((byte)(186)))), ((int)(((byte)(235)))));
            this.btnDel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDel.ForeColor = System.Drawing.Color.White;
            this.btnDel.Image = global::EvriTo.WinControl.Properties.Resources.Sync;
            this.btnDel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnDel.Location = new System.Drawing.Point(136, 6);
            this.btnDel.Name = "btnDel";
            this.btnDel.Size = new System.Drawing.Size(60, 23);
            this.btnDel.TabIndex = 15;
            this.btnDel.Text = "删除";
            this.btnDel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnDel.UseVisualStyleBackColor = false;
            // 
            // btnModify
            // 
            this.btnModify.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(106)))), ((int)(((byte)(186)))), ((int)(((byte)(235)))));
            this.btnModify.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnModify.ForeColor = System.Drawing.Color.White;
            this.btnModify.Image = global::EvriTo.WinControl.Properties.Resources.Sync;
            this.btnModify.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnModify.Location = new System.Drawing.Point(70, 6);
            this.btnModify.Name = "btnModify";
            this.btnModify.Size = new System.Drawing.Size(60, 23);
            this.btnModify.TabIndex = 14;
            this.btnModify.Text = "修改";
            this.btnModify.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnModify.UseVisualStyleBackColor = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(14, 11);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(67, 14);
            this.label1.TabIndex = 10;
            this.label1.Text = "用户列表";
            // 
            // panTree
            // 
            this.panTree.Controls.Add(this.panGroup);
            this.panTree.Controls.Add(this.panGroupTool);
            this.panTree.Dock = System.Windows.Forms.DockStyle.Right;
            this.panTree.Location = new System.Drawing.Point(800, 0);
            this.panTree.Name = "panTree";
            this.panTree.Size = new System.Drawing.Size(200, 600);
            this.panTree.TabIndex = 3;
            // 
            // panGroup
            // 
            this.panGroup.Controls.Add(this.lvDevice);
            this.panGroup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panGroup.Location = new System.Drawing.Point(0, 35);
            this.panGroup.Name = "panGroup";
            this.panGroup.Size = new System.Drawing.Size(200, 565);
            this.panGroup.TabIndex = 1;
            // 
            // lvDevice
            // 
            this.lvDevice.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.UID,
            this.UName,this.lineStatue});
            this.lvDevice.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvDevice.FullRowSelect = true;
            this.lvDevice.GridLines = true;
            this.lvDevice.Location = new System.Drawing.Point(0, 0);
            this.lvDevice.Name = "lvDevice";
            this.lvDevice.Size = new System.Drawing.Size(200, 565);
            this.lvDevice.TabIndex = 0;
            this.lvDevice.UseCompatibleStateImageBehavior = false;
            this.lvDevice.View = System.Windows.Forms.View.Details;
            // 
            // UID
            // 
            this.UID.Text = "设备UID";
            this.UID.Width = 0;
            // 
            // UName
            // 
            this.UName.Text = "设备列表";
            this.UName.Width = 136;
            // 
            // lineStatue
            // 
            this.lineStatue.Text = "在线状态";
            // 
            // panGroupTool
            // 
            this.panGroupTool.Dock = System.Windows.Forms.DockStyle.Top;
            this.panGroupTool.Location = new System.Drawing.Point(0, 0);
            this.panGroupTool.Name = "panGroupTool";
            this.panGroupTool.Size = new System.Drawing.Size(200, 35);
            this.panGroupTool.TabIndex = 0;
            // 
            // MeVideoUserInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;

            this.Controls.Add(this.panDeivce);
            this.Controls.Add(this.panTree);
            this.Name = "MeVideoUserInfo";
            this.Size = new System.Drawing.Size(1000, 600);
            this.panDeivce.ResumeLayout(false);
            this.panDevice.ResumeLayout(false);
            this.panDeviceTool.ResumeLayout(false);
            this.panDeviceTool.PerformLayout();
            this.myPanel1.ResumeLayout(false);
            this.panTree.ResumeLayout(false);
            this.panGroup.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
        #endregion
    }
}
