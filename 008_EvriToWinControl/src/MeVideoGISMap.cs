/*
 * Shows a local HTML map page in a browser control beside a device tree and links the two through
 * script calls. The device list in GlobalClass.hstDeviceList and the map markings in
 * GlobalClass.dtGisMap are joined into a JSON array that is passed to the page's BindMarker
 * function. Because ObjectForScripting is set to this control, the page can call the public
 * methods, such as opening a camera dialog or saving a marker position. Saving a marker reloads
 * the markings from the service and sends the markers again.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using PrireRex.Core;
using PrireRex.Model;
using System.Diagnostics;
using System.IO;

namespace EvriTo.WinControl
{
    public partial class MeVideoGISMap : UserControl
    {
       

        public MeVideoGISMap()
        {
            InitializeComponent();
            // The page path is built from the running executable's folder, not the working
            // directory, so the map loads wherever the program is started from.
            wbrMap.Url = new Uri(Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName) + "/map/baidumap.html");

            
            wbrMap.ObjectForScripting = this;

            treeDevice.NodeMouseDoubleClick += treeDevice_NodeMouseDoubleClick;
        }

        /// <summary>
        /// Rebuilds the device tree first, then sends the current markers to the page.
        /// </summary>
        public void InitGISMap()
        {
            InitDevice();
           
            // 绑定设备位置信息
            LoadGISCoord();
    
        }

        // 将设备绑定 在地图上
        public void LoadGISCoord()
        {
            // Only map items whose CameraIn exists in hstDeviceList are written, and i counts only
            // written entries, so commas fall between them. For example, three items with the
            // middle one unknown give "[{...},{...}]". An empty or null list still sends "[]".
            StringBuilder sbDeviceList = new StringBuilder();
            sbDeviceList.Append("[");
            if (GlobalClass.dtGisMap != null && GlobalClass.dtGisMap.Count > 0)
            {
                int i = 0;
                foreach (GISMapItem item in GlobalClass.dtGisMap)
                {
                    if (GlobalClass.hstDeviceList.ContainsKey(item.CameraIn))
                    {
                        ItemDevice deviceItem = GlobalClass.hstDeviceList[item.CameraIn] as ItemDevice;
                        if (i > 0) sbDeviceList.Append(",");

                        sbDeviceList.Append("{");
                        // lng and lat are written as quoted strings without escaping. OnlineStatus
                        // is written unquoted as a bare value.
                        sbDeviceList.AppendFormat("\"UserID\":\"{0}\",\"CameraIn\":\"{1}\",\"CameraNickName\":\"{2}\",\"lng\":\"{3}\",\"lat\":\"{4}\",\"address\":\"{5}\",\"OnlineStatus\":{6}",
                            JsonEscape(GlobalClass.LUserInfo.UserCelId),
                            JsonEscape(item.CameraIn),
                            JsonEscape(deviceItem.CameraNickName),
                            item.lng,
                            item.lat,
                            JsonEscape(item.address),
                             deviceItem.OnlineStatus
                             );
                        sbDeviceList.Append("}");
                        i++;
                    }
                }
            }
       
            sbDeviceList.Append("]");
            // If the page has no document yet, the call is skipped, so no markers are sent.
            wbrMap.Document?.InvokeScript("BindMarker", new object[] { sbDeviceList.ToString() });
        }

        private static string JsonEscape(object value)
        {
            string s = Convert.ToString(value);
            if (string.IsNullOrEmpty(s)) return string.Empty;
            StringBuilder sb = new StringBuilder(s.Length);
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    default:
                        if (c < 0x20 || c == '<' || c == '>' || c == '&' || c == '\'' || c == '\u2028' || c == '\u2029')
                            sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else
                            sb.Append(c);
                        break;
                }
            }
            return sb.ToString();
        }

        //打开弹窗
        public void openCameraWindow(string CameraIn, string mapTitle)
        {
            if (GlobalClass.hstDeviceList.ContainsKey(CameraIn))
            {
                ItemDevice deviceItem = GlobalClass.hstDeviceList[CameraIn] as ItemDevice;
                // Only a device with OnlineStatus 1 opens a window. For other devices, or unknown
                // ids, nothing happens.
                if (deviceItem.OnlineStatus == 1)
                {
                    GISVideo frmGisVideo = new GISVideo();
                    frmGisVideo.Text = mapTitle;
                    // The icon file name is relative, so it is resolved against the current
                    // working directory.
                    System.Drawing.Icon icon = new System.Drawing.Icon("liansuo.ico");
                    frmGisVideo.Icon = icon;
                    frmGisVideo.deviceItem = deviceItem;

                    // The dialog is modal, so this call does not return until the video window is
                    // closed.
                    frmGisVideo.ShowDialog();

                }
                   
            }
               
        }

        //保存摄像头在地图上的标注
        public void SaveCameraGISMap(string CameraIn, double lng,double lat,string address)
        {
            // Negative longitudes or latitudes are rejected, along with unknown cameras.
            if (GlobalClass.hstDeviceList.ContainsKey(CameraIn) && lng >= 0 && lat >= 0 )
            {
                ItemDevice deviceItem = GlobalClass.hstDeviceList[CameraIn] as ItemDevice;

                GetVELTETRAService veltetraInstance = new GetVELTETRAService();

                ResultItem gisSaveResult = veltetraInstance.SaveGISMapAddLn(GlobalClass.LUserInfo.UserCelId,
                                                                       deviceItem.CameraIn,
                                                                       deviceItem.CameraNickName,
                                                                       lng,
                                                                       lat,
                                                                       address
                                                                       );
                // On any result other than "Success", nothing is reloaded and no error is shown.
                if (gisSaveResult != null && gisSaveResult.Result == "Success")
                {
                    GlobalClass.dtGisMap = veltetraInstance.getGISMap(GlobalClass.LUserInfo.UserCelId);

                    LoadGISCoord();

                }
            }
        }

        public void InitDevice()
        {
            // 加载设备列表
            treeDevice.Nodes.Clear();
            // The tree stays empty when there are no device groups.
            if (GlobalClass.dtDeviceGroup != null && GlobalClass.dtDeviceGroup.Count > 0)
            {
                Common.InitDeviceTree(GlobalClass.dtDeviceGroup, treeDevice, GlobalClass.LUserInfo.UserCelId, true, false, true);
            }
        }

        private void treeDevice_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // A double-click with the right button is ignored.
            if (e.Button == MouseButtons.Right)
                return;

            // Reads the tree's selected node rather than the clicked node. Nodes without an
            // ItemDevice tag, such as group nodes, do nothing.
            ItemDevice deviceItem = treeDevice.SelectedNode.Tag as ItemDevice;
            if (deviceItem != null)
            {
                GISMapItem mapItem =  FindGISMapItem(deviceItem.CameraIn);
                // A device that already has positive coordinates is sent with its position.
                // Otherwise only its name and id are sent, through getDeviceBind.
                if (mapItem != null && mapItem.lat > 0 && mapItem.lng > 0)
                {
                    wbrMap.Document?.InvokeScript("getMapDeviceBind", new object[] { deviceItem.CameraNickName ,mapItem.lng,mapItem.lat,deviceItem.CameraIn,mapItem.address });
                }
                else
                {
                    wbrMap.Document?.InvokeScript("getDeviceBind", new object[] { deviceItem.CameraNickName, deviceItem.CameraIn });
                }


            }
         
        }

        // 根据CameraIn 查找GIS标注对象
        public GISMapItem FindGISMapItem(string CameraIn)
        {
            
            if (GlobalClass.dtGisMap != null && GlobalClass.dtGisMap.Count > 0)
            {
                foreach (GISMapItem item in GlobalClass.dtGisMap)
                {
                    if (item.CameraIn == CameraIn)
                    {
                        return item;
                    }
                }
            }

            return null;
        }




    }
}
