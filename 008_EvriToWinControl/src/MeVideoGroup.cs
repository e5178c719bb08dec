/*
 * Lets a user sort devices into a group tree. The left list shows devices that belong to the group
 * with ID 1 named "监控中心(未分组)". The right tree is built by Common.InitDeviceTree from
 * GlobalClass.dtDeviceGroup. The middle and toolbar buttons send changes through
 * GetVELTETRAService. On success the control either calls RefreshDevice directly or gets there
 * through a MeGroupSetting DataChange event; RefreshDevice reloads the groups and rebuilds both
 * views. In the tree, a node with a null Tag is a group whose Name should parse as its numeric ID.
 * A node with a Tag is a device carrying its ItemDevice. The root group's Text equals
 * GlobalClass.LUserInfo.UserCelId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using PrireRex.Model;
using System.Drawing;
using PrireRex.Core;
namespace EvriTo.WinControl
{
    public partial class MeVideoGroup : UserControl
    {
        #region 初始化
        /// <summary>
        /// Only designer setup and the Load subscription happen here; the button and tree handlers
        /// are attached in Load, so clicks have no effect before the control first loads.
        /// </summary>
        public MeVideoGroup()
        {
            InitializeComponent();
            this.Load += new EventHandler(MeVideoGroup_Load);
        }

        /// <summary>
        /// Wires every toolbar, list and tree handler, and builds the two context menus that are
        /// later attached to tree nodes on right-click.
        /// </summary>
        private void MeVideoGroup_Load(Object sender, EventArgs e)
        {
            this.btnRefresh.Click += new EventHandler(this.btnRefresh_Click);
            this.btnRefreshTree.Click += new EventHandler(this.btnRefreshTree_Click);
            this.btnAddRoot.Click += new EventHandler(this.btnAddRoot_Click);
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            this.btnModify.Click += new EventHandler(this.btnModify_Click);
            this.btnDelete.Click += new EventHandler(this.btnDelete_Click);
            this.btnMoveLeft.Click += new EventHandler(this.btnMoveLeft_Click);
            this.btnMoveRight.Click += new EventHandler(this.btnMoveRight_Click);
            this.lvDevice.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(this.lvDevice_ItemSelectionChanged);
            this.treeDevice.NodeMouseClick += new TreeNodeMouseClickEventHandler(this.treeDevice_NodeMouseClick);
            // Menu for group nodes; the item order matters because treeDevice_NodeMouseClick
            // enables or disables Items[0] (modify) and Items[2] (delete) by index.
            this.MonitorParentNodeMenu = new ContextMenuStrip();
            this.MonitorParentNodeMenu.Items.AddRange(new ToolStripItem[] { 
                 new ToolStripMenuItem("修改分类", null, new EventHandler(this.btnModify_Click), "modifyMItem"), 
                 new ToolStripMenuItem("创建子分类", null, new EventHandler(this.btnAdd_Click), "creatClassifyMItem"), 
                 new ToolStripMenuItem("删除分级及设备", null, new EventHandler(this.btnDelete_Click), "delClassifyNode"), 
                 new ToolStripMenuItem("刷新显示树", null, new EventHandler(this.btnRefreshTree_Click), "RefreshNode")
             });
            // Menu for device nodes, offering only removal back to the unassigned list and a tree
            // refresh.
            this.MonitorChildNodeMenu = new ContextMenuStrip();
            this.MonitorChildNodeMenu.Items.AddRange(new ToolStripItem[] 
             { 
                 new ToolStripMenuItem("移除设备", null, new EventHandler(this.btnMoveLeft_Click), "moveDeviceMItem"), 
                 new ToolStripMenuItem("刷新显示树", null, new EventHandler(this.btnRefreshTree_Click), "refreshMItem")
                });
        }
        #endregion

        #region 刷新数据
        /// <summary>
        /// 刷新分组与分组设备列表
        /// </summary>
        public void RefreshDevice()
        {
            // Asks the service for this user's groups and, only if at least one comes back,
            // rebuilds the shared group/device cache from them and GlobalClass.hstDeviceList.
            GetVELTETRAService gService = new GetVELTETRAService();
            List<GroupItem> lstCloudGroup = gService.getGroupInfo(GlobalClass.LUserInfo.UserCelId);
            if (lstCloudGroup != null && lstCloudGroup.Count > 0)
            {
                GlobalClass.dtDeviceGroup = gService.getDeviceGroup(lstCloudGroup, GlobalClass.hstDeviceList);
            }
            // If the service returns null or an empty list, the previous cache is kept and both
            // views are redrawn from it.
            InitGroup();
        }
        /// <summary>
        /// 初始化监控分组与设备列表
        /// </summary>
        public void InitGroup()
        {
            // Both views read the same GlobalClass.dtDeviceGroup cache, so they always show one
            // snapshot.
            InitNoGroupDevice();
            InitDevice();
        }
        public void InitDevice()
        {
            // The tree is cleared first, so an empty or null cache leaves it blank instead of
            // showing stale nodes.
            this.treeDevice.Nodes.Clear();
            if (GlobalClass.dtDeviceGroup != null && GlobalClass.dtDeviceGroup.Count > 0)
            {

                Common.InitDeviceTree(GlobalClass.dtDeviceGroup, this.treeDevice, GlobalClass.LUserInfo.UserCelId, false, true, true);
            }
        }

        /// <summary>
        /// Fills the left list from the unassigned group in the cache, one row per known device,
        /// with columns UID, name, status and server.
        /// </summary>
        private void InitNoGroupDevice()
        {
            this.lvDevice.Items.Clear();
            if (GlobalClass.dtDeviceGroup != null && GlobalClass.dtDeviceGroup.Count > 0)
            {
                foreach (GroupDevice gDevice in GlobalClass.dtDeviceGroup)
                {
                    // Both the ID and the exact name must match; a group with ID 1 under another
                    // name is not treated as unassigned.
                    if (gDevice.GroupID == 1 && gDevice.GroupName == "监控中心(未分组)")
                    {
                        if (gDevice.DeviceUIDList != null && gDevice.DeviceUIDList.Count > 0)
                        {
                            foreach (string strUID in gDevice.DeviceUIDList)
                            {
                                // UIDs listed in the group but missing from hstDeviceList are
                                // skipped silently.
                                if (GlobalClass.hstDeviceList.ContainsKey(strUID))
                                {
                                    ItemDevice iDevice = GlobalClass.hstDeviceList[strUID] as ItemDevice;
                                    // Devices are left out when SupportService has more than 11
                                    // characters and the eleventh is '1'; for example a
                                    // 12-character string with '1' at index 10 is skipped, while
                                    // any string of 11 characters or fewer is always listed.
                                    if (iDevice.SupportService != null && iDevice.SupportService.Length > 11 && iDevice.SupportService.ToArray()[10] == '1') {
                                        continue;
                                    }
                                    ListViewItem lvItem = new ListViewItem();
                                    // Online devices (OnlineStatus 1) are drawn black, every other
                                    // status red.
                                    lvItem.ForeColor = iDevice.OnlineStatus == 1 ? System.Drawing.Color.Black : System.Drawing.Color.Red;
                                    lvItem.SubItems[0].Text = iDevice.CameraIn;
                                    // LinkedType 2 gets the "[分享]" prefix in the name column; the
                                    // other list fillers in this control add no prefix.
                                    lvItem.SubItems.Add((iDevice.LinkedType==2?"[分享]":"")+iDevice.CameraNickName);
                                    lvItem.SubItems.Add(iDevice.OnlineStatus == 1 ? "在线" : "离线");
                                    
                                    lvItem.SubItems.Add(iDevice.CameraServerUrl.Replace("http://", ""));
                                    this.lvDevice.Items.Add(lvItem);
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region 分组与分组设备操作
        /// <summary>
        /// 新增顶级节点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAddRoot_Click(object sender, EventArgs e)
        {
            // A new top-level group uses parent index -1 with the user's ID as parent name; the
            // dialog is modal and reports success through DataChanged.
            MeGroupSetting gSetting = new MeGroupSetting();
            // The icon path is relative, so it is resolved against the process's current working
            // directory.
            Icon icon = new Icon("liansuo.ico");
            gSetting.Text = GlobalClass.LUserInfo.UserCelId + ":群组设置";
            gSetting.Icon = icon;
            gSetting.iPNodeIndex = -1;
            gSetting.strPNodeName = GlobalClass.LUserInfo.UserCelId;
            gSetting.UserCelId = GlobalClass.LUserInfo.UserCelId;
            gSetting.DataChange += new MeGroupSetting.DataChangeHandler(DataChanged);
            gSetting.ShowDialog();
        }
        /// <summary>
        /// 增加子节点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            // Only group nodes (null Tag) can receive a child group; device nodes are ignored.
            if (this.treeDevice.SelectedNode != null && this.treeDevice.SelectedNode.Tag == null)
            {
                int pgId = 0;
                // A group whose Name does not parse as an integer opens no dialog.
                if (Int32.TryParse(this.treeDevice.SelectedNode.Name, out pgId))
                {
                    // The root user node maps to parent index -1, the same value btnAddRoot uses,
                    // so adding a child to the root creates a top-level group.
                    if (this.treeDevice.SelectedNode.Text == GlobalClass.LUserInfo.UserCelId)
                    {
                        pgId = -1;
                    }
                    MeGroupSetting gSetting = new MeGroupSetting();
                    Icon icon = new Icon("liansuo.ico");
                    gSetting.Text = this.treeDevice.SelectedNode.Text + ":群组设置";
                    gSetting.Icon = icon;
                    gSetting.UserCelId = GlobalClass.LUserInfo.UserCelId;
                    gSetting.iPNodeIndex = pgId;
                    gSetting.strPNodeName = this.treeDevice.SelectedNode.Text;
                    gSetting.DataChange += new MeGroupSetting.DataChangeHandler(DataChanged);
                    // This dialog is modeless, unlike btnAddRoot, so the user can keep working in
                    // this control while it is open.
                    gSetting.Show();
                }
            }

        }
        /// <summary>
        /// 修改分组名称
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnModify_Click(object sender, EventArgs e)
        {
            // Only non-root group nodes can be renamed.
            if (this.treeDevice.SelectedNode != null && this.treeDevice.SelectedNode.Tag == null && this.treeDevice.SelectedNode.Text != GlobalClass.LUserInfo.UserCelId)
            {
                int gId = 0;
                if (Int32.TryParse(this.treeDevice.SelectedNode.Name, out gId))
                {
                    int pgId = 0;
                    // A group with no parent, or whose parent node is named "1", leaves here
                    // without opening the dialog.
                    if (this.treeDevice.SelectedNode.Parent == null || this.treeDevice.SelectedNode.Parent.Name == "1")
                    {
                        pgId = -1;
                        return;
                    }
                    // The parent's Name must also parse, since its ID and Text are passed to the
                    // dialog alongside the node's own.
                    if (Int32.TryParse(this.treeDevice.SelectedNode.Parent.Name, out pgId))
                    {
                        MeGroupSetting gSetting = new MeGroupSetting();
                        gSetting.UserCelId = GlobalClass.LUserInfo.UserCelId;
                        gSetting.iNodeIndex = gId;
                        gSetting.strNodeName = this.treeDevice.SelectedNode.Text;
                        gSetting.iPNodeIndex = pgId;
                        gSetting.strPNodeName = this.treeDevice.SelectedNode.Parent.Text;
                        gSetting.DataChange += new MeGroupSetting.DataChangeHandler(DataChanged);
                        gSetting.Show();
                    }
                }
            }
        }
        /// <summary>
        /// 删除分组，并移除当前节点下及子节点所含设备
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDelete_Click(object sender, EventArgs e)
        {

            // Deletes a group only when it has no child groups: first its device children are
            // moved to group -1, then the group itself is deleted on the service.
            TreeNode tNode = this.treeDevice.SelectedNode;
            if (tNode != null && tNode.Tag == null && tNode.Text != GlobalClass.LUserInfo.UserCelId)
            {
                // Any child with a null Tag is a sub-group and blocks the delete, which then shows
                // the message in the else branch.
                bool canDel = true;
                foreach (TreeNode subTNode in tNode.Nodes)
                {
                    if (subTNode.Tag == null)
                    {
                        canDel = false;
                    }
                }
                if (canDel)
                {
                    int gId = 0;
                    if (Int32.TryParse(tNode.Name, out gId))
                    {
                        GetVELTETRAService gService = new GetVELTETRAService();
                        StringBuilder sbuilder = new StringBuilder();
                        // The counter keeps commas between UIDs only; children "A1" and "B2" build
                        // "A1,B2".
                        int i = 0;
                        foreach (TreeNode subTNode in tNode.Nodes)
                        {

                            if (subTNode.Tag != null)
                            {
                                if (i > 0) sbuilder.Append(",");
                                sbuilder.Append((subTNode.Tag as ItemDevice).CameraIn);
                                i++;
                            }
                            else
                            {
                                delGroupDevice(subTNode,gId);
                            }
                        }
                        // Group -1 is the same target btnMoveLeft uses to take a device out of its
                        // group; with no device children the call still goes out with an empty UID
                        // string.
                        ResultItem sResult = gService.BetchDeviceGroup(GlobalClass.LUserInfo.UserCelId, sbuilder.ToString(), -1);
                        if (sResult != null && sResult.Result == "Success")
                        {
                            // On success each moved device is added back to the unassigned list,
                            // using the same columns and colours as InitNoGroupDevice.
                            foreach (TreeNode subTNode in tNode.Nodes)
                            {
                                ItemDevice mDevice = subTNode.Tag as ItemDevice;
                                ListViewItem lviteLviteItem = new ListViewItem();
                                lviteLviteItem.ForeColor = mDevice.OnlineStatus == 1 ? System.Drawing.Color.Black : System.Drawing.Color.Red;
                                lviteLviteItem.SubItems[0].Text = mDevice.CameraIn;
                                lviteLviteItem.SubItems.Add(mDevice.CameraNickName);
                                lviteLviteItem.SubItems.Add(mDevice.OnlineStatus == 1 ? "在线" : "离线");
                                
                                lviteLviteItem.SubItems.Add(mDevice.CameraServerUrl.Replace("http://", ""));
                                this.lvDevice.Items.Add(lviteLviteItem);
                                this.treeDevice.Nodes.Remove(tNode);
                            }
                        }
                        // The group delete is sent even if the device move failed; after it
                        // succeeds the tree and list are reloaded from the service.
                        ResultItem result = gService.SaveDelGroup(GlobalClass.LUserInfo.UserCelId, gId);
                        if (result != null && result.Result == "Success")
                        {
                            this.treeDevice.Nodes.Remove(tNode);
                            this.RefreshDevice();
                        }
                    }
                }
                else
                {
                    MessageBox.Show("请先删除该分组下的子分组后再删除该分组", "删除分组提示");
                }

            }
        }
        /// <summary>
        /// 递归分组，并包含移除当前节点下及子节点所含设备操作
        /// </summary>
        /// <param name="currTreeNode">分组节点</param>
        /// <param name="pgroupId">父节点分组Id</param>
        private void delGroupDevice(TreeNode currTreeNode, int pgroupId)
        {
            // Recursively deletes a group node. Device children move to pgroupId, and child groups
            // are handled first with this group's ID as their parent, so the deepest groups are
            // deleted before their ancestors.
            GetVELTETRAService gService = new GetVELTETRAService();
            if (currTreeNode.Tag == null)
            {
                int gId = 0;
                if (Int32.TryParse(currTreeNode.Name, out gId))
                {
                    // An empty group skips the device move and goes straight to deletion.
                    if (currTreeNode.Nodes.Count > 0)
                    {
                        StringBuilder sbuilder = new StringBuilder();
                        int i = 0;
                        foreach (TreeNode subTNode in currTreeNode.Nodes)
                        {

                            if (subTNode.Tag != null)
                            {
                                if (i > 0) sbuilder.Append(",");
                                sbuilder.Append((subTNode.Tag as ItemDevice).CameraIn);
                                i++;
                            }
                            else
                            {
                                delGroupDevice(subTNode,gId);
                            }
                        }
                        // The result is not acted on; deletion below proceeds either way.
                        ResultItem sResult = gService.BetchDeviceGroup(GlobalClass.LUserInfo.UserCelId, sbuilder.ToString(), pgroupId);
                        if (sResult != null && sResult.Result == "Success")
                        {
                        }
                    }
                    ResultItem result = gService.SaveDelGroup(GlobalClass.LUserInfo.UserCelId, gId);
                    if (result != null && result.Result == "Success")
                    {
                        // The node is removed from the tree only when the service confirms the
                        // delete.
                        this.treeDevice.Nodes.Remove(currTreeNode);
                    }

                }
            }

        }
        /// <summary>
        /// 刷新数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRefreshTree_Click(object sender, EventArgs e)
        {

            // Reloads groups from the service and rebuilds both views.
            this.RefreshDevice();
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            // Same reload as the tree refresh button; the left list is rebuilt from the same
            // cache.
            this.RefreshDevice();
        }
        /// <summary>
        /// 左移设备
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnMoveLeft_Click(object sender, EventArgs e)
        {
            // Moves the selected device node back to the unassigned list by assigning it to group
            // -1 on the service.
            TreeNode tNode = this.treeDevice.SelectedNode;
            if (tNode != null && tNode.Tag != null)
            {
                ItemDevice iDevice = this.treeDevice.SelectedNode.Tag as ItemDevice;
                GetVELTETRAService gService = new GetVELTETRAService();
                // A single UID is sent, so no comma joining is needed here.
                ResultItem rItem = gService.BetchDeviceGroup(GlobalClass.LUserInfo.UserCelId, iDevice.CameraIn, -1);
                if (rItem != null && rItem.Result == "Success")
                {
                    ListViewItem lItem = new ListViewItem();
                    lItem.ForeColor = iDevice.OnlineStatus == 1 ? System.Drawing.Color.Black : System.Drawing.Color.Red;
                    lItem.SubItems[0].Text = iDevice.CameraIn;
                    lItem.SubItems.Add(iDevice.CameraNickName);
                    lItem.SubItems.Add(iDevice.OnlineStatus == 1 ? "在线" : "离线");
                    
                    lItem.SubItems.Add(iDevice.CameraServerUrl.Replace("http://", ""));
                    this.lvDevice.Items.Add(lItem);
                    this.treeDevice.Nodes.Remove(tNode);
                    // Selection moves to the first root node so a node stays selected after the
                    // removal; this indexes Nodes[0].
                    this.treeDevice.SelectedNode = this.treeDevice.Nodes[0];
                    // The reload rebuilds both views from the service, replacing the list row and
                    // tree change made just above.
                    this.RefreshDevice();
                }

            }
        }
        /// <summary>
        /// 右移设备
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnMoveRight_Click(object sender, EventArgs e)
        {
            TreeNode tNode = this.treeDevice.SelectedNode;

            // The target must be a non-root group node, and at least one list row must be
            // selected.
            if (tNode != null && tNode.Tag == null && tNode.Text != GlobalClass.LUserInfo.UserCelId)
            {
                if (this.lvDevice.SelectedItems.Count > 0)
                {
                    int gId = 0;
                    if (Int32.TryParse(tNode.Name, out gId))
                    {
                        StringBuilder ss = new StringBuilder();
                        int i = 0;
                        foreach (ListViewItem lItem in this.lvDevice.SelectedItems)
                        {
                            if (i > 0) ss.Append(",");
                            // Column 0 holds the device UID (CameraIn), which is the key into
                            // hstDeviceList.
                            ss.Append(lItem.SubItems[0].Text);
                            i++;
                        }
                        GetVELTETRAService gService = new GetVELTETRAService();
                        // All selected UIDs are assigned to the target group in one call,
                        // comma-joined like "A1,B2".
                        ResultItem rItem = gService.BetchDeviceGroup(GlobalClass.LUserInfo.UserCelId, ss.ToString(), gId);
                        if (rItem != null && rItem.Result == "Success")
                        {
                            foreach (ListViewItem lItem in this.lvDevice.SelectedItems)
                            {

                                if (GlobalClass.hstDeviceList.ContainsKey(lItem.SubItems[0].Text))
                                {
                                    ItemDevice iDevice = GlobalClass.hstDeviceList[lItem.SubItems[0].Text] as ItemDevice;
                                    TreeNode itemTNode = new TreeNode();
                                    itemTNode.Text = iDevice.CameraNickName;
                                    itemTNode.Name = iDevice.CameraIn;
                                    itemTNode.Tag = iDevice;
                                    // Index 1 is the online image and 0 the offline one, matching
                                    // the order of keys in imgList.
                                    itemTNode.ImageIndex = iDevice.OnlineStatus == 1 ? 1 : 0;
                                    itemTNode.SelectedImageIndex = iDevice.OnlineStatus == 1 ? 1 : 0;
                                    tNode.Nodes.Add(itemTNode);
                                    this.lvDevice.Items.Remove(lItem);
                                }
                            }
                            // The reload replaces the nodes just added and the rows just removed
                            // with the service's view.
                            this.RefreshDevice();
                        }


                    }

                }
            }
        }
        #endregion

        #region TreeView节点右键及选择事件处理
        /// <summary>
        /// TreeView节点右键及选择事件处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeDevice_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Selecting the node under the cursor makes a right-click act on that node too, not
            // only on the previously selected one.
            Point mousePos = new Point(e.X, e.Y);
            TreeNode currnode = this.treeDevice.GetNodeAt(mousePos);
            if (currnode != null)
            {
                this.treeDevice.SelectedNode = currnode;
            }
            // A left click on a device enables only moving it out and greys the group buttons; a
            // click on any group, root included, re-enables them with the toolbar blue.
            if (e.Button == MouseButtons.Left)
            {
                if (this.treeDevice.SelectedNode.Tag != null)
                {
                    this.btnMoveLeft.Enabled = true;
                    this.btnMoveRight.Enabled = false;
                    this.btnAdd.Enabled = false;
                    this.btnAdd.BackColor = Color.Silver;
                    this.btnAdd.ForeColor = Color.White;
                    this.btnDelete.Enabled = false;
                    this.btnDelete.BackColor = Color.Silver;
                    this.btnDelete.ForeColor = Color.White;
                    this.btnModify.Enabled = false;
                    this.btnModify.BackColor = Color.Silver;
                    this.btnModify.ForeColor = Color.White;
                }
                else
                {
                    this.btnMoveLeft.Enabled = false;
                    this.btnMoveRight.Enabled = true;
                    this.btnAdd.Enabled = true;
                    this.btnAdd.BackColor = Color.FromArgb(106, 186, 235);
                    this.btnDelete.Enabled = true;
                    this.btnDelete.BackColor = Color.FromArgb(106, 186, 235);
                    this.btnModify.Enabled = true;
                    this.btnModify.BackColor = Color.FromArgb(106, 186, 235);
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                // Right-click attaches the matching menu to the node itself: the device menu or
                // the group menu.
                if (this.treeDevice.SelectedNode.Tag != null)
                {
                    this.treeDevice.SelectedNode.ContextMenuStrip = this.MonitorChildNodeMenu;
                }
                else
                {

                    // On the root user node, modify and delete are disabled, matching the root
                    // checks in btnModify_Click and btnDelete_Click.
                    if (this.treeDevice.SelectedNode.Text == GlobalClass.LUserInfo.UserCelId)
                    {
                        this.MonitorParentNodeMenu.Items[0].Enabled = false;
                        this.MonitorParentNodeMenu.Items[2].Enabled = false;
                    }
                    else
                    {
                        this.MonitorParentNodeMenu.Items[0].Enabled = true;
                        this.MonitorParentNodeMenu.Items[2].Enabled = true;
                    }
                    this.treeDevice.SelectedNode.ContextMenuStrip = this.MonitorParentNodeMenu;
                }
            }
        }
        #endregion

        #region LisView 选中事件处理

        /// <summary>
        /// Raised for both selecting and deselecting a row; either way only "增加&gt;&gt;" stays
        /// enabled.
        /// </summary>
        private void lvDevice_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            this.btnMoveLeft.Enabled = false;
            this.btnMoveRight.Enabled = true;
        }
        #endregion

        #region DataChange
        /// <summary>
        /// Subscribed to each MeGroupSetting dialog's DataChange event, so a saved group edit
        /// reloads both views.
        /// </summary>
        public void DataChanged(Object sender, DataChangeEventArgs args)
        {
            this.RefreshDevice();
        }
        #endregion

        #region Dispose
        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // components holds imgList, created with this.components in the designer, so disposing
            // it releases the image list.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion



    }
}
