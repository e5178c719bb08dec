/*
 * Edits a camera group's name and its device membership. The form opens in add mode unless the
 * caller sets a non-empty node name and a positive node index before it loads. On load it fills
 * the right list with the group's devices and the left list with devices from the entry with group
 * ID 1 and the ungrouped name, reading both from GlobalClass's group list and device table. The
 * move buttons shift ListViewItem objects between the two lists. Save turns the lists into
 * comma-separated device strings for GetVELTETRAService, raises DataChange and closes the form.
 */
namespace EvriTo.WinControl
{
    using PrireRex.Core;
    using PrireRex.Model;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;

    /// <summary>
    /// Dialog to create or edit a camera group. The left list is the ungrouped pool and the right
    /// list is the group's members. Save sends the result to GetVELTETRAService.
    /// </summary>
    public class MeGroupSetting : Form
    {
        /// <summary>
        /// Backing field for DataChange. The add and remove accessors below replace it atomically,
        /// and OnDataChange invokes it.
        /// </summary>
        private DataChangeHandler dataChange;
        private MyPanel panContainer;
        private MyPanel panFooter;
        private MyPanel panDevice;
        private MyPanel panBtn;
        private MyPanel panBind;
        private MyPanel panUnBind;
        private MyPanel panel5;
        private MyPanel panTool;
        private Label label1;
        private TextBox tbParentGroup;
        private Label label2;
        private TextBox tbGroup;
        private ListView lvBind;
        private ColumnHeader bindDevice;
        private ListView lvUnBind;
        private ColumnHeader unBind;
        private Button btnCancel;
        private Button btnSave;
        private Button btnUnBind;
        private Button btnBind;
        /// <summary>
        /// The bindUID and unUID columns are created with width 0, so the second sub-item of each
        /// row is hidden. It holds the device's CameraIn value, which Save sends.
        /// </summary>
        private ColumnHeader bindUID;
        private ColumnHeader unUID;
        /// <summary>
        /// These five fields are set through the public properties before the form is shown.
        /// MeGroupSetting_Load reads them to choose between add and edit mode and to fill the text
        /// boxes.
        /// </summary>
        private string pNodeName;
        private int pNodeIndex;
        private string nodeName;
        private int nodeIndex;
        private string userCelId;
        public string strPNodeName
        {
            get => this.pNodeName;
            set => this.pNodeName = value;
        }

        public int iPNodeIndex
        {
            get => this.pNodeIndex;
            set => this.pNodeIndex = value;
        }

        public string strNodeName
        {
            get => this.nodeName;
            set => this.nodeName = value;
        }

        public int iNodeIndex
        {
            get => this.nodeIndex;
            set => this.nodeIndex = value;
        }

        public string UserCelId
        {
            get => this.userCelId;
            set => this.userCelId = value;
        }

        public event DataChangeHandler DataChange
        {
            // Lock-free subscribe: build the combined delegate from the value just read, then swap
            // it in only if the field still holds that value. If another thread changed the field
            // in between, CompareExchange returns the newer delegate and the loop retries with it,
            // so no subscriber is lost.
            add
            {
                DataChangeHandler handler2;
                DataChangeHandler current = this.dataChange;
                do
                {
                    handler2 = current;
                    DataChangeHandler handler3 = (DataChangeHandler)Delegate.Combine(handler2, value);
                    current = Interlocked.CompareExchange<DataChangeHandler>(ref this.dataChange, handler3, handler2);
                }
                while (current != handler2);
            }
            // Same retry loop as add, using Delegate.Remove. Removing a handler that is not
            // subscribed leaves the delegate unchanged, and the loop still ends after one pass.
            remove
            {
                DataChangeHandler handler2;
                DataChangeHandler current = this.dataChange;
                do
                {
                    handler2 = current;
                    DataChangeHandler handler3 = (DataChangeHandler)Delegate.Remove(handler2, value);
                    current = Interlocked.CompareExchange<DataChangeHandler>(ref this.dataChange, handler3, handler2);
                }
                while (current != handler2);
            }
        }

        /// <summary>
        /// Always passes this form as the sender, whatever sender the caller gives. Nothing happens
        /// when there are no subscribers.
        /// </summary>
        public void OnDataChange(object sender, DataChangeEventArgs args)
        {
            if (this.dataChange != null)
            {
                this.dataChange(this, args);
            }
        }

        /// <summary>
        /// True means add a new group under the parent node. MeGroupSetting_Load clears it only
        /// when strNodeName is non-empty and iNodeIndex is greater than 0. For example, a name with
        /// index 0 still opens in add mode.
        /// </summary>
        private bool badd = true;
        private IContainer components = null;

