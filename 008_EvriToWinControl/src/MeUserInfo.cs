using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using PrireRex.Framework;
using PrireRex.Model;

namespace EvriTo.WinControl
{
    /// <summary>
    /// 客户信息添加/修改(UserInfo表),客户属于一个区域,可关联多个设备(UID以'@'连接)
    /// </summary>
    public class MeUserInfo : Form
    {
        /// <summary>
        /// Set bAdd to false with UserId before showing to edit that row. The defaults add a new
        /// customer.
        /// </summary>
        public bool bAdd = true;
        public string UserId;

        private TextBox tbUserName;
        private TextBox tbAddress;
        private TextBox tbLinkman;
        private TextBox tbTel;
        private TextBox tbUserType;
        private ComboBox cbArea;
        private Button btnArea;
        private CheckedListBox clbDevice;
        private Button btnSave;
        private Button btnCanel;

        public MeUserInfo()
        {
            InitializeComponent();
            this.Load += new EventHandler(MeUserInfo_Load);
            this.btnSave.Click += new EventHandler(btnSave_Click);
            this.btnCanel.Click += new EventHandler(btnCanel_Click);
            this.btnArea.Click += new EventHandler(btnArea_Click);
        }

        private void MeUserInfo_Load(object sender, EventArgs e)
        {
            InitArea();

            // Items are (UID, nickname) pairs. DisplayMember "Value" shows the nickname, and the
            // UID key is what gets stored.
            foreach (ItemDevice device in GlobalClass.hstDeviceList.Values)
            {
                clbDevice.Items.Add(new KeyValuePair<string, string>(device.CameraIn, device.CameraNickName));
            }

            if (!bAdd)
            {
                // The table name carries the user id as CreateUserTables built it. Only UserID
                // goes in as a parameter.
                DataTable dtUser = SqliteHelper.GetDBDataTable("User", "select UserName,UAddress,UName1,UTel1,UserType,AreaID,Device from UserInfo" + GlobalClass.LUserInfo.UserCelId + " where UserID=@UserID",
                    new SqliteParameter("@UserID", UserId));
                if (dtUser != null && dtUser.Rows.Count > 0)
                {
                    DataRow row = dtUser.Rows[0];
                    tbUserName.Text = row["UserName"].ToString();
                    tbAddress.Text = row["UAddress"].ToString();
                    tbLinkman.Text = row["UName1"].ToString();
                    tbTel.Text = row["UTel1"].ToString();
                    tbUserType.Text = row["UserType"].ToString();
                    cbArea.SelectedValue = row["AreaID"];
                    // An empty Device value splits into one empty string, which checks no device.
                    List<string> uids = new List<string>(row["Device"].ToString().Split('@'));
                    for (int i = 0; i < clbDevice.Items.Count; i++)
                    {
                        // Every item is set explicitly. A stored UID missing from the device list
                        // stays unchecked and is dropped on the next save.
                        clbDevice.SetItemChecked(i, uids.Contains(((KeyValuePair<string, string>)clbDevice.Items[i]).Key));
                    }
                }
            }
        }

        private void InitArea()
        {
            // Called at load and again after the area dialog reports a change.
            DataTable dtArea = SqliteHelper.GetDBDataTable("User", "select AreaID,AreaName from Area" + GlobalClass.LUserInfo.UserCelId);
            cbArea.DisplayMember = "AreaName";
            cbArea.ValueMember = "AreaID";
            cbArea.DataSource = dtArea;
        }

        /// <summary>
        /// 区域管理,关闭后重新读取区域列表
        /// </summary>
        private void btnArea_Click(object sender, EventArgs e)
        {
            MeAreaSetting dlg = new MeAreaSetting();
            dlg.DataChange += new MeAreaSetting.DataChangeHandler(AreaChanged);
            dlg.ShowDialog();
        }

