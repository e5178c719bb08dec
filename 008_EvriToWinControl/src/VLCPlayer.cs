using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using PrireRex.Model;

namespace EvriTo.WinControl
{
    /// <summary>
    /// 录像回放播放器:本地和云录像文件经libVLC播放,SD卡录像经相机SDK(VideoPlayer)检索和回放
    /// </summary>
    public class VLCPlayer : UserControl
    {
        #region libVLC
        private const string LibVlc = "libvlc";
        [DllImport(LibVlc)] private static extern IntPtr libvlc_new(int argc, string[] argv);
        [DllImport(LibVlc)] private static extern void libvlc_release(IntPtr instance);
        [DllImport(LibVlc)] private static extern IntPtr libvlc_media_new_path(IntPtr instance, byte[] path);
        [DllImport(LibVlc)] private static extern IntPtr libvlc_media_new_location(IntPtr instance, byte[] mrl);
        [DllImport(LibVlc)] private static extern void libvlc_media_add_option(IntPtr media, byte[] option);
        [DllImport(LibVlc)] private static extern void libvlc_media_parse(IntPtr media);
        [DllImport(LibVlc)] private static extern long libvlc_media_get_duration(IntPtr media);
        [DllImport(LibVlc)] private static extern void libvlc_media_release(IntPtr media);
        [DllImport(LibVlc)] private static extern IntPtr libvlc_media_player_new(IntPtr instance);
        [DllImport(LibVlc)] private static extern void libvlc_media_player_release(IntPtr player);
        [DllImport(LibVlc)] private static extern void libvlc_media_player_set_media(IntPtr player, IntPtr media);
        [DllImport(LibVlc)] private static extern void libvlc_media_player_set_xwindow(IntPtr player, uint drawable);
        [DllImport(LibVlc)] private static extern void libvlc_media_player_set_hwnd(IntPtr player, IntPtr drawable);
        [DllImport(LibVlc)] private static extern int libvlc_media_player_play(IntPtr player);
        [DllImport(LibVlc)] private static extern void libvlc_media_player_stop(IntPtr player);

        private static byte[] Utf8(string s)
        {
            return System.Text.Encoding.UTF8.GetBytes(s + "\0");
        }
        #endregion

        private IntPtr _vlc = IntPtr.Zero;
        private IntPtr _player = IntPtr.Zero;
        private VideoPlayer _sdPlayer;
        private bool _isFullscreen = false;

        private MyPanel panVideo;
        private MyPanel panTool;
        private Label lbName;
        private Button btnPlayList;
        private Button btnPrev;
        private Button btnPlay;
        private Button btnNext;
        private Button btnOpen;
        private Button btnFullscreen;

        public CameraItemInfo cameraItem { get; set; }
        public string DisplayName { get; set; }
        /// <summary>
        /// 当前录像时长(秒),未知时为0
        /// </summary>
        public double duration { get; set; }
        public bool IsAutoPlay { get; set; }
        public bool IsLocation { get; set; }
        public bool isPlaying { get; set; }
        public bool IsReplay { get; set; }
        public bool isSDCard { get; set; }
        public string MediaSource { get; set; }
        /// <summary>
        /// SD卡连接相机的重连次数
        /// </summary>
        public int reNum
        {
            get { return _sdPlayer != null ? _sdPlayer.reNum : 0; }
            set { if (_sdPlayer != null) _sdPlayer.reNum = value; }
        }

        public event Action ClickPlayListBtn;
        /// <summary>
        /// true:下一个 false:上一个
        /// </summary>
        public event Action<bool> ClickNextPrevBtn;
        public event Action ClickOpenPlayBtn;
        /// <summary>
        /// true:进入全屏 false:退出全屏
        /// </summary>
        public event Action<bool> ClickFullscreenBtn;
        /// <summary>
        /// true:播放列表 false:停止
        /// </summary>
        public event Action<bool> ClickPlayState;

        public VLCPlayer()
        {
            InitializeComponent();
            btnPlayList.Click += delegate { ClickPlayListBtn?.Invoke(); };
            btnPrev.Click += delegate { ClickNextPrevBtn?.Invoke(false); };
            btnNext.Click += delegate { ClickNextPrevBtn?.Invoke(true); };
            btnOpen.Click += delegate { ClickOpenPlayBtn?.Invoke(); };
            btnFullscreen.Click += delegate
            {
                _isFullscreen = !_isFullscreen;
                ClickFullscreenBtn?.Invoke(_isFullscreen);
            };
            btnPlay.Click += delegate
            {
                if (isPlaying)
                {
                    Stop();
                    ClickPlayState?.Invoke(false);
                }
                else
                {
                    ClickPlayState?.Invoke(true);
                }
            };
        }

        /// <summary>
        /// 初始化libVLC播放(本地、云录像)
        /// </summary>
        public void Init()
        {
            // 从SD卡回放切换过来时先断开相机
            UnInitSDCard();
            if (_player != IntPtr.Zero)
                return;
            _vlc = libvlc_new(0, null);
            _player = libvlc_media_player_new(_vlc);
            if (Environment.OSVersion.Platform == PlatformID.Unix)
                libvlc_media_player_set_xwindow(_player, (uint)panVideo.Handle.ToInt64());
            else
                libvlc_media_player_set_hwnd(_player, panVideo.Handle);
            panVideo.Visible = true;
        }