        public MeGroupSetting()
        {
            this.InitializeComponent();
            this.Load += new EventHandler(this.MeGroupSetting_Load);
            this.btnBind.Click += new EventHandler(this.btnBind_Click);
            this.btnUnBind.Click += new EventHandler(this.btnUnBind_Click);
            this.lvBind.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(this.lvBind_ItemSelectionChanged);
            this.lvUnBind.ItemSelectionChanged += new ListViewItemSelectionChangedEventHandler(this.lvUnBind_ItemSelectionChanged);
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
        }

        private void MeGroupSetting_Load(object sender, EventArgs e)
        {
            // This check must run before the two Init calls, because InitGroupDevice fills the
            // member list only in edit mode.
            if (!string.IsNullOrEmpty(this.strNodeName) && (this.iNodeIndex > 0))
            {
                this.badd = false;
            }
            this.InitGroupDevice();
            this.InitNoGroupDevice();
            if (!this.badd)
            {
                this.tbGroup.Text = this.strNodeName;
            }
            this.tbParentGroup.Text = this.strPNodeName;
        }

        /// <summary>
        /// In edit mode, lists every UID of the group whose GroupID equals iNodeIndex. It skips
        /// UIDs that are missing from hstDeviceList. Offline devices (OnlineStatus other than 1)
        /// are drawn in red, and devices with LinkedType 2 get the "[分享]" prefix.
        /// </summary>
        private void InitGroupDevice()
        {
            if (!this.badd)
            {
                this.lvBind.Items.Clear();
                if ((GlobalClass.dtDeviceGroup != null) && (GlobalClass.dtDeviceGroup.Count > 0))
                {
                    foreach (GroupDevice device in GlobalClass.dtDeviceGroup)
                    {
                        if (device.GroupID == this.iNodeIndex)
                        {
                            if ((device.DeviceUIDList != null) && (device.DeviceUIDList.Count > 0))
                            {
                                foreach (string str in device.DeviceUIDList)
                                {
                                    if (GlobalClass.hstDeviceList.ContainsKey(str))
                                    {
                                        ItemDevice device2 = GlobalClass.hstDeviceList[str] as ItemDevice;
                                        ListViewItem item = new ListViewItem();
                                        item.ForeColor = (device2.OnlineStatus == 1) ? Color.Black : Color.Red;
                                        item.SubItems[0].Text = ((device2.LinkedType == 2) ? "[分享]" : "") + device2.CameraNickName;
                                        // Second column carries CameraIn; btnSave_Click reads it
                                        // back as SubItems[1].
                                        item.SubItems.Add(device2.CameraIn);
                                        this.lvBind.Items.Add(item);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills the pool from the single group entry that matches both ID 1 and the exact
        /// ungrouped name. A device is left out only when its SupportService string is longer than
        /// 11 characters and has '1' at index 10.
        /// </summary>
        private void InitNoGroupDevice()
        {
            this.lvUnBind.Items.Clear();
            if ((GlobalClass.dtDeviceGroup != null) && (GlobalClass.dtDeviceGroup.Count > 0))
            {
                foreach (GroupDevice device in GlobalClass.dtDeviceGroup)
                {
                    if ((device.GroupID == 1) && (device.GroupName == "监控中心(未分组)"))
                    {
                        if ((device.DeviceUIDList != null) && (device.DeviceUIDList.Count > 0))
                        {
                            foreach (string str in device.DeviceUIDList)
                            {
                                if ((GlobalClass.hstDeviceList != null) && GlobalClass.hstDeviceList.ContainsKey(str))
                                {
                                    ItemDevice device2 = GlobalClass.hstDeviceList[str] as ItemDevice;
                                    if ((device2.SupportService == null) || (device2.SupportService.Length <= 11) || (device2.SupportService.ToArray()[10] != '1'))
                                    {
                                        ListViewItem item = new ListViewItem();
                                        item.ForeColor = (device2.OnlineStatus == 1) ? Color.Black : Color.Red;
                                        item.SubItems[0].Text = ((device2.LinkedType == 2) ? "[分享]" : "") + device2.CameraNickName;
                                        item.SubItems.Add(device2.CameraIn);
                                        this.lvUnBind.Items.Add(item);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Closes without saving and without raising DataChange.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        /// <summary>
        /// An empty group name makes Save do nothing, and the dialog stays open.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(this.tbGroup.Text))
            {
                GetVELTETRAService service = new GetVELTETRAService();
                if (this.badd)
                {
                    // Joins the member UIDs with commas, for example three members give "A,B,C".
                    // An empty member list sends an empty string.
                    StringBuilder builder = new StringBuilder();
                    if (this.lvBind.Items.Count > 0)
                    {
                        int num = 0;
                        foreach (ListViewItem item in this.lvBind.Items)
                        {
                            if (num > 0)
                            {
                                builder.Append(",");
                            }
                            builder.Append(item.SubItems[1].Text);
                            num++;
                        }
                    }
                    // A new group is created under iPNodeIndex with the typed name and its initial
                    // members in one call.
                    ResultItem item2 = service.SaveAddNewGroup(this.UserCelId, this.iPNodeIndex, this.tbGroup.Text, builder.ToString());
                    if ((item2 == null) || (item2.Result != "Success"))
                    {
                        MessageBox.Show("分组(" + this.tbGroup.Text + ")增加设备失败，原因：" + ((item2 != null) ? item2.Message : ""), "分组提示");
                    }
                }
                else
                {
                    ResultItem item3;
                    // Rename is sent only when the text differs from the name loaded into the
                    // form.
                    if (this.strNodeName != this.tbGroup.Text)
                    {
                        item3 = service.SaveRenameGroup(this.UserCelId, this.iNodeIndex, this.tbGroup.Text);
                        // A failed call only shows a message box. The later calls still run, and
                        // the form still closes.
                        if ((item3 == null) || (item3.Result != "Success"))
                        {
                            MessageBox.Show("重命名分组(" + this.strNodeName + ")失败，原因：" + ((item3 != null) ? item3.Message : ""), "分组提示");
                        }
                    }
                    if (this.lvBind.Items.Count > 0)
                    {
                        StringBuilder builder2 = new StringBuilder();
                        int num2 = 0;
                        foreach (ListViewItem item4 in this.lvBind.Items)
                        {
                            if (num2 > 0)
                            {
                                builder2.Append(",");
                            }
                            builder2.Append(item4.SubItems[1].Text);
                            num2++;
                        }
                        // Assigns every device now in the right list to this group, including ones
                        // that were already members.
                        item3 = service.BetchDeviceGroup(this.UserCelId, builder2.ToString(), this.iNodeIndex);
                        if ((item3 == null) || (item3.Result != "Success"))
                        {
                            MessageBox.Show("分组(" + this.tbGroup.Text + ")增加设备失败，原因：" + ((item3 != null) ? item3.Message : ""), "分组提示");
                        }
                    }
                    if (this.lvUnBind.Items.Count > 0)
                    {
                        StringBuilder builder3 = new StringBuilder();
                        int num3 = 0;
                        foreach (ListViewItem item5 in this.lvUnBind.Items)
                        {
                            if (num3 > 0)
                            {
                                builder3.Append(",");
                            }
                            builder3.Append(item5.SubItems[1].Text);
                            num3++;
                        }
                        // Every device left in the pool is sent with group -1, including devices
                        // that were in the pool from the start.
                        item3 = service.BetchDeviceGroup(this.UserCelId, builder3.ToString(), -1);
                        if ((item3 == null) || (item3.Result != "Success"))
                        {
                            MessageBox.Show("分组(" + this.tbGroup.Text + ")增加设备失败，原因：" + ((item3 != null) ? item3.Message : ""), "分组提示");
                        }
                    }
                }
                // Raised after all service calls, whether or not any of them failed. Subscribers
                // receive these fixed argument strings.
                this.OnDataChange(this, new DataChangeEventArgs("1111111111111", "22222222222"));
                base.Close();
            }
        }

        /// <summary>
        /// This handler runs for selection and deselection alike. After touching the pool, only the
        /// move-into-group button stays enabled.
        /// </summary>
        private void lvUnBind_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            this.btnUnBind.Enabled = false;
            this.btnBind.Enabled = true;
        }

        /// <summary>
        /// Mirror of the handler above: after touching the member list, only the remove button
        /// stays enabled.
        /// </summary>
        private void lvBind_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            this.btnUnBind.Enabled = true;
            this.btnBind.Enabled = false;
        }

        /// <summary>
        /// Moves the same ListViewItem objects, so the text, color and hidden UID column travel
        /// with them. The Contains check skips an item that is already in the target list.
        /// </summary>
        private void btnUnBind_Click(object sender, EventArgs e)
        {
            if (this.lvBind.SelectedItems.Count > 0)
            {
                foreach (ListViewItem item in this.lvBind.SelectedItems)
                {
                    if (!this.lvUnBind.Items.Contains(item))
                    {
                        this.lvBind.Items.Remove(item);
                        this.lvUnBind.Items.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of btnUnBind_Click, moving selected pool items into the group list.
        /// </summary>
        private void btnBind_Click(object sender, EventArgs e)
        {
            if (this.lvUnBind.SelectedItems.Count > 0)
            {
                foreach (ListViewItem item in this.lvUnBind.SelectedItems)
                {
                    if (!this.lvBind.Items.Contains(item))
                    {
                        this.lvUnBind.Items.Remove(item);
                        this.lvBind.Items.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// components is never assigned here, so only the base class disposal does any work.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-style layout. The form's client area is 0x248 by 0x19c. The top bar holds the
        /// two name boxes, and the parent-name box is disabled so it only displays strPNodeName.
        /// The middle has the pool on the left, the buttons in the center and the members on the
        /// right, with OK and Cancel along the bottom.
        /// </summary>
        private void InitializeComponent()
        {
            this.panContainer = new MyPanel();
            this.panFooter = new MyPanel();
            this.panDevice = new MyPanel();
            this.panBtn = new MyPanel();
            this.btnUnBind = new Button();
            this.btnBind = new Button();
            this.panBind = new MyPanel();
            this.lvBind = new ListView();
            this.bindDevice = new ColumnHeader();
            this.panUnBind = new MyPanel();
            this.lvUnBind = new ListView();
            this.unBind = new ColumnHeader();
            this.panel5 = new MyPanel();
            this.btnCancel = new Button();
            this.btnSave = new Button();
            this.panTool = new MyPanel();
            this.tbParentGroup = new TextBox();
            this.label2 = new Label();
            this.tbGroup = new TextBox();
            this.label1 = new Label();
            this.unUID = new ColumnHeader();
            this.bindUID = new ColumnHeader();
            this.panContainer.SuspendLayout();
            this.panFooter.SuspendLayout();
            this.panDevice.SuspendLayout();
            this.panBtn.SuspendLayout();
            this.panBind.SuspendLayout();
            this.panUnBind.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panTool.SuspendLayout();
            base.SuspendLayout();
            this.panContainer.Controls.Add(this.panFooter);
            this.panContainer.Controls.Add(this.panTool);
            this.panContainer.Dock = DockStyle.Fill;
            this.panContainer.Location = new Point(0, 0);
            this.panContainer.Name = "panContainer";
            this.panContainer.Size = new Size(0x248, 0x19c);
            this.panContainer.TabIndex = 0;
            this.panFooter.Controls.Add(this.panDevice);
            this.panFooter.Controls.Add(this.panel5);
            this.panFooter.Dock = DockStyle.Fill;
            this.panFooter.Location = new Point(0, 0x23);
            this.panFooter.Name = "panFooter";
            this.panFooter.Size = new Size(0x248, 0x179);
            this.panFooter.TabIndex = 2;
            this.panDevice.Controls.Add(this.panBtn);
            this.panDevice.Controls.Add(this.panBind);
            this.panDevice.Controls.Add(this.panUnBind);
            this.panDevice.Dock = DockStyle.Fill;
            this.panDevice.Location = new Point(0, 0);
            this.panDevice.Name = "panDevice";
            this.panDevice.Size = new Size(0x248, 0x156);
            this.panDevice.TabIndex = 1;
            this.panBtn.Controls.Add(this.btnUnBind);
            this.panBtn.Controls.Add(this.btnBind);
            this.panBtn.Dock = DockStyle.Fill;
            this.panBtn.Location = new Point(0xff, 0);
            this.panBtn.Name = "panBtn";
            this.panBtn.Size = new Size(0x56, 0x156);
            this.panBtn.TabIndex = 5;
            this.btnUnBind.Location = new Point(7, 120);
            this.btnUnBind.Name = "btnUnBind";
            this.btnUnBind.Size = new Size(0x4b, 0x17);
            this.btnUnBind.TabIndex = 2;
            this.btnUnBind.Text = "<<移除";
            this.btnUnBind.UseVisualStyleBackColor = true;
            this.btnBind.Location = new Point(7, 60);
            this.btnBind.Name = "btnBind";
            this.btnBind.Size = new Size(0x4b, 0x17);
            this.btnBind.TabIndex = 1;
            this.btnBind.Text = "增加>>";
            this.btnBind.UseVisualStyleBackColor = true;
            this.panBind.Controls.Add(this.lvBind);
            this.panBind.Dock = DockStyle.Right;
            this.panBind.Location = new Point(0x155, 0);
            this.panBind.Name = "panBind";
            this.panBind.Size = new Size(0xf3, 0x156);
            this.panBind.TabIndex = 4;
            this.lvBind.Columns.AddRange(new ColumnHeader[] { this.bindDevice, this.bindUID });
            this.lvBind.Dock = DockStyle.Fill;
            this.lvBind.FullRowSelect = true;
            this.lvBind.GridLines = true;
            this.lvBind.Location = new Point(0, 0);
            this.lvBind.Name = "lvBind";
            this.lvBind.Size = new Size(0xf3, 0x156);
            this.lvBind.TabIndex = 1;
            this.lvBind.UseCompatibleStateImageBehavior = false;
            this.lvBind.View = View.Details;
            this.bindDevice.Text = "分组内设备";
            this.bindDevice.Width = 0xeb;
            this.panUnBind.Controls.Add(this.lvUnBind);
            this.panUnBind.Dock = DockStyle.Left;
            this.panUnBind.Location = new Point(0, 0);
            this.panUnBind.Name = "panUnBind";
            this.panUnBind.Size = new Size(0xff, 0x156);
            this.panUnBind.TabIndex = 3;
            this.lvUnBind.Columns.AddRange(new ColumnHeader[] { this.unBind, this.unUID });
            this.lvUnBind.Dock = DockStyle.Fill;
            this.lvUnBind.FullRowSelect = true;
            this.lvUnBind.GridLines = true;
            this.lvUnBind.Location = new Point(0, 0);
            this.lvUnBind.Name = "lvUnBind";
            this.lvUnBind.Size = new Size(0xff, 0x156);
            this.lvUnBind.TabIndex = 0;
            this.lvUnBind.UseCompatibleStateImageBehavior = false;
            this.lvUnBind.View = View.Details;
            this.unBind.Text = "可分组设备";
            this.unBind.Width = 0xf5;
            this.panel5.Controls.Add(this.btnCancel);
            this.panel5.Controls.Add(this.btnSave);
            this.panel5.Dock = DockStyle.Bottom;
            this.panel5.Location = new Point(0, 0x156);
            this.panel5.Name = "panel5";
            this.panel5.Size = new Size(0x248, 0x23);
            this.panel5.TabIndex = 0;
            this.btnCancel.Location = new Point(0x1e8, 6);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(0x4b, 0x17);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnSave.Location = new Point(0x18c, 6);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new Size(0x4b, 0x17);
            this.btnSave.TabIndex = 0;
            this.btnSave.Text = "确定";
            this.btnSave.UseVisualStyleBackColor = true;
            this.panTool.Controls.Add(this.tbParentGroup);
            this.panTool.Controls.Add(this.label2);
            this.panTool.Controls.Add(this.tbGroup);
            this.panTool.Controls.Add(this.label1);
            this.panTool.Dock = DockStyle.Top;
            this.panTool.Location = new Point(0, 0);
            this.panTool.Name = "panTool";
            this.panTool.Size = new Size(0x248, 0x23);
            this.panTool.TabIndex = 0;
            this.tbParentGroup.BackColor = SystemColors.Window;
            this.tbParentGroup.BorderStyle = BorderStyle.FixedSingle;
            this.tbParentGroup.Enabled = false;
            this.tbParentGroup.Location = new Point(0x155, 7);
            this.tbParentGroup.Name = "tbParentGroup";
            this.tbParentGroup.Size = new Size(0x92, 0x15);
            this.tbParentGroup.TabIndex = 3;
            this.label2.AutoSize = true;
            this.label2.Location = new Point(260, 13);
            this.label2.Name = "label2";
            this.label2.Size = new Size(0x47, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "上级组名称 ";
            this.tbGroup.BorderStyle = BorderStyle.FixedSingle;
            this.tbGroup.Location = new Point(0x4e, 7);
            this.tbGroup.Name = "tbGroup";
            this.tbGroup.Size = new Size(0x92, 0x15);
            this.tbGroup.TabIndex = 1;
            this.label1.AutoSize = true;
            this.label1.Location = new Point(13, 13);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0x3b, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "分组名称 ";
            this.unUID.Text = "设备UID";
            this.unUID.Width = 0;
            this.bindUID.Text = "设备UID";
            this.bindUID.Width = 0;
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(0x248, 0x19c);
            base.Controls.Add(this.panContainer);
            base.Name = "MeGroupSetting";
            this.Text = "MeGroupSetting";
            this.panContainer.ResumeLayout(false);
            this.panFooter.ResumeLayout(false);
            this.panDevice.ResumeLayout(false);
            this.panBtn.ResumeLayout(false);
            this.panBind.ResumeLayout(false);
            this.panUnBind.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.panTool.ResumeLayout(false);
            this.panTool.PerformLayout();
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Signature shared by the DataChange event and its backing field.
        /// </summary>
        public delegate void DataChangeHandler(object sender, DataChangeEventArgs e);
    }
}
