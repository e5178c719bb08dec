/*
 * Wraps one camera, described by the CamerUIDInfo passed in, as a Windows Forms control. It opens
 * the camera through RayNetSdk calls on a P2P handle, then pulls live or recorded video and shows
 * it in a supplied PictureBox or in the window handle info.picHanele. A connection worker opens
 * the camera and polls its events: the first connected event starts real play, and a later one
 * creates the decoder chosen by _decoderType and starts the live-stream worker that feeds it.
 * Further workers carry audio between the device and the local sound devices and save a device
 * recording to a local file. The workers share the public result state code, and a one-second UI
 * timer closes and reconnects with a growing delay while RecConnectTimes is above zero.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using LumiSoft.Net.Media;
using GarriTor;
using GarriTor.ColorSpace;
using GarriTor.Decoder;
using GarriTor.Tools;
using NLog;
using Newtonsoft.Json;
using PrireRex.Model;
using EvriTo.WinControl.Properties;
using P2PSdkWrapper;
using System.Threading;

namespace EvriTo.WinControl
{
    public class VideoPlayerEx : UserControl
    {
        ///<summary>
        /// 二进制写文件方式：读写
        ///</summary>
        public const int OF_READWRITE = 2;
        ///<summary>
        /// 二进制写文件方式：共享读写
        ///</summary>
        public const int OF_SHARE_DENY_NONE = 0x40;
        /// <summary>
        /// The value _lopen returns when it can't open a file; DownLoadCardRecord compares against
        /// it to find a target file that another process holds open.
        /// </summary>
        public readonly IntPtr HFILE_ERROR = new IntPtr(-1);

        #region 外部变量
        /// <summary>
        /// Speaker output at 8000 Hz, 16-bit, mono, on the first playback device; stays null when
        /// there is no device or creation threw, and bwListen_DoWork then drops the audio it
        /// fetches.
        /// </summary>
        private AudioOut _audioOut = null;
        /// <summary>
        /// Microphone input in the same 8000 Hz, 16-bit mono format, on the first capture device;
        /// bwTalk_DoWork sends nothing while it is null.
        /// </summary>
        private AudioIn _audioIn = null;

        /// <summary>
        /// Frame size, set only by the H264Decoder path (DecoderStream) and the Hi path
        /// (DecoderHiStream); StartRecord uses it for the MP4 file, so it is still 0×0 until one of
        /// those paths has produced a frame.
        /// </summary>
        private int _frameWidth = 0;
        private int _frameHeight = 0;
        
        /// <summary>
        /// Created lazily by DecoderStream from the first packet and disposed by
        /// DeleteStreamCoderDecoder.
        /// </summary>
        private VideoDecoderBase _videoDecoder = null;
        /// <summary>
        /// Nonzero only between CreateHiDecoder and DeleteHiDecoder; DecoderHiStream does nothing
        /// while it is zero.
        /// </summary>
        private IntPtr _decHandle = IntPtr.Zero;                          //HD解码句柄
        /// <summary>
        /// Output frame the Hi decoder fills by ref; its plane pointers and strides are read right
        /// after each decode.
        /// </summary>
        private P2PSdkWrapper.hi_h264api.hiH264_DEC_FRAME_S _decodeFrame;

        /// <summary>
        /// Zero means no DV264 decoder exists; CreateFFMpegDecoder only initialises when it is zero
        /// and DeleteFFMpegDecoder sets it back, so repeated creates don't make a second decoder.
        /// </summary>
        private uint _decFFHandle = 0;      //DV264解码句柄

        /// <summary>
        /// Used only for decoder types 0 and 1; the live loop writes raw packets into it while
        /// isRec is set.
        /// </summary>
        private Mp4Encoder _mp4Encoder = null;
        private IntPtr _mp4EncoderPtr = IntPtr.Zero;

        /// <summary>
        /// H264Play port taken from H264_PLAY_GetPort; DeleteH264PlayDecoder treats any value of 0
        /// or below as no open port.
        /// </summary>
        private int _h264Port = 0;          //H264解码P2P端口

        /// <summary>
        /// Full local path of the current download; opened in DownLoadCardRecord, and closed and
        /// released in bwDownload_RunWorkerCompleted.
        /// </summary>
        private string _filePath;
        private FileStream _fs = null;
        private BinaryWriter _bw = null;
        #endregion

        /// <summary>
        /// 设备ID
        /// </summary>
        public int result { get; set; }

        /// <summary>
        /// 听视频状态
        /// </summary>
        public bool isListen { get; set; }

        /// <summary>
        /// 说话状态
        /// </summary>
        public bool isTalk { get; set; }

        /// <summary>
        /// 手动录像状态
        /// </summary>
        public bool isRec { get; set; }

        /// <summary>
        /// 播放状态
        /// </summary>
        public bool isPlay { get; set; }

        /// <summary>
        /// 翻转
        /// </summary>
        public bool isFlip { get; set; }

        /// <summary>
        /// 在设备端查询模式下
        /// </summary>
        public bool isSearch { get; set; }

        /// <summary>
        /// 可查询,在长时间没有发现录像时需重连
        /// </summary>
        public bool canSearch { get; set; }

        /// <summary>
        /// 当前状态回放录像
        /// </summary>
        public bool isPlayBack { get; set; }

        /// <summary>
        /// 码流 0:高清 1:标清
        /// </summary>
        public int codeStream { get; set; }

        /// <summary>
        /// Target for frames decoded in managed code; worker threads hand images to it through
        /// BeginInvoke so that the control is only changed on the UI thread.
        /// </summary>
        public System.Windows.Forms.PictureBox m_Picture { get; set; }

        /// <summary>
        /// Failure counter: raised by each failed open or failure event, forced to 3 after 300
        /// empty video reads, and reset to 0 by any video packet; while it is above zero the timer
        /// keeps reconnecting.
        /// </summary>
        public int RecConnectTimes { get; set; }

        /// <summary>
        /// Seconds left before the timer's next reconnect attempt; counts down by one each
        /// one-second tick and is cleared whenever video data arrives.
        /// </summary>
        public int RecconSeconds { get; set; }


        /// <summary>
        /// Held by the live-stream loop for each fetch and decode, and by both close methods around
        /// DeleteVideoDecoder, so a decoder is never destroyed while a packet is being fed to it.
        /// </summary>
        private object DecoderLock = new object();
        /// <summary>
        /// Serialises the H264Play port setup and teardown so that GetPort/OpenStream and
        /// Stop/FreePort on _h264Port don't interleave.
        /// </summary>
        private Object locker = new object();

        //P2P句柄
        private int _handle = -1;

        /// <summary>
        /// Set once Start_Real_Play has been accepted; the next connected event sees it, creates
        /// the decoder, starts bwLiveStream and clears it again.
        /// </summary>
        private bool _isConnectVideo = false;

        /// <summary>
        /// True while real-time video is running; makes the connection worker poll every 5 s
        /// instead of 100 ms, and tells SearchRecord to stop real play first.
        /// </summary>
        private bool _isStartVideo = false;             //当前是否正在获取视频

        private bool _isConnected = false;

        /// <summary>
        /// All five workers support cancellation; their loops exit only when they next check
        /// CancellationPending, because CancelAsync does not stop a thread.
        /// </summary>
        private System.ComponentModel.BackgroundWorker bwConnectStatus;
        private System.ComponentModel.BackgroundWorker bwLiveStream;
        private System.ComponentModel.BackgroundWorker bwListen;
        private System.ComponentModel.BackgroundWorker bwTalk;
        private System.ComponentModel.BackgroundWorker bwDownload;
        /// <summary>
        /// A Forms timer, so its Tick and the CloseVideo2/connectToServer calls it makes run on the
        /// UI thread.
        /// </summary>
        private System.Windows.Forms.Timer timer_ReconnSeccond;

        private bool _isAllowListen = false;
        private bool _isAllowTalk = false;

        /// <summary>
        /// Loop flag for SearchRecord's wait for results; both close methods set it to false, which
        /// ends a waiting search and returns whatever it has collected.
        /// </summary>
        private bool isNullResult = true;   //判断无返回
        /// <summary>
        /// Exposes the connected flag; the connection worker sets it true on event 5 and false on
        /// failure, and both close methods clear it.
        /// </summary>
        public bool _IsConnected
        {
            get
            {
                return this._isConnected;
            }
            set
            {
                this._isConnected = value;
            }
        }
        /// <summary>
        /// 解码种类 0:H264C解码 1:HI解码 2:ffMpeg解码 3:H264play解码
        /// </summary>
        private int _decoderType = 2;

        /// <summary>
        /// Camera record supplying ServerURL, UID, UserName, Password, ChannelIndex, CamName and
        /// the picHanele render window.
        /// </summary>
        public PrireRex.Model.CamerUIDInfo info { get; set; }

        /// <summary>
        /// Start position of a playback in percent, set by PlayBack; -1 asks the event-23 handler
        /// to work it out from the device timestamp, and any value in 0..100 is consumed by a
        /// single seek.
        /// </summary>
        private double unPercent = 0.0;
        /// <summary>
        /// Sets every state field, opens the local audio devices, wires the five workers and starts
        /// the reconnect timer; no connection is made until connectToServer or connectToLocalhost
        /// is called.
        /// </summary>
        public VideoPlayerEx(PrireRex.Model.CamerUIDInfo cinfo, System.Windows.Forms.PictureBox pic, int decoderType, int _codeStream)
        {
            _handle = -1;
            _isConnectVideo = false;
            _isConnected = false;
            _decoderType = decoderType;
            // LastIndexOf("_A") > 0 means "_A" occurs after the first character (for "X_A" it
            // returns 1); combined with that exact camera name it forces decoder type 2 whatever
            // was passed in.
            if (cinfo.UID.LastIndexOf("_A") > 0 && cinfo.CamName == "手机摄像头(变身)")
            {
                _decoderType = 2;
            }
            //Decoder H264解码句柄
            result = -2;        //初始化
            isListen = false;   //初始化
            isTalk = false;     //初始化
            isRec = false;      //初始化
            isPlay = false;     //初始化
            _isStartVideo = false;
            isFlip = false;   //翻转
            isSearch = false;   //在设备端查询模式
            canSearch = false;   //可curose查询，当不能定位录像时，要重新连接查询
            isPlayBack = false; //是否正在回放
            codeStream = _codeStream;
            m_Picture = pic;
            RecConnectTimes = 0;//重连次数次数
            RecconSeconds = 0;//重连次数次数
            info = cinfo;

            //声音监听
            try
            {
                // Audio setup failures are only logged, which leaves _audioOut or _audioIn null
                // and the matching allow flag false.
                if (AudioOut.Devices.Length > 0)
                {
                    _audioOut = new AudioOut(AudioOut.Devices[0], 8000, 16, 1);
                    _isAllowListen = true;
                }
                else
                {
                    _isAllowListen = false;
                }

                if (AudioIn.Devices.Length > 0)
                {
                    _audioIn = new AudioIn(AudioIn.Devices[0], 8000, 16, 1);
                    _isAllowTalk = true;
                }
                else
                {
                    _isAllowTalk = false;
                }

            }
            catch (Exception ex)
            {
                PrireRex.Model.GlobalClass.log.Error("关闭设备011" + ex.ToString());
            }
            #region 初始化线程
            bwConnectStatus = new System.ComponentModel.BackgroundWorker();
            bwConnectStatus.WorkerReportsProgress = true;
            bwConnectStatus.WorkerSupportsCancellation = true;
            // The connection worker gets a bool argument: true opens by DDNS with the UID only,
            // false also sends UserName and Password.
            bwConnectStatus.DoWork += new System.ComponentModel.DoWorkEventHandler(bwConnectStatus_DoWork);
            //
            bwLiveStream = new System.ComponentModel.BackgroundWorker();
            bwLiveStream.WorkerReportsProgress = true;
            bwLiveStream.WorkerSupportsCancellation = true;
            bwLiveStream.DoWork += new System.ComponentModel.DoWorkEventHandler(bwLiveStream_DoWork);
            //
            bwListen = new System.ComponentModel.BackgroundWorker();
            bwListen.WorkerReportsProgress = true;
            bwListen.WorkerSupportsCancellation = true;
            bwListen.DoWork += new System.ComponentModel.DoWorkEventHandler(bwListen_DoWork);
            //
            bwTalk = new System.ComponentModel.BackgroundWorker();
            bwTalk.WorkerReportsProgress = true;
            bwTalk.WorkerSupportsCancellation = true;
            bwTalk.DoWork += new System.ComponentModel.DoWorkEventHandler(bwTalk_DoWork);

            //文件下载
            bwDownload = new System.ComponentModel.BackgroundWorker();
            bwDownload.WorkerReportsProgress = true;
            bwDownload.WorkerSupportsCancellation = true;
            bwDownload.DoWork += new System.ComponentModel.DoWorkEventHandler(bwDownload_DoWork);
            // Progress is reported as the byte count written so far; the handler attached here
            // does nothing with it.
            bwDownload.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(bwDownload_ProgressChanged);
            bwDownload.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(bwDownload_RunWorkerCompleted);

            //重连秒
            timer_ReconnSeccond = new System.Windows.Forms.Timer();
            // One-second ticks, so RecconSeconds counts seconds. The timer starts here, but it
            // does nothing while RecConnectTimes is 0.
            timer_ReconnSeccond.Interval = 1000;
            timer_ReconnSeccond.Tick += new System.EventHandler(timer_ReconnSeccondTick);
            timer_ReconnSeccond.Start();
            #endregion
        }
        #region 手动释放资源

        /// <summary>
        /// 续影使用
        /// </summary>
        public void ClearDispose()
        {
            //停止音视频
            if (_audioOut != null)
            {
                // Releases the audio devices and workers and then disposes the control itself.
                // CloseVideo ends with this call; CloseVideo2, used by the reconnect timer, leaves
                // these objects alive.
                _audioOut.Dispose();
                _audioOut = null;
            }

            if (_audioIn != null)
            {
                _audioIn.Dispose();
                _audioIn = null;
            }

            bwConnectStatus.Dispose();
            bwLiveStream.Dispose();
            bwTalk.Dispose();
            bwListen.Dispose();
            bwDownload.Dispose();
            GC.Collect();
            base.Dispose();
        }
        #endregion

        private string getServerURL(string strUrl)
        {
            if (strUrl.StartsWith("http://"))
            {
                strUrl = strUrl.Substring(7);
            }
            if (strUrl.EndsWith("/"))
            {
                strUrl = strUrl.Substring(0, strUrl.Length - 1);
            }
            return strUrl;
        }

        /// <summary>
        /// Starts the live-stream worker only when it is idle, since RunWorkerAsync throws on a
        /// busy worker; a running loop simply keeps reading.
        /// </summary>
        private void StartVideo()
        {
            if (bwLiveStream.IsBusy)
            {

            }
            else
            {
                bwLiveStream.RunWorkerAsync();
            }
        }

        #region 连接服务器
        public void connectToServer()
        {
            try
            {

                // Needs both ServerURL and UID; if the worker is already connecting, the call is
                // ignored rather than queued.
                if (!string.IsNullOrEmpty(info.ServerURL) && !string.IsNullOrEmpty(info.UID))
                {
                    if (!bwConnectStatus.IsBusy)
                    {
                        bwConnectStatus.RunWorkerAsync(true);
                    }

                }
            }
            catch (Exception ex)
            {
                PrireRex.Model.GlobalClass.log.Error(info.CamName + "001:" + ex.ToString());
            }
        }

        // 连局域网IP 端口8800
        public void connectToLocalhost()
        {
            // Same worker, but false selects the V2 open that sends UserName and Password, so
            // UserName must be set instead of UID.
            if (!string.IsNullOrEmpty(info.ServerURL) && !string.IsNullOrEmpty(info.UserName))
            {
                if (!bwConnectStatus.IsBusy)
                {
                    bwConnectStatus.RunWorkerAsync(false);
                }
            }

        }
        #endregion
        #region 关闭视频
        /// <summary>
        /// 关闭视频
        /// </summary>
        public void CloseVideo2()
        {
            try
            {
                // The state before closing decides whether the camera handle is closed: not when
                // it was idle (-2), still opening (-1) or failed (3), and only for a handle above
                // -1.
                int _lastResult = result;
                result = -2;
                // Stops audio and recording while the handle is still open, because each of them
                // calls the SDK with _handle.
                StopListen();
                StopTalk();
                StopRecord();
                if (bwLiveStream.IsBusy)
                {
                    // Only requests cancellation; the live loop exits at its next check, and the
                    // decoder it uses is then protected by DecoderLock.
                    bwLiveStream.CancelAsync();
                }
                if (bwConnectStatus.IsBusy)
                {
                    bwConnectStatus.CancelAsync();
                }

               
                if (_lastResult != -2 && _lastResult != -1 && _lastResult != 3 && _handle > -1)
                {
                    try
                    {
                       
                        P2PSdkWrapper.RayNetSdk.COM_AVD_DEV_CloseCamera(_handle);
                    }
                    catch (Exception ex)
                    {
                        PrireRex.Model.GlobalClass.log.Error(info.CamName + ":关闭摄像头00A" + ex.ToString());

                    }
                }
                // Clears the session flags so the next connection starts again from the first
                // connected-event branch.
                _isConnectVideo = false;
                canSearch = false;
                isPlay = false;
                isNullResult = false;
                _isConnected = false;
                //解码
                lock (DecoderLock)
                {
                    // Deletes the decoder for the type currently selected, inside DecoderLock so
                    // the live loop can't be feeding it at the same moment.
                    DeleteVideoDecoder(_decoderType);
                }

                //释放内存
               
                GC.Collect();
            }
            catch (Exception ex)
            {
                PrireRex.Model.GlobalClass.log.Error("关闭设备002" + info.CamName + ex.ToString());   
            }
        }
        /// <summary>
        /// 关闭视频
        /// </summary>
        public void CloseVideo()
        {
            try
            {
                // The timer is stopped and disposed first so that no reconnect tick can reopen the
                // camera while, or after, the control is torn down.
                timer_ReconnSeccond.Stop();
                timer_ReconnSeccond.Dispose();
                int _lastResult = result;
                result = -2;
                StopListen();
                StopTalk();
                StopRecord();
                if (bwLiveStream.IsBusy)
                {
                    bwLiveStream.CancelAsync();
                }
                if (bwConnectStatus.IsBusy)
                {
                    bwConnectStatus.CancelAsync();
                }

               
                if (_lastResult != -2 && _lastResult != -1 && _lastResult != 3 && _handle > -1)
                {
                    try
                    {
                       
                        P2PSdkWrapper.RayNetSdk.COM_AVD_DEV_CloseCamera(_handle);
                    }
                    catch (Exception ex)
                    {
                        PrireRex.Model.GlobalClass.log.Error(info.CamName + ":关闭摄像头00A" + ex.ToString());

                    }
                }
                _isConnectVideo = false;
                canSearch = false;
                isPlay = false;
                isNullResult = false;
                _isConnected = false;
                //解码
                lock (DecoderLock)
                {
                    DeleteVideoDecoder(_decoderType);
                }

                //释放内存
               
                GC.Collect();
            }
            catch (Exception ex)
            {
                PrireRex.Model.GlobalClass.log.Error("关闭设备002" + info.CamName + ex.ToString());   
            }
            // Unlike CloseVideo2, this also disposes the audio devices, the workers and the
            // control, so the player is not meant to be reconnected afterwards.
            ClearDispose();
        }
        #endregion
        #region 摄像头控制

        /// <summary>
        /// 云台控制
        /// </summary>
        /// <param name="command">(0x00:上，0x01:下，0x02:左，0x03:右，0x0A:镜像，0x0B:恢复）</param>
        /// <param name="iSpeed">速度</param>
        public void PtzControl(int command, int iSpeed)
        {

            // Ignored until a connection has produced a positive handle.
            if (_handle > 0)
            {
                // Command 10 toggles: the first call sends 10 and sets isFlip, the next sends 11
                // and clears it, so callers always pass 10 for mirror.
                if (command == 10)//翻转
                {
                    if (isFlip)
                    {
                        command = 11;
                        isFlip = false;
                    }
                    else
                    {
                        command = 10;
                        isFlip = true;
                    }
                }//end 

                P2PSdkWrapper.RayNetSdk.COM_AVD_DEV_PTZ_Ctrl_Standard(_handle, (uint)command, (uint)iSpeed);
            

            }
        }

        /// <summary>
        /// 开始监听
        /// </summary>
        public void StartListen()
        {
            // Starts device-side listening once and then the worker that pumps audio to the
            // speaker; a second call while listening does nothing.
            if (_handle > 0 && !isListen)
            {
                P2PSdkWrapper.RayNetSdk.COM_AVD_DEV_StartListen(_handle);
                isListen = true;
                if (!bwListen.IsBusy)
                {
                    this.bwListen.RunWorkerAsync();
                }
            }
        }

        /// <summary>
        /// 停止监听
        /// </summary>
        public void StopListen()
        {
            // The worker is cancelled before the device is told to stop, so it doesn't keep asking
            // for audio after the stop.
            if (bwListen.IsBusy)
            {
                bwListen.CancelAsync();
            }
            if (_handle > 0 && isListen)
            {
                 P2PSdkWrapper.RayNetSdk.COM_AVD_DEV_StopListen(_handle);
                isListen = false;
            }
        }

        /// <summary>
        /// 开始说话
        /// </summary>
        public void StartTalk()
        {
            // Opens the device voice channel once, then starts the worker that sends microphone
            // audio.
            if (_handle > 0 && !isTalk)
            {
                 P2PSdkWrapper.RayNetSdk.COM_AVD_DEV_StartVoice(_handle);
                isTalk = true;
                if (!bwTalk.IsBusy)
                {
                    this.bwTalk.RunWorkerAsync();
                }
            }
        }

        /// <summary>
        /// 停止说话
        /// </summary>
        public void StopTalk()
        {
            // Same order as StopListen: cancel the sender first, then stop the device voice
            // channel.
            if (bwTalk.IsBusy)
            {
                bwTalk.CancelAsync();
            }
            if (_handle > 0 && isTalk)
            {
                P2PSdkWrapper.RayNetSdk.COM_AVD_DEV_StopVoice(_handle);
                isTalk = false;
            }
        }

        /// <summary>
        /// 抓拍图片
        /// </summary>
        /// <param name="fileName">文件名</param>
        public void CapturePhoto(string fileName)
        {

            // Each decoder type captures its own way: the DV264 decoder writes the file from its
            // own state, H264Play saves a JPG (format 1), and types 0 and 1 save the image
            // currently shown in m_Picture.
            if (_decoderType == 2)
            {
                P2PSdkWrapper.RayDecSdk.DV264_DEC_Capture(_decFFHandle, Marshal.StringToHGlobalAnsi(fileName));
            }
            else if (_decoderType == 3)
            {
                P2PSdkWrapper.H264Play.H264_PLAY_CatchPic(_h264Port, fileName, 1);//保存位JPG格式
            }
            else
            {
                m_Picture.Image.Save(fileName, System.Drawing.Imaging.ImageFormat.Jpeg);

            }
        }

        /// <summary>
        /// 开始录像
        /// </summary>
        /// <param name="fileName">文件名</param>
        public void StartRecord(string fileName, int type)
        {

            // Type 2 records to fileName + ".avi" with the type argument, and sets isRec without
            // checking a result; type 3 sets isRec only when the SDK returns true.
            if (_decoderType == 2)
            {
                P2PSdkWrapper.RayDecSdk.DV264_DEC_StartRecord(_decFFHandle, Marshal.StringToHGlobalAnsi(fileName + ".avi"), type);
                isRec = true;
            }
            else if (_decoderType == 3)
            {
                if (P2PSdkWrapper.H264Play.H264_PLAY_StartDataRecord(_h264Port, fileName + ".avi", 2))
                {
                    isRec = true;
                }
            }
            else
            {
                //初始化个编码器
                _mp4Encoder = new Mp4Encoder();
                // An MP4 with the current decoded frame size, 90000 ticks per second and 25 fps;
                // the live loop then writes raw H.264 packets into it for decoder types 0 and 1.
                _mp4EncoderPtr = _mp4Encoder.CreateMp4File(fileName + ".mp4", _frameWidth, _frameHeight, 90000, 25);
                if (_mp4EncoderPtr != System.IntPtr.Zero) isRec = true;

            }
        }

        /// <summary>
        /// 停止录像
        /// </summary>
        public void StopRecord()
        {
            // Does nothing unless a recording was started, so the close methods can always call
            // it.
            if (isRec)
            {
                if (_decoderType == 2)
                {
                    P2PSdkWrapper.RayDecSdk.DV264_DEC_StopRecord(_decFFHandle);
                }
                else if (_decoderType == 3)
                {
                    P2PSdkWrapper.H264Play.H264_PLAY_StopDataRecord(_h264Port);
                }
                else
                {
                    //关闭MP4编码器
                    if (_mp4Encoder != null && _mp4EncoderPtr != IntPtr.Zero)
                    {
                        _mp4Encoder.CloseMp4File(_mp4EncoderPtr);
                    }
                    // Pointer and encoder are cleared even when the file wasn't open, so a later
                    // StartRecord builds a new encoder.
                    _mp4EncoderPtr = System.IntPtr.Zero;
                    _mp4Encoder = null;
                }

                isRec = false;
            }
        }
        #region 预置点

        public void setPreset(int index)
        {
           // Same SDK call as movePreset; the last argument is 1 here and 0 there for the same
           // preset index. Neither checks _handle.
           P2PSdkWrapper.RayNetSdk.COM_AVD_DEV_PTZ_Ctrl_Preset(_handle, index, 1);
        
        }

        public void movePreset(int index)
        {
            P2PSdkWrapper.RayNetSdk.COM_AVD_DEV_PTZ_Ctrl_Preset(_handle, index, 0);
        }
        #endregion

        #region 焦距变大缩小

        public void zoomInFocus()
        {
            // Argument 0 here and 1 in zoomOutFocus select the zoom direction.
            P2PSdkWrapper.RayNetSdk.COM_AVD_DEV_PTZ_Ctrl_Zoom(_handle, 0);
        }

        public void zoomOutFocus()
        {
             P2PSdkWrapper.RayNetSdk.COM_AVD_DEV_PTZ_Ctrl_Zoom(_handle, 1);
        }
        #endregion
         /// <summary>
        /// 图传翻转
         /// </summary>
        /// <param name="iImgFlip"></param>
        public void setImgFlip(int iImgFlip)
        {
            // Passes the flip value straight to the device, with no check of _handle and no update
            // of isFlip.
            P2PSdkWrapper.RayNetSdk.COM_AVD_DEV_SetImgFlip(_handle, iImgFlip);
        }
        #endregion

        #region BackgroundWorker
        void bwConnectStatus_DoWork(object sender, DoWorkEventArgs e)
        {
            // -1 marks an open in progress; the close methods then skip CloseCamera.
            result = -1;
            bool isdns = (bool)e.Argument;
            int _connState_ = 0;

            try
            {
                //连接服务器
                if (isdns)
                {
                    // The SDK writes the new handle into _handle by ref; a return value of 1 means
                    // the open was accepted, anything else is a failure.
                    _connState_ = P2PSdkWrapper.RayNetSdk.COM_AVD_DEV_OpenCameraByDDNS(ref _handle, getServerURL(info.ServerURL), info.UID, 1, (uint)info.ChannelIndex);
                }
                else
                {
                    _connState_ = P2PSdkWrapper.RayNetSdk.COM_AVD_DEV_OpenCameraByDDNSV2(ref _handle, getServerURL(info.ServerURL), info.UID, info.UserName, info.Password, 1, (uint)info.ChannelIndex);
                }
            }
            catch (Exception ex)
            {
                result = 3;//连接失败
                RecConnectTimes += 1;
                PrireRex.Model.GlobalClass.log.Error(info.CamName + ":连接DDNS服务器004" + ex.ToString());
                _isConnected = false;
                // Cancelling its own worker is harmless, because the method returns at once; the
                // reconnect timer then reacts to the raised RecConnectTimes.
                bwConnectStatus.CancelAsync();
                return;
            }
            if (_connState_ != 1)
            {
                result = 3;//连接失败
                RecConnectTimes += 1;
                _isConnected = false;
                bwConnectStatus.CancelAsync();
                return;
            }

            // 13 means the open was accepted and the worker is waiting for events.
            result = 13;       //等待结果

            while (!bwConnectStatus.CancellationPending)
            {
                //查取返回信息
                int _eventId_ = P2PSdkWrapper.RayNetSdk.COM_AVD_DEV_EventNotify(_handle);

                switch (_eventId_)
                {
                    case 0://连接中
                        result = 0;
                        RecConnectTimes += 1;
                        break;
                    case 3://连接失败
                        result = 3;
                        RecConnectTimes += 1;
                        break;

                    // Event 5 is acted on in two passes. On the first, _isConnectVideo is false,
                    // so real play is requested and, when that returns 1, result becomes 5 and the
                    // flag is set. The next event 5 takes the first branch: it creates the
                    // decoder, sets result 6 and starts bwLiveStream.
                    case 5:
                        _isConnected = true;//连接成功
                        if (_isConnectVideo)//返回点击监控
                        {
                            // A still-running stream worker is cancelled and given one second to
                            // exit, because RunWorkerAsync below throws if it is still busy.
                            if (bwLiveStream.IsBusy && !bwLiveStream.CancellationPending)
                            {
                                bwLiveStream.CancelAsync();
                                Thread.Sleep(1000); 
                            }
                            //视频解码初始化
                            CreateVideoDecoder(_decoderType);
                            result = 6;
                            _isConnectVideo = false;
                            _isStartVideo = true;
                            bwLiveStream.RunWorkerAsync();
                        }
                        else
                        {
                            // In search mode real play is not started, but canSearch is still set
                            // so record queries may proceed.
                            if (!isSearch)
                            {
                                int _result_ = 0;
                                try
                                {
                                     _result_ = P2PSdkWrapper.RayNetSdk.COM_AVD_DEV_Start_Real_Play(_handle, (uint)codeStream);

                                }
                                catch (Exception ex)
                                {
                                    result = 3;
                                    RecConnectTimes += 1;
                                    PrireRex.Model.GlobalClass.log.Error(info.CamName + "打开实时视频流005:" + ex.ToString());
                                }
                               
                                if (_result_ == 1)
                                {
                                    result = 5;
                                    _isConnectVideo = true;
                                }
                            }
                            canSearch = true;

                        }


                        break;
                    // Event 23 is playback progress. With unPercent at -1 the resume point is
                    // timestamp/length × 100, e.g. timestamp 30 and length 120 give 25; a length
                    // of 0 or less gives 0.
                    case 23://回放进度事件
                        //根据断点续传
                        if (unPercent == -1)
                        {
                            int _t = P2PSdkWrapper.RayNetSdk.COM_AVD_DEV_Get_Timestamp(_handle);
                            int _all = (int)P2PSdkWrapper.RayNetSdk.COM_AVD_DEV_Get_Record_Len(_handle);
                            if (_all <= 0)
                                unPercent = 0;
                            else
                            {
                                unPercent = _t * 1.0 / _all * 100;
                                if (unPercent < 0)
                                    unPercent = 0;
                            }
                        }
                        // The seek only happens during playback and for a value in (0, 100]. The
                        // uint cast drops the fraction (25.9 seeks to 25), and unPercent is then
                        // cleared so the seek runs once.
                        if (unPercent > 0 && unPercent <= 100 && isPlayBack)
                        {
                           P2PSdkWrapper.RayNetSdk.COM_AVD_DEV_Seek_Play_Record(_handle, (uint)unPercent);
                            unPercent = 0;
                        }
                      
                        break;
                    default:
                        break;
                }

                // Once video is running the events matter less, so the poll slows from 100 ms to 5
                // s.
                if (_isStartVideo)//如果已经启动视频 隔久点再读
                {
                    System.Threading.Thread.Sleep(5000);
                }
                else
                {
                    System.Threading.Thread.Sleep(100);
                }
            }
            GC.Collect();
        }

        /// <summary>
        /// 处理视频流
        /// </summary>
        void bwLiveStream_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                int _len_ = 0;
                int sumNullCount = 0;
                int sumLen = 0;
                // Collects small packets for the DV264 path; 204800 bytes matches the unmanaged
                // block that each fetch fills.
                byte[] buffer = new byte[204800];
                while (!bwLiveStream.CancellationPending)
                {
                    lock (DecoderLock)
                    {
                        // A handle of 0 or below means the connection is gone, so the worker ends
                        // without setting e.Cancel.
                        if (_handle <= 0)
                            return;
                        // A fresh unmanaged block is allocated for each fetch and freed at the end
                        // of the same pass.
                        IntPtr _iPtrs = Marshal.AllocHGlobal(204800);

                        try
                        {
                            _len_ = P2PSdkWrapper.RayNetSdk.COM_AVD_DEV_GetVideoData(_handle, _iPtrs);
                        }
                        catch (Exception ex)
                        {
                            PrireRex.Model.GlobalClass.log.Error(info.CamName + ":获取视频流006" + ex.ToString());
                        }

                        // Empty reads are counted in a row: 21 to 299 set result 8, and 300 or
                        // more set result 9 with RecConnectTimes 3, so the timer closes and
                        // reconnects with a 30-second wait before the next try.
                        if (_len_ <= 0)
                        {
                            sumNullCount += 1;
                            if (sumNullCount > 20 && sumNullCount < 300)
                            {
                                result = 8;
                            }
                            else if (sumNullCount >= 300)
                            {
                                RecConnectTimes = 3;
                                result = 9;
                            }
                            System.Threading.Thread.Sleep(10);

                        }
                        // Only packets longer than 4 bytes are handled, because the next step
                        // reads the first five bytes.
                        if (_len_ > 4)
                        {
                            //先辨别视频与码流，若为码流 则不往下取
                            byte[] first = new byte[5];
                            Marshal.Copy(_iPtrs, first, 0, 5);

                            // When each of the first four bytes is nonzero and the fifth is not 1,
                            // the packet is loaded whole as an image file through Bitmap, and a
                            // packet Bitmap rejects is dropped; every other packet goes to the
                            // selected decoder.
                            if (first[0] != 0 && first[1] != 0 && first[2] != 0 && first[3] != 0 && first[4] != 1)
                            {
                                byte[] m_VideoByte = new byte[_len_];
                                Marshal.Copy(_iPtrs, m_VideoByte, 0, _len_);
                                try
                                {
                                    Bitmap viedoPlay = new Bitmap(new MemoryStream(m_VideoByte, 0, m_VideoByte.Length));

                                    m_Picture.BeginInvoke((MethodInvoker)delegate
                                    {
                                        m_Picture.Image = viedoPlay;
                                    });
                                }
                                catch
                                {
                                }
                            }
                            else
                            {
                                isPlay = true;//进入了播放状态
                                switch (_decoderType)
                                {
                                    case 0:  //H264C解码
                                        DecoderStream(_len_, _iPtrs);
                                        break;
                                    case 1:  //HI解码
                                        DecoderHiStream(_len_, _iPtrs);
                                        break;
                                    case 2:  //ffMpeg解码
                                        //解码要另个线程不能影响其它路视频流
                                        if (_decFFHandle != 0)
                                        {
                                            // DV264 input is merged: a packet of 31 bytes or less,
                                            // or any packet arriving while 1..31 bytes are held,
                                            // is appended to buffer. For example, a 20-byte packet
                                            // is held, and a following 1000-byte one makes 1020,
                                            // which is pinned, sent as one input and reset; a
                                            // 1000-byte packet with nothing held goes straight to
                                            // the decoder.
                                            if ((sumLen > 0 && sumLen <= 31) || _len_ <= 31)
                                            {
                                                Marshal.Copy(_iPtrs, buffer, sumLen, _len_);
                                                sumLen += _len_;
                                            }
                                            if (sumLen == 0)
                                            {
                                                P2PSdkWrapper.RayDecSdk.DV264_DEC_InputData(_decFFHandle, _iPtrs, (uint)_len_, 4);
                                            }
                                            else if (sumLen > 31)
                                            {
                                                GCHandle pinnedArray = GCHandle.Alloc(buffer, GCHandleType.Pinned);
                                                IntPtr buffPtr = pinnedArray.AddrOfPinnedObject();
                                                P2PSdkWrapper.RayDecSdk.DV264_DEC_InputData(_decFFHandle, buffPtr, (uint)sumLen, 4);
                                                pinnedArray.Free();
                                                sumLen = 0;
                                            }
                                        }
                                        break;
                                    case 3:   //H264Player解码
                                        DecoderH264PlayerDecoder(_len_, _iPtrs);
                                        break;
                                }
                                // Only decoder types 0 and 1 need this, since the DV264 and
                                // H264Play libraries write their own recording files.
                                if (isRec && _decoderType < 2)
                                {//编写录像文件
                                    if (_mp4Encoder != null && _mp4EncoderPtr != System.IntPtr.Zero)
                                    {
                                        byte[] m_VideoByte = new byte[_len_];
                                        Marshal.Copy(_iPtrs, m_VideoByte, 0, _len_);
                                        _mp4Encoder.WriteH264Data(_mp4EncoderPtr, m_VideoByte);
                                    }
                                }
                            }
                            //释放内存
                            GC.Collect();
                            // Any usable packet counts as healthy video: the failure counters are
                            // cleared and result becomes 7.
                            sumNullCount = 0;
                            RecConnectTimes = 0;
                            RecconSeconds = 0;
                            result = 7;
                        }

                        Marshal.FreeHGlobal(_iPtrs);
                        _iPtrs = IntPtr.Zero;

                     System.Threading.Thread.Sleep(10);
                    }
                }
                // Sets e.Cancel so the completion reports cancellation rather than a normal end.
                if (bwLiveStream.CancellationPending)
                {
                    isPlay = false;//退出播放状态
                    //停止视频处理
                    e.Cancel = true;
                } 
                //释放内存
                GC.Collect();
            }
            catch (Exception ex)
            {
                // A loop exception closes the whole player through CloseVideo, which also disposes
                // the control.
                PrireRex.Model.GlobalClass.log.Error(info.CamName + ":视频流循环007" + ex.ToString());
                isPlay = false;
                this.CloseVideo();
            }
        }

        /// <summary>
        /// 说话
        /// </summary>
        void bwTalk_DoWork(object sender, DoWorkEventArgs e)
        {
            while (!bwTalk.CancellationPending)
            {

                // Sends 1024-byte chunks only once that much has been captured; at 8000 Hz, 16-bit
                // mono that is 1024 / 16000 = 64 ms of speech per send.
                int _bufferCount = 1024;
                if (_audioIn != null)
                {

                    if (_audioIn.Available >= _bufferCount)
                    {
                        byte[] bufferBytel = new byte[_bufferCount];


                        _audioIn.Read(bufferBytel, 0, _bufferCount);

                        // The SDK takes an unmanaged pointer, so each chunk is copied out and the
                        // block is freed right after the send.
                        IntPtr _iPtrs = Marshal.AllocHGlobal(bufferBytel.Length);
                        Marshal.Copy(bufferBytel, 0, _iPtrs, bufferBytel.Length);
                        P2PSdkWrapper.RayNetSdk.COM_AVD_DEV_SendVoiceData(_handle, _iPtrs, (uint)_bufferCount);
                        Marshal.FreeHGlobal(_iPtrs);
                    }
                }


                System.Threading.Thread.Sleep(10);
            }

        }

        /// <summary>
        /// 监听
        /// </summary>
        void bwListen_DoWork(object sender, DoWorkEventArgs e)
        {
            while (!bwListen.CancellationPending)
            {
                // Asks for up to 640 bytes per pass, 40 ms of 8000 Hz 16-bit mono audio; only the
                // length the SDK returns is copied and played.
                int _bufferCount = 640;

                IntPtr _iPtrs = Marshal.AllocHGlobal(_bufferCount);
                int _len = P2PSdkWrapper.RayNetSdk.COM_AVD_DEV_GetAudioData(_handle, _bufferCount, _iPtrs);
                if (_len > 0 && _audioOut != null)
                {
                    byte[] m_AudioBytes = new byte[_len];
                    Marshal.Copy(_iPtrs, m_AudioBytes, 0, _len);
                    _audioOut.Write(m_AudioBytes, 0, m_AudioBytes.Length);
                }
                System.Threading.Thread.Sleep(20);
                Marshal.FreeHGlobal(_iPtrs);
            }
        }

         /// <summary>
        /// 监控连接状态
        /// </summary>
        void timer_ReconnSeccondTick(object sender, EventArgs e)
        {
            // When the wait has run out and failures are pending, the session is closed and the
            // next wait is set from the failure count: 1 gives 10 s, 2–3 give 30 s, 4–6 give 60 s,
            // 7–8 give 120 s, 9 or more give 180 s.
            if (RecconSeconds <= 0)
            {
                if (RecConnectTimes > 0)
                {

                    CloseVideo2();
                    RecconSeconds = 10;
                    if (RecConnectTimes >= 2)
                    {
                             RecconSeconds = 30;
                    }
                    if (RecConnectTimes >= 4)
                    {
                             RecconSeconds = 60;
                    }
                    if (RecConnectTimes >= 7)
                    {
                            RecconSeconds = 120;
                    }
                    if (RecConnectTimes >= 9)
                    {
                        RecconSeconds = 180;
                    }
                }
                // The reconnect starts immediately, and the wait only spaces out later attempts;
                // because the count also rises on every retry, the delay keeps growing until a
                // video packet resets it to 0.
                if (RecConnectTimes > 0)
                {
                    RecConnectTimes = RecConnectTimes + 1;
                                  
                    connectToServer();
                }
               
            }
            // Counts down on every tick, including the one that just set it, so a 10-second wait
            // first reads 9.
            if (RecconSeconds > 0)
                RecconSeconds = RecconSeconds - 1;
        }
        #endregion

        #region 视频解码器
        /// <summary>
        /// Maps 0–3 onto the four decoder setups; any other value creates nothing, and the stream
        /// loop then feeds no decoder.
        /// </summary>
        private void CreateVideoDecoder(int decodeType)
        {
            switch (decodeType)
            {
                case 0: //H264C解码
                    CreateStreamCoderDecoder();
                    break;
                case 1: //HI解码
                    CreateHiDecoder();
                    break;
                case 2: //ffMpeg解码
                    CreateFFMpegDecoder();
                    break;
                case 3: //H264Player解码
                    CreateH264PlayDecoder();
                    break;
            }
        }

        /// <summary>
        /// Must be called with the same type used for creation, since each Delete method only
        /// releases its own handle.
        /// </summary>
        private void DeleteVideoDecoder(int decodeType)
        {
            switch (decodeType)
            {
                case 0: //H264C解码
                    DeleteStreamCoderDecoder();
                    break;
                case 1: //HI解码
                    DeleteHiDecoder();
                    break;
                case 2: //ffMpeg解码
                    DeleteFFMpegDecoder();
                    break;
                case 3: //H264Player解码
                    DeleteH264PlayDecoder();
                    break;
            }
        }

        private void CreateHiDecoder()
        {
            // The limits are in 16-pixel macroblocks, so 120 × 80 allows frames up to 1920 × 1280;
            // uWorkMode 0x10 is the normal mode the frame-decode call below needs.
            P2PSdkWrapper.hi_h264api.hiH264_DEC_ATTR_S decAttr = new P2PSdkWrapper.hi_h264api.hiH264_DEC_ATTR_S
            {
                uPictureFormat = 0, //最终解码的图像格式。0: HI_FORMAT_YUV422;1: HI_FORMAT_YUV420
                uStreamInType = 0,  //码流类型。0 : H264; 1: H263，目前只支持H264。
                uPicWidthInMB = 120,//最大支持解码的码流图像宽度，以宏块个数为单位，即实际最大支持宽度/16。例如720P格式，则uPicWidthInMB = 1280/16= 80; D1格式，则uPicWidthInMB = 720/16= 45，CIF格式，则uPicWidthInMB = 352/16= 22；QCIF格式，则uPicWidthInMB = 180/16= 11。
                uPicHeightInMB = 80,//最大支持解码的码流图像高度，以宏块个数为单位，即实际最大支持宽度/16。例如720P格式，则uPicHeightInMB= 720/16= 45；D1_PAL格式，则uPicHeightInMB= 576/16= 36；CIF_PAL格式，则uPicHeightInMB= 288/16= 18；QCIF_PAL格式，则uPicHeightInMB= 144/16= 9。D1_NTSC为480；CIF_NTSC为240。
                uBufNum = 8,        //解码时使用的内部缓存的个数，建议为8
                uWorkMode = 0x10    //当前创建的解码器的工作模式，HI_H264DEC_WORK_MODE_NORMAL= 0x10， HI_H264HDEC_DATAIN_THEAD_MODE = 0x20 . 如果需要使用HiH264DecFrame函数接口，需设置成HI_H264DEC_WORK_NORMAL，如果需要使用HiH264DecThreadFrame接口，需设置成HI_H264DEC_DATAIN_THEAD_MODE。
            };

            _decHandle = P2PSdkWrapper.hi_h264api.Hi264DecCreate(ref decAttr);
            _decodeFrame = new P2PSdkWrapper.hi_h264api.hiH264_DEC_FRAME_S();
        }

        private void DecoderHiStream(int length, IntPtr ptrData)
        {
            try
            {
                if (_decHandle != IntPtr.Zero && ptrData != IntPtr.Zero)
                {
                    int _result = -1;
                    try
                    {
                        // The decode's return value drives the loop below: 0 with bError 0 means a
                        // frame is ready in _decodeFrame, and -1 leaves the loop.
                        _result = P2PSdkWrapper.hi_h264api.Hi264DecFrame(_decHandle, ptrData, (uint)length, 0, ref _decodeFrame, 1);
                    }
                    catch (Exception ex)
                    {
                        PrireRex.Model.GlobalClass.log.Error(info.CamName + ":解码视频流00B01" + ex.ToString());
                    }

                    while (_result != -1)
                    {
                        if (_result == 0)
                        {
                            if (_decodeFrame.bError == 0)
                            {
                                _frameWidth =(int)(_decodeFrame.uWidth);
                                _frameHeight = (int)_decodeFrame.uHeight;

                                uint size_y, size_u, size_v;
                                // Planes are sized from the strides: Y is height × YStride and
                                // each chroma plane height × UVStride / 2, e.g. 720 rows with
                                // strides 1280 and 640 give 921600 and 230400 bytes.
                                size_y = (_decodeFrame.uHeight) * _decodeFrame.uYStride;
                                size_u = (_decodeFrame.uHeight) * (_decodeFrame.uUVStride) / 2;
                                size_v = size_u;

                                byte[] yData = new byte[size_y];
                                byte[] uData = new byte[size_u];
                                byte[] vData = new byte[size_v];

                                byte[] data_yuv = new byte[size_y + size_u + size_v];

                                Marshal.Copy(_decodeFrame.pY, yData, 0, (int)size_y);
                                Marshal.Copy(_decodeFrame.pU, uData, 0, (int)size_u);
                                Marshal.Copy(_decodeFrame.pV, vData, 0, (int)size_v);

                                // Y comes first, then V, then U, which is the YV12 order that
                                // ColorSpaceConversion.YV12ToRGB is given.
                                Array.Copy(yData, data_yuv, size_y);
                                Array.Copy(vData, 0, data_yuv, size_y, size_u);
                                Array.Copy(uData, 0, data_yuv, size_y + size_u, size_v);

                                ArraySegment<byte> outputAS = ColorSpaceConversion.YV12ToRGB(new ArraySegment<byte>(data_yuv), (int)_decodeFrame.uWidth, (int)_decodeFrame.uHeight);

                                Bitmap m_Bitmap = GarriTor.Tools.Visuals.ByteArrayToBitmap_RGB24((int)_decodeFrame.uWidth, (int)_decodeFrame.uHeight, outputAS.Array);
                                m_Picture.BeginInvoke((MethodInvoker)delegate
                                {
                                    m_Picture.Image = m_Bitmap;
                                    m_Picture.SizeMode = PictureBoxSizeMode.StretchImage;
                                });
                            }
                        }

                        try
                        {
                            // A call with no input data is made after each frame; since _result is
                            // then forced to -1, the loop body runs at most once per packet.
                            _result = P2PSdkWrapper.hi_h264api.Hi264DecFrame(_decHandle, IntPtr.Zero, 0, 0, ref _decodeFrame, 0);
                        }
                        catch (Exception ex)
                        {
                            PrireRex.Model.GlobalClass.log.Error(info.CamName + ":解码视频流00B02" + ex.ToString());
                        }
                        _result = -1;
                        GC.Collect();
                    }

                }
            }
            catch (Exception ex)
            {
                PrireRex.Model.GlobalClass.log.Error(info.CamName + ":解码视频流00B" + ex.ToString());
            }
        }

        private void DeleteHiDecoder()
        {
            // Puts the placeholder image back, centred, so the box doesn't keep the last frame
            // after the decoder is gone.
            if (_decHandle != IntPtr.Zero)
            {
                P2PSdkWrapper.hi_h264api.Hi264DecDestroy(_decHandle);//删除之后变为NULL
                _decHandle = IntPtr.Zero;
                m_Picture.Image = Resources.recplayvideo;
                m_Picture.SizeMode = PictureBoxSizeMode.CenterImage;
            }
        }

        /// <summary>
        /// 创建FFMpeg解码器
        /// </summary>
        private void CreateFFMpegDecoder()
        {
            // The DV264 decoder renders straight into the info.picHanele window, so frames from
            // this path never pass through m_Picture.
            if (_decFFHandle == 0)
                _decFFHandle = P2PSdkWrapper.RayDecSdk.DV264_DEC_Init(info.picHanele, Marshal.StringToHGlobalAnsi(info.CamName));
        }

        private void DecoderFFMpegStream(int length, IntPtr ptrData)
        {
            try
            {
                if (_decFFHandle != 0)
                {
                    try
                    {
                        // Uses the same mode value 4 as the live loop's inline DV264 path.
                        P2PSdkWrapper.RayDecSdk.DV264_DEC_InputData(_decFFHandle, ptrData, (uint)length, 4);

                    }
                    catch (Exception ex)
                    {
                        PrireRex.Model.GlobalClass.log.Error(info.CamName + ":解码视频流008" + ex.ToString());
                    }
                }

            }
            catch (Exception ex)
            {
                PrireRex.Model.GlobalClass.log.Error(info.CamName + ":解码视频流009" + ex.ToString());
            }
        }

        private void DeleteFFMpegDecoder()
        {
            // Resetting to 0 lets CreateFFMpegDecoder create a new decoder on the next session.
            if (_decFFHandle != 0)
            {
                P2PSdkWrapper.RayDecSdk.DV264_DEC_Release(_decFFHandle);
                _decFFHandle = 0;
            }
        }

        /// <summary>
        /// 创建StreamCoder解码器
        /// </summary>
        private void CreateStreamCoderDecoder()
        {

        }

        private void DecoderStream(int length, IntPtr ptrData)
        {
            try
            {
                byte[] m_VideoByte = new byte[length];
                Marshal.Copy(ptrData, m_VideoByte, 0, length);


                // The H264Decoder is built from the first packet; the frame size is taken only if
                // Init succeeds, otherwise it stays at its previous value while decoding goes on.
                if (_videoDecoder == null)
                {
                    _videoDecoder = new H264Decoder();
                    if (_videoDecoder.Init(m_VideoByte))
                    {
                       _frameHeight = _videoDecoder.InputHeight;
                       _frameWidth = _videoDecoder.InputWidth;
                    }
                }
                if (m_VideoByte != null && m_VideoByte.Length > 0)
                {
                    // Decode returns RGB24 bytes for a finished frame or null when none is ready,
                    // so not every packet updates the picture.
                    byte[] buffergd = _videoDecoder.Decode(m_VideoByte);

                    if (buffergd != null)
                    {
                        Bitmap viedoPlay = GarriTor.Tools.Visuals.ByteArrayToBitmap_RGB24(_frameWidth, _frameHeight, buffergd);

                        m_Picture.BeginInvoke((MethodInvoker)delegate
                        {
                            m_Picture.Image = viedoPlay;
                            m_Picture.SizeMode = PictureBoxSizeMode.StretchImage;
                        });
                    }
                }
               
                  

            }
            catch (Exception ex)
            {
                PrireRex.Model.GlobalClass.log.Error(info.CamName + ":解码流010" + ex.ToString());
            }
            GC.Collect();
        }

        /// <summary>
        /// 把图片放大或者缩小 
        /// 去掉缩小的
        /// </summary>
        /// <param name="baseBitmap"></param>
        /// <returns></returns>
        private Bitmap ZoomOutBitmap(Bitmap baseBitmap)
        {
            // Returns the bitmap unchanged when the box is more than 20 px short of the frame size
            // in neither direction, otherwise a bicubic copy at the box size; e.g. a 1280×720
            // frame in a 640×360 box is scaled down.
            if (m_Picture.Width > (_frameWidth - 20) && m_Picture.Height > (_frameHeight - 20))
            {
                return baseBitmap;
            }
            else
            {
                Bitmap displayImage = new Bitmap(m_Picture.Width, m_Picture.Height);
                Graphics graphics = Graphics.FromImage(displayImage);  //这里比较关键，用已有的图片初始化一个画图工具。
                graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                graphics.DrawImage(baseBitmap, new Rectangle(0, 0, m_Picture.Width, m_Picture.Height), new Rectangle(0, 0, baseBitmap.Width, baseBitmap.Height), GraphicsUnit.Pixel);
                graphics.Dispose();
                return displayImage;
            }
        }

        private void DeleteStreamCoderDecoder()
        {
            // Also restores the centred placeholder, as DeleteHiDecoder does.
            if (_videoDecoder != null)
            {
                ((IDisposable)_videoDecoder).Dispose();
                _videoDecoder = null;
                m_Picture.Image =  EvriTo.WinControl.Properties.Resources.recplayvideo;
                m_Picture.SizeMode = PictureBoxSizeMode.CenterImage;
            }
        }

        /// <summary>
        /// 创建H264Play解码器
        /// </summary>
        private void CreateH264PlayDecoder()
        {

            bool _placyRet;
            // The steps are chained: get a port, set real-time mode 0, open a stream with a
            // 921600-byte buffer, then play into info.picHanele; each runs only if the one before
            // returned true.
            lock (locker)
            {
                _placyRet = P2PSdkWrapper.H264Play.H264_PLAY_GetPort(ref _h264Port);
                if (_placyRet)
                {

                    try
                    {
                        _placyRet = P2PSdkWrapper.H264Play.H264_PLAY_SetStreamOpenMode(_h264Port, 0);//置为实时方式
                        if (_placyRet)
                        {
                            _placyRet = P2PSdkWrapper.H264Play.H264_PLAY_OpenStream(_h264Port, 0, 0, 921600);
                            if (_placyRet)
                            {
                                _placyRet = P2PSdkWrapper.H264Play.H264_PLAY_Play(_h264Port, info.picHanele);
                            }
                        }
                    }
                    catch(Exception ex)
                    {
                        PrireRex.Model.GlobalClass.log.Error("创建解码：" + ex.ToString());
                    }
                }
            }
        }

        private void DecoderH264PlayerDecoder(int length, IntPtr ptrData)
        {
            // Every packet is described with a fixed 15 fps and packet type 1, whatever the stream
            // really carries.
            P2PSdkWrapper.H264Play.STDH264_PACKET_INFO stdH264 = new P2PSdkWrapper.H264Play.STDH264_PACKET_INFO();
            stdH264.dwFrameRate = 15;
            stdH264.nPacketType = 1;
            stdH264.dwPacketSize = (uint)length;
            stdH264.pPacketBuffer = ptrData;
            try
            {
                P2PSdkWrapper.H264Play.H264_PLAY_InputStdH264Data(_h264Port, ref stdH264);
            }
            catch (Exception ex)
            {
                PrireRex.Model.GlobalClass.log.Error("解码：" + ex.ToString());
            }
        }

        private void DeleteH264PlayDecoder()
        {
            bool ironRet;
            // Stops decoding, closes the stream and frees the port in that order; the port is set
            // to 0 even if one of the calls throws.
            lock (locker)
            {
                //先释放控件资源
                if (_h264Port > 0)
                {
                    try
                    {
                        //关闭解码器的端口
                        ironRet = P2PSdkWrapper.H264Play.H264_PLAY_Stop(_h264Port);//停止解码
                        ironRet = P2PSdkWrapper.H264Play.H264_PLAY_CloseStream(_h264Port);//关闭码流
                        ironRet = P2PSdkWrapper.H264Play.H264_PLAY_FreePort(_h264Port);
                    }
                    catch (Exception ex)
                    {
                        PrireRex.Model.GlobalClass.log.Error("删除解码：" + ex.ToString());
                    }
                    _h264Port = 0;
                }
            }
        }
        #endregion

        #region 编程录像

        /// <summary>
        /// 获取录像储存状态
        /// </summary>
        /// <param name="status">1:关闭 2:正常 3:无SD卡</param>
        /// <returns></returns>
        public int getRecordStatus()
        {
            // Sends the query first, then polls for the reply up to 10 times with 500 ms sleeps,
            // about 5 s in all.
            int _flag = P2PSdkWrapper.RayNetSdk.COM_AVD_DEV_RecordStatus_Query(_handle);

            int recordStatus = 0;
            string queryReturn = null;
            int count = 0;
            while (queryReturn == null && count++ < 10)//需等返回，最多等5秒
            {
                queryReturn = P2PSdkWrapper.RayNetSdk.COM_AVD_DEV_Get_RecordStatus(_handle);
                System.Threading.Thread.Sleep(500);

            }
            if (!string.IsNullOrEmpty(queryReturn))
            {
                // The regex takes record_flag and storage_flag from the reply text and needs a
                // comma after each value.
                Regex reg = new Regex("\"record_flag\":(.*?),\"storage_flag\":(.*?),");
                if (reg.IsMatch(queryReturn))
                {
                    Match m = reg.Match(queryReturn);
                    if (m != null && m.Groups.Count == 3)
                    {
                        string _record_flag = m.Groups[1].Value;
                        string _storage_flag = m.Groups[2].Value;
                        int _temp = 0;
                        // The mapping is: storage_flag 1 with record_flag 1 gives 3, storage_flag
                        // 1 with another numeric record_flag gives 2, any other numeric
                        // storage_flag gives 1, and no reply or a non-numeric value leaves 0.
                        if (int.TryParse(_storage_flag, out _temp))
                        {
                            if (_temp == 1)
                            {
                                _temp = 0;
                                if (int.TryParse(_record_flag, out _temp))
                                {
                                    if (_temp == 1)
                                    {
                                        recordStatus = 3;
                                    }
                                    else
                                    {
                                        recordStatus = 2;
                                    }
                                }
                            }
                            else
                            {
                                recordStatus = 1;
                            }
                        }
                    }

                }


            }
            return recordStatus;
        }

        /// <summary>
        /// 查询录像
        /// </summary>
        /// <param name="startTime">开始时间yyyyMMddHH</param>
        /// <param name="endTime">结束时间yyyyMMddHH</param>
        /// <param name="index">起始位置</param>
        /// <param name="npage">查询数量</param>
        /// <returns></returns>
        public List<RecordFile> SearchRecord(string startTime, string endTime, ushort index, ushort npage)
        {

            // Live play is stopped and the stream worker cancelled before searching; the device is
            // then in search use until RealPlay restarts video.
            if (_isStartVideo)
            {
                P2PSdkWrapper.RayNetSdk.COM_AVD_DEV_Stop_Real_Play(_handle);
                _isStartVideo = false;

                if (bwLiveStream.IsBusy)
                {
                    bwLiveStream.CancelAsync();
                }
            }

            List<RecordFile> arrayReturn = new List<RecordFile>();
            int _flag = 0;
            try
            {
                // A throwing search call leaves _flag at 0, and the method returns null instead of
                // an empty list.
                _flag = P2PSdkWrapper.RayNetSdk.COM_AVD_DEV_Search(_handle, 0, startTime, endTime, index, npage);
            }
            catch
            {

            }
            if (_flag == 1)
            {
                int _strLen = 0;
                isNullResult = true;
                int count = 0;
                // Empty replies are retried every 200 ms, and the 12th one returns the empty list
                // (about 2.2 s); a throwing fetch returns null, and closing the player ends the
                // wait.
                while (isNullResult)//需要循环等数据返回
                {
                    string queryReturn = "";
                    try
                    {
                        queryReturn = P2PSdkWrapper.RayNetSdk.COM_AVD_DEV_Get_Search_Data(_handle, ref _strLen);
                    }
                    catch (Exception)
                    {
                        return null;
                    }
                    if (_strLen <= 0)//无数据
                    {
                        if (count > 10)
                            return arrayReturn;//题示无数据
                        count += 1;
                        System.Threading.Thread.Sleep(200);
                        continue;
                    }


                    if (!string.IsNullOrEmpty(queryReturn))
                    {
                        isNullResult = false;

                        // The reply is JSON read into RecordData; files are added only when Size
                        // is above 0, and each gets Desc in the form Path|Size.
                        RecordData rd = JsonConvert.DeserializeObject<RecordData>(queryReturn);
                        if (rd != null && rd.Size > 0)
                        {
 
                            foreach (RecordFile file in rd.Array)
                            {
                                file.Desc = file.Path+"|"+file.Size;
                                arrayReturn.Add(file);
                            }
                        }
                    }
                }
                return arrayReturn;
            }
            else
                return null;
        }

        /// <summary>
        /// 实时播放
        /// </summary>
        public void RealPlay()
        {
            // Coming from playback, the decoder already exists and only the record stream is
            // stopped; otherwise a decoder is created first.
            if (isPlayBack)
            {
                P2PSdkWrapper.RayNetSdk.COM_AVD_DEV_Stop_Play_Record(_handle);
                isPlayBack = false;
            }
            else
            {
                CreateVideoDecoder(_decoderType);

            }
            if (!_isStartVideo)
            {
                int _flag = 0;
                try
                {
                    _flag = P2PSdkWrapper.RayNetSdk.COM_AVD_DEV_Start_Real_Play(_handle, (uint)codeStream);
                }
                catch { }

                // StartVideo does nothing if the stream worker is still running, so the existing
                // loop just carries on with the live data.
                if (_flag == 1)
                {
                    StartVideo();
                    _isStartVideo = true;
                    _isConnectVideo = false;
                }
            }

        }


        /// <summary>
        /// 回放
        /// </summary>
        /// <param name="path">录像文件名(YYYY.MM.DD.HH.MM.SS-YYYY.MM.DD.HH.MM.SS)</param>
        /// <param name="_unPercent">回放起始进度百分比，-1 为断点续传</param>
        public void PlayBack(string path, double _unPercent = 0)
        {
            // During playback the current record is stopped, and the new one starts only if that
            // stop returned 1. Otherwise running real play is stopped and its decoder reused, or a
            // decoder is created when nothing was playing.
            if (isPlayBack)
            {
                if (P2PSdkWrapper.RayNetSdk.COM_AVD_DEV_Stop_Play_Record(_handle) == 1)
                {
                    isPlayBack = false;
                }

            }
            else
            {
                if (isPlay)
                {
                    P2PSdkWrapper.RayNetSdk.COM_AVD_DEV_Stop_Real_Play(_handle);
                    isPlay = false;
                 

                }else
                CreateVideoDecoder(_decoderType);
            }
            if (!isPlayBack)
            {
                int _flag = 0;
                try
                {
                    _flag = P2PSdkWrapper.RayNetSdk.COM_AVD_DEV_Start_Play_Record(_handle, path);
                }
                catch
                {
                    _flag = 0;
                }
                if (_flag == 1)
                {
                    isPlayBack = true;
                    // The start percent is stored for the connection worker, which applies it on
                    // the next progress event; -1 there means resume from the device timestamp.
                    unPercent = _unPercent;
                    StartVideo();
                    _isConnectVideo = false;
                }
            }
        }

        /// <summary>
        /// 停止回放
        /// </summary>
        public void StopPlayBack()
        {
            // isPlayBack is cleared only when the device confirms the stop with 1.
            if (isPlayBack)
            {

                if (P2PSdkWrapper.RayNetSdk.COM_AVD_DEV_Stop_Play_Record(_handle) == 1)
                {
                    isPlayBack = false;
                }
            }
        }

        #region 下载文件  2014-12-12
        /// <summary>
        /// Set by COM_AVD_DEV_Start_Download and passed to every data fetch and to the final stop.
        /// </summary>
        private uint _downloadHandle = 0;
        public bool _isFinish = false;
        int _currentSize = 0;
        int FileSize = 0;
        /// <summary>
        /// The device download is requested first; the local file is prepared and the worker
        /// started only when that request returns 1 and no download is already running.
        /// </summary>
        public void DownLoadCardRecord(string savePath, string FilePath, int _FileSize)
        {
            FileSize = _FileSize;
            int _flag = P2PSdkWrapper.RayNetSdk.COM_AVD_DEV_Start_Download(_handle, FilePath, 0, ref _downloadHandle);
            if (_flag == 1)
            {
                if (!this.bwDownload.IsBusy)
                {
                    _filePath = Path.Combine(savePath, FilePath);
                    _isFinish = false;
                    //判断写入那个文件
                    if (System.IO.File.Exists(_filePath))
                    {
                        // An existing file is opened with _lopen only to test whether another
                        // process holds it; if not, the handle is closed and the file deleted so
                        // that the download starts from empty.
                        IntPtr vHandle = _lopen(_filePath, OF_READWRITE | OF_SHARE_DENY_NONE);//判断已有文件或目录是否已在被其他进程访问
                        if (vHandle == HFILE_ERROR)
                        {
                            MessageBox.Show("文件被占用！");
                            return;
                        }
                        CloseHandle(vHandle);
                        System.IO.File.Delete(_filePath);
                    }

                    _currentSize = 0;
                    // FileShare.Read lets other readers open the file while the download is being
                    // written into it.
                    _fs = new FileStream(_filePath, FileMode.Create, FileAccess.ReadWrite, FileShare.Read);
                    //写入每行判断
                    _bw = new BinaryWriter(_fs);

                    bwDownload.RunWorkerAsync(_filePath);
                }
            }

        }
        void bwDownload_DoWork(object sender, DoWorkEventArgs e)
        {
            int count = 0;
            // Reads chunks of up to 1400 bytes. A return of -1 finishes only once the received
            // bytes reach the expected FileSize, so an early -1 just polls again.
            while (!bwDownload.CancellationPending && !_isFinish)
            {
                IntPtr _iPtrs = Marshal.AllocHGlobal(1400);
                int _flag = P2PSdkWrapper.RayNetSdk.COM_AVD_DEV_Get_Download_Data(_handle, _downloadHandle, _iPtrs);
                if (_flag == -1)
                {
                    if (_currentSize >= FileSize)
                       _isFinish = true;
                }
                else
                {
                    if (_flag > 0)
                    {
                        _currentSize += _flag;
                        byte[] _value = new byte[_flag];
                        Marshal.Copy(_iPtrs, _value, 0, _value.Length);
                        _bw.Write(_value);
                        bwDownload.ReportProgress(_currentSize);
                    }
                    else
                    {
                        // Zero or other negative returns are retried every 100 ms; the count is
                        // kept across the whole download, so the 21st such return ends the worker.
                        if (count > 20)
                        {
                            Marshal.FreeHGlobal(_iPtrs);
                            return;
                        }
                        count += 1;
                        System.Threading.Thread.Sleep(100);
                    }
                }
                Marshal.FreeHGlobal(_iPtrs);

            }
        }

        void bwDownload_ProgressChanged(object sender, ProgressChangedEventArgs e)
        { 
        }

        /// <summary>
        /// Runs however the worker ended. It clears the path only after a complete download, then
        /// flushes and closes the file and stops the download on the device.
        /// </summary>
        void bwDownload_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (_isFinish)
            {
                _filePath = "";
            }
            if (_bw != null)
            {
                _bw.Flush();
                _bw.Close();
            }

            if (_fs != null)
            {
                _fs.Close();
            }
            int _flag = P2PSdkWrapper.RayNetSdk.COM_AVD_DEV_Stop_Download(_handle, _downloadHandle);
        }
        /// <summary>
        /// 二进制写文件函数
        /// </summary>
        /// <param name="lpPathName">文件名，如 "c://test.txt"</param>
        /// <param name="iReadWrite">写方式： OF_READWRITE = 2 读写; OF_SHARE_DENY_NONE = 0x40 共享读写 </param>
        /// <returns>返回写文件的句柄，需要关闭之</returns>
        [DllImport("kernel32.dll", EntryPoint = "_lopen")]
        public static extern IntPtr _lopen(string lpPathName, int iReadWrite);
        /// <summary>
        /// 关闭二进制流文件
        /// </summary>
        /// <param name="hObject">函数_lopen的句柄</param>
        [DllImport("kernel32.dll", EntryPoint = "CloseHandle")]
        public static extern bool CloseHandle(IntPtr hObject);
        #endregion
        #endregion
    }
}
