/*
 * Builds a multi-camera monitoring control: a grid of 64 pre-created video panels inside
 * VideoPanel, a device tree filled from the global device tables, a LAN tree filled by seven
 * discovery searchers, and side controls for PTZ, presets, snapshots, recording, listening,
 * talking and alarm arming. Every handler treats a panel's Controls[0], when it is a VideoPlayer,
 * as that panel's stream. Buttons act on the selected panel (currPanel, indexCur), while
 * context-menu items act on the panel that was right-clicked. Grid layouts are computed by
 * InitVideoWindow from videoNum, with IsFullscreen and IsFullAllScreen recording the two enlarged
 * modes. Background workers refresh online and alarm status, arm or disarm whole groups and close
 * all streams, handing control changes to ControlExt.UIThread, and InitMonitor draws the first
 * selection border and builds the device tree, which the constructor does not.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Timers;
using PrireRex.Model;
using PrireRex.Framework;
using PrireRex.ObtaRa;
using System.Net;
using IpSearchLib;
using System.Threading;
using System.Diagnostics;
using System.IO;
using System.Drawing;

namespace EvriTo.WinControl
{
    public partial class MeVideoMonitor : UserControl
    {
        
        /// <summary>
        /// Position of the selected panel in VideoPanel.Controls. It is compared with a panel's
        /// TabIndex, which works because each panel's TabIndex is set to its position when the 64
        /// panels are added; it must stay in step with currPanel.
        /// </summary>
        private int indexCur = 0;
        /// <summary>
        /// The selected panel; all side-bar buttons, preset buttons, the 200 ms icon refresh and
        /// tree double-click playback act on it. It is panel 0 once the constructor has built the
        /// grid.
        /// </summary>
        private MyPanel currPanel = null;
        /// <summary>
        /// Number of cells in the current layout, passed to InitVideoWindow on every resize and
        /// full-screen change; 4 until a layout handler or the carousel changes it.
        /// </summary>
        private int videoNum = 4;
        private Point treeNodePoint;

        /// <summary>
        /// True while one panel is enlarged to fill VideoPanel after a double-click; the layout
        /// handlers treat a click on the current count as a way back to the grid in that case.
        /// </summary>
        private bool IsFullscreen = false;
        /// <summary>
        /// True while VideoPanel is detached from the form and stretched over the primary screen by
        /// FullScreen; ExitFullScreen clears it.
        /// </summary>
        private bool IsFullAllScreen = false;

        /// <summary>
        /// Context menu for video panels. Handlers address its items by position: 0 close, 1 close
        /// all, 2 the "-" entry, 3 listen, 4 talk, 5 snapshot, 6 record, 7 arm or disarm, 8 the
        /// second "-" entry, 9 the layout submenu, 10 full screen. Changing the order in which the
        /// constructor adds them breaks those indices.
        /// </summary>
        private ContextMenuStrip MonitorMenu;
        /// <summary>
        /// Menu for group nodes in the device tree (nodes without a Tag); item 0 starts a carousel
        /// and is disabled while one runs, item 2 switches its caption between expand and collapse.
        /// </summary>
        private ContextMenuStrip MonitorParentNodeMenu;
        /// <summary>
        /// Menu for device nodes (nodes with a Tag); item 2's caption and image are reset to arm or
        /// disarm each time the node is right-clicked.
        /// </summary>
        private ContextMenuStrip MonitorChildNodeMenu;

        //局域网设备
        private IPAddress ipNetwork;
        /// <summary>
        /// One searcher per discovery protocol; SearchLocalDevice stops and replaces each of them
        /// on every search, and all of them report to SearchOnOnSearchResult.
        /// </summary>
        private ISearch _hkSearch;
        private ISearch _dyneSearch;
        private ISearch _klvSearch;
        private ISearch _hxSearch;
        private ISearch _vstarSearch;
        private ISearch _dhSearch;
        private ISearch _multicastSearchV2;

        /// <summary>
        /// Runs RefreshOnlineTree off the UI thread; btnRefresh_Click starts it only when it is not
        /// busy, so refreshes never overlap.
        /// </summary>
        private BackgroundWorker RefreshStatuesWorker;
        /// <summary>
        /// Arms or disarms every device below the selected group; its argument is true for
        /// DeployHostAlarm and false for DisarmHostAlarm.
        /// </summary>
        private BackgroundWorker AllDeployWorker;
        /// <summary>
        /// Created anew by btnCarousel_Click only when there are more online devices than cells; it
        /// first fires after 10 ms and then every CarouselSecond seconds.
        /// </summary>
        private System.Windows.Forms.Timer Timer_Rotate;//轮播定时器


        //轮播设备
        List<ItemDevice> RotateDevice;
        //轮播屏幕数
        int RotateScreen = 6;
        //轮播起始设备
        int RotateStart = 0;

        /// <summary>
        /// Calls RotateVideo on a worker thread; its completion handler sets the carousel period
        /// the same way Timer_Rotate_Tick does.
        /// </summary>
        BackgroundWorker bwRotate;

        //DllImport引入非托管代码DLL函数SetParent
        [DllImport("user32.dll", EntryPoint = "SetParent", SetLastError = true)]
        private static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

		/// <summary>
		/// Wires every handler, creates the 64 grid panels, the three context menus, the preset
		/// list, the 200 ms icon timer and the workers, and starts LAN discovery at once. Grid
		/// layout and the device tree are left to InitMonitor and the Resize handler.
		/// </summary>
		public MeVideoMonitor()
		{
			InitializeComponent();

            // User painting with double buffering, together with WndProc dropping background
            // erases, reduces flicker while the grid panels are resized and repainted.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer, true);
            this.UpdateStyles();
            this.DoubleBuffered = true; ;

            // The local address from Unitily.getNetworkInterface; it is the address every searcher
            // is started on and, in SearchOnOnSearchResult, the source of the prefix that results
            // are filtered by.
            ipNetwork =Unitily.getNetworkInterface();
            

            //局域网设备
            TreeNode pNode = new TreeNode();
            // Root of the LAN tree; image 4 is the "computer.png" entry of imgList. Discovered
            // devices are always added under Nodes[0], so this node must exist before
            // SearchLocalDevice runs and must survive btnSearchLocal_Click.
            pNode.Text = "局域网设备";
            pNode.ImageIndex = 4;
            pNode.SelectedImageIndex = 4;
            treeLocalDevice.Nodes.Add(pNode);
            // Discovery starts inside the constructor, so results can reach SearchOnOnSearchResult
            // before the control is shown; they are added to the tree through ControlExt.UIThread.
            SearchLocalDevice();

            this.Load += new EventHandler(MeVideoMonitor_Load);

            // Re-lays out the grid whenever VideoPanel changes size, including the size changes
            // made by FullScreen and ExitFullScreen.
            this.VideoPanel.Resize += new EventHandler(MeVideoMonitorVideoPanel_Resize);
            // Each of these buttons sends its own command on MouseDown, and the shared
            // btnStop_MouseUp below sends -1 on MouseUp, so every press and release sends two
            // commands to the selected player.
            this.btnZoomIn.MouseDown += new MouseEventHandler(btnZoomIn_MouseDown);
            this.btnZoomOut.MouseDown += new MouseEventHandler(btnZoomOut_MouseDown);
            this.FocusIn.MouseDown += new MouseEventHandler(FocusIn_MouseDown);
            this.FocusOut.MouseDown += new MouseEventHandler(FocusOut_MouseDown);
            this.ApertureIn.MouseDown += new MouseEventHandler(ApertureIn_MouseDown);
            this.ApertureOut.MouseDown += new MouseEventHandler(ApertureOut_MouseDown);
            this.btnRight.MouseDown += new MouseEventHandler(btnRight_MouseDown);
            this.btnLeft.MouseDown += new MouseEventHandler(btnLeft_MouseDown);
            this.btnUp.MouseDown += new MouseEventHandler(btnUp_MouseDown);
            this.btnDown.MouseDown += new MouseEventHandler(btnDown_MouseDown);

            this.btnZoomIn.MouseUp += new MouseEventHandler(btnStop_MouseUp);
            this.btnZoomOut.MouseUp += new MouseEventHandler(btnStop_MouseUp);
            this.FocusIn.MouseUp += new MouseEventHandler(btnStop_MouseUp);
            this.FocusOut.MouseUp += new MouseEventHandler(btnStop_MouseUp);
            this.ApertureIn.MouseUp += new MouseEventHandler(btnStop_MouseUp);
            this.ApertureOut.MouseUp += new MouseEventHandler(btnStop_MouseUp);
            this.btnRight.MouseUp += new MouseEventHandler(btnStop_MouseUp);
            this.btnLeft.MouseUp += new MouseEventHandler(btnStop_MouseUp);
            this.btnUp.MouseUp += new MouseEventHandler(btnStop_MouseUp);
            this.btnDown.MouseUp += new MouseEventHandler(btnStop_MouseUp);

            // Preset buttons act on the selected panel with the number chosen in cbPreset.
            this.SetPreset.Click += new EventHandler(SetPreset_Click);
            this.MovePreset.Click += new EventHandler(MovePreset_Click);

            this.btnDirection.Click += new EventHandler(btnDirection_Click);
            this.btnListen.Click += new EventHandler(btnListen_Click);
            this.btnTalk.Click += new EventHandler(btnTalk_Click);
            this.btnCamera.Click += new EventHandler(btnCamera_Click);
            this.btnVideo.Click += new EventHandler(btnVideo_Click);
            this.btnAlarm.Click += new EventHandler(btnAlarm_Click);


            // The same handlers are reused by the layout submenu of MonitorMenu, so the side-bar
            // icons and the menu share one code path per cell count.
            this.pboxV1.Click +=new EventHandler(pboxV1_Click);
            this.pboxV4.Click +=new EventHandler(pboxV4_Click);
            this.pboxV6.Click +=new EventHandler(pboxV6_Click);
            this.pboxV8.Click +=new EventHandler(pboxV8_Click);
            this.pboxV9.Click +=new EventHandler(pboxV9_Click);
            this.pboxV12.Click +=new EventHandler(pboxV12_Click);
            this.pboxV16.Click += new EventHandler(pboxV16_Click);
            this.pboxFullScreen.Click +=new EventHandler(pboxFullScreen_Click);

            // Double-click plays the selected device in the current panel; ItemDrag, DragEnter and
            // DragDrop let nodes be moved within treeDevice.
            this.treeDevice.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(treeDevice_NodeMouseDoubleClick);
            this.treeDevice.NodeMouseClick += new TreeNodeMouseClickEventHandler(treeDevice_NodeMouseClick);
            this.treeDevice.ItemDrag +=new ItemDragEventHandler(treeDevice_ItemDrag);
            this.treeDevice.DragDrop +=new DragEventHandler(treeDevice_DragDrop);
            this.treeDevice.DragEnter +=new DragEventHandler(treeDevice_DragEnter);
            this.treeLocalDevice.NodeMouseDoubleClick+=new TreeNodeMouseClickEventHandler(treeLocalDevice_NodeMouseDoubleClick);
            this.btnSearchLocal.Click +=new EventHandler(btnSearchLocal_Click);
            this.btnStopRotate.Click += new EventHandler(btnStopRotate_Click);
            this.pboxSearchbtn.Click += new EventHandler(pboxSearchbtn_Click);

            // Creates every cell the largest layout (64) can need; layouts only move and resize
            // these panels and never create or remove them. Each panel's TabIndex equals its index
            // in VideoPanel.Controls, which indexCur relies on, and its Tag is set so the click
            // handlers, which ignore panels without a Tag, accept it.
            for (int i = 0; i < 64; i++)
            {
                MeVideoMonitorItem videoMonitorItem = new MeVideoMonitorItem();
                MyPanel panel = new MyPanel();
                panel.BackColor = Color.Black;
                panel.AllowDrop = true;
                panel.DoubleClick += new EventHandler(MonitorPanel_DoubleClick);
                panel.MouseDown += new MouseEventHandler(MonitorPanel_MouseDown);
                // The grey border comes from MonitorPanel_Paint; the orange selection border is
                // added later as a second Paint handler, see MonitorPanel_MouseDown.
                panel.Paint += new PaintEventHandler(MonitorPanel_Paint);
                panel.Name = "VideoPanel" + i.ToString();
                panel.Tag = videoMonitorItem;
                panel.TabIndex = i;
                panel.AllowDrop = true;
                
                panel.Controls.Clear();
                VideoPanel.Controls.Add(panel);
            }

            indexCur = 0;

            // Panel 0 is selected at start to match indexCur; its orange border is only added by
            // InitMonitor.
            currPanel = VideoPanel.Controls[0] as MyPanel;

            //右键菜单
            MonitorMenu = new ContextMenuStrip();
            
            // Item names such as playMItem are not used for lookups in this control; handlers find
            // items by position, so the insertion order below fixes the indices they use.
            ToolStripMenuItem[] menuItems1 = new ToolStripMenuItem[2];
            menuItems1[0] = new ToolStripMenuItem("关闭视频", null, new EventHandler(btnMenuClose_Click), "playMItem");
            menuItems1[1] = new ToolStripMenuItem("关闭所有视频", null, new EventHandler(btnMenuCloseAll_Click), "closeAllMItem");
            MonitorMenu.Items.AddRange(menuItems1);
            MonitorMenu.Items.Add("-");
            ToolStripMenuItem[] menuItems2 = new ToolStripMenuItem[5];
            menuItems2[0] = new ToolStripMenuItem("打开监听", Properties.Resources.nolistener, new EventHandler(btnMenuListen_Click), "listenMItem");
            menuItems2[1] = new ToolStripMenuItem("打开对讲", Properties.Resources.notalk, new EventHandler(btnMenuTalk_Click), "talkMItem");
            menuItems2[2] = new ToolStripMenuItem("截图", Properties.Resources.cameraphote, new EventHandler(btnMenuCamera_Click), "captureMItem");
            menuItems2[3] = new ToolStripMenuItem("录像", Properties.Resources.recplayvideo, new EventHandler(btnMenuVideo_Click), "videoMItem");
            menuItems2[4] = new ToolStripMenuItem("布防", Properties.Resources.alarm, new EventHandler(btnMenuAlarm_Click), "alarmMItem");
            MonitorMenu.Items.AddRange(menuItems2);
            MonitorMenu.Items.Add("-");
            ToolStripMenuItem vPanelMItems = new ToolStripMenuItem("画面分割", null, null,"vPanelMItems");
            // The submenu also offers 25, 36, 49 and 64 cells, which have no side-bar icon; all of
            // them go through InitVideoWindow like the icons do.
            ToolStripMenuItem[] menuItems3 = new ToolStripMenuItem[11];
            menuItems3[0] = new ToolStripMenuItem("一画面", Properties.Resources.v1, new EventHandler(pboxV1_Click), "vpMItem1");
            menuItems3[1] = new ToolStripMenuItem("四画面", Properties.Resources.v4, new EventHandler(pboxV4_Click), "vpMItem4");
            menuItems3[2] = new ToolStripMenuItem("六画面", Properties.Resources.v6, new EventHandler(pboxV6_Click), "vpMItem6");
            menuItems3[3] = new ToolStripMenuItem("八画面", Properties.Resources.v9, new EventHandler(pboxV8_Click), "vpMItem8");
            menuItems3[4] = new ToolStripMenuItem("九画面", Properties.Resources.v9, new EventHandler(pboxV9_Click), "vpMItem9");
            menuItems3[5] = new ToolStripMenuItem("十二画面", Properties.Resources.v12, new EventHandler(pboxV12_Click), "vpMItem12");
            menuItems3[6] = new ToolStripMenuItem("十六画面", Properties.Resources.v16, new EventHandler(pboxV16_Click), "vpMItem16");
            menuItems3[7] = new ToolStripMenuItem("二十五画面", Properties.Resources.v16, new EventHandler(pboxV25_Click), "vpMItem25");
            menuItems3[8] = new ToolStripMenuItem("三十六画面", Properties.Resources.v36, new EventHandler(pboxV36_Click), "vpMItem36");
            menuItems3[9] = new ToolStripMenuItem("四十九画面", Properties.Resources.v36, new EventHandler(pboxV49_Click), "vpMItem49");
            menuItems3[10] = new ToolStripMenuItem("六十四画面", Properties.Resources.v36, new EventHandler(pbox64_Click), "vpMItem64");
            vPanelMItems.DropDownItems.AddRange(menuItems3);
            MonitorMenu.Items.Add(vPanelMItems);
            MonitorMenu.Items.Add(new ToolStripMenuItem("全屏", Properties.Resources.fullscreen, new EventHandler(pboxMenuFullScreen_Click), "vpFScreenMItem"));



            // Preset numbers 1 to 5 are the dictionary keys and the captions are its values;
            // MovePreset_Click and SetPreset_Click cast cbPreset.SelectedValue to int, so the
            // bound value must stay an int key.
            Dictionary<int, string> dictionary = new Dictionary<int, string>();
            dictionary.Add(1, "预置位1");
            dictionary.Add(2, "预置位2");
            dictionary.Add(3, "预置位3");
            dictionary.Add(4, "预置位4");
            dictionary.Add(5, "预置位5");
            BindingSource bs = new BindingSource();
            //将值赋值到BindingSource中
            bs.DataSource = dictionary;
            //将BindingSource与ComboBox绑定
            cbPreset.DataSource = bs;
            //设置ComboBox的显示文本
            cbPreset.DisplayMember = "Value";
            //设置ComboBox的值
            cbPreset.ValueMember = "key";
            //设置默认显示的
            cbPreset.SelectedIndex = 0;

            //树形菜单
            //父节点菜单
            MonitorParentNodeMenu = new ContextMenuStrip();
            // Group-node menu; btnCarousel_Click disables item 0 while a carousel runs and
            // btnStopRotate_Click enables it again.
            ToolStripMenuItem[] menuItems4 = new ToolStripMenuItem[5];
            menuItems4[0] = new ToolStripMenuItem("轮播视频", null, new EventHandler(btnCarousel_Click), "carouselMItem");
            menuItems4[1] = new ToolStripMenuItem("刷新", Properties.Resources.reset, new EventHandler(btnRefresh_Click), "refreshMItem");
            menuItems4[2] = new ToolStripMenuItem("展开节点", null, new EventHandler(btnOpenNode_Click), "openNode");
            menuItems4[3] = new ToolStripMenuItem("全部布防", Properties.Resources.alarm, new EventHandler(btnAllAlarm_Click), "alarmNode");
            menuItems4[4] = new ToolStripMenuItem("全部撤防", Properties.Resources.noalarm, new EventHandler(btnAllNoAlarm_Click), "noalarmNode");
            MonitorParentNodeMenu.Items.AddRange(menuItems4);
            //子节点
            MonitorChildNodeMenu = new ContextMenuStrip();
            // Device-node menu; item 2 is relabelled between arm and disarm by
            // treeDevice_NodeMouseClick before it is shown.
            ToolStripMenuItem[] menuItems5 = new ToolStripMenuItem[3];
            menuItems5[0] = new ToolStripMenuItem("实时视频", null, new EventHandler(btnPlay_Click), "carouselMItem");
            menuItems5[1] = new ToolStripMenuItem("刷新", Properties.Resources.reset, new EventHandler(btnRefresh_Click), "refreshMItem");
            menuItems5[2] = new ToolStripMenuItem("布防", Properties.Resources.alarm, new EventHandler(btnNodeAlarm_Click), "alarmMItem");
            MonitorChildNodeMenu.Items.AddRange(menuItems5);




            // Polls the selected player every 200 ms and updates the side-bar button images; the
            // click handlers never set these images themselves, so this timer is what keeps them
            // matching the player's state.
            System.Windows.Forms.Timer playTimer = new System.Windows.Forms.Timer();
            playTimer.Tick += new EventHandler(playTimer_Tick);
            playTimer.Interval = 200;
            playTimer.Start();

            // Both workers are reused for every run, so the IsBusy checks in their click handlers
            // are what stop a second run from starting while one is active.
            RefreshStatuesWorker = new BackgroundWorker();
            RefreshStatuesWorker.WorkerSupportsCancellation = true;
            RefreshStatuesWorker.DoWork += new DoWorkEventHandler(RefreshStatuesWorker_DoWork);
            RefreshStatuesWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(RefreshStatuesWorker_RunWorkerCompleted);

            AllDeployWorker = new BackgroundWorker();
            AllDeployWorker.WorkerSupportsCancellation = true;
            AllDeployWorker.DoWork += new DoWorkEventHandler(AllDeployWorker_DoWork);
            AllDeployWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(AllDeployWorker_RunWorkerCompleted);

            //轮播
            bwRotate = new BackgroundWorker();
            bwRotate.DoWork += new DoWorkEventHandler(bwRotate_DoWork);
            bwRotate.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bwRotate_RunWorkerCompleted);

            

		}

        /// <summary>
        /// Keeps the cells fitted to VideoPanel's new size using the current cell count.
        /// </summary>
        void MeVideoMonitorVideoPanel_Resize(object sender, EventArgs e)
        {
            InitVideoWindow(videoNum);
        }

        void MeVideoMonitor_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Public entry to call after construction: lays out four cells, adds the orange selection
        /// handler to the current panel, repaints it, and builds the device tree from the global
        /// tables. Calling it again adds the selection handler once more.
        /// </summary>
        public void InitMonitor()
        {
            InitVideoWindow(4);
            videoNum = 4;
            VideoPanel.Controls[indexCur].Paint += new PaintEventHandler(MonitorPanel_PaintSelect);

            VideoPanel.Controls[indexCur].Invalidate();

            InitDevice();
        }

        /// <summary>
        /// Rebuilds treeDevice from scratch from GlobalClass.dtDeviceGroup for the logged-in user;
        /// captions edited by the alarm handlers are replaced by whatever Common.InitDeviceTree
        /// builds, which is why those handlers call this after changing deploy state.
        /// </summary>
        public void InitDevice()
        {
            treeDevice.Nodes.Clear();
            Common.InitDeviceTree(GlobalClass.dtDeviceGroup, treeDevice, GlobalClass.LUserInfo.UserCelId,true,true,true);
        }

        /// <summary>
        /// Without the erase step, areas are painted only by Paint handlers and child controls,
        /// which together with the double-buffer styles set in the constructor reduces flicker.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            // Blocks WM_ERASEBKGND messages
            if (m.Msg == 0x0014) // WM_ERASEBKGND
                return;
            // Pass along all other messages 
            base.WndProc(ref m);
        }

        #region  局域网设备
        /// <summary>
        /// 搜索局域网设备
        /// </summary>
        private void SearchLocalDevice()
        {
            #region hksearch
            // All seven searchers follow the same pattern: stop the previous instance of that kind
            // if any, create a new one, subscribe SearchOnOnSearchResult and start it on ipNetwork
            // with 0 as the second argument. Results from all of them share one handler and one
            // tree, where duplicates are dropped by IP.
            if (_hkSearch != null)
            {
                _hkSearch.Stop();
            }
            _hkSearch = new Search<HkSearch>();
            _hkSearch.OnResultGot += SearchOnOnSearchResult;
            _hkSearch.Start(ipNetwork, 0);
            #endregion

            #region dynesearch

            if (_dyneSearch != null)
            {
                _dyneSearch.Stop();
            }
            _dyneSearch = new Search<DyneSearch>();
            _dyneSearch.OnResultGot += SearchOnOnSearchResult;
            _dyneSearch.Start(ipNetwork, 0);
            #endregion

            #region KlvSearch

            if (_klvSearch != null)
            {
                _klvSearch.Stop();
            }
            _klvSearch = new Search<KlvSearch>();
            _klvSearch.OnResultGot += SearchOnOnSearchResult;
            _klvSearch.Start(ipNetwork, 0);
            #endregion

            #region HxSearch

            if (_hxSearch != null)
            {
                _hxSearch.Stop();
            }
            _hxSearch = new Search<HxSearch>();
            _hxSearch.OnResultGot += SearchOnOnSearchResult;
            _hxSearch.Start(ipNetwork, 0);
            #endregion

            #region vstarsearch

            if (_vstarSearch != null)
            {
                _vstarSearch.Stop();
            }
            _vstarSearch = new Search<VStartSearch>();
            _vstarSearch.OnResultGot += SearchOnOnSearchResult;
            _vstarSearch.Start(ipNetwork, 0);
            #endregion

            #region 大华
            if (_dhSearch != null)
            {
                _dhSearch.Stop();
            }
            _dhSearch = new Search<DhSearch>();
            _dhSearch.OnResultGot += SearchOnOnSearchResult;
            _dhSearch.Start(ipNetwork, 0);
            #endregion

            #region multicastsearchV2

            if (_multicastSearchV2 != null)
            {
                _multicastSearchV2.Stop();
            }
            _multicastSearchV2 = new Search<MultiCastSearchV2>();
            _multicastSearchV2.OnResultGot += SearchOnOnSearchResult;
            _multicastSearchV2.Start(ipNetwork, 0);
            #endregion

            
            // Expands the LAN root so devices added under it later are shown without a click; at
            // this point few or no results may have arrived.
            if (treeLocalDevice.Nodes.Count > 0)
            {
                treeLocalDevice.SelectedNode = treeLocalDevice.Nodes[0];
                treeLocalDevice.SelectedNode.ExpandAll();
            }
        }

        /// <summary>
        /// Filters searcher results to the local subnet by string prefix: for a local address
        /// a.b.c.d the prefix is "a.b.c", and a result is kept only if its Ip starts with that
        /// text. Kept results are copied field by field into a localDevice, converted by
        /// Unitily.getLocalDeviceInfo and added under the LAN root inside ControlExt.UIThread.
        /// </summary>
        private void SearchOnOnSearchResult(object sender, SearchResultEventArgs searchResultEventArgs)
        {
            if (ipNetwork != null && !string.IsNullOrEmpty(ipNetwork.ToString()) && searchResultEventArgs!=null && !string.IsNullOrEmpty(searchResultEventArgs.Ip))
            {
	            // ipNetwork's text must contain a dot; with none, LastIndexOf returns -1 and
	            // Substring throws ArgumentOutOfRangeException.
	            String ipRegion = ipNetwork.ToString().Substring(0, ipNetwork.ToString().LastIndexOf('.'));
	            if (!string.IsNullOrEmpty(ipRegion))
	            {
                    if (searchResultEventArgs.Ip.StartsWith(ipRegion))
                    {
                        localDevice searchDevice = new localDevice();
                        searchDevice.Ip = searchResultEventArgs.Ip;
                        searchDevice.Name = searchResultEventArgs.Name;
                        searchDevice.Port = searchResultEventArgs.Port;
                        searchDevice.Dns = searchResultEventArgs.Dns;
                        searchDevice.AppSoftware = searchResultEventArgs.AppSoftware;
                        searchDevice.EnableDhcp = searchResultEventArgs.EnableDhcp;
                        searchDevice.Getaway = searchResultEventArgs.Getaway;
                        searchDevice.Mask = searchResultEventArgs.Mask;
                        searchDevice.SearchType = searchResultEventArgs.SearchType;
                        searchDevice.SysSoftware = searchResultEventArgs.SysSoftware;
                        ItemLocalDevice localItem = Unitily.getLocalDeviceInfo(searchDevice);
                        // A null conversion result means the device is not listed.
                        if (localItem != null)
                        {
                            ControlExt.UIThread(this, () =>
                            {
                                TreeNode tNode = new TreeNode();
                                tNode.Text = localItem.Ip;
                                tNode.Name = localItem.Ip;
                                tNode.Tag = localItem;
                                tNode.ImageIndex = 1;
                                tNode.SelectedImageIndex = 1;
                                // Node Name is the IP, so ContainsKey drops a device already
                                // reported by another searcher or an earlier callback; a device
                                // answering several protocols appears once.
                                if (!treeLocalDevice.Nodes[0].Nodes.ContainsKey(searchResultEventArgs.Ip))
                                {
                                    treeLocalDevice.Nodes[0].Nodes.Add(tNode);
                                }
                            });
                        }
                    }
	            }
            }
        }

        #endregion

        #region 视频菜单选项
        /// <summary>
        /// Enlarges one panel for single view: every panel is shrunk to 0×0, then the chosen one is
        /// placed at the origin with VideoPanel's size. Panels outside the current layout are
        /// shrunk too, and InitVideoWindow later resizes only the cells of the layout it builds.
        /// </summary>
        private void InitVideoFullScreen(MyPanel panelSelected)
        {
            for (int i = 0; i < VideoPanel.Controls.Count; i++)
            {
                VideoPanel.Controls[i].Size = new Size(0, 0);
            }
            panelSelected.Location = new Point(0, 0);
            panelSelected.Size = VideoPanel.Size;
           
        }


        /// <summary>
        /// Routes a cell count to a layout. 6 and 8 use the one-large-cell layouts of
        /// InitWinVideoSix on a 3×3 and a 4×4 grid. Other counts use a near-square grid: rows are
        /// the rounded square root, and one column is added when the root exceeds it. For 12, √12 ≈
        /// 3.46 rounds to 3 rows and 3.46 &gt; 3 gives 4 columns, so 3×4; for 9 it is 3×3.
        /// </summary>
        private void InitVideoWindow(int winNum)
        {

            if (winNum == 6)
            {
                this.InitWinVideoSix(3, 3);
            }
            else if (winNum == 8)
            {
                this.InitWinVideoSix(4, 4);
            }
            else
            {
                double sqrt = Math.Sqrt(winNum);
                // Convert.ToInt32 rounds to the nearest integer with ties to even, not down; for
                // 3, √3 ≈ 1.73 rounds to 2, so rows and columns are both 2 and InitWinVideo is
                // asked for 3 cells on a 4-cell grid.
                int tempNum = Convert.ToInt32(sqrt);
                int rowNum = tempNum;
                int columnNum = tempNum;

                if (sqrt > rowNum)
                {
                    columnNum = tempNum + 1;
                }
                InitWinVideo(rowNum, columnNum, winNum);
            }
        }

        /// <summary>
        /// 6和8分割画面
        /// </summary> 
        public void InitWinVideoSix(int rowNum, int columnNum)
        {
            // Places panel 0 over (rows−1)×(columns−1) cells at the top left, then one cell per
            // row down the right column for every row but the last, then fills the whole last row.
            // For 3×3 that is 1 + 2 + 3 = 6 panels; for 4×4 it is 1 + 3 + 4 = 8. Cell sizes use
            // integer division, so up to columns−1 pixels on the right and rows−1 at the bottom
            // stay uncovered.
            int width = VideoPanel.Width / columnNum;
            int height = VideoPanel.Height / rowNum;
            int index = 0;
            VideoPanel.Controls[index].Location = new Point(0, 0);
            VideoPanel.Controls[index].Size = new Size(width * (columnNum - 1), height * (rowNum - 1));
            index++;
            for (int i = 0; i < rowNum; i++)
            {
                if (i < rowNum - 1)
                {
                    // Right-hand column: x is the width of the large panel and y steps down one
                    // cell per row.
                    VideoPanel.Controls[index].Location = new Point(width * (columnNum - 1), height * i);
                    VideoPanel.Controls[index].Size = new Size(width, height);
                    index++;
                }
                else
                {
                    for (int j = 0; j < columnNum; j++)
                    {
                        VideoPanel.Controls[index].Location = new Point(width * j, height * i);
                        VideoPanel.Controls[index].Size = new Size(width, height);
                        index++;
                    }
                }
            }
        }

        /// <summary>
        ///  分割画面
        /// </summary>
        private void InitWinVideo(int rowNum, int columnNum, int total)
        {
            // Lays out total panels on a rows×columns grid with integer cell sizes. enum8 counts
            // surplus cells; while it is positive, a row is built from half as many slots, doubled
            // in width while TWidth lasts. For total 3 on 2×2, enum8 is 1: row 0 gets one
            // double-width cell and enum8 drops to 0, then row 1 gets two normal cells, 3 panels
            // in all. For the menu counts 1, 4, 9, 12, 16, 25, 36, 49 and 64 the grid is exact and
            // only the normal branch runs.
            int width = VideoPanel.Width / columnNum;
            int height = VideoPanel.Height / rowNum;
            int index = 0;
            int enum8 = rowNum * columnNum - total;

            for (int i = 0; i < rowNum; i++)
            {
                if (enum8 > 0)//4X4>8的处理
                {
                    // Twidth is half the columns rounded by Convert.ToInt32 (2.5 becomes 2);
                    // TWidth is how many of those slots are doubled, and once it reaches 0 the
                    // remaining slots in the row are single cells.
                    int Twidth = Convert.ToInt32(columnNum / 2.0);
                    int TWidth = columnNum - Twidth;
                    int tempWidth = 0;
                    for (int j = 0; j < Twidth; j++)
                    {
                        Control control = VideoPanel.Controls[index];
                        if (TWidth > 0)
                        {
                            control.Location = new Point(tempWidth, height * i);
                            control.Size = new Size(width * 2, height);
                            tempWidth = tempWidth + width * 2;
                            TWidth--;
                            enum8--;
                            index++;
                        }
                        else
                        {
                            control.Location = new Point(tempWidth, height * i);
                            control.Size = new Size(width, height);
                            tempWidth = tempWidth + width;
                            index++;
                        }
                    }
                }
                else
                {
                    for (int j = 0; j < columnNum; j++)
                    {
                        Control control = VideoPanel.Controls[index];
                        control.Location = new Point(width * j, height * i);
                        control.Size = new Size(width, height);
                        index++;
                    }
                }
            }
        }

        /// <summary>
        /// Switches to one cell. The early return only skips a redundant relayout; when
        /// IsFullscreen is true the same count is laid out again, which restores the grid after a
        /// double-click enlargement. The other layout handlers below follow the same pattern with
        /// their own count.
        /// </summary>
        private void pboxV1_Click(object sender, EventArgs e)
        {
            if (videoNum == 1 && !IsFullscreen) return;
            InitVideoWindow(1);
            videoNum = 1;
            IsFullscreen = false;
        }

        private void pboxV4_Click(object sender, EventArgs e)
        {
            if (videoNum == 4 && !IsFullscreen) return;
            InitVideoWindow(4);
            videoNum = 4;
            IsFullscreen = false;
        }

        private void pboxV6_Click(object sender, EventArgs e)
        {
            if (videoNum == 6 && !IsFullscreen) return;
            InitVideoWindow(6);
            videoNum = 6;
            IsFullscreen = false;
        }

        private void pboxV8_Click(object sender, EventArgs e)
        {
            if (videoNum == 8 && !IsFullscreen) return;
            InitVideoWindow(8);
            videoNum = 8;
            IsFullscreen = false;
        }

        private void pboxV9_Click(object sender, EventArgs e)
        {
            if (videoNum == 9 && !IsFullscreen) return;
            InitVideoWindow(9);
            videoNum = 9;
            IsFullscreen = false;
        }

        private void pboxV12_Click(object sender, EventArgs e)
        {
            if (videoNum == 12 && !IsFullscreen) return;
            InitVideoWindow(12);
            videoNum = 12;
            IsFullscreen = false;
        }

        private void pboxV16_Click(object sender, EventArgs e)
        {
            if (videoNum == 16 && !IsFullscreen) return;
            InitVideoWindow(16);
            videoNum = 16;
            IsFullscreen = false;
        }

        private void pboxV25_Click(object sender, EventArgs e)
        {
            if (videoNum == 25 && !IsFullscreen) return;
            InitVideoWindow(25);
            videoNum = 25;
            IsFullscreen = false;
        }

        private void pboxV36_Click(object sender, EventArgs e)
        {
            if (videoNum == 36 && !IsFullscreen) return;
            InitVideoWindow(36);
            videoNum = 36;
            IsFullscreen = false;
        }

        private void pboxV49_Click(object sender, EventArgs e)
        {
            if (videoNum == 49 && !IsFullscreen) return;
            InitVideoWindow(49);
            videoNum = 49;
            IsFullscreen = false;
        }

        /// <summary>
        /// 64 is the largest layout and uses every panel the constructor created.
        /// </summary>
        private void pbox64_Click(object sender, EventArgs e)
        {
            if (videoNum == 64 && !IsFullscreen) return;
            InitVideoWindow(64);
            videoNum = 64;
            IsFullscreen = false;
        }

        /// <summary>
        /// Always enters full screen, without checking IsFullAllScreen, and sets the caption of
        /// MonitorMenu item 10, the full-screen entry, to its exit text so the menu can be used to
        /// leave.
        /// </summary>
        private void pboxFullScreen_Click(object sender, EventArgs e)
        {
            FullScreen();
            
            MonitorMenu.Items[10].Text ="退出全屏";

        }

        /// <summary>
        /// Toggles full screen from the menu and flips the caption of the clicked item; if the
        /// sender is not a menu item the state still toggles but no caption changes.
        /// </summary>
        private void pboxMenuFullScreen_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem _menuFScreen = null;
            if (sender is ToolStripMenuItem)
            {
                _menuFScreen = (ToolStripMenuItem)sender;
            }

            if (IsFullAllScreen)
            {
                ExitFullScreen();
                if (_menuFScreen != null)
                {
                    _menuFScreen.Text = "全屏";
                }
            }
            else
            {
                FullScreen();
                if (_menuFScreen != null)
                {
                    _menuFScreen.Text = "退出全屏";
                }
            }
            
        }

        /// <summary>
        /// Detaches VideoPanel from the form to cover the primary screen. The panel is undocked and
        /// sized to the screen, the grid is laid out for that size and Escape handlers are
        /// attached; SetParent with a zero parent handle then moves the panel's window to the
        /// desktop, the hosting form is hidden, and Focus lets the panel receive the Escape key.
        /// FindForm must return a form, so the control has to be hosted in one.
        /// </summary>
        private void FullScreen()
        {
            VideoPanel.Dock = DockStyle.None;
            VideoPanel.Left = 0;
            VideoPanel.Top = 0;
            VideoPanel.Width = Screen.PrimaryScreen.Bounds.Width;
            VideoPanel.Height = Screen.PrimaryScreen.Bounds.Height;
            InitVideoWindow(videoNum);
            AddEventKeyUp(VideoPanel);
            SetParent(VideoPanel.Handle, IntPtr.Zero);
            FindForm().Hide();
            VideoPanel.Focus();
            IsFullAllScreen = true;
        }
        /// <summary>
        /// Recursively subscribes control_KeyUp on a control and all its descendants, so Escape
        /// works whichever child has focus. Only controls present at the time are covered, so a
        /// player added later does not get the handler, and each call adds another subscription to
        /// controls that already have one.
        /// </summary>
        private void AddEventKeyUp(Control control)
        {
	        if (control != null)
	        {
                control.KeyUp += new KeyEventHandler(control_KeyUp);
                foreach (Control c in control.Controls)
                {
                    AddEventKeyUp(c);
                }
	        }
        }
        /// <summary>
        /// Escape leaves full screen and restores the caption of MonitorMenu item 10.
        /// </summary>
        void control_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                if (VideoPanel != null)
                {
                    ExitFullScreen();
                    MonitorMenu.Items[10].Text = "全屏";
                }
            }
        }

        /// <summary>
        /// Reverses FullScreen: SetParent moves the panel's window back under panVideoShow, docking
        /// to Fill restores its size, the grid is laid out again for that size and the form is
        /// shown.
        /// </summary>
        private void ExitFullScreen()
        {
            SetParent(VideoPanel.Handle, panVideoShow.Handle);
            VideoPanel.Dock = DockStyle.Fill;
           
            InitVideoWindow(videoNum);
            FindForm().Show();
            IsFullAllScreen = false;
        }

        #endregion

        #region 右面视频控制事件
        /// <summary>
        /// The PTZ handlers below each pass a fixed numeric code and 0 to PtzControl of the
        /// selected panel's player; nothing is sent when that panel has no player. btnStop_MouseUp
        /// sends -1 on release for every one of them.
        /// </summary>
        void btnDown_MouseDown(object sender, MouseEventArgs e)
        {
            if (currPanel.Controls.Count>0 && currPanel.Controls[0] is VideoPlayer)
            {
                (currPanel.Controls[0] as VideoPlayer).PtzControl(0, 0);
            }
        }
                     
        void btnUp_MouseDown(object sender, MouseEventArgs e)
        {
            if (currPanel.Controls.Count > 0 && currPanel.Controls[0] is VideoPlayer)
            {
                (currPanel.Controls[0] as VideoPlayer).PtzControl(2, 0);
            }
        }
           
            
            
        void btnLeft_MouseDown(object sender, MouseEventArgs e)
        {
            if (currPanel.Controls.Count > 0 && currPanel.Controls[0] is VideoPlayer)
            {
                (currPanel.Controls[0] as VideoPlayer).PtzControl(6, 0);
            }
        }
            
            
            
        void btnRight_MouseDown(object sender, MouseEventArgs e)
        {
            if (currPanel.Controls.Count > 0 && currPanel.Controls[0] is VideoPlayer)
            {
                (currPanel.Controls[0] as VideoPlayer).PtzControl(4, 0);
            }
        }
            
            
            
            
        /// <summary>
        /// Shared MouseUp handler for all ten direction, zoom, focus and aperture buttons.
        /// </summary>
        void btnStop_MouseUp(object sender, MouseEventArgs e)
        {
            if (currPanel.Controls.Count > 0 && currPanel.Controls[0] is VideoPlayer)
            {
                (currPanel.Controls[0] as VideoPlayer).PtzControl(-1, 0);
            }
        }
            
            
        void btnZoomIn_MouseDown(object sender, MouseEventArgs e)
        {
            if (currPanel.Controls.Count > 0 && currPanel.Controls[0] is VideoPlayer)
            {
                (currPanel.Controls[0] as VideoPlayer).PtzControl(41, 0);
            }
        }
            
        void btnZoomOut_MouseDown(object sender, MouseEventArgs e)
        {
            if (currPanel.Controls.Count > 0 && currPanel.Controls[0] is VideoPlayer)
            {
                (currPanel.Controls[0] as VideoPlayer).PtzControl(42, 0);
            }
        }
       
        /// <summary>
        /// Focus buttons call zoomInFocus and zoomOutFocus instead of a PtzControl code; release
        /// still sends -1 through btnStop_MouseUp.
        /// </summary>
        void FocusIn_MouseDown(object sender, MouseEventArgs e)
        {
            if (currPanel.Controls.Count > 0 && currPanel.Controls[0] is VideoPlayer)
            {
                (currPanel.Controls[0] as VideoPlayer).zoomInFocus();
            }
        }
            
        void FocusOut_MouseDown(object sender, MouseEventArgs e)
        {
            if (currPanel.Controls.Count > 0 && currPanel.Controls[0] is VideoPlayer)
            {
                (currPanel.Controls[0] as VideoPlayer).zoomOutFocus();   
            }
        }
            
            
        void ApertureIn_MouseDown(object sender, MouseEventArgs e)
        {
            if (currPanel.Controls.Count > 0 && currPanel.Controls[0] is VideoPlayer)
            {
                (currPanel.Controls[0] as VideoPlayer).PtzControl(64, 0);
            }
        }
            
        void ApertureOut_MouseDown(object sender, MouseEventArgs e)
        {
            if (currPanel.Controls.Count > 0 && currPanel.Controls[0] is VideoPlayer)
            {
                (currPanel.Controls[0] as VideoPlayer).PtzControl(65, 0);
            }
        }
            
        /// <summary>
        /// Chooses the code from the player's cameraItem.Flip: 11 when Flip is 0, otherwise 10. The
        /// icon is updated by playTimer_Tick, not here.
        /// </summary>
        private void btnDirection_Click(object sender, EventArgs e)
        {
            if (currPanel.Controls.Count > 0 && currPanel.Controls[0] is VideoPlayer)
            {
                VideoPlayer videoPlayer = (currPanel.Controls[0] as VideoPlayer);
                if (videoPlayer.cameraItem.Flip == 0)
                    videoPlayer.PtzControl(11, 0);
                else
                    videoPlayer.PtzControl(10, 0);
            }
        }

        /// <summary>
        /// Toggles listening on the selected player based on cameraItem.IsListening; the side-bar
        /// image follows on the next 200 ms tick.
        /// </summary>
        private void btnListen_Click(object sender, EventArgs e)
        {
            if (currPanel.Controls.Count > 0 && currPanel.Controls[0] is VideoPlayer)
            {
                VideoPlayer videoPlayer = (currPanel.Controls[0] as VideoPlayer);
                if (videoPlayer.cameraItem.IsListening)
                    videoPlayer.StopListen();
                else
                    videoPlayer.StartListen();
            }
        }

        /// <summary>
        /// Context-menu variant: the target panel is the menu's SourceControl, which
        /// MonitorPanel_MouseDown made the right-clicked panel, so it can differ from the selected
        /// panel. The clicked item's caption is flipped here as well as being reset each time the
        /// menu opens.
        /// </summary>
        void btnMenuListen_Click(object sender, EventArgs e)
        {
            MyPanel mPanel=null; ToolStripMenuItem _menuItem = null;
            if (sender is ToolStripMenuItem)
            {
                _menuItem = (ToolStripMenuItem)sender;
                if (_menuItem.GetCurrentParent() is ContextMenuStrip)
                {
                    if ((_menuItem.GetCurrentParent() as ContextMenuStrip).SourceControl is MyPanel)
                    {
                        mPanel = (_menuItem.GetCurrentParent() as ContextMenuStrip).SourceControl as MyPanel;
                    }
                }
            }
            if (mPanel != null)
            {
                if (mPanel.Controls.Count > 0 && mPanel.Controls[0] is VideoPlayer)
                {
                    VideoPlayer videoPlayer = (mPanel.Controls[0] as VideoPlayer);
                    if (videoPlayer.cameraItem.IsListening)
                    {
                        videoPlayer.StopListen();
                        _menuItem.Text = "打开监听";
                    }
                    else
                    {
                        videoPlayer.StartListen();
                        _menuItem.Text = "关闭监听";
                    }
                }
            }
        }  


        /// <summary>
        /// Same toggle pattern as listening, using IsTalking, StartTalk and StopTalk.
        /// </summary>
        private void btnTalk_Click(object sender, EventArgs e)
        {
             if (currPanel.Controls.Count > 0 && currPanel.Controls[0] is VideoPlayer)
            {
                VideoPlayer videoPlayer = (currPanel.Controls[0] as VideoPlayer);
                if (videoPlayer.cameraItem.IsTalking)
                {
                    videoPlayer.StopTalk();
                }
                else
                {
                    videoPlayer.StartTalk();
                }
            }
            
        }

        /// <summary>
        /// Talk counterpart of btnMenuListen_Click, acting on the right-clicked panel.
        /// </summary>
        void btnMenuTalk_Click(object sender, EventArgs e)
        {
            MyPanel mPanel = null; ToolStripMenuItem _menuItem = null;
            if (sender is ToolStripMenuItem)
            {
                _menuItem = (ToolStripMenuItem)sender;
                if (_menuItem.GetCurrentParent() is ContextMenuStrip)
                {
                    if ((_menuItem.GetCurrentParent() as ContextMenuStrip).SourceControl is MyPanel)
                    {
                        mPanel = (_menuItem.GetCurrentParent() as ContextMenuStrip).SourceControl as MyPanel;
                    }
                }
            }
            if (mPanel != null)
            {
                if (mPanel.Controls.Count > 0 && mPanel.Controls[0] is VideoPlayer)
                {
                    VideoPlayer videoPlayer = (mPanel.Controls[0] as VideoPlayer);
                    if (videoPlayer.cameraItem.IsTalking)
                    {
                        videoPlayer.StopTalk();
                        _menuItem.Text = "打开对讲";
                    }
                    else
                    {
                        videoPlayer.StartTalk();
                        _menuItem.Text = "关闭对讲";
                    }
                }
            }
        }

        /// <summary>
        /// Stops a running recording; otherwise starts one only when the stream is playing. The
        /// file path is VodiePath/CameraName/stamp, where stamp is the local time as yyyyMMddHHmmss
        /// with no extension, so two starts within one second on the same camera get the same path.
        /// The camera folder is created first when missing.
        /// </summary>
        private void btnVideo_Click(object sender, EventArgs e)
        {
            if (currPanel.Controls.Count > 0 && currPanel.Controls[0] is VideoPlayer)
            {
                VideoPlayer videoPlayer = (currPanel.Controls[0] as VideoPlayer);
                if (videoPlayer.cameraItem.IsRecording)
                {
                    videoPlayer.StopRecord();
                }
                else
                {
                    if (videoPlayer.cameraItem.IsPlaying)
                    {

                        String vodiePath = videoPlayer.cameraItem.CameraName;
                        if (!Directory.Exists(Path.Combine(GlobalClass.sysConfig.VodiePath, vodiePath)))
                        {
                            Directory.CreateDirectory(Path.Combine(GlobalClass.sysConfig.VodiePath, vodiePath));
                        }
                        String recordFile = Path.Combine(GlobalClass.sysConfig.VodiePath, vodiePath, DateTime.Now.ToString("yyyyMMddHHmmss"));
                        videoPlayer.StartRecord(recordFile);
                    }
                }
            }
        }

        /// <summary>
        /// Menu variant of btnVideo_Click on the right-clicked panel; the item caption changes only
        /// when a recording actually stops or starts.
        /// </summary>
        void btnMenuVideo_Click(object sender, EventArgs e)
        {
            MyPanel mPanel = null; ToolStripMenuItem _menuItem=null;
            if (sender is ToolStripMenuItem)
            {
                _menuItem = (ToolStripMenuItem)sender;
                if (_menuItem.GetCurrentParent() is ContextMenuStrip)
                {
                    if ((_menuItem.GetCurrentParent() as ContextMenuStrip).SourceControl is MyPanel)
                    {
                        mPanel = (_menuItem.GetCurrentParent() as ContextMenuStrip).SourceControl as MyPanel;
                    }
                }
            }
            if (mPanel != null)
            {
                if (mPanel.Controls.Count > 0 && mPanel.Controls[0] is VideoPlayer)
                {
                    VideoPlayer videoPlayer = (mPanel.Controls[0] as VideoPlayer);
                    if (videoPlayer.cameraItem.IsRecording)
                    {
                        videoPlayer.StopRecord();
                        _menuItem.Text = "开始本地录像";
                    }
                    else
                    {
                        if (videoPlayer.cameraItem.IsPlaying)
                        {

                            String vodiePath = videoPlayer.cameraItem.CameraName;
                            if (!Directory.Exists(Path.Combine(GlobalClass.sysConfig.VodiePath, vodiePath)))
                            {
                                Directory.CreateDirectory(Path.Combine(GlobalClass.sysConfig.VodiePath, vodiePath));
                            }
                            String recordFile = Path.Combine(GlobalClass.sysConfig.VodiePath, vodiePath, DateTime.Now.ToString("yyyyMMddHHmmss"));
                            videoPlayer.StartRecord(recordFile);
                            _menuItem.Text = "停止本地录像";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Saves a snapshot as PhotographPath/CameraName/stamp.jpg, with the same fourteen-digit
        /// stamp as recordings, then blocks the UI thread for 300 ms before Common.AlertPhotoWin is
        /// given the file. Nothing happens unless the stream is playing.
        /// </summary>
        private  void btnCamera_Click(object sender, EventArgs e)
        {
            if (currPanel.Controls.Count > 0 && currPanel.Controls[0] is VideoPlayer)
            {
                VideoPlayer videoPlayer = (currPanel.Controls[0] as VideoPlayer);
                if (videoPlayer.cameraItem.IsPlaying)
                {

                    String photoPath = videoPlayer.cameraItem.CameraName;
                    if (!Directory.Exists(Path.Combine(GlobalClass.sysConfig.PhotographPath, photoPath)))
                    {
                        Directory.CreateDirectory(Path.Combine(GlobalClass.sysConfig.PhotographPath, photoPath));
                    }
                    String photoFile = Path.Combine(GlobalClass.sysConfig.PhotographPath, photoPath, DateTime.Now.ToString("yyyyMMddHHmmss") + ".jpg");

                    videoPlayer.CapturePhoto(photoFile);
              
                    Thread.Sleep(300);
                    Common.AlertPhotoWin(videoPlayer.cameraItem.CameraName, photoFile);

                }
            }
        }

        /// <summary>
        /// Toggles arming for the device behind the selected player, found in
        /// GlobalClass.hstDeviceList by the player's UID. Status 1 leads to DisarmHostAlarm and any
        /// other value to DeployHostAlarm; the local iDeployStatues changes only when the call
        /// returns true. InitDevice then rebuilds the tree whether or not the call succeeded.
        /// </summary>
        private void btnAlarm_Click(object sender, EventArgs e)
        {
            if (currPanel.Controls.Count > 0 && currPanel.Controls[0] is VideoPlayer)
            {
                VideoPlayer videoPlayer = (currPanel.Controls[0] as VideoPlayer);
                if (videoPlayer.cameraItem != null && GlobalClass.hstDeviceList.ContainsKey(videoPlayer.cameraItem.UID))
                {
                    ItemDevice dItem = GlobalClass.hstDeviceList[videoPlayer.cameraItem.UID] as ItemDevice;
                    if (dItem != null)
                    {
                        if (dItem.iDeployStatues == 1)
                        {
                            ServiceAlarms AlarmsClient = new ServiceAlarms();
                            if (AlarmsClient.DisarmHostAlarm(dItem.CameraIn))
                            {
                                dItem.iDeployStatues = 0;
                            }
                        }
                        else
                        {
                            ServiceAlarms AlarmsClient = new ServiceAlarms();
                            if (AlarmsClient.DeployHostAlarm(dItem.CameraIn))
                            {
                                dItem.iDeployStatues = 1;
                            }
                        }
                        InitDevice();
                    }
                }
            }
        }

        /// <summary>
        /// Menu variant of btnAlarm_Click for the right-clicked panel; unlike the button it also
        /// checks hstDeviceList for null.
        /// </summary>
        void btnMenuAlarm_Click(object sender, EventArgs e)
        {
            MyPanel mPanel = null; ToolStripMenuItem _menuItem = null;
            if (sender is ToolStripMenuItem)
            {
                _menuItem = (ToolStripMenuItem)sender;
                if (_menuItem.GetCurrentParent() is ContextMenuStrip)
                {
                    if ((_menuItem.GetCurrentParent() as ContextMenuStrip).SourceControl is MyPanel)
                    {
                        mPanel = (_menuItem.GetCurrentParent() as ContextMenuStrip).SourceControl as MyPanel;
                    }
                }
            }
            if (mPanel != null)
            {
                if (mPanel.Controls.Count > 0 && mPanel.Controls[0] is VideoPlayer)
                {
                    VideoPlayer videoPlayer = (mPanel.Controls[0] as VideoPlayer);
                    if (videoPlayer.cameraItem != null && GlobalClass.hstDeviceList != null && GlobalClass.hstDeviceList.ContainsKey(videoPlayer.cameraItem.UID))
                    {
                        ItemDevice dItem = GlobalClass.hstDeviceList[videoPlayer.cameraItem.UID] as ItemDevice;
                        if (dItem != null)
                        {
                            if (dItem.iDeployStatues == 1)
                            {
                                ServiceAlarms AlarmsClient = new ServiceAlarms();
                                if (AlarmsClient.DisarmHostAlarm(dItem.CameraIn))
                                {
                                    dItem.iDeployStatues = 0;
                                }
                            }
                            else
                            {
                                ServiceAlarms AlarmsClient = new ServiceAlarms();
                                if (AlarmsClient.DeployHostAlarm(dItem.CameraIn))
                                {
                                    dItem.iDeployStatues = 1;
                                }
                            }
                        }
                        InitDevice();
                    }
                }
            }
        }

        /// <summary>
        /// Menu variant of btnCamera_Click for the right-clicked panel, with the same path rule and
        /// the same 300 ms wait.
        /// </summary>
        void btnMenuCamera_Click(object sender, EventArgs e)
        {
            MyPanel mPanel = null; ToolStripMenuItem _menuItem = null;
            if (sender is ToolStripMenuItem)
            {
                _menuItem = (ToolStripMenuItem)sender;
                if (_menuItem.GetCurrentParent() is ContextMenuStrip)
                {
                    if ((_menuItem.GetCurrentParent() as ContextMenuStrip).SourceControl is MyPanel)
                    {
                        mPanel = (_menuItem.GetCurrentParent() as ContextMenuStrip).SourceControl as MyPanel;
                    }
                }
            }
            if (mPanel != null)
            {
                if (mPanel.Controls.Count > 0 && mPanel.Controls[0] is VideoPlayer)
                {
                    VideoPlayer videoPlayer = (mPanel.Controls[0] as VideoPlayer);
                    if (videoPlayer.cameraItem.IsPlaying)
                    {

                        String photoPath = videoPlayer.cameraItem.CameraName;
                        if (!Directory.Exists(Path.Combine(GlobalClass.sysConfig.PhotographPath, photoPath)))
                        {
                            Directory.CreateDirectory(Path.Combine(GlobalClass.sysConfig.PhotographPath, photoPath));
                        }
                        String photoFile = Path.Combine(GlobalClass.sysConfig.PhotographPath, photoPath, DateTime.Now.ToString("yyyyMMddHHmmss") + ".jpg");

                        videoPlayer.CapturePhoto(photoFile);

                        Thread.Sleep(300);
                        Common.AlertPhotoWin(videoPlayer.cameraItem.CameraName, photoFile);

                    }
                }
            }
        }

        /// <summary>
        /// Passes the chosen preset number (1 to 5) to movePreset; it needs both a selection in
        /// cbPreset and a player in the selected panel.
        /// </summary>
        void MovePreset_Click(object sender, EventArgs e)
        {
            if (cbPreset.SelectedIndex != -1 && cbPreset.SelectedItem != null)
            {
                int preset = (int)cbPreset.SelectedValue;
                if (currPanel.Controls.Count > 0 && currPanel.Controls[0] is VideoPlayer)
                {
                    (currPanel.Controls[0] as VideoPlayer).movePreset(preset);
                }
            }
        }

        /// <summary>
        /// Same guards as MovePreset_Click, passing the number to setPreset.
        /// </summary>
        void SetPreset_Click(object sender, EventArgs e)
        {
            if (cbPreset.SelectedIndex != -1 && cbPreset.SelectedItem != null)
            {
                int preset = (int)cbPreset.SelectedValue;
                if (currPanel.Controls.Count > 0 && currPanel.Controls[0] is VideoPlayer)
                {
                    (currPanel.Controls[0] as VideoPlayer).setPreset(preset);
                }
            }
        }

        #endregion

        #region 视频播放右击菜单
        /// <summary>
        /// Closes only the right-clicked panel's stream: CloseVideo(false) on the player, then the
        /// player is removed so the panel counts as empty for every other handler.
        /// </summary>
        void btnMenuClose_Click(object sender, EventArgs e)
        {
            MyPanel mPanel = null; ToolStripMenuItem _menuItem = null;
            if (sender is ToolStripMenuItem)
            {
                _menuItem = (ToolStripMenuItem)sender;
                if (_menuItem.GetCurrentParent() is ContextMenuStrip)
                {
                    if ((_menuItem.GetCurrentParent() as ContextMenuStrip).SourceControl is MyPanel)
                    {
                        mPanel = (_menuItem.GetCurrentParent() as ContextMenuStrip).SourceControl as MyPanel;
                    }
                }
            }
            if (mPanel != null)
            {
                if (mPanel.Controls.Count > 0 && mPanel.Controls[0] is VideoPlayer)
                {
                    VideoPlayer videoPlayer = (mPanel.Controls[0] as VideoPlayer);
                    String uid = videoPlayer.cameraItem.UID;
                    videoPlayer.CloseVideo(false);
                    mPanel.Controls.Remove(videoPlayer);
                }
            }
        }

        /// <summary>
        /// Uses a fresh BackgroundWorker per click, so repeated clicks can start overlapping
        /// close-all runs.
        /// </summary>
        void btnMenuCloseAll_Click(object sender, EventArgs e)
        {
            BackgroundWorker bwCloseAll = new BackgroundWorker();
            bwCloseAll.DoWork += new DoWorkEventHandler(bwCloseAll_DoWork);
            bwCloseAll.RunWorkerAsync();
        }

        /// <summary>
        /// Walks all 64 panels on the worker thread, closes each player there and hands only the
        /// removal to ControlExt.UIThread. The cast to MyPanel holds because VideoPanel only
        /// receives the panels the constructor adds.
        /// </summary>
        void bwCloseAll_DoWork(object sender, DoWorkEventArgs e)
        {
            foreach (Control mpanel in VideoPanel.Controls)
            {
                MyPanel vPanel = (MyPanel)mpanel;
                if (vPanel.Controls.Count > 0 && vPanel.Controls[0] is VideoPlayer)
                {
                    VideoPlayer vPlayer = (vPanel.Controls[0] as VideoPlayer);
                    String uid = vPlayer.cameraItem.UID;
                    vPlayer.CloseVideo(false);
                    
                    ControlExt.UIThread(this, () =>
                    {
                        vPanel.Controls.Remove(vPlayer);
                    });
                }
            }
        }
        #endregion

        #region 树形菜单操作
        /// <summary>
        /// Empty search text restores the grouped tree. Otherwise the tree is replaced by a flat
        /// list of devices from hstDeviceList whose CameraNickName contains the text, matched
        /// case-sensitively; devices whose SupportService string is longer than 11 characters with
        /// '1' at index 10 are left out. Devices with OnlineStatus 0 are red, and image 1
        /// ("online.png") is used only for status 1.
        /// </summary>
        void pboxSearchbtn_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(txtSearch.Text.Trim()))
            {
                InitDevice();
                return;
            }
            treeDevice.Nodes.Clear();
            if (GlobalClass.hstDeviceList != null && GlobalClass.hstDeviceList.Count > 0)
            {
                foreach (String key in GlobalClass.hstDeviceList.Keys)
                {
                    if (GlobalClass.hstDeviceList[key] is ItemDevice)
                    {
                        ItemDevice item = GlobalClass.hstDeviceList[key] as ItemDevice;
                        if (item != null)
                        {
                            if (item.CameraNickName.Contains(txtSearch.Text.Trim()))
                            {
                                if (item.SupportService != null && item.SupportService.Length > 11 && item.SupportService.ToArray()[10] == '1')
                                {
                                    continue;
                                }
                                TreeNode node = new TreeNode();
                                node.Text = item.CameraNickName;
                                node.Name = item.CameraIn;
                                node.Tag = item;
                                if (item.OnlineStatus == 0)
                                {
                                    node.ForeColor = Color.Red;
                                }
                                node.ImageIndex = item.OnlineStatus == 1 ? 1 : 0;
                                node.SelectedImageIndex = item.OnlineStatus == 1 ? 1 : 0;
                                treeDevice.Nodes.Add(node);

                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Toggles the selected group node and sets the caption to the opposite action;
        /// treeDevice_NodeMouseClick selects the right-clicked node before the menu opens, so
        /// SelectedNode is the node the menu belongs to.
        /// </summary>
        void btnOpenNode_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = null;
            if (sender is ToolStripMenuItem)
            {
                item = (ToolStripMenuItem)sender;
                TreeNode node = treeDevice.SelectedNode;
                if (node.IsExpanded)
                {
                    item.Text = "展开节点";
                    node.Collapse();
                }
                else
                {
                    item.Text = "折叠节点";
                    node.ExpandAll();
                }

            }
        }

        void btnPlay_Click(object sender, EventArgs e)
        {
            PlayMonitor();
        }

        /// <summary>
        /// Shared by both tree menus; a click while a refresh is running does nothing.
        /// </summary>
        void btnRefresh_Click(object sender, EventArgs e)
        {
            if (!RefreshStatuesWorker.IsBusy)
            {
                RefreshStatuesWorker.RunWorkerAsync();
            }
        }

        void RefreshStatuesWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            RefreshStatuesWorker.CancelAsync();
        }

        /// <summary>
        /// Runs on the worker thread; RefreshOnlineTree hands its tree changes to
        /// ControlExt.UIThread.
        /// </summary>
        void RefreshStatuesWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            RefreshOnlineTree(treeDevice);
        }

        /// <summary>
        /// Clears only the discovered devices under the LAN root, keeping the root that
        /// SearchOnOnSearchResult adds to, then starts a fresh search.
        /// </summary>
        void btnSearchLocal_Click(object sender, EventArgs e)
        {
            treeLocalDevice.Nodes[0].Nodes.Clear();
            SearchLocalDevice();
        }


        #endregion

        #region 事件
        /// <summary>
        /// Handles presses on grid panels and on players, using the player's parent panel. Right
        /// button: the panel gets MonitorMenu, and the stream items are relabelled from the
        /// player's state and enabled, or disabled when the panel has no player; the selection does
        /// not change. Other buttons make the panel the current one and repaint both borders.
        /// </summary>
        void MonitorPanel_MouseDown(object sender, MouseEventArgs e)
        {
            MyPanel _panel = null;
            if (sender is MyPanel)
            {
                _panel = (MyPanel)sender;
            }
            else if (sender is VideoPlayer)
            {
                _panel = (sender as VideoPlayer).Parent as MyPanel;
            }
            if (e.Button == System.Windows.Forms.MouseButtons.Right)    //弹出个菜单            
            {
                _panel.ContextMenuStrip = MonitorMenu;
                int index = _panel.TabIndex;
                if (_panel.Controls.Count > 0 && _panel.Controls[0] is VideoPlayer && ((VideoPlayer)_panel.Controls[0]).cameraItem != null)
                {
                    VideoPlayer videoPlayer = (_panel.Controls[0] as VideoPlayer);
                    // Captions show the action a click will take: a recording player shows the
                    // stop caption, otherwise start, and the same rule applies to talking and
                    // listening.
                    MonitorMenu.Items[6].Text = videoPlayer.cameraItem.IsRecording ? "停止本地录像" : "开始本地录像";
                    MonitorMenu.Items[4].Text = videoPlayer.cameraItem.IsTalking ? "关闭对讲" : "打开对讲";
                    MonitorMenu.Items[3].Text = videoPlayer.cameraItem.IsListening ? "关闭监听" : "打开监听";

                    if (videoPlayer.cameraItem != null && GlobalClass.hstDeviceList.ContainsKey(videoPlayer.cameraItem.UID))
                    {
                        // Deploy status 0 shows the arm caption with the alarm image; any other
                        // status shows the disarm caption with the noalarm image.
                        int iStatue = (GlobalClass.hstDeviceList[videoPlayer.cameraItem.UID] as ItemDevice).iDeployStatues;

                        MonitorMenu.Items[7].Text = iStatue == 0 ? "布防" : "撤防";
                        MonitorMenu.Items[7].Image = iStatue == 0 ? Properties.Resources.alarm : Properties.Resources.noalarm;
                    }

                    MonitorMenu.Items[0].Enabled = true;
                    MonitorMenu.Items[3].Enabled = true;
                    MonitorMenu.Items[4].Enabled = true;
                    MonitorMenu.Items[5].Enabled = true;
                    MonitorMenu.Items[6].Enabled = true;
                    MonitorMenu.Items[7].Enabled = true;

                }
                else
                {
                    MonitorMenu.Items[0].Enabled = false;
                    MonitorMenu.Items[3].Enabled = false;
                    MonitorMenu.Items[4].Enabled = false;
                    MonitorMenu.Items[5].Enabled = false;
                    MonitorMenu.Items[6].Enabled = false;
                    MonitorMenu.Items[7].Enabled = false;
                }

            }
            else
            {
                if (_panel != null && _panel.Tag != null)
                {
                    try
                    {
                        int index = _panel.TabIndex;
                        if (index != indexCur)
                        {
                            if (currPanel != null)
                            {
                                // The border colour is decided by Paint-handler order: both
                                // handlers draw the same one-pixel border and a panel keeps every
                                // handler ever added, so the last one added wins. Adding
                                // MonitorPanel_Paint to the old panel turns it grey again, adding
                                // MonitorPanel_PaintSelect to the new one turns it orange, and
                                // each selection change adds one more handler to each of the two
                                // panels.
                                currPanel.Paint += new PaintEventHandler(MonitorPanel_Paint);
                                currPanel.Invalidate();
                            }
                            _panel.Paint += new PaintEventHandler(MonitorPanel_PaintSelect);

                            _panel.Invalidate();
                            indexCur = index;
                            currPanel = _panel;
                        }
                    }
                    catch (Exception ex)
                    {
                        GlobalClass.log.Error("点击框架" + ex.ToString());
                    }
                }
            }

        }

        /// <summary>
        /// Selects the double-clicked panel the same way a left press does, then toggles between
        /// single-panel view through InitVideoFullScreen and the current grid. Double-clicks on a
        /// player arrive with the player as sender and use its parent panel.
        /// </summary>
        void MonitorPanel_DoubleClick(object sender, EventArgs e)
        {
            MyPanel _panel = null;
            if (sender is MyPanel)
            {
                _panel = (MyPanel)sender;
            }
            else if (sender is VideoPlayer)
            {
                _panel = (sender as VideoPlayer).Parent as MyPanel;
            }
            if (_panel !=null && _panel.Tag != null)
            {
                int index = _panel.TabIndex;
                if (index != indexCur)
                {
                    if (VideoPanel.Controls[indexCur] != null)
                    {
                        VideoPanel.Controls[indexCur].Paint += new PaintEventHandler(MonitorPanel_Paint);
                        VideoPanel.Controls[indexCur].Invalidate();
                    }
                    _panel.Paint += new PaintEventHandler(MonitorPanel_PaintSelect);
                    _panel.Invalidate();
                    currPanel = _panel;
                    indexCur = index;
                }
            }
            if (!IsFullscreen)
            {
                InitVideoFullScreen(_panel);
                IsFullscreen = true;
            }
            else
            {
                InitVideoWindow(videoNum);
                IsFullscreen = false;
            }
        }

        /// <summary>
        /// Draws a one-pixel SlateGray border on the panel's client rectangle; players are inset 2
        /// pixels so it stays visible.
        /// </summary>
        void MonitorPanel_Paint(object sender, PaintEventArgs e)
        {
            ControlPaint.DrawBorder(e.Graphics,((MyPanel)sender).ClientRectangle, Color.SlateGray, 1, ButtonBorderStyle.Solid, Color.SlateGray, 1, ButtonBorderStyle.Solid, Color.SlateGray, 1, ButtonBorderStyle.Solid, Color.SlateGray, 1, ButtonBorderStyle.Solid);
        }

        /// <summary>
        /// Orange counterpart of MonitorPanel_Paint, used to mark the selected panel.
        /// </summary>
        void MonitorPanel_PaintSelect(object sender, PaintEventArgs e)
        {
            ControlPaint.DrawBorder(e.Graphics, ((MyPanel)sender).ClientRectangle, Color.Orange, 1, ButtonBorderStyle.Solid, Color.Orange, 1, ButtonBorderStyle.Solid, Color.Orange, 1, ButtonBorderStyle.Solid, Color.Orange, 1, ButtonBorderStyle.Solid);
        }

        /// <summary>
        /// Only left-button drags start a move; the dragged item is the TreeNode itself, which
        /// DragEnter checks for.
        /// </summary>
        void treeDevice_ItemDrag(object sender, ItemDragEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                DoDragDrop(e.Item, DragDropEffects.Move);
            }
           
        }

        void treeDevice_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(TreeNode)))
            {
                e.Effect = DragDropEffects.Move;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// Moves a node by cloning it into the new position and removing the original. Dropping on
        /// a node with children appends the clone as its last child; dropping on a leaf inserts the
        /// clone before that leaf in the leaf's parent. The target is then expanded and the clone
        /// selected.
        /// </summary>
        void treeDevice_DragDrop(object sender, DragEventArgs e)
        {
            TreeNode _node = (TreeNode)e.Data.GetData(typeof(TreeNode));
            Point pt = ((TreeView)sender).PointToClient(new Point(e.X, e.Y));
            TreeNode dropNode = treeDevice.GetNodeAt(pt);
            TreeNode newNode = (TreeNode)_node.Clone();
            if (dropNode.Nodes.Count != 0)
            {
                dropNode.Nodes.Insert(dropNode.Nodes.Count, newNode);
            }
            else
            {
                dropNode.Parent.Nodes.Insert(dropNode.Index, newNode);
            }
            treeDevice.SelectedNode = newNode;
            dropNode.Expand();
            _node.Remove();
        }

        /// <summary>
        /// Right-click selects the node under the pointer first, so menu handlers reading
        /// treeDevice.SelectedNode act on the clicked node. Nodes whose text starts with the shared
        /// prefix, and the shared group itself, get no menu here; nodes with a Tag get the device
        /// menu and nodes without one the group menu.
        /// </summary>
        void treeDevice_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                Point point = new Point(e.X, e.Y);
                TreeNode node = treeDevice.GetNodeAt(point);
                if (node != null)
                {
                    treeDevice.SelectedNode = node;
                    if (node.Text.StartsWith("[分享]") || node.Text == "分享设备") return;
                    if (node.Tag !=null)
                    {
                        if (node.Tag is ItemDevice)
                        {
                            if(((ItemDevice)node.Tag).iDeployStatues==0)
                            {
                                MonitorChildNodeMenu.Items[2].Text = "布防";
                                MonitorChildNodeMenu.Items[2].Image=Properties.Resources.alarm;
                            }
                            else
                            {
                                MonitorChildNodeMenu.Items[2].Text = "撤防";
                                MonitorChildNodeMenu.Items[2].Image=Properties.Resources.noalarm;
                            }
                        }
                        node.ContextMenuStrip = MonitorChildNodeMenu;
                    }
                    else
                    {
                        if (node.IsExpanded)
                        {
                            MonitorParentNodeMenu.Items[2].Text = "折叠节点" ;
                        }
                        else
                        {   
                            MonitorParentNodeMenu.Items[2].Text = "展开节点" ;
                        }

                        node.ContextMenuStrip = MonitorParentNodeMenu;
                    }
                }
            }
            if (e.Button == MouseButtons.Left)
            {
                treeNodePoint = e.Location;

            }
        }

        /// <summary>
        /// Right-button double-clicks are ignored; any exception while opening the stream is logged
        /// instead of raised.
        /// </summary>
        void treeDevice_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Button == MouseButtons.Right) return;
            try
            {
                PlayMonitor();
            }
            catch (Exception ex)
            {
                GlobalClass.log.Error("打开实时视频" + ex.ToString());
            }
        }

        /// <summary>
        /// Plays the selected tree device in the current panel. An existing player there is closed
        /// and removed first; the new one is built from the device's CameraIn, name, server URL and
        /// credentials, with link type 2 when LinkedType is 2 and 1 otherwise, and decoder and
        /// stream from sysConfig. It is inset 2 pixels so the panel border stays visible and
        /// anchored on all sides so it follows later layout changes; group nodes carry no
        /// ItemDevice and do nothing.
        /// </summary>
        private void PlayMonitor()
        {
            TreeNode node = treeDevice.SelectedNode;
            ItemDevice device = (treeDevice.SelectedNode.Tag) as ItemDevice;
            if (device != null)
            {
                if (currPanel.Controls.Count > 0 && currPanel.Controls[0] is VideoPlayer)
                {
                    VideoPlayer videoPlayer = (currPanel.Controls[0] as VideoPlayer);
                    if (videoPlayer.cameraItem != null)
                    {
                        String uid = videoPlayer.cameraItem.UID;
                        videoPlayer.CloseVideo(false);
                        currPanel.Controls.Remove(videoPlayer);
                    }
                }

                int iLinkType = 1;
                if (device.LinkedType == 2)
                {
                    iLinkType = 2;
                }
                CameraItemInfo item = new CameraItemInfo(device.CameraIn, device.CameraNickName, device.CameraServerUrl, device.EquipAdmin, device.EquipPass, GlobalClass.sysConfig.DecoderType, GlobalClass.sysConfig.CodeStream,iLinkType);
                VideoPlayer videoPlayer1 = new VideoPlayer();
                videoPlayer1.cameraItem = item;
                videoPlayer1.Init();
                videoPlayer1.connectToServer();
                videoPlayer1.DoubleClick += new EventHandler(MonitorPanel_DoubleClick);
                videoPlayer1.MouseDown += new MouseEventHandler(MonitorPanel_MouseDown);
                videoPlayer1.Location = new Point(2, 2);
                videoPlayer1.Size = new Size(currPanel.Size.Width - 4, currPanel.Size.Height - 4);
                videoPlayer1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                currPanel.Controls.Add(videoPlayer1);
            }
        }
        /// <summary>
        /// LAN counterpart of PlayMonitor: double-clicking the device already playing in the
        /// current panel does nothing, otherwise the old player is replaced, and link type 0 is
        /// used for LAN devices.
        /// </summary>
        void treeLocalDevice_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Button == MouseButtons.Right) return;
            ItemLocalDevice device = treeLocalDevice.SelectedNode.Tag as ItemLocalDevice;
            if (device != null)
            {
                if (currPanel.Controls.Count > 0 && currPanel.Controls[0] is VideoPlayer)
                {
                    VideoPlayer videoPlayer = (currPanel.Controls[0] as VideoPlayer);
                    if (videoPlayer.cameraItem.UID == device.CameraIn)
                    {
                        return;
                    }
                    else
                    {
                        String uid = videoPlayer.cameraItem.UID + videoPlayer.cameraItem.CameraName;
                        videoPlayer.CloseVideo(false);
                        currPanel.Controls.Remove(videoPlayer);
                    }
                }


                CameraItemInfo item = new CameraItemInfo(device.CameraIn, device.CameraNickName, device.CameraServerUrl, device.EquipAdmin, device.EquipPass, GlobalClass.sysConfig.DecoderType, GlobalClass.sysConfig.CodeStream, 0);
                VideoPlayer videoPlayer1 = new VideoPlayer();
                videoPlayer1.cameraItem = item;
                videoPlayer1.Init();
                videoPlayer1.connectToServer();
                videoPlayer1.DoubleClick += new EventHandler(MonitorPanel_DoubleClick);
                videoPlayer1.MouseDown += new MouseEventHandler(MonitorPanel_MouseDown);
                videoPlayer1.Location = new Point(2, 2);
                videoPlayer1.Size = new Size(currPanel.Size.Width - 4, currPanel.Size.Height - 4);
                videoPlayer1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                currPanel.Controls.Add(videoPlayer1);
            }
        }

        /// <summary>
        /// Disarm-all passes false to the worker; it is ignored while a run is active.
        /// </summary>
        void btnAllNoAlarm_Click(object sender, EventArgs e)
        {
            if (!AllDeployWorker.IsBusy)
            {
                AllDeployWorker.RunWorkerAsync(false);
            }
        }

        void btnAllAlarm_Click(object sender, EventArgs e)
        {
            if (!AllDeployWorker.IsBusy)
            {
                AllDeployWorker.RunWorkerAsync(true);
            }
        }

        void AllDeployWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        /// <summary>
        /// Reads the selected group node through ControlExt.UIThread, then waits 100 ms. pNode
        /// starts as an empty placeholder, so if the selection has not been copied in by the check,
        /// its zero child count makes the run do nothing. One ServiceAlarms client serves the whole
        /// recursive walk.
        /// </summary>
        void AllDeployWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            bool isDeploy=(bool)e.Argument;
            List<ItemDevice> paramDepolyStyle = new List<ItemDevice>();
            TreeNode pNode=new TreeNode();
            ControlExt.UIThread(this,() => {
               pNode = treeDevice.SelectedNode;
            });
            
            System.Threading.Thread.Sleep(100);
            if (pNode != null)
            {
	            if (pNode.Nodes.Count > 0)
	            {
	                ServiceAlarms AlarmsClient = new ServiceAlarms();
	                DeployAllDisalam(pNode, AlarmsClient, isDeploy);
	            }
            }
        }

        /// <summary>
        /// Walks a group recursively. A child whose Name is a key of hstDeviceList is treated as a
        /// device; only devices not already in the requested state are sent to the service, and
        /// status and caption change only when the call returns true. Any other child with children
        /// is walked as a subgroup, and captions are changed through ControlExt.UIThread because
        /// this runs on the worker thread.
        /// </summary>
        private void DeployAllDisalam(TreeNode pNode, ServiceAlarms AlarmsClient,bool isDeploy)
        {
            if (pNode.Nodes.Count > 0)
            {
                foreach (TreeNode cNode in pNode.Nodes)
                {
                    if (!String.IsNullOrEmpty(cNode.Name) && (GlobalClass.hstDeviceList != null && GlobalClass.hstDeviceList.ContainsKey(cNode.Name)))
                    {
                        ItemDevice dItem = GlobalClass.hstDeviceList[cNode.Name] as ItemDevice;
                        
                        if (isDeploy)
                        {
                            if (dItem.iDeployStatues != 1)
                            {
                                if (AlarmsClient.DeployHostAlarm(dItem.CameraIn))
                                {
                                    dItem.iDeployStatues = 1;
                                    ControlExt.UIThread(this,() =>
                                    {
                                        cNode.Text = dItem.CameraNickName + "[布防]";
                                    });
                                }
                            }
                        }
                        else
                        {
                            if (dItem.iDeployStatues != 0)
                            {
                                if (AlarmsClient.DisarmHostAlarm(dItem.CameraIn))
                                {
                                    dItem.iDeployStatues = 0;
                                    ControlExt.UIThread(this,() =>
                                    {
                                        cNode.Text = dItem.CameraNickName + "[撤防]";
                                    });
                                }

                            }
                        }
                    }
                    else
                    {
                        if (cNode.Nodes.Count>0)
                        {
                            DeployAllDisalam(cNode, AlarmsClient, isDeploy);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Toggles one device from the device-node menu, synchronously on the UI thread; the
        /// caption gets the suffix for the new state only when the service call returns true.
        /// </summary>
        void btnNodeAlarm_Click(object sender, EventArgs e)
        {
            if (!String.IsNullOrEmpty(treeDevice.SelectedNode.Name) && (GlobalClass.hstDeviceList != null && GlobalClass.hstDeviceList.ContainsKey(treeDevice.SelectedNode.Name)))
            {
                ItemDevice dItem = GlobalClass.hstDeviceList[treeDevice.SelectedNode.Name] as ItemDevice;
                if (dItem != null)
                {
                    if (dItem.iDeployStatues == 1)
                    {
                        ServiceAlarms AlarmsClient = new ServiceAlarms();
                        if (AlarmsClient.DisarmHostAlarm(dItem.CameraIn))
                        {
                            dItem.iDeployStatues = 0;
                            treeDevice.SelectedNode.Text = dItem.CameraNickName + "[撤防]";
                        }
                    }
                    else
                    {
                        ServiceAlarms AlarmsClient = new ServiceAlarms();
                        if (AlarmsClient.DeployHostAlarm(dItem.CameraIn))
                        {
                            dItem.iDeployStatues = 1;
                            treeDevice.SelectedNode.Text = dItem.CameraNickName + "[布防]";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread every 200 ms. With a player in the selected panel, the five
        /// side-bar images follow its state with the same state-to-image pairing as the context
        /// menu, for example listening shows the nolistener image; without one, every image falls
        /// back to its idle version.
        /// </summary>
        void playTimer_Tick(object sender, EventArgs e)
        {
            if (currPanel != null && currPanel.Controls.Count > 0 && currPanel.Controls[0] is VideoPlayer)
            {
                VideoPlayer videoPlayer = (currPanel.Controls[0] as VideoPlayer);
                if (videoPlayer.cameraItem != null)
                {
                    if (GlobalClass.hstDeviceList.ContainsKey(videoPlayer.cameraItem.UID))
                    {
                        btnAlarm.Image = (GlobalClass.hstDeviceList[videoPlayer.cameraItem.UID] as ItemDevice).iDeployStatues == 0 ? Properties.Resources.alarm : Properties.Resources.noalarm;
                    }
                    btnDirection.Image = videoPlayer.cameraItem.Flip == 0 ? Properties.Resources.upmirror : Properties.Resources.downmirror;
                    btnListen.Image = videoPlayer.cameraItem.IsListening ? Properties.Resources.nolistener : Properties.Resources.listener;
                    btnTalk.Image = videoPlayer.cameraItem.IsTalking ? Properties.Resources.notalk : Properties.Resources.talk;
                    btnVideo.Image = videoPlayer.cameraItem.IsRecording ? Properties.Resources.recstopvideo : Properties.Resources.recplayvideo1;
                }
            }
            else
            {
                btnAlarm.Image = Properties.Resources.alarm;
                btnDirection.Image = Properties.Resources.downmirror;
                btnListen.Image = Properties.Resources.offlistener;
                btnTalk.Image = Properties.Resources.offtalk;
                btnVideo.Image = Properties.Resources.recplayvideo1;
            }
        }

         #endregion

        #region  轮播视频
        /// <summary>
        /// Starts a carousel over the online devices below the selected group, using the current
        /// cell count as the page size. If they all fit, RotateVideo fills the cells once and no
        /// timer is made; otherwise a new Timer_Rotate pages through them, the stop button appears
        /// and the carousel item is disabled until btnStopRotate_Click. A group without children
        /// does nothing.
        /// </summary>
        void btnCarousel_Click(object sender, EventArgs e)
        {
            RotateDevice = new List<ItemDevice>();
            TreeNode pNode = treeDevice.SelectedNode;
            if (pNode.Nodes.Count > 0)
            {
                getTreeNodeDevice(pNode, RotateDevice, true);
                if (RotateDevice!=null && RotateDevice.Count>0)
                {
                    RotateScreen = videoNum;
                    RotateStart = 0;
                    if (RotateDevice.Count<=RotateScreen)
                    {
                        RotateVideo();
                    }
                    else
                    {
                        btnStopRotate.Visible = true;
                        Timer_Rotate = new System.Windows.Forms.Timer();
                        Timer_Rotate.Tick += new EventHandler(Timer_Rotate_Tick);
                        Timer_Rotate.Enabled = true;
                        // The first tick comes after 10 ms so the first page appears almost at
                        // once; Timer_Rotate_Tick then switches to the configured period.
                        Timer_Rotate.Interval = 10;
                        Timer_Rotate.Start();
                        MonitorParentNodeMenu.Items[0].Enabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// Collects ItemDevice tags below a node; a child without an ItemDevice tag is searched
        /// recursively. With isOnline true only devices whose OnlineStatus is 1 are collected.
        /// </summary>
        private void getTreeNodeDevice(TreeNode pNode, List<ItemDevice> RotateDevice,bool isOnline)
        {
            if (pNode.Nodes.Count > 0)
            {
                foreach (TreeNode childNode in pNode.Nodes)
                {
                    if (childNode.Tag !=null && childNode.Tag is ItemDevice)
                    {
                        ItemDevice dItem=childNode.Tag as ItemDevice;
                        if (!isOnline)
                        {
                            RotateDevice.Add(dItem);
                        }
                        else
                        {
                            if (dItem.OnlineStatus == 1)
                            {
                                RotateDevice.Add(dItem);
                            }
                        }
                    }
                    else
                    {
                        if (childNode.Nodes.Count > 0)
                        {
                            getTreeNodeDevice(childNode, RotateDevice,isOnline);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// CarouselSecond must be at least 1: System.Windows.Forms.Timer rejects an Interval below
        /// 1 with ArgumentOutOfRangeException.
        /// </summary>
        private void Timer_Rotate_Tick(object sender, EventArgs e)
        {
            RotateVideo();
            Timer_Rotate.Interval = GlobalClass.sysConfig.CarouselSecond * 1000;
        }

        void bwRotate_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Timer_Rotate.Interval = GlobalClass.sysConfig.CarouselSecond * 1000;
        }

        void bwRotate_DoWork(object sender, DoWorkEventArgs e)
        {
            RotateVideo();
        }

        /// <summary>
        /// Shows the next page of RotateDevice. The start index advances by RotateScreen and wraps
        /// to 0 once a page reaches the end: with 4 cells and 10 devices the pages start at 0, 4
        /// and 8. The page at 8 shows two devices in cells 0 and 1, cells 2 and 3 stay empty
        /// because every cell of the page is closed first, and the next call starts again at 0.
        /// Exceptions are logged, not raised.
        /// </summary>
        private void RotateVideo()
        {
            try
            {
            	if (RotateDevice != null && RotateDevice.Count > 0)
                {
                    if (RotateStart < RotateDevice.Count)
                    {
                        // Forces the carousel's cell count back if the layout was changed while
                        // the carousel runs.
                        if (videoNum != RotateScreen)
                        {
                            videoNum = RotateScreen;
                            InitVideoWindow(videoNum);
                        }

                        int roundStart = RotateStart;
                        if (RotateStart + RotateScreen >= RotateDevice.Count)
                        {
                            RotateStart = 0;
                        }
                        else
                        {
                            RotateStart += RotateScreen;
                        }
                        for (int i = 0; i < RotateScreen; i++)
                        {
                            // Empties all RotateScreen cells first so a short last page leaves no
                            // older streams behind.
                            if (VideoPanel.Controls[i].Controls.Count>0 && VideoPanel.Controls[i].Controls[0] is VideoPlayer)
                            {
                                VideoPlayer videoPlayer = (VideoPanel.Controls[i].Controls[0] as VideoPlayer);
                                String uid = videoPlayer.cameraItem.UID;
                                videoPlayer.CloseVideo(false);

                                ControlExt.UIThread(this, () =>
                                {
                                    VideoPanel.Controls[i].Controls.Remove(videoPlayer);
                                });
                                
                            }
                        }
                        GlobalClass.log.Debug("轮播前线程数："+Common.getThreadNum());
                        int irow = 0;
                        for (int i = roundStart; i < RotateDevice.Count && i< roundStart+RotateScreen; i++)
                        {
                            ItemDevice dItem = RotateDevice[i];
                            if (VideoPanel.Controls[irow].Controls.Count>0 && VideoPanel.Controls[irow].Controls[0] is VideoPlayer)
                            {
                                VideoPlayer videoPlayer = (VideoPanel.Controls[irow].Controls[0] as VideoPlayer);
                                String uid = videoPlayer.cameraItem.UID;
                                videoPlayer.CloseVideo(false);
                                VideoPanel.Controls[irow].Controls.Remove(videoPlayer);
                            }

                            VideoPlayer videoPlayer1 = new VideoPlayer();
                            int iLinkType = 1;
                            if (dItem.LinkedType == 2)
                            {
                                iLinkType = 2;
                            }
                            // Carousel streams always use stream value 1 rather than
                            // sysConfig.CodeStream; the link type follows LinkedType as in
                            // PlayMonitor.
                            CameraItemInfo item = new CameraItemInfo(dItem.CameraIn, dItem.CameraNickName, dItem.CameraServerUrl, dItem.EquipAdmin, dItem.EquipPass, GlobalClass.sysConfig.DecoderType, 1, iLinkType);
                            videoPlayer1.cameraItem = item;
                            videoPlayer1.Init();
                            videoPlayer1.connectToServer();
                            videoPlayer1.DoubleClick += new EventHandler(MonitorPanel_DoubleClick);
                            videoPlayer1.MouseDown += new MouseEventHandler(MonitorPanel_MouseDown);
                            videoPlayer1.Location = new Point(2, 2);
                            videoPlayer1.Size = new Size(VideoPanel.Controls[irow].Size.Width - 4, VideoPanel.Controls[irow].Size.Height - 4);
                            videoPlayer1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                            ControlExt.UIThread(this,()=>{
                            	VideoPanel.Controls[irow].Controls.Add(videoPlayer1);
                            });
                            

                            irow++;
                        }
                        GlobalClass.log.Debug("轮播后线程数："+Common.getThreadNum());
                    }
                }
            	
            }catch(Exception ex)
            {
            	GlobalClass.log.Error("轮播"+ex.ToString());            	
            }
        }

        /// <summary>
        /// Stops and disposes the timer and re-enables the carousel item; streams already shown are
        /// not closed here. The field keeps pointing at the disposed timer until the next carousel
        /// creates a fresh one.
        /// </summary>
        void btnStopRotate_Click(object sender, EventArgs e)
        {
            if (Timer_Rotate!=null)
            {
                btnStopRotate.Visible = false;
                Timer_Rotate.Stop();
                Timer_Rotate.Enabled = false;
                Timer_Rotate.Dispose();
                MonitorParentNodeMenu.Items[0].Enabled = true;
            }
        }

         #endregion

        #region  定时刷新设备在线状态

        /// <summary>
        /// 定时刷新设备在线状态
        /// </summary>
        public void RefreshOnlineTree(TreeView treeDevice)
        {
            // Walks every top-level node on the calling thread, which is the refresh worker,
            // querying each device's online and alarm state, then rebuilds the whole tree on the
            // UI thread with InitDevice. Because of that rebuild, colours and captions changed
            // during the walk last only until the tree is regenerated from the global tables that
            // changeDeviceOnline updates.
            if (treeDevice.Nodes.Count > 0)
            {
                foreach (TreeNode pNode in treeDevice.Nodes)
                {
                    RefreshOnlineTreeNode(pNode);
                }
                ControlExt.UIThread(this, () =>
                {
                    InitDevice();
                });
            }
        }

        /// <summary>
        /// For each device child, the online state comes from getDeviceState: a null reply counts
        /// as offline, and a non-numeric Status becomes 0 because int.TryParse sets its result to 0
        /// on failure. A changed state recolours the node, red for 0, and image 1 is used only for
        /// 1. Non-shared devices also get their alarm state from GetAlarmStatue and both values are
        /// written to hstDeviceList; shared devices only have their online state written to
        /// hstShareDevices. Group children are walked recursively, each level creating its own
        /// service clients.
        /// </summary>
        private void RefreshOnlineTreeNode(TreeNode tNode)
        {
            ServiceLogin LoginClient = new ServiceLogin();
            ServiceAlarms AlarmsClient = new ServiceAlarms();
            if (tNode.Nodes.Count > 0)
            {
                foreach (TreeNode cNode in tNode.Nodes)
                {
                    if (cNode.Tag != null)
                    {
                        ItemDevice dItem = cNode.Tag as ItemDevice;
                        if (dItem != null)
                        {
                            int isonline = dItem.OnlineStatus;
                            DDNSJsonDevice ddnsJsonDevice = LoginClient.getDeviceState(dItem);
                            if (ddnsJsonDevice != null)
                            {
                                int.TryParse(ddnsJsonDevice.Status, out isonline);
                            }
                            else
                            {
                                isonline = 0;
                            }
                            if (isonline != dItem.OnlineStatus)
                            {
                                ControlExt.UIThread(this, () =>
                                {
                                    if (isonline == 0)
                                    {
                                        cNode.ForeColor = Color.Red;
                                    }
                                    else
                                    {
                                        cNode.ForeColor = Color.FromName("WindowText");
                                    }
                                    cNode.ImageIndex = isonline == 1 ? 1 : 0;
                                    cNode.SelectedImageIndex = isonline == 1 ? 1 : 0;
                                });
                            }
                            if (!cNode.Text.StartsWith("[分享]"))
                            {
                                int iDeployStatues = AlarmsClient.GetAlarmStatue(dItem.CameraIn);

                                if (iDeployStatues != dItem.iDeployStatues)
                                {
                                    ControlExt.UIThread(this, () =>
                                    {
                                        cNode.Text = dItem.CameraNickName + (dItem.iDeployStatues == 1 ? "[布防]" : "[撤防]");
                                    });
                                    
                                }
                                changeDeviceOnline(tNode.Name, dItem.CameraIn, isonline, iDeployStatues);
                            }
                            else
                            {
                                changeDeviceOnline(tNode.Name, dItem.CameraIn, isonline, 0,true);
                            }
                        }
                    }
                    else
                    {
                        RefreshOnlineTreeNode(cNode);
                    }
                }
            }
        }

        /// <summary>
        /// Writes refreshed state into the global table the device belongs to: shared devices get
        /// only OnlineStatus, others also iDeployStatues. A CameraIn missing from that table
        /// changes nothing.
        /// </summary>
        private void changeDeviceOnline(String groupId, String CameraIn, int isonline, int iDeployStatue,Boolean bShare = false)
        {
            ItemDevice device;
            if (bShare)
            {
                if (GlobalClass.hstShareDevices != null && GlobalClass.hstShareDevices.ContainsKey(CameraIn))
                {
                    device = GlobalClass.hstShareDevices[CameraIn] as ItemDevice;
                    device.OnlineStatus = isonline;
                }
            }
            else
            {
                if (GlobalClass.hstDeviceList != null && GlobalClass.hstDeviceList.ContainsKey(CameraIn))
                {
                    device = GlobalClass.hstDeviceList[CameraIn] as ItemDevice;
                    device.OnlineStatus = isonline;
                    device.iDeployStatues = iDeployStatue;
                }
            }
        }

        #endregion

    }
}