        private void AreaChanged(object sender, DataChangeEventArgs e)
        {
            InitArea();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // SelectedValue is null when the area list is empty or no area is chosen.
            if (string.IsNullOrEmpty(tbUserName.Text.Trim()) || cbArea.SelectedValue == null)
            {
                MessageBox.Show("请填写客户名称并选择所在区域", "客户管理");
                return;
            }
            List<string> uids = new List<string>();
            // Only checked devices are saved, in list order, joined with '@'.
            foreach (KeyValuePair<string, string> item in clbDevice.CheckedItems)
            {
                uids.Add(item.Key);
            }
            string table = "UserInfo" + GlobalClass.LUserInfo.UserCelId;
            string strSql = bAdd
                ? "insert into " + table + " (UserName,UAddress,UName1,UTel1,UserType,AreaID,Device) values(@UserName,@UAddress,@UName1,@UTel1,@UserType,@AreaID,@Device)"
                : "update " + table + " set UserName=@UserName,UAddress=@UAddress,UName1=@UName1,UTel1=@UTel1,UserType=@UserType,AreaID=@AreaID,Device=@Device where UserID=@UserID";
            List<SqliteParameter> parameters = new List<SqliteParameter>
            {
                new SqliteParameter("@UserName", tbUserName.Text.Trim()),
                new SqliteParameter("@UAddress", tbAddress.Text.Trim()),
                new SqliteParameter("@UName1", tbLinkman.Text.Trim()),
                new SqliteParameter("@UTel1", tbTel.Text.Trim()),
                new SqliteParameter("@UserType", tbUserType.Text.Trim()),
                new SqliteParameter("@AreaID", cbArea.SelectedValue),
                new SqliteParameter("@Device", string.Join("@", uids))
            };
            // UserID is only needed for update. Insert gets its key from the autoincrement column.
            if (!bAdd)
                parameters.Add(new SqliteParameter("@UserID", UserId));
            // The returned empty table is not needed for insert or update.
            SqliteHelper.GetDBDataTable("User", strSql, parameters.ToArray());
            // Raised after the write, so listeners that reread the table see the change.
            OnDataChange(this, new DataChangeEventArgs(tbUserName.Text.Trim(), ""));
            this.Close();
        }

        private void btnCanel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        public delegate void DataChangeHandler(object sender, DataChangeEventArgs e);

        public event DataChangeHandler DataChange;
        public void OnDataChange(object sender, DataChangeEventArgs args)
        {
            if (DataChange != null)
            {
                DataChange(this, args);
            }
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            int top = 15;
            tbUserName = this.AddRow("tbUserName", "客户名称", new TextBox { Width = 260 }, 100, ref top);
            tbAddress = this.AddRow("tbAddress", "地址", new TextBox { Width = 260 }, 100, ref top);
            tbLinkman = this.AddRow("tbLinkman", "联系人", new TextBox { Width = 260 }, 100, ref top);
            tbTel = this.AddRow("tbTel", "联系电话", new TextBox { Width = 260 }, 100, ref top);
            tbUserType = this.AddRow("tbUserType", "机构类型", new TextBox { Width = 260 }, 100, ref top);
            cbArea = this.AddRow("cbArea", "所在区域", new ComboBox { Width = 260, DropDownStyle = ComboBoxStyle.DropDownList }, 100, ref top);
            btnArea = new Button { Name = "btnArea", Text = "区域管理", Location = new Point(cbArea.Right + 6, cbArea.Top - 1), Size = new Size(76, 24) };
            this.Controls.Add(btnArea);
            clbDevice = this.AddRow("clbDevice", "关联设备", new CheckedListBox { Size = new Size(260, 150), CheckOnClick = true, DisplayMember = "Value" }, 100, ref top);
            top += 120;
            btnSave = new Button { Name = "btnSave", Text = "保 存", Location = new Point(100, top), Size = new Size(90, 30) };
            btnCanel = new Button { Name = "btnCanel", Text = "取 消", Location = new Point(210, top), Size = new Size(90, 30) };
            this.Controls.Add(btnSave);
            this.Controls.Add(btnCanel);
            this.ClientSize = new Size(460, top + 50);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "MeUserInfo";
            this.ResumeLayout(false);
        }
    }
}