        public void UnInit()
        {
            if (_player != IntPtr.Zero)
            {
                libvlc_media_player_release(_player);
                _player = IntPtr.Zero;
            }
            if (_vlc != IntPtr.Zero)
            {
                libvlc_release(_vlc);
                _vlc = IntPtr.Zero;
            }
        }

        /// <summary>
        /// 播放文件或网络地址(含"://"),isReplay时循环播放
        /// </summary>
        public void Play(string mediaSource, string displayName, bool isLocation, bool isAutoPlay, bool isReplay)
        {
            if (_player == IntPtr.Zero)
                Init();
            MediaSource = mediaSource;
            DisplayName = displayName;
            IsLocation = isLocation;
            IsAutoPlay = isAutoPlay;
            IsReplay = isReplay;
            bool isUrl = mediaSource.Contains("://");
            IntPtr media = isUrl ? libvlc_media_new_location(_vlc, Utf8(mediaSource)) : libvlc_media_new_path(_vlc, Utf8(mediaSource));
            if (media == IntPtr.Zero)
                return;
            if (isReplay)
                libvlc_media_add_option(media, Utf8(":input-repeat=65535"));
            duration = 0;
            if (!isUrl)
            {
                // 本地文件同步解析即可得到时长
                libvlc_media_parse(media);
                long ms = libvlc_media_get_duration(media);
                duration = ms > 0 ? ms / 1000.0 : 0;
            }
            libvlc_media_player_set_media(_player, media);
            libvlc_media_release(media);
            this.UIThread(() => lbName.Text = string.IsNullOrEmpty(displayName) ? Path.GetFileName(mediaSource) : displayName);
            if (isAutoPlay)
            {
                isPlaying = libvlc_media_player_play(_player) == 0;
            }
        }

        public void Stop()
        {
            if (isSDCard)
            {
                if (_sdPlayer != null)
                    _sdPlayer.StopPlayBack();
            }
            else if (_player != IntPtr.Zero)
            {
                libvlc_media_player_stop(_player);
            }
            isPlaying = false;
        }

        /// <summary>
        /// 连接相机,准备检索和回放SD卡录像
        /// </summary>
        public void InitSDCard()
        {
            // 换设备检索时先断开上一台相机
            UnInitSDCard();
            panVideo.Visible = false;
            _sdPlayer = new VideoPlayer();
            _sdPlayer.Dock = DockStyle.Fill;
            this.Controls.Add(_sdPlayer);
            _sdPlayer.BringToFront();
            _sdPlayer.cameraItem = cameraItem;
            // 只检索录像,连接成功后不打开实时视频
            _sdPlayer.IsQueryRecord = true;
            _sdPlayer.Init();
            _sdPlayer.connectToServer();
        }

        public void UnInitSDCard()
        {
            if (_sdPlayer != null)
            {
                _sdPlayer.CloseVideo(false);
                this.Controls.Remove(_sdPlayer);
                _sdPlayer.Dispose();
                _sdPlayer = null;
            }
            isPlaying = false;
            panVideo.Visible = true;
        }

        public List<RecordFile> SearchRecord(string startTime, string endTime, ushort index, ushort npage)
        {
            return _sdPlayer != null ? _sdPlayer.SearchRecord(startTime, endTime, index, npage) : null;
        }

        /// <summary>
        /// 回放SD卡录像,unPercent为-1时由相机给出进度
        /// </summary>
        public void PlayBack(string path, double duration, double unPercent)
        {
            if (_sdPlayer == null)
                return;
            this.duration = duration;
            _sdPlayer.PlayBack(path, unPercent);
            isPlaying = cameraItem.IsRecordPlaybacking;
            this.UIThread(() => lbName.Text = path);
        }

        protected override void Dispose(bool disposing)
        {
            UnInit();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panVideo = new MyPanel();
            this.panTool = new MyPanel();
            this.lbName = new Label();
            this.btnPlayList = NewButton("btnPlayList", "列表");
            this.btnPrev = NewButton("btnPrev", "上一个");
            this.btnPlay = NewButton("btnPlay", "播放/停止");
            this.btnNext = NewButton("btnNext", "下一个");
            this.btnOpen = NewButton("btnOpen", "打开");
            this.btnFullscreen = NewButton("btnFullscreen", "全屏");
            this.SuspendLayout();
            this.panVideo.BackColor = Color.Black;
            this.panVideo.Dock = DockStyle.Fill;
            this.panVideo.Name = "panVideo";
            this.lbName.AutoSize = true;
            this.lbName.Location = new Point(500, 10);
            this.lbName.Name = "lbName";
            this.panTool.Dock = DockStyle.Bottom;
            this.panTool.Height = 36;
            this.panTool.Name = "panTool";
            Button[] buttons = { btnPlayList, btnPrev, btnPlay, btnNext, btnOpen, btnFullscreen };
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].Location = new Point(4 + i * 80, 4);
                this.panTool.Controls.Add(buttons[i]);
            }
            this.panTool.Controls.Add(this.lbName);
            this.Controls.Add(this.panVideo);
            this.Controls.Add(this.panTool);
            this.Name = "VLCPlayer";
            this.Size = new Size(763, 448);
            this.ResumeLayout(false);
        }

        private static Button NewButton(string name, string text)
        {
            return new Button { Name = name, Text = text, Size = new Size(76, 28) };
        }
    }
}
