/*
 * Helper code for the device client UI. It builds a device TreeView from a flat list of groups
 * linked by ParentGroupID, with each group's label showing a recursive device count. It shows
 * pop-up alerts through AlertForm for a screenshot and for an alarm payload, and maps alarm code
 * strings to display labels. The tree code reads GlobalClass.hstDeviceList and the pop-ups read
 * GlobalClass.sysConfig.AlarmCloseSecond, so both must be loaded before these methods are called.
 * DataChangeEventArgs only carries a pair of strings.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Drawing;
using PrireRex.Model;
using PrireRex.ObtaRa;

namespace EvriTo.WinControl
{
    public class DataChangeEventArgs : EventArgs
    {
        private string _name;//姓名
        private string _pass;//密码
        public string name { get { return _name; } set { _name = value; } }
        public string pass { get { return _pass; } set { _pass = value; } }
        public DataChangeEventArgs(string s1, string s2)
        {
            this.name = s1;
            this.pass = s2;
        }
    }
    public class Common
    {
        /// <summary>
        /// Returns the thread count of the first process named PrireRexOS, or of the .vshost name
        /// if that is absent. Returns 0 when neither runs.
        /// </summary>
        public static int getThreadNum()
        {
            Process[] processes = Process.GetProcessesByName("PrireRexOS");
            if (processes.Length > 0)
            {
                // When several processes share the name, only the first entry of the array is
                // counted.
                Process p = processes[0];
                ProcessThreadCollection spc = p.Threads;
                return spc.Count;
            }
            else
            {
                processes = Process.GetProcessesByName("PrireRexOS.vshost");
                if (processes.Length > 0)
                {
                    Process p = processes[0];
                    ProcessThreadCollection spc = p.Threads;
                    return spc.Count;
                }
                else
                    return 0;
            }
        }

        /// <summary>
        /// 不包含组织下的组织
        /// </summary>
        private static int getDeviceNum(List<GroupDevice> dtDeviceGroup, int pid)
        {
            // Counts the devices of every group below pid by recursing into child groups, but not
            // pid's own devices, which callers add themselves. Example: group 5 has children 6 (2
            // devices) and 7 (3 devices), and 6 has a child 8 (1 device); getDeviceNum(list, 5) =
            // 2 + 1 + 3 = 6. The parent links must form a tree, because a cycle would recurse
            // without end.
            int result = 0;
            for (int i = 0; i < dtDeviceGroup.Count; i++)
            {
                GroupDevice drDevceGroup = dtDeviceGroup[i];
                if (drDevceGroup.ParentGroupID == pid)
                {
                    result = result + drDevceGroup.DeviceUIDList.Count;

                    result = result + getDeviceNum(dtDeviceGroup, drDevceGroup.GroupID);

                }
            }
            return result;
        }

        /// <summary>
        /// Adds a node under pnode for each group whose parent is pid, then recurses into that
        /// group before adding its device nodes. Child group nodes therefore come before the
        /// group's own devices.
        /// </summary>
        private static void DeviceTreeNode(List<GroupDevice> dtDeviceGroup, TreeNode pnode, int pid, bool bShowNoGroup,
            bool bShareDevice)
        {
            ServiceLogin serverLogin = new ServiceLogin();
            for (int i = 0; i < dtDeviceGroup.Count; i++)
            {
                GroupDevice drDevceGroup = dtDeviceGroup[i];
                // Group 1 is left out unless bShowNoGroup is set. Groups listed after it are
                // still scanned at this level.
                if (!bShowNoGroup)
                {
                    if (drDevceGroup.GroupID == 1)
                        continue;
                }
                if (drDevceGroup.ParentGroupID == pid)
                {

                    TreeNode subNode = new TreeNode();//存储组织节点
                    // The count comes from the raw UID lists. It includes devices the loop below
                    // skips, and devices in groups hidden by the GroupID 1 rule, so it can be
                    // larger than the number of device nodes shown.
                    int deviceNum = drDevceGroup.DeviceUIDList.Count + getDeviceNum(dtDeviceGroup, drDevceGroup.GroupID);
                    subNode.Text = drDevceGroup.GroupName + "  (" + deviceNum.ToString() + ")";
                    // Group nodes carry the GroupID in Name, the root carries "-1", and device
                    // nodes carry CameraIn, so Name alone tells what kind of node was clicked.
                    subNode.Name = drDevceGroup.GroupID.ToString();
                    subNode.ImageIndex = 3;
                    subNode.SelectedImageIndex = 3;
                    pnode.Nodes.Add(subNode);
                    DeviceTreeNode(dtDeviceGroup, subNode, drDevceGroup.GroupID, bShowNoGroup, bShareDevice);
                    if (drDevceGroup.DeviceUIDList != null && drDevceGroup.DeviceUIDList.Count > 0)
                    {
                        for (int j = 0; j < drDevceGroup.DeviceUIDList.Count; j++)
                        {
                            string sDeviceUID = drDevceGroup.DeviceUIDList[j];
                            // UIDs with no entry in GlobalClass.hstDeviceList are skipped
                            // silently.
                            if (GlobalClass.hstDeviceList.ContainsKey(sDeviceUID))
                            {
                                ItemDevice device = GlobalClass.hstDeviceList[sDeviceUID] as ItemDevice;
                                // This test reduces to LinkedType == 2 && !bShareDevice. Example:
                                // a device with LinkedType 2 is skipped when bShareDevice is
                                // false; when it is true, the device is shown with the [分享]
                                // prefix.
                                if (device.LinkedType == 2 && (device.LinkedType != 2 || !bShareDevice))
                                    continue; //分享设备不在终端树中显示

                                // SupportService is read as a string of flag characters, and a
                                // device whose character at index 10 is '1' is left out. The flag
                                // is only read when the string is longer than 11 characters.
                                if (device.SupportService != null && device.SupportService.Length > 11
                                    && device.SupportService.ToArray()[10] == '1') //目前第11位用于人脸识别，2015.4.16
                                    continue;
                                TreeNode subchildNode = new TreeNode();
                                subchildNode.Text = (device.LinkedType == 2 ? "[分享]" : "") + device.CameraNickName + (device.iDeployStatues == 1 ? "[布防]" : "[撤防]");
                                subchildNode.Name = device.CameraIn;
                                subchildNode.Tag = device;
                                // Only status 0 gets grey text. Status 1 gets image 1 and every
                                // other status gets image 0.
                                if (device.OnlineStatus == 0)
                                    subchildNode.ForeColor = ColorTranslator.FromHtml("#666");
                                subchildNode.ImageIndex = device.OnlineStatus == 1 ? 1 : 0;
                                subchildNode.SelectedImageIndex = device.OnlineStatus == 1 ? 1 : 0;
                                subNode.Nodes.Add(subchildNode);
                            }
                        }
                    }

                }

            }

        }


        /// <summary>
        /// Adds one root node to treeDevice without clearing the nodes already there, then hangs
        /// the top-level groups (ParentGroupID -1) under it. The root's count is every entry in
        /// GlobalClass.hstDeviceList, whether or not it is shown. A null or empty group list adds
        /// nothing.
        /// </summary>
        public static void InitDeviceTree(List<GroupDevice> dtDeviceGroup, TreeView treeDevice, string UserCelId, bool bShowNoGroup, bool bShareDevice = false, bool bExpandAll = true)
        {
            if (dtDeviceGroup != null && dtDeviceGroup.Count > 0)
            {
                TreeNode rNode = new TreeNode();
                rNode.Text = UserCelId + "   (" + GlobalClass.hstDeviceList.Count.ToString() + ")";
                rNode.Name = "-1";
                rNode.ImageIndex = 4;
                rNode.SelectedImageIndex = 4;
                treeDevice.Nodes.Add(rNode);

                DeviceTreeNode(dtDeviceGroup, rNode, -1, bShowNoGroup, bShareDevice);

                if (bExpandAll)
                {
                    // Nodes[0] is the first node in the tree, which is the new root only if the
                    // tree was empty before this call.
                    treeDevice.SelectedNode = treeDevice.Nodes[0];
                    treeDevice.SelectedNode.ExpandAll();
                }
                else
                {
                    treeDevice.CollapseAll();
                }

            }

        }

        public static void AlertPhotoWin(string CamName, string strPath)
        {
            // A path that is not rooted is taken as relative to the startup folder. A
            // missing file shows no pop-up.
            if (!Path.IsPathRooted(strPath))
            {
                strPath = Path.Combine(Application.StartupPath, strPath);
            }
            if (System.IO.File.Exists(strPath))
            {
                Panel pTitle = new Panel();
                pTitle.Dock = DockStyle.Fill;

                PictureBox phototItem = new PictureBox();
                // Image.FromFile keeps the file open for as long as the image lives.
                phototItem.Image = Image.FromFile(strPath);
                phototItem.SizeMode = PictureBoxSizeMode.StretchImage;
                phototItem.Location = new Point(10, 10);
                phototItem.Size = new Size(270, 200);
                pTitle.Controls.Add(phototItem);

                Label IoNameLable = new Label();
                IoNameLable.Text = "图片位置：" + strPath;
                IoNameLable.Location = new Point(10, 220);
                IoNameLable.Size = new Size(270, 50);
                pTitle.Controls.Add(IoNameLable);


                AlertForm af = new AlertForm();
                // The seventh entry is the auto-close delay in milliseconds. Example: an
                // AlarmCloseSecond of 5 gives 5000.
                af.Show(new object[] { pTitle, CamName + ":截图提示", 0, 300, 300, 200, GlobalClass.sysConfig.AlarmCloseSecond * 1000, 500 });
            }
        }

        /// <summary>
        /// Builds four labels, placed 30 px apart, for device name, alarm time, alarm type and
        /// alarm source, and shows them in an AlertForm. Type and source come from getAlarmType and
        /// getAlarmForm.
        /// </summary>
        public static void AlertAlarmWin(ItemDevice iDevice, AlarmPayLoad PayLoadData, string AlarmStream)
        {
            Panel pTitle = new Panel();
            pTitle.Dock = DockStyle.Fill;

            AlertForm af = new AlertForm();

            Label NameLable = new Label();
            NameLable.Text = "视频设备：   " + iDevice.CameraNickName;
            NameLable.Location = new Point(20, 10);
            NameLable.Width = 260;
            pTitle.Controls.Add(NameLable);

            Label TimeLable = new Label();
            TimeLable.Text = "报警时间：   " + PayLoadData.DateTime.ToString("yyyy-MM-dd HH:mm:ss");
            TimeLable.Location = new Point(20, 40);
            TimeLable.Width = 260;
            pTitle.Controls.Add(TimeLable);



            Label IoNameLable = new Label();
            IoNameLable.Text = "报警类型：   " + getAlarmType(PayLoadData.Io);
            IoNameLable.Location = new Point(20, 70);
            pTitle.Controls.Add(IoNameLable);
            IoNameLable.Width = 260;


            Label ReaLable = new Label();
            ReaLable.Text = "报警来源：   " + getAlarmForm(PayLoadData.Rea);
            ReaLable.Location = new Point(20, 100);
            ReaLable.Width = 260;
            pTitle.Controls.Add(ReaLable);

            // Same array layout as the photo alert up to the delay, with two more entries at the
            // end; the alarm stream is the last one.
            af.Show(new object[] { pTitle, iDevice.CameraNickName + ":报警提示", 0, 300, 160, 200, GlobalClass.sysConfig.AlarmCloseSecond * 1000, 500, 4, AlarmStream });

        }

        /// <summary>
        /// Maps an Io code string to its label. Any code not listed, and null, falls to the default
        /// label. Example: "11" gives 红外报警, while "99" gives 报警.
        /// </summary>
        public static string getAlarmType(string iIo)
        {
            string sIo = "报警";
            switch (iIo)
            {
                case "-1":
                    sIo = "人脸报警";
                    break;
                case "10":
                    sIo = "门磁报警";
                    break;
                case "11":
                    sIo = "红外报警";
                    break;
                case "12":
                    sIo = "烟感报警";
                    break;
                case "13":
                    sIo = "声光报警";
                    break;
                case "14":
                    sIo = "震动报警";
                    break;
                case "15":
                    sIo = "人体报警";
                    break;
                case "16":
                    sIo = "紧急报警";
                    break;
                case "17":
                    sIo = "燃气报警";
                    break;

                case "39":
                    sIo = "黑屏报警";
                    break;
                case "40":
                    sIo = "白屏报警";
                    break;
                case "41":
                    sIo = "花屏报警";
                    break;
                case "42":
                    sIo = "水波纹报警";
                    break;
                default:

                    break;
            }
            return sIo;
        }

        /// <summary>
        /// Maps a Rea code string to its source label. Any code not listed, such as "1", and null
        /// return the initial value. Example: "3" gives PIR报警.
        /// </summary>
        public static string getAlarmForm(string iRea)
        {
            string sRea = "移动侦测";
            switch (iRea)
            {
                case "2":
                    sRea = "外部输入";
                    break;
                case "3":
                    sRea = "PIR报警";
                    break;
                case "4":
                    sRea = "遮挡报警";
                    break;
                case "5":
                    sRea = "开关量报警";
                    break;
                case "6":
                    sRea = "周界保护报警";
                    break;
                case "7":
                    sRea = "物品遗留报警";
                    break;
                case "8":
                    sRea = "物品丢失报警";
                    break;
                case "9":
                    sRea = "视频质量报警";
                    break;

            }
            return sRea;
        }

    }
}
