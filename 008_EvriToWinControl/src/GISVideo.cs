/*
 * Shows one camera's live video in a VideoPlayer next to a panel of pan/tilt/zoom, preset, listen,
 * talk, snapshot and record controls. A caller sets deviceItem before the form loads; the Load
 * handler turns it into a CameraItemInfo, gives it to the player, then calls Init and
 * connectToServer. Each PTZ, preset, audio and capture handler first checks that the player holds
 * a camera item reporting IsPlaying, so they do nothing before connection or after the menu's
 * close item clears that item. Listen, talk, snapshot and record each exist twice, as a panel
 * picture box and as a context-menu item, and the toggle paths update both the panel image and the
 * menu text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PrireRex.Model;
using EvriTo.WinControl;
using System.Threading;
using System.IO;

namespace EvriTo.WinControl
{
    public partial class GISVideo : Form
    {
        private ItemDevice _deviceItem;
        /// <summary>
        /// Read only once, in the Load handler, so it must be assigned before the form is shown;
        /// later assignments do not reach the player.
        /// </summary>
        public ItemDevice deviceItem
        {
            get { return _deviceItem; }
            set{_deviceItem=value;}
        }

        public GISVideo()
        {
            InitializeComponent();
            this.Text = GlobalClass.sysConfig.FullTitle + ":地图摄像头视频";
            System.Drawing.Icon image = new Icon("liansuo.ico");
            //事件绑定
            this.btnZoomIn.MouseDown += new MouseEventHandler(this.btnZoomIn_MouseDown);
            this.btnZoomOut.MouseDown += new MouseEventHandler(this.btnZoomOut_MouseDown);
            this.FocusIn.MouseDown += new MouseEventHandler(this.FocusIn_MouseDown);
            this.FocusOut.MouseDown += new MouseEventHandler(this.FocusOut_MouseDown);
            this.ApertureIn.MouseDown += new MouseEventHandler(this.ApertureIn_MouseDown);
            this.ApertureOut.MouseDown += new MouseEventHandler(this.ApertureOut_MouseDown);

            this.btnRight.MouseDown += new MouseEventHandler(this.btnRight_MouseDown);
            this.btnLeft.MouseDown += new MouseEventHandler(this.btnLeft_MouseDown);
            this.btnUp.MouseDown += new MouseEventHandler(this.btnUp_MouseDown);
            this.btnDown.MouseDown += new MouseEventHandler(this.btnDown_MouseDown);

            // Every PTZ picture box sends its command on MouseDown, and all of them share one
            // MouseUp handler, so each press is followed by a -1 command when the button is
            // released.
            this.btnZoomIn.MouseUp += new MouseEventHandler(this.btnStop_MouseUp);
            this.btnZoomOut.MouseUp += new MouseEventHandler(this.btnStop_MouseUp);
            this.FocusIn.MouseUp += new MouseEventHandler(this.btnStop_MouseUp);
            this.FocusOut.MouseUp += new MouseEventHandler(this.btnStop_MouseUp);
            this.ApertureIn.MouseUp += new MouseEventHandler(this.btnStop_MouseUp);
            this.ApertureOut.MouseUp += new MouseEventHandler(this.btnStop_MouseUp);
            this.btnRight.MouseUp += new MouseEventHandler(this.btnStop_MouseUp);
            this.btnLeft.MouseUp += new MouseEventHandler(this.btnStop_MouseUp);
            this.btnUp.MouseUp += new MouseEventHandler(this.btnStop_MouseUp);
            this.btnDown.MouseUp += new MouseEventHandler(this.btnStop_MouseUp);
            this.SetPreset.Click += new EventHandler(this.SetPreset_Click);
            this.MovePreset.Click += new EventHandler(this.MovePreset_Click);
            this.btnListen.Click += new EventHandler(this.btnListen_Click);
            this.btnTalk.Click += new EventHandler(this.btnTalk_Click);
            this.btnCamera.Click += new EventHandler(this.btnCamera_Click);
            this.btnVideo.Click += new EventHandler(this.btnVideo_Click);
            this.Load += new EventHandler(GISVideo_Load);
            this.FormClosing += new FormClosingEventHandler(GISVideo_FormClosing);
            // The menu is built here in code. Its item order is close, listen, talk, capture,
            // video. The panel handlers reach items through Enums.PlayIndexEnum indexes, so that
            // enum has to follow any reordering.
            MonitorMenu = new ContextMenuStrip();
            this.MonitorMenu.Items.AddRange(new ToolStripMenuItem[] {
                new ToolStripMenuItem("关闭视频", null, btnMenuClose_Click, "playMItem"),
                new ToolStripMenuItem("打开监听", Properties.Resources.nolistener, btnMenuListen_Click, "listenMItem"),
                new ToolStripMenuItem("打开对讲", Properties.Resources.notalk, btnMenuTalk_Click, "talkMItem"),
                new ToolStripMenuItem("截图", Properties.Resources.cameraphote, btnMenuCamera_Click, "captureMItem"),
                new ToolStripMenuItem("录像", Properties.Resources.recplayvideo, btnMenuVideo_Click, "videoMItem"),
            });
            // Attaching the menu to the player makes it open on a right-click over the video area.
            this.videoPlayer1.ContextMenuStrip = MonitorMenu;
            #region 预置位数据绑定
            // The keys 1 to 5 are the preset numbers later passed to movePreset and setPreset; the
            // string values are only the text shown in the combo box.
            Dictionary<int,string> dic = new Dictionary<int, string>();
            dic.Add(1,"预置位1");
            dic.Add(2,"预置位2");
            dic.Add(3,"预置位3");
            dic.Add(4,"预置位4");
            dic.Add(5,"预置位5");
            BindingSource bs = new BindingSource();
            bs.DataSource = dic;
            this.cbPreset.DataSource = bs;
            //此属性用于确定要为ComboBox设置其显示文本的属性。
            this.cbPreset.DisplayMember = "Value";//Value
            //此属性用于确定与选定项对应的值。
            this.cbPreset.ValueMember = "key";//key
            // Selects the first entry, preset 1, so both preset buttons have a value even if the
            // user never opens the list.
            this.cbPreset.SelectedIndex = 0;
            #endregion
        }

        /// <summary>
        /// 页面加载
        /// </summary>
        void GISVideo_Load(object sender, EventArgs e)
        {
            // Without a deviceItem the player keeps a null cameraItem, which turns every guarded
            // handler below into a no-op.
            if(deviceItem!=null)
            {
                // Combines the device's camera fields with the global decoder type and code
                // stream; the last argument is passed as 1.
                CameraItemInfo cameraInfo = new CameraItemInfo(deviceItem.CameraIn, deviceItem.CameraNickName, deviceItem.CameraServerUrl, deviceItem.EquipAdmin, deviceItem.EquipPass, GlobalClass.sysConfig.DecoderType, GlobalClass.sysConfig.CodeStream, 1);
                videoPlayer1.cameraItem = cameraInfo;
                // The player receives the camera item before Init and connectToServer are called.
                videoPlayer1.Init();
                videoPlayer1.connectToServer();
            }
            
        }

        void GISVideo_FormClosing(object sender, FormClosingEventArgs e)
        {
            // This is skipped after the menu's close item has already closed the video and nulled
            // cameraItem, so CloseVideo is not called twice.
            if (videoPlayer1.cameraItem != null)
            {
                videoPlayer1.CloseVideo(false);
            }
        }

        /// <summary>
        /// Each direction handler sends a fixed PtzControl code with a second argument of 0: 0
        /// here, 2 for up, 6 for left and 4 for right. The meaning of the codes lives in
        /// VideoPlayer.
        /// </summary>
        private void btnDown_MouseDown(object sender, MouseEventArgs e)
        {
            if (videoPlayer1.cameraItem != null && videoPlayer1.cameraItem.IsPlaying)
            {
                videoPlayer1.PtzControl(0, 0);
            } 
        }

        private void btnUp_MouseDown(object sender, MouseEventArgs e)
        {
            if (videoPlayer1.cameraItem != null && videoPlayer1.cameraItem.IsPlaying)
            {
                videoPlayer1.PtzControl(2, 0);
            }
        }

        private void btnLeft_MouseDown(object sender, MouseEventArgs e)
        {
            if (videoPlayer1.cameraItem != null && videoPlayer1.cameraItem.IsPlaying)
            {
                videoPlayer1.PtzControl(6, 0);
            }
        }

        private void btnRight_MouseDown(object sender, MouseEventArgs e)
        {
            if (videoPlayer1.cameraItem != null && videoPlayer1.cameraItem.IsPlaying)
            {
                videoPlayer1.PtzControl(4, 0);
            }
        }

        /// <summary>
        /// Shared by all ten PTZ picture boxes; it sends -1 whichever one was released, including
        /// the focus boxes that do not use PtzControl on press.
        /// </summary>
        private void btnStop_MouseUp(object sender, MouseEventArgs e)
        {
            if (videoPlayer1.cameraItem != null && videoPlayer1.cameraItem.IsPlaying)
            {
                videoPlayer1.PtzControl(-1, 0);
            }
        }

        /// <summary>
        /// Zoom uses codes 41 and 42 with the same press-and-release pairing as the direction
        /// buttons.
        /// </summary>
        private void btnZoomIn_MouseDown(object sender, MouseEventArgs e)
        {
            if (videoPlayer1.cameraItem != null && videoPlayer1.cameraItem.IsPlaying)
            {
                videoPlayer1.PtzControl(41, 0);
            }
        }

        private void btnZoomOut_MouseDown(object sender, MouseEventArgs e)
        {
            if (videoPlayer1.cameraItem != null && videoPlayer1.cameraItem.IsPlaying)
            {
                videoPlayer1.PtzControl(42, 0);
            }
        }

        /// <summary>
        /// Focus calls dedicated player methods rather than a PtzControl code, yet its release
        /// still goes through btnStop_MouseUp.
        /// </summary>
        private void FocusIn_MouseDown(object sender, MouseEventArgs e)
        {
            if (videoPlayer1.cameraItem != null && videoPlayer1.cameraItem.IsPlaying)
            {
                videoPlayer1.zoomInFocus();
            }
        }

        private void FocusOut_MouseDown(object sender, MouseEventArgs e)
        {
            if (videoPlayer1.cameraItem != null && videoPlayer1.cameraItem.IsPlaying)
            {
                videoPlayer1.zoomOutFocus();
            }
        }

        /// <summary>
        /// Aperture uses codes 64 and 65 through PtzControl.
        /// </summary>
        private void ApertureIn_MouseDown(object sender, MouseEventArgs e)
        {
            if (videoPlayer1.cameraItem != null && videoPlayer1.cameraItem.IsPlaying)
            {
                videoPlayer1.PtzControl(64, 0);
            }
        }

        private void ApertureOut_MouseDown(object sender, MouseEventArgs e)
        {
            if (videoPlayer1.cameraItem != null && videoPlayer1.cameraItem.IsPlaying)
            {
                videoPlayer1.PtzControl(65, 0);
            }
        }

        /// <summary>
        /// Toggles listening based on IsListening. Starting swaps in the listener image, stopping
        /// swaps in the nolistener image, and the listen menu item's text is changed through its
        /// enum index so both controls agree.
        /// </summary>
        private void btnListen_Click(object sender, EventArgs e)
        {
            if (videoPlayer1.cameraItem != null && videoPlayer1.cameraItem.IsPlaying)
            {
                // When CanListen is false, a message is shown and the listening state, image and
                // menu text stay as they were.
                if (videoPlayer1.cameraItem.CanListen == false)
                {
                    MessageBox.Show("无监听设备或无音频驱动，无法监听");
                    return;
                }

                if (videoPlayer1.cameraItem.IsListening == false)
                {

                    this.videoPlayer1.StartListen();

                    this.btnListen.Image = Properties.Resources.listener;
                    this.MonitorMenu.Items[(int)Enums.PlayIndexEnum.LISTENMITEM].Text = "关闭监听";

                }
                else
                {
                    this.videoPlayer1.StopListen();
                    this.btnListen.Image = Properties.Resources.nolistener;
                    this.MonitorMenu.Items[(int)Enums.PlayIndexEnum.LISTENMITEM].Text = "打开监听";
                }

            }
        }

        /// <summary>
        /// This is the same toggle as btnListen_Click, but the new text goes onto the clicked menu
        /// item itself, taken from sender.
        /// </summary>
        private void btnMenuListen_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = null;
            if (sender is ToolStripMenuItem)
            {
                item = sender as ToolStripMenuItem;
            }
            if (videoPlayer1.cameraItem != null && videoPlayer1.cameraItem.IsPlaying)
            {
                if (videoPlayer1.cameraItem.CanListen == false)
                {
                    MessageBox.Show("无监听设备或无音频驱动，无法监听");
                    return;
                }

                if (videoPlayer1.cameraItem.IsListening == false)
                {

                    this.videoPlayer1.StartListen();

                    this.btnListen.Image = Properties.Resources.listener;
                    item.Text = "关闭监听";

                }
                else
                {
                    this.videoPlayer1.StopListen();
                    this.btnListen.Image = Properties.Resources.nolistener;
                    item.Text = "打开监听";
                }

            }
        }

        /// <summary>
        /// Talk toggle built like the listen toggle: CanTalk false shows a message, otherwise
        /// IsTalking decides between StartTalk and StopTalk. The panel image and the talk menu text
        /// change together.
        /// </summary>
        private void btnTalk_Click(object sender, EventArgs e)
        {
            if (videoPlayer1.cameraItem != null && videoPlayer1.cameraItem.IsPlaying)
            {
                if (videoPlayer1.cameraItem.CanTalk == false)
                {
                    MessageBox.Show("无对接设备，无法对讲");

                    return;
                }

                if (videoPlayer1.cameraItem.IsTalking == false)
                {
                    videoPlayer1.StartTalk();
                    this.btnTalk.Image = Properties.Resources.talk;
                    this.MonitorMenu.Items[(int)Enums.PlayIndexEnum.TALKMITEM].Text = "关闭对讲";

                }
                else
                {
                    videoPlayer1.StopTalk();
                    this.btnTalk.Image = Properties.Resources.notalk;
                    this.MonitorMenu.Items[(int)Enums.PlayIndexEnum.TALKMITEM].Text = "打开对讲";
                }


            }
        }

        /// <summary>
        /// Menu version of the talk toggle; it writes the text to the sender item rather than
        /// looking the item up by index.
        /// </summary>
        private void btnMenuTalk_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = null;
            if (sender is ToolStripMenuItem)
            {
                item = sender as ToolStripMenuItem;
            }
            if (videoPlayer1.cameraItem != null && videoPlayer1.cameraItem.IsPlaying)
            {
                if (videoPlayer1.cameraItem.CanTalk == false)
                {
                    MessageBox.Show("无对接设备，无法对讲");

                    return;
                }

                if (videoPlayer1.cameraItem.IsTalking == false)
                {
                    videoPlayer1.StartTalk();
                    this.btnTalk.Image = Properties.Resources.talk;
                    item.Text = "关闭对讲";

                }
                else
                {
                    videoPlayer1.StopTalk();
                    this.btnTalk.Image = Properties.Resources.notalk;
                    item.Text = "打开对讲";
                }


            }
        }

        /// <summary>
        /// The image and menu text change only when StopRecord or StartRecord returns true. A
        /// failed call leaves the controls showing the previous state, and IsRecording decides the
        /// next click.
        /// </summary>
        private void btnVideo_Click(object sender, EventArgs e)
        {
            if (videoPlayer1.cameraItem != null && videoPlayer1.cameraItem.IsPlaying)
            {
                if (videoPlayer1.cameraItem.IsRecording)
                {
                    if (videoPlayer1.StopRecord())
                    {
                        this.btnVideo.Image = Properties.Resources.recplayvideo;
                        this.MonitorMenu.Items[(int)Enums.PlayIndexEnum.VIDEOMITEM].Text = "开始本地录像";
                    }

                }
                else
                {
                    // Recordings go under VodiePath in a folder named after CameraName, created if
                    // missing. The name passed to StartRecord is the local time formatted
                    // yyyyMMddHHmmss, fourteen digits with no extension, so two starts within the
                    // same second get the same name.
                    string filePath = videoPlayer1.cameraItem.CameraName;
                    if (!System.IO.Directory.Exists(Path.Combine(GlobalClass.sysConfig.VodiePath, filePath)))
                    {
                        System.IO.Directory.CreateDirectory(Path.Combine(GlobalClass.sysConfig.VodiePath, filePath));
                    }
                    if (videoPlayer1.StartRecord(Path.Combine(GlobalClass.sysConfig.VodiePath, filePath, System.DateTime.Now.ToString("yyyyMMddHHmmss"))))
                    {
                        this.btnVideo.Image = Properties.Resources.recstopvideo;
                        this.MonitorMenu.Items[(int)Enums.PlayIndexEnum.VIDEOMITEM].Text = "停止本地录像";
                    }
                }

            }
        }

        /// <summary>
        /// Same record toggle as btnVideo_Click, with the same folder and file-name rule; the text
        /// is set on the clicked menu item.
        /// </summary>
        private void btnMenuVideo_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = null;
            if (sender is ToolStripMenuItem)
            {
                item = sender as ToolStripMenuItem;
            }
            if (videoPlayer1.cameraItem != null && videoPlayer1.cameraItem.IsPlaying)
            {
                if (videoPlayer1.cameraItem.IsRecording)
                {
                    if (videoPlayer1.StopRecord())
                    {
                        this.btnVideo.Image = Properties.Resources.recplayvideo;
                        item.Text = "开始本地录像";
                    }

                }
                else
                {
                    string filePath = videoPlayer1.cameraItem.CameraName;
                    if (!System.IO.Directory.Exists(Path.Combine(GlobalClass.sysConfig.VodiePath, filePath)))
                    {
                        System.IO.Directory.CreateDirectory(Path.Combine(GlobalClass.sysConfig.VodiePath, filePath));
                    }
                    if (videoPlayer1.StartRecord(Path.Combine(GlobalClass.sysConfig.VodiePath, filePath, System.DateTime.Now.ToString("yyyyMMddHHmmss"))))
                    {
                        this.btnVideo.Image = Properties.Resources.recstopvideo;
                        item.Text = "停止本地录像";
                    }
                }

            }
        }

        /// <summary>
        /// A snapshot is saved as PhotographPath, then a CameraName folder, then a fourteen-digit
        /// timestamp plus .jpg. The folder is created first because the capture writes straight to
        /// that path.
        /// </summary>
        private void btnCamera_Click(object sender, EventArgs e)
        {
            if (videoPlayer1.cameraItem != null && videoPlayer1.cameraItem.IsPlaying)
            {
                string filePath = videoPlayer1.cameraItem.CameraName;
                if (!System.IO.Directory.Exists(Path.Combine(GlobalClass.sysConfig.PhotographPath, filePath)))
                {
                    System.IO.Directory.CreateDirectory(Path.Combine(GlobalClass.sysConfig.PhotographPath, filePath));
                }
                string fileName = Path.Combine(GlobalClass.sysConfig.PhotographPath, filePath, System.DateTime.Now.ToString("yyyyMMddHHmmss") + ".jpg");
                videoPlayer1.CapturePhoto(fileName);
                // Blocks the UI thread for 300 ms between the capture call and opening the photo
                // window, which is given the folder name and the full file path.
                System.Threading.Thread.Sleep(300);
                Common.AlertPhotoWin(filePath, fileName);
            }
        }

        /// <summary>
        /// Identical to btnCamera_Click, so both entry points store snapshots in the same folder
        /// with the same naming.
        /// </summary>
        private void btnMenuCamera_Click(object sender, EventArgs e)
        {
            if (videoPlayer1.cameraItem != null && videoPlayer1.cameraItem.IsPlaying)
            {
                string filePath = videoPlayer1.cameraItem.CameraName;
                if (!System.IO.Directory.Exists(Path.Combine(GlobalClass.sysConfig.PhotographPath, filePath)))
                {
                    System.IO.Directory.CreateDirectory(Path.Combine(GlobalClass.sysConfig.PhotographPath, filePath));
                }
                string fileName = Path.Combine(GlobalClass.sysConfig.PhotographPath, filePath, System.DateTime.Now.ToString("yyyyMMddHHmmss") + ".jpg");
                videoPlayer1.CapturePhoto(fileName);
                System.Threading.Thread.Sleep(300);
                Common.AlertPhotoWin(filePath, fileName);
            }
        }

        private void MovePreset_Click(object sender, EventArgs e)
        {
            // Both preset buttons need a selection. The cast expects SelectedValue to be one of
            // the integer keys 1 to 5 bound in the constructor, and nothing is sent while the
            // camera is not playing.
            if (cbPreset.SelectedIndex != -1 && cbPreset.SelectedItem != null)
            {
                int PrsetNum = (int)cbPreset.SelectedValue;
                if (videoPlayer1.cameraItem != null && videoPlayer1.cameraItem.IsPlaying)
                {
                    videoPlayer1.movePreset(PrsetNum);
                }
            }
        }

        private void SetPreset_Click(object sender, EventArgs e)
        {
            if (cbPreset.SelectedIndex != -1 && cbPreset.SelectedItem != null)
            {
                int PrsetNum = (int)cbPreset.SelectedValue;
                if (videoPlayer1.cameraItem != null && videoPlayer1.cameraItem.IsPlaying)
                {
                    // Stores the current position under the selected number, the same number that
                    // movePreset later recalls.
                    videoPlayer1.setPreset(PrsetNum);
                }
            }

        }

        //菜单
        //关闭
        private void btnMenuClose_Click(object sender, EventArgs e)
        {
            // This handler checks IsConnected rather than IsPlaying. Clearing cameraItem
            // afterwards disables every other handler and the close in FormClosing, and nothing in
            // this form assigns a new item, because Load runs only once.
            if (this.videoPlayer1.cameraItem != null && this.videoPlayer1.cameraItem.IsConnected)
            {
                this.videoPlayer1.CloseVideo(false);
                this.videoPlayer1.cameraItem = null;
            }
        }
    }
}
