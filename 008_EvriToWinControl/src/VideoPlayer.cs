/*
 * A WinForms control that runs one camera session through RayNetSdk and lays listen, talk, MP4
 * recording, snapshots, PTZ commands, record search, playback and download over the single handle
 * in _handle. Five BackgroundWorkers carry the work. bwConnectStatus retries the open and then
 * polls device events, and it starts bwLiveStream once a decoder exists. bwLiveStream pulls chunks
 * and sends each either to the JPEG path or to one of four decoders picked by
 * cameraItem.DecoderType, while bwListen and bwTalk move audio and bwDownload writes a remote
 * recording to disk. The flags on cameraItem (IsInit, IsConnected, IsPlaying, IsRecording,
 * IsListening and others) are shared by all threads and guard every public call, so Init must
 * succeed before connectToServer, and CloseVideo undoes the whole chain.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Collections.Generic;

using PrireRex.Model;
using AudioLibrary;
using P2PSdkWrapper;
using System.Runtime.InteropServices;
using GarriTor.Decoder;
using GarriTor.ColorSpace;
using GarriTor.Tools;
using Newtonsoft.Json;


namespace EvriTo.WinControl
{
   public class VideoPlayer : UserControl
    {
       /// <summary>
       /// StartRecordDownload uses _lopen to test whether an existing target file can be opened for
       /// read/write before deleting it, and CloseHandle releases that test handle at once.
       /// </summary>
       [DllImport("kernel32.dll")]  
       public static extern IntPtr _lopen(string lpPathName, int iReadWrite);  
       [DllImport("kernel32.dll")]  
       public static extern bool CloseHandle(IntPtr hObject);  
       /// <summary>
       /// These flags are OR'ed in StartRecordDownload, giving 2 | 0x40 = 0x42.
       /// </summary>
       public const int OF_READWRITE = 2;  
       public const int OF_SHARE_DENY_NONE = 0x40;  
       /// <summary>
       /// _lopen returns this value on failure, and StartRecordDownload compares against it to
       /// detect a file it cannot open.
       /// </summary>
       public readonly IntPtr HFILE_ERROR = new IntPtr(-1);  

       /// <summary>
       /// The control's own window handle, captured in the constructor. RayDecSdk (type 2) and
       /// H264Play (type 3) receive it and draw into the window themselves, so for those decoders
       /// BackgroundImage is never set.
       /// </summary>
       IntPtr picHanele;
       /// <summary>
       /// Created in connectToServer on the first output and input device at 8000 Hz, 16-bit, mono,
       /// left null when no device exists, and released in ClearDispose.
       /// </summary>
       AudioOut _audioOut;
       AudioIn _audioIn;

       //解码相关
       int _frameWidth;
       /// <summary>
       /// Set by the GarriTor and hi_h264api paths from the decoded stream. DecoderStream builds
       /// every Bitmap with these dimensions.
       /// </summary>
       int _frameHeight;


       /// <summary>
       /// The GarriTor decoder for DecoderType 0. It is created on the first chunk in DecoderStream
       /// and disposed and nulled in DeleteStreamCoderDecoder.
       /// </summary>
       VideoDecoderBase _videoDecoder;
       /// <summary>
       /// The hi_h264api decoder handle, where IntPtr.Zero means none. DecoderHiStream skips
       /// decoding while it is zero.
       /// </summary>
       IntPtr _decHandle;
       /// <summary>
       /// Output frame filled by reference on each Hi264DecFrame call and reused across calls. Its
       /// plane pointers are only read right after a call that returns 0.
       /// </summary>
       hi_h264api.hiH264_DEC_FRAME_S _decodeFrame;

       /// <summary>
       /// The RayDecSdk handle, where 0 means no decoder. CreateFFMpegDecoder reuses a non-zero
       /// handle instead of creating another.
       /// </summary>
       uint _decFFHandle;

       //录像相关
       Mp4Encoder _mp4Encoder;
       /// <summary>
       /// The open MP4 file, where IntPtr.Zero means not recording. bwLiveStream writes to it from
       /// its own thread and StopRecord closes it from the caller's thread.
       /// </summary>
       IntPtr _mp4EncoderPtr;

       /// <summary>
       /// The camera session handle, written by reference in ConnectOpenCamera. Most methods treat
       /// 0 as "no session", and CloseVideo resets it to 0.
       /// </summary>
       int _handle = -1;
       //是否是第二次播放视频
       bool _isSecondTime = false;
       //direct 解码用
       int _h264Port;

       //是否已经关闭
       bool _isFinish = false;
       /// <summary>
       /// Running total of downloaded bytes, reset in StartRecordDownload. bwDownload reports this
       /// total as its progress value.
       /// </summary>
       int _currentSize = 0;

       private object DecoderLock = new object();
       /// <summary>
       /// The create, decode and delete dispatchers all take this lock. StopVideo can call
       /// DeleteVideoDecoder from another thread while bwLiveStream is still inside a decode,
       /// because CancelAsync is only seen at the top of the loop, so the delete waits for the
       /// frame in progress.
       /// </summary>
       private object H264DecoderLock = new object();

       #region 线程相关变量

       /// <summary>
       /// Each worker is started with RunWorkerAsync only after an IsBusy check, and stopped only
       /// by CancelAsync, which its loop observes between iterations.
       /// </summary>
       BackgroundWorker bwConnectStatus;
       BackgroundWorker bwLiveStream;
       BackgroundWorker bwListen;
       BackgroundWorker bwTalk;
       BackgroundWorker bwDownload;
       #endregion

       /// <summary>
       /// The download session handle, filled by COM_AVD_DEV_Start_Download. _fs and _bw are opened
       /// in StartRecordDownload and closed in bwDownload_RunWorkerCompleted, which also passes
       /// this handle to COM_AVD_DEV_Stop_Download.
       /// </summary>
       private uint _downloadHandle;
       FileStream _fs;
       BinaryWriter _bw;

       #region UI

       /// <summary>
       /// A strip docked at the bottom that holds the status label, the download label and the four
       /// buttons. SetTipVisibility shows it while connecting and hides it when the connect worker
       /// ends normally.
       /// </summary>
       private Panel plTip;
       private Label lbdown;
       private Label lbTip;
       private PictureBox picTalk;
       private PictureBox picListen;
       private PictureBox picCapture;
       private PictureBox picVideo;

        #endregion

       /// <summary>
       /// Holds every state flag these methods test and set, and is dereferenced without null
       /// checks, so it must be assigned before any method or button click runs.
       /// </summary>
       private CameraItemInfo _cameraItem;

       /// <summary>
       /// When true, event 5 in the connect loop only marks the camera connected and does not start
       /// live video.
       /// </summary>
       private bool _isQueryRecord;

       private string _photoPath;

       private string _videoPath;

       private int _reNum;

       public CameraItemInfo cameraItem { get => _cameraItem; set => _cameraItem = value; }
       public bool IsQueryRecord { get => _isQueryRecord; set => _isQueryRecord = value; }
       /// <summary>
       /// Joined to the rest of the photo path by plain concatenation, so it needs a trailing
       /// directory separator.
       /// </summary>
       public string PhotoPath { get => _photoPath; set => _photoPath = value; }
       /// <summary>
       /// Used as a file name stem: StartRecord appends ".mp4" to it.
       /// </summary>
       public string VideoPath { get => _videoPath; set => _videoPath = value; }

       /// <summary>
       /// Attempt counter for the connect loop, reset to 0 at the start of each run.
       /// </summary>
       public int reNum { get => _reNum; set => _reNum = value; }
       public int VideoNum { get => videoNum; set => videoNum = value; }

       int videoNum = 1;

       #region 构造函数
       /// <summary>
       /// Builds the child controls and turns on user painting with double buffering, so that
       /// frequent BackgroundImage replacement is painted off-screen. It captures the window
       /// handle, wires the four buttons and creates the five workers; nothing touches the camera
       /// until connectToServer runs.
       /// </summary>
       public VideoPlayer()
       {
           InitializeComponent();
           this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer, true);
           this.UpdateStyles();
           this.DoubleBuffered = true;

           // Reading Control.Handle creates the window if it does not exist yet. The native
           // decoders need a real window to draw into.
           this.picHanele = this.Handle;
           this.IsQueryRecord = false;
           // Kept hidden until bwConnectStatus shows it during connection.
           this.plTip.Visible = false;

           this.picVideo.Click += new EventHandler(picVideo_Click);
           this.picTalk.Click += new EventHandler(picTalk_Click);
           this.picListen.Click += new EventHandler(picListen_Click);
           this.picCapture.Click += new EventHandler(picCapture_Click);


           #region ;bwConnectStatus

           // Cancellation support lets CloseVideo stop the event loop. The loop exits only at its
           // next 100 ms check.
           bwConnectStatus = new BackgroundWorker();
           bwConnectStatus.WorkerReportsProgress = true;
           bwConnectStatus.WorkerSupportsCancellation = true;
           bwConnectStatus.DoWork += new DoWorkEventHandler(bwConnectStatus_DoWork);
           bwConnectStatus.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bwConnectStatus_RunWorkerCompleted);
           #endregion

           #region bwLiveStream

           bwLiveStream = new BackgroundWorker();
           bwLiveStream.WorkerReportsProgress = true;
           bwLiveStream.WorkerSupportsCancellation = true;
           bwLiveStream.DoWork += new DoWorkEventHandler(bwLiveStream_DoWork);
           bwLiveStream.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bwLiveStream_RunWorkerCompleted);
           #endregion

           #region bwListen

           bwListen = new BackgroundWorker();
           bwListen.WorkerReportsProgress = true;
           bwListen.WorkerSupportsCancellation = true;
           bwListen.DoWork += new DoWorkEventHandler(bwListen_DoWork);
           bwListen.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bwListen_RunWorkerCompleted);

           #endregion
            
           #region bwTalk

           bwTalk = new BackgroundWorker();
           bwTalk.WorkerReportsProgress = true;
           bwTalk.WorkerSupportsCancellation = true;
           bwTalk.DoWork += new DoWorkEventHandler(bwTalk_DoWork);
           bwTalk.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bwTalk_RunWorkerCompleted);

           #endregion

           #region bwDownload

           // This is the only worker with a ProgressChanged handler, and the progress value it
           // carries is a byte count, not a percentage.
           bwDownload = new BackgroundWorker();
           bwDownload.WorkerReportsProgress = true;
           bwDownload.WorkerSupportsCancellation = true;
           bwDownload.DoWork += new DoWorkEventHandler(bwDownload_DoWork);
           bwDownload.ProgressChanged += new ProgressChangedEventHandler(bwDownload_ProgressChanged);
           bwDownload.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bwDownload_RunWorkerCompleted);
           #endregion


       }
       #endregion

       #region 录像 拍照 监听 对讲 回调函数
       private void picCapture_Click(object sender, EventArgs e)
       {
           // The name is PhotoPath, then the camera name as a subfolder, then a timestamp with
           // one-second resolution plus ".jpg". Two clicks within the same second target the same
           // file.
           CapturePhoto(PhotoPath + Path.Combine(cameraItem.CameraName, DateTime.Now.ToString("yyyyMMddHHmmss") + ".jpg"));
       }

       private void picListen_Click(object sender, EventArgs e)
       {
           // The button only starts listening. A second click returns false from StartListen
           // because IsListening is already true.
           StartListen();
       }

       private void picTalk_Click(object sender, EventArgs e)
       {
           StartTalk();  

       }

       /// <summary>
       /// While a recording runs, StartRecord returns false, so this button cannot stop a
       /// recording.
       /// </summary>
       private void picVideo_Click(object sender, EventArgs e)
       {
           StartRecord(VideoPath);
       }

       #endregion
        #region
        /// <summary>
        /// 方向控制
        /// </summary>
        /// <param name="command">按键</param>
        /// <param name="iSpeed">速度</param>
        /// <returns></returns>
        public bool PtzControl(int command, int iSpeed)
       {
           // A closed session, an uninitialised SDK or a lost connection makes this return false
           // without calling the SDK.
           if (_handle == 0 || !cameraItem.IsInit || !cameraItem.IsConnected)
               return false;
           // Commands 10 and 11 act as a toggle pair. Whichever is requested, the one sent depends
           // on cameraItem.Flip: Flip 0 sends 11 and sets Flip to 1 on success, and the next call
           // then sends 10 and sets it back to 0.
           if(command==10||command==11)
           {
               if (cameraItem.Flip == 0)
                   command = 11;
               else
                   command = 10;
           }

           // The SDK calls in this class report success as 1, and any other value is treated as
           // failure.
           if (RayNetSdk.COM_AVD_DEV_PTZ_Ctrl_Standard(_handle, (uint)command, (uint)iSpeed) == 1)
           {
               if (command == 11)
                   cameraItem.Flip = 1;
               else if(command==10)
                   cameraItem.Flip = 0;
               return true;
           }
           return false;
       }

       /// <summary>
       /// 开始监听
       /// </summary>
       /// <returns></returns>
       public bool StartListen()
       {
           // Listening needs a playing video and CanListen, which connectToServer sets only when
           // it created _audioOut. A call while already listening returns false.
           if (_handle == 0 || !cameraItem.IsInit || !cameraItem.IsConnected || !cameraItem.IsPlaying || !cameraItem.CanListen || cameraItem.IsListening)
               return false;
           // On success the flag is set before the worker starts, because bwListen_DoWork returns
           // at once unless IsListening is true.
           if (RayNetSdk.COM_AVD_DEV_StartListen(_handle) == 1)
           {
               cameraItem.IsListening = true;

               picListen.BackgroundImage = Properties.Resources.listener;

               if (!bwListen.IsBusy)
               {
                   bwListen.RunWorkerAsync();
                   return true;
               }
           }
           // This is reached when the SDK call fails, or when bwListen is still busy from an
           // earlier session. In both cases the flag and icon are reset and any running worker is
           // asked to stop.
           cameraItem.IsListening = false;
           picListen.BackgroundImage = Properties.Resources.nolistener; 
           if (bwListen.IsBusy)
           {
               bwListen.CancelAsync();
           }
           return false;
       }


       /// <summary>
       /// 停止监听
       /// </summary>
       public bool StopListen()
       {
           // The guards mirror StartListen but require IsListening, so a stop without a running
           // listen returns false.
           if (_handle == 0 || !cameraItem.IsInit || !cameraItem.IsConnected || !cameraItem.IsPlaying || !cameraItem.CanListen || !cameraItem.IsListening)
               return false;
           if (RayNetSdk.COM_AVD_DEV_StopListen(_handle) == 1)
           {
               cameraItem.IsListening = false;

               picListen.BackgroundImage = Properties.Resources.nolistener;

               if (bwListen.IsBusy)
                   bwListen.CancelAsync();

               return true;
           }
           else
           {
               // When the SDK refuses to stop, audio is still flowing, so the icon goes back to
               // the listening image.
               picListen.BackgroundImage = Properties.Resources.listener;
               return false;
           }
       }
       /// <summary>
       /// 开始对讲
       /// </summary>
       public bool StartTalk()
       {
           // Talking needs CanTalk, which connectToServer sets only when it created _audioIn. A
           // playing video is required as well.
           if (_handle == 0 || !cameraItem.IsInit || !cameraItem.IsConnected || !cameraItem.IsPlaying || !cameraItem.CanTalk || cameraItem.IsTalking)
               return false;
           if (RayNetSdk.COM_AVD_DEV_StartVoice(_handle) == 1)
           {
               cameraItem.IsTalking = true;
               picTalk.BackgroundImage = Properties.Resources.talk;
               // Unlike StartListen, a bwTalk that is already running still counts as success. Its
               // loop keeps sending for as long as IsTalking stays true.
               if (!bwTalk.IsBusy)
               {
                   bwTalk.RunWorkerAsync();
               }
               return true;
           }
           else
           {
               cameraItem.IsTalking = false;
               picTalk.BackgroundImage = Properties.Resources.notalk;
               if (bwTalk.IsBusy)
               {
                   bwTalk.CancelAsync();
               }
               return false;
           }
       }

       /// <summary>
       /// 停止对讲
       /// </summary>
       public bool StopTalk()
       {
           // The guards mirror StartTalk but require IsTalking.
           if (_handle == 0 || !cameraItem.IsInit || !cameraItem.IsConnected || !cameraItem.IsPlaying || !cameraItem.CanTalk || !cameraItem.IsTalking)
               return false;
           if (RayNetSdk.COM_AVD_DEV_StopVoice(_handle) == 1)
           {
               cameraItem.IsTalking = false;
               picTalk.BackgroundImage = Properties.Resources.notalk;
               if (bwTalk.IsBusy)
                   bwTalk.CancelAsync();
               return true;
           }
           else
           {
               picTalk.BackgroundImage = Properties.Resources.talk;
               return false;
           }
       }
       /// <summary>
       /// 开始录像
       /// </summary>
       /// <param name="fileName"></param>
       public bool StartRecord(string fileName)
       {
           // Recording needs a playing stream. A second call while recording returns false, so
           // only one MP4 file is open at a time.
           if (_handle == 0 || !cameraItem.IsInit || !cameraItem.IsConnected || cameraItem.IsRecording || !cameraItem.IsPlaying)
               return false;

           _mp4Encoder = new Mp4Encoder();
           // This only opens the file with fixed parameters. Frames are appended later by
           // bwLiveStream: WriteJpegData for JPEG chunks and WriteH264Data for all others.
           _mp4EncoderPtr = _mp4Encoder.CreateMp4File(fileName + ".mp4", 1024, 768, 90000, 25);

           if (_mp4EncoderPtr != IntPtr.Zero)
           {
               cameraItem.IsRecording = true;
               picVideo.BackgroundImage = Properties.Resources.recstopvideo;
               return true;
           }
           else
           {
               cameraItem.IsRecording = false;
               picVideo.BackgroundImage = Properties.Resources.recplayvideo;
               return false;
           }
       }

       /// <summary>
       /// 停止录像
       /// </summary>
       public bool StopRecord()
       {
           if (_handle == 0 || !cameraItem.IsInit || !cameraItem.IsConnected || !cameraItem.IsRecording || !cameraItem.IsPlaying)
               return false;

           // The file is closed only if both the encoder object and its handle exist, and both are
           // then cleared so bwLiveStream stops writing.
           if (_mp4Encoder != null && _mp4EncoderPtr != IntPtr.Zero)
           {
               _mp4Encoder.CloseMp4File(_mp4EncoderPtr);
           }

           _mp4EncoderPtr = IntPtr.Zero;
           _mp4Encoder = null;

           cameraItem.IsRecording = false;
           picVideo.BackgroundImage = Properties.Resources.recplayvideo;

           return true;
       }
       /// <summary>
       /// 设置预置位调用
       /// </summary>
       /// <param name="index"></param>
       public void setPreset(int index)
       {
           // setPreset and movePreset differ only in the last argument, 1 here and 0 in
           // movePreset. Neither checks the session state.
           RayNetSdk.COM_AVD_DEV_PTZ_Ctrl_Preset(_handle, index, 1);
       }

       /// <summary>
       /// 转动预置位
       /// </summary>
       /// <param name="index"></param>
       public void movePreset(int index)
       {
           RayNetSdk.COM_AVD_DEV_PTZ_Ctrl_Preset(_handle, index, 0);
       }

       /// <summary>
       /// 焦距小
       /// </summary>
       public void zoomInFocus()
       {
           // zoomInFocus passes 0 and zoomOutFocus passes 1 to the same SDK call.
           RayNetSdk.COM_AVD_DEV_PTZ_Ctrl_Zoom(_handle, 0);
       }

       /// <summary>
       /// 焦距大
       /// </summary>
       public void zoomOutFocus()
       {
           RayNetSdk.COM_AVD_DEV_PTZ_Ctrl_Zoom(_handle, 1);
       }
       /// <summary>
       /// 6120图像翻转
       /// </summary>
       /// <param name="iImgFlip"></param>
       public void setImgFlip(int iImgFlip)
       {
           // The SDK call is skipped when the requested value already matches Flip. This Flip is
           // the same value PtzControl toggles.
           if (iImgFlip == cameraItem.Flip)
               return;
           if (RayNetSdk.COM_AVD_DEV_SetImgFlip(_handle, iImgFlip) == 1)
           {
               cameraItem.Flip = iImgFlip;
           }
       }
       /// <summary>
       /// 拍照
       /// </summary>
       /// <param name="fileName"></param>
       public void CapturePhoto(string fileName)
       {
           // The snapshot source depends on the decoder. Type 2 asks RayDecSdk to save, type 3
           // asks H264Play, and every other type saves the control's current BackgroundImage.
           if (cameraItem.DecoderType == 2)
           {
               // The file name is handed to RayDecSdk as an ANSI copy in unmanaged memory.
               RayDecSdk.DV264_DEC_Capture(_decFFHandle, Marshal.StringToHGlobalAnsi(fileName));
           }
           else if (cameraItem.DecoderType == 3)
           {
               H264Play.H264_PLAY_CatchPic(_h264Port, fileName, 1);
           }
           else
           {
               // For types 0 and 1 the BackgroundImage is the thumbnail scaled to the control's
               // size, so the saved JPEG has the control's dimensions, not the stream's. For JPEG
               // frames it is the full received image.
               this.UIThread(() =>
               {
                   this.BackgroundImage.Save(fileName, System.Drawing.Imaging.ImageFormat.Jpeg);
               });
           }
       }
       /// <summary>
       /// 获取视频
       /// </summary>
       /// <returns></returns>
       private bool StartVideo()
       {
           // A call while already playing returns false.
           if (_handle == 0 || !cameraItem.IsInit || !cameraItem.IsConnected || cameraItem.IsPlaying)
               return false;
           if (RayNetSdk.COM_AVD_DEV_Start_Real_Play(_handle, 0) == 1)
           {
               // Success does not start the stream here. It sets _isSecondTime, so the connect
               // loop's next event 5 creates the decoder and starts bwLiveStream; RealPlay starts
               // bwLiveStream directly as well.
               _isSecondTime = true;

               return true;
           }
           else
           {
               cameraItem.IsPlaying = false;
               return false;
           }
       }

       /// <summary>
       /// 停止视频
       /// </summary>
       public bool StopVideo()
       {
           // A call when nothing is playing returns false.
           if (_handle == 0 || !cameraItem.IsInit || !cameraItem.IsConnected || !cameraItem.IsPlaying)
               return false;
           // CancelAsync is only a request: the stream loop may still be decoding a chunk, and
           // DeleteVideoDecoder waits for it through H264DecoderLock.
           if (bwLiveStream.IsBusy)
           {
               bwLiveStream.CancelAsync();
           }
           try
           {
               int res = RayNetSdk.COM_AVD_DEV_Stop_Real_Play(_handle);
               // The decoder is deleted by the DecoderType current at this moment.
               DeleteVideoDecoder(cameraItem.DecoderType);

               cameraItem.IsPlaying = false;
               return true;
           }
           catch (Exception ex)
           {
               GlobalClass.log.Error("停止播放 销毁解码器" + ex.ToString());
               return false;
           }

       }

       #region ;bwConnectStatus
       /// <summary>
       /// Runs in two phases. It retries the camera open until it succeeds or gives up, then polls
       /// device events every 100 ms until cancelled, closing or the session is gone. Only cases 0
       /// and 3 end it with e.Cancel set, and that is what triggers an automatic reconnect.
       /// </summary>
       private void bwConnectStatus_DoWork(object sender, DoWorkEventArgs e)
       {
           // log.txt is resolved against the current directory and deleted once it exceeds 1048576
           // bytes (1024 × 1024).
           FileInfo fileInfo = new FileInfo("log.txt");

           if (fileInfo.Exists && fileInfo.Length > 1048576)
           {
               fileInfo.Delete();
           }

           // Without a server and UID there is nothing to open. The worker ends normally, so the
           // completion handler only hides the tip panel.
           if (string.IsNullOrEmpty(cameraItem.ServerURL) || string.IsNullOrEmpty(cameraItem.UID))
               return;

           SetTipVisibility(true);
           SetTipText("正在连接设备，请稍等...");
           // Trace of the retry loop: failures while reNum is 0 to 9 show the reconnect count, at
           // 10 a warning is shown but trying continues, and the failure at 21 returns. That is 22
           // open attempts with no pause between them, and the normal return means no reconnect
           // follows.
           reNum = 0;
           try
           {
               //连接
               while (!ConnectOpenCamera())
               {
                   if (bwConnectStatus.CancellationPending)
                   {
                       return;
                   }
                 
                   if(reNum<10)
                       SetTipText("连接服务器失败，正在重连.." + reNum.ToString());

                   if (reNum == 10)
                   {
                       SetTipText("设备可能不在线");
                   }
                   else if (reNum > 20)
                   {
                       SetTipText("设备可能不在线");
                       return;
                   }
                   reNum++;
               }
               // CloseVideo calls COM_AVD_DEV_CloseCamera only when IsOpening is set.
               cameraItem.IsOpening = true;
           }
           catch (Exception ex)
           {
               GlobalClass.log.Error("链接DDNS出错：" + ex.ToString());
               return;
           }

           // The event loop. Every exit by return skips the GC call below, which runs only when
           // the loop ends through CancellationPending.
           while (!bwConnectStatus.CancellationPending)
           {
               int result=-1;
               // Leaving here is a normal completion, so the completion handler hides the tip and
               // does not reconnect.
               if (_handle == 0 || !cameraItem.IsInit)
                   return;

               try
               {
                   // If the call throws, result stays -1 and falls to the default case, so the
                   // loop just sleeps and polls again.
                   result = RayNetSdk.COM_AVD_DEV_EventNotify(_handle);
               }
               catch (Exception ex)
               {
                   GlobalClass.log.Error("COM_AVD_DEV_EventNotify错误：" + ex.ToString());
               }

               // CloseVideo sets IsClosing while it tears down. The check comes after the SDK
               // call, so an event that arrives during teardown is ignored.
               if (cameraItem.IsClosing)
                   return;

               switch (result)
               {
                   case 0://摄像头会话断开
                       {
                           // Setting e.Cancel makes RunWorkerCompleted see Cancelled. It then runs
                           // CloseVideo(true) and starts this worker again, which is the reconnect
                           // path; a stop through CancelAsync never sets it.
                           e.Cancel = true;
                           SetTipText("摄像头会话断开!");
                           return;
                       }
                   case 3://设备连接失败
                       {
                           e.Cancel = true;
                           cameraItem.IsConnected = false;
                           SetTipText("设备连接失败!");
                           return;
                       }
                   // Live video starts in two steps across repeated event 5 notifications. The
                   // first, with _isSecondTime false, calls StartVideo; the next, after StartVideo
                   // succeeded, builds the decoder and launches bwLiveStream.
                   case 5://正常应答
                       {
                           cameraItem.IsConnected = true;
                           SetTipText("摄像头打开成功!");
                           if (!IsQueryRecord)
                           {
                               if (_isSecondTime)
                               {
                                   _isSecondTime = false;
                                   if (CreateVideoDecoder(cameraItem.DecoderType))
                                   {
                                       // An earlier stream worker gets 500 ms to notice
                                       // cancellation. If it is still busy afterwards, the IsBusy
                                       // check below skips starting a new one.
                                       if (bwLiveStream.IsBusy)
                                       {
                                           bwLiveStream.CancelAsync();
                                           System.Threading.Thread.Sleep(500);
                                       }
                                       cameraItem.IsPlaying = true;
                                       if (!bwConnectStatus.CancellationPending)
                                       {
                                           if (!bwLiveStream.IsBusy)
                                           {
                                               bwLiveStream.RunWorkerAsync();
                                           }
                                       }
                                   }
                                   else
                                   { //解码建立失败。直接返回
                                       // Decoder creation failed. The loop ends without e.Cancel,
                                       // so no automatic reconnect follows.
                                       cameraItem.IsConnected = false;
                                       SetTipText("创建解码器失败");
                                       return;
                                   }
                               }
                               else
                               {
                                   StartVideo();
                               }
                           }
                           break;
                       }
                   case 9://用户认证等待应答
                       {
                           break;
                       }
                   case 12://用户认证错误
                       {
                           break;
                       }
                   case 18://录像检索应答
                       {
                           break;
                       }
                   // UnPercent is a playback position in percent. -1 asks for it to be computed
                   // from the device timestamp and record length, and a value in (0, 100] is a
                   // seek waiting to be sent. For example, timestamp 30 over length 120 gives 25,
                   // which seeks to 25 and resets UnPercent to 0, so the seek is sent once.
                   case 23://录像检索数据
                       {
                           //进度条
                           if (cameraItem.UnPercent == -1)
                           {
                               //得到时间戳
                               int timestamp = RayNetSdk.COM_AVD_DEV_Get_Timestamp(_handle);

                               int iLen = (int)RayNetSdk.COM_AVD_DEV_Get_Record_Len(_handle);

                              
                               if (iLen <= 0)
                                   cameraItem.UnPercent=0;
                               else
                               {
                                   cameraItem.UnPercent = timestamp*1.0 / iLen * 100;

                                   if (cameraItem.UnPercent < 0)
                                       cameraItem.UnPercent = 0;

                               }
                           }

                           // The (uint) cast truncates, so 25.7 seeks to 25. A seek is sent only
                           // during record playback, and a value of 0 means nothing is pending.
                           if (cameraItem.UnPercent > 0 &&
                               cameraItem.UnPercent <= 100 &&
                               cameraItem.IsRecordPlaybacking)
                           {
                               RayNetSdk.COM_AVD_DEV_Seek_Play_Record(_handle, (uint)cameraItem.UnPercent);
                               cameraItem.UnPercent = 0;
                           }

                           break;
                       }
                   case 24://停止录像检索应答
                       {
                           break;
                       }
                   case 25://强制停止检索应答
                       {
                           break;
                       }
                   case 26://暂停录像回放应答
                       {
                           break;
                       }
                   case 27://录像回放完成通知
                       {
                           break;
                       }
                   case 28://录像回放会话断开
                       {
                           break;
                       }
                   case 29://录像回放报文无效
                       {
                           break;
                       }
                   case 36://设置录像回放成功
                       {
                           break;
                       }
                   case 37://设置录像回放失败
                       {
                           break;
                       }
                   case 51://强制退出
                       {
                           break;
                       }
                   case 61://下载录像回放
                       {
                           break;
                       }
                   case 62://下载录像经受到数据时
                       {
                           break;
                       }

                   default:
                       {
                           break;
                       }
               }

               // This fixes the polling interval at 100 ms, which also sets how fast the two-step
               // video start and cancellation respond.
               System.Threading.Thread.Sleep(100);
           }
           // Reached only when CancellationPending ends the loop.
           System.GC.Collect();

       }

       /// <summary>
       /// Cancelled is true only when DoWork set e.Cancel (session closed or device connection
       /// failed). It closes while keeping audio devices and workers, then restarts the connect
       /// loop. A normal end just hides the tip panel.
       /// </summary>
       private void bwConnectStatus_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
       {
           if (e.Cancelled)
           {
               CloseVideo(true);

               if(!bwConnectStatus.IsBusy)
                   bwConnectStatus.RunWorkerAsync();
           }
           else
               SetTipVisibility(false);
       }
       #endregion

       #region bwLiveStream

       /// <summary>
       /// Runs the receive loop for live and playback video. Each pass allocates a 204800-byte
       /// native buffer, asks the SDK for one chunk, and shows it as a JPEG or passes it to the
       /// active decoder, then frees the buffer and sleeps 10 ms. Ending with e.Cancel set leads
       /// the completion handler to close and reconnect.
       /// </summary>
       private void bwLiveStream_DoWork(object sender, DoWorkEventArgs e)
       {
           try
           {
               cameraItem.IsPlaying = true;

               int dataLength = 0;
               int lengthCount = 0;
               int tempLength = 0;
               // This managed buffer gathers chunks of 31 bytes or fewer together with the chunk
               // that follows them, so they reach the decoder as one piece.
               byte[] data = new byte[204800];
               while (!bwLiveStream.CancellationPending)
               {

                   if (_handle == 0 || !cameraItem.IsInit || !cameraItem.IsConnected)
                       return;

                   if (cameraItem.IsClosing)
                       return;

                   // The native buffer is allocated fresh each pass and freed near the end of the
                   // same pass.
                   IntPtr ptrData = Marshal.AllocHGlobal(204800);

                   try
                   {
                       dataLength = RayNetSdk.COM_AVD_DEV_GetVideoData(_handle, ptrData);


                   }
                   catch (Exception ex)
                   {
                       GlobalClass.log.Error(cameraItem.CameraName + ":获取视频流006" + ex.ToString());
                   }
                   // Each empty read costs about 20 ms (10 ms here plus 10 ms at the loop end).
                   // From the 21st miss in a row a weak-network tip is shown, and after 500 misses
                   // in a row, roughly 10 s plus SDK time, the loop ends cancelled. Any received
                   // chunk resets the count.
                   if (dataLength <= 0)
                   {
                       lengthCount++;
                       if (lengthCount > 20 && lengthCount < 500)
                           SetTipText("网络不给力!");
                       else if (lengthCount >= 500)
                       {
                           SetTipText("网络异常！");
                           e.Cancel = true;
                           return;
                       }

                       System.Threading.Thread.Sleep(10);
                   }
                   else
                   {
                       byte[] imgData = new byte[dataLength];
                       Marshal.Copy(ptrData, imgData, 0, dataLength);

                       //解码jpeg
                       if (imgData.Length > 4 && imgData[0] != 0x00 && imgData[1] != 0x00 && imgData[2] != 0x00 && imgData[3] != 0x00 && imgData[4] != 0x01)
                       {
                           Bitmap bmp = new Bitmap(new System.IO.MemoryStream(imgData, 0, imgData.Length));

                           lock (bmp)
                           {
                               this.UIThread(() =>
                               {
                                   this.BackgroundImage = bmp;

                               });
                           }

                           // While recording, the received JPEG bytes are written as they are.
                           if (cameraItem.IsRecording)
                           {
                               if (_mp4Encoder != null && _mp4EncoderPtr != IntPtr.Zero)
                               {
                                   _mp4Encoder.WriteJpegData(_mp4EncoderPtr, imgData);
                               }
                           }

                       }
                       else
                       {
                           //一个完整的数据分两次发送
                           if (tempLength > 0 && tempLength <= 31
                               || dataLength <= 31)
                           {
                               Marshal.Copy(ptrData, data, tempLength, dataLength);
                               tempLength += dataLength;
                           }

                           if (tempLength == 0)
                           {
                               DecoderVideoStream(dataLength, ptrData);
                           }
                           else if (tempLength > 31)
                           {
                               // The array is pinned so that the native decoder gets a fixed
                               // address. The pin is released right after the synchronous decode
                               // call returns.
                               GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);

                               IntPtr aptr = handle.AddrOfPinnedObject();
                               DecoderVideoStream(tempLength, aptr);
                               handle.Free();

                               tempLength = 0;
                           }

                           // Every received chunk goes to the MP4 file as it arrives, including
                           // the small ones still waiting in data.
                           if (cameraItem.IsRecording)
                           {
                               if (_mp4Encoder != null && _mp4EncoderPtr != IntPtr.Zero)
                               {
                                   _mp4Encoder.WriteH264Data(_mp4EncoderPtr, imgData);
                               }
                           }
                       }

                       if (cameraItem.IsRecordPlaybacking)
                       {
                           SetTipText(cameraItem.CameraName + ":视频录像回放中！");
                       }
                       else
                       {
                           SetTipText(cameraItem.CameraName + ":视频播放中！");
                       }

                       System.GC.Collect();

                       lengthCount = 0;
                   }

                   if (ptrData != IntPtr.Zero)
                   {
                       Marshal.FreeHGlobal(ptrData);
                       ptrData = IntPtr.Zero;
                   }
                   System.Threading.Thread.Sleep(10);
               }
           }
           catch (Exception ex)
           {
               // Any exception ends the loop as cancelled, which the completion handler treats
               // like a lost network and reconnects.
               GlobalClass.log.Error(cameraItem.CameraName + ":视频流循环007" + ex.ToString());
               e.Cancel = true;
               return;
           }

           System.GC.Collect();
       }

       /// <summary>
       /// IsPlaying is cleared on every exit. A cancelled end (500 empty reads or an exception)
       /// closes with reconnect = true and restarts the connect loop if it is not running.
       /// </summary>
       private void bwLiveStream_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
       {
           cameraItem.IsPlaying = false;
           if (e.Cancelled)
           {
               CloseVideo(true);
               if (!bwConnectStatus.IsBusy)
                   bwConnectStatus.RunWorkerAsync();

           }
       }
       #endregion

       #region respond to bwTalk

       /// <summary>
       /// Every 10 ms, when at least 1024 bytes of microphone audio are buffered, exactly 1024 are
       /// read and sent. At 8000 Hz, 16-bit mono (16000 bytes/s) each send carries 64 ms of audio.
       /// The loop returns as soon as any guard flag drops, for example when StopTalk clears
       /// IsTalking.
       /// </summary>
       void bwTalk_DoWork(object sender, DoWorkEventArgs e)
       {
           while (!bwTalk.CancellationPending)
           {
               if (_handle == 0 || !cameraItem.IsInit || !cameraItem.IsConnected || !cameraItem.IsPlaying || !cameraItem.CanTalk || !cameraItem.IsTalking)
                   return;

               // The fixed chunk size. Less than 1024 buffered bytes waits for the next pass
               // instead of sending a short packet.
               int sendLenth = 1024;

               if (_audioIn != null)
               {
                   if (_audioIn.Available >= sendLenth)
                   {
                       byte[] buffer = new byte[sendLenth];
                       _audioIn.Read(buffer, 0, sendLenth);

                       // The SDK takes a native pointer, so the chunk is copied to unmanaged
                       // memory and freed right after the send.
                       IntPtr ptrData = Marshal.AllocHGlobal(buffer.Length);
                       Marshal.Copy(buffer, 0, ptrData, buffer.Length);
                       RayNetSdk.COM_AVD_DEV_SendVoiceData(_handle, ptrData, (uint)sendLenth);


                       Marshal.FreeHGlobal(ptrData);

                   }
               }

               System.Threading.Thread.Sleep(10);
           }
       }

       void bwTalk_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
       {

       }

       #endregion

       #region respond to bwListen

       /// <summary>
       /// Polls the SDK for up to 1024 bytes of received audio every 20 ms and plays what arrives
       /// on _audioOut, which was opened at 8000 Hz, 16-bit mono. A read of 0 or less plays
       /// nothing.
       /// </summary>
       void bwListen_DoWork(object sender, DoWorkEventArgs e)
       {

           while (!bwListen.CancellationPending)
           {
               // CanListen is set only when connectToServer created _audioOut, and StartListen
               // requires it, so while this guard passes the Write below has a device.
               if (_handle == 0 || !cameraItem.IsInit || !cameraItem.IsConnected || !cameraItem.IsPlaying || !cameraItem.CanListen || !cameraItem.IsListening)
                   return;

               int recLength = 1024;

               IntPtr ptrData = Marshal.AllocHGlobal(recLength);

               int iLen = RayNetSdk.COM_AVD_DEV_GetAudioData(_handle, recLength, ptrData);
               if (iLen > 0)
               {
                   byte[] buffer = new byte[iLen];

                   Marshal.Copy(ptrData, buffer, 0, iLen);

                   _audioOut.Write(buffer, 0, buffer.Length);

               }

               System.Threading.Thread.Sleep(20);
               // The buffer is freed after the pause, once per pass, whether or not any audio
               // arrived.
               Marshal.FreeHGlobal(ptrData);
           }

       }

       void bwListen_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
       {

       }

       #endregion

       #region 私有方法

       /// <summary>
       /// Opens the session by CameraType: 1 uses the DDNS call with server and UID, 0 the V2 call
       /// that also sends user name and password, and 2 the distribute call that takes the channel
       /// before the constant 1. Any other type leaves ret at 0, so every attempt fails. Success is
       /// ret == 1, with _handle set through the reference.
       /// </summary>
       private bool ConnectOpenCamera()
       {
           //step1: open camera
           int ret = 0;
           try
           {
               // An exception counts as a failed attempt, so the connect loop retries.
               if (cameraItem.CameraType == 1)
               {
                   ret = RayNetSdk.COM_AVD_DEV_OpenCameraByDDNS(ref _handle, cameraItem.ServerURL, cameraItem.UID, 1, (uint)cameraItem.ChannelIndex);
               }
               else if (cameraItem.CameraType == 0)
               {
                   ret = RayNetSdk.COM_AVD_DEV_OpenCameraByDDNSV2(ref _handle, cameraItem.ServerURL, cameraItem.UID, cameraItem.UserName, cameraItem.Password, 1, (uint)cameraItem.ChannelIndex);
               }
               else if (cameraItem.CameraType == 2)
               {
                   ret = RayNetSdk.COM_AVD_DEV_OpenCameraByDistribute(ref _handle,cameraItem.ServerURL, cameraItem.UID, cameraItem.UserName, cameraItem.Password, cameraItem.ChannelIndex, 1);
               }
           }
           catch (Exception ex)
           {
               ret = 0;
               GlobalClass.log.Error(cameraItem.CameraName + ":连接DDNS服务器004" + ex.ToString());
               return false;
           }


           //step2
           if (ret != 1)
           {
               return false;
           }
           return true;
       }

       /// <summary>
       /// Called from the workers and from UI-thread methods alike. Each label update goes through
       /// UIThread.
       /// </summary>
       private void SetTipText(string text)
       {
           this.UIThread(
                       () =>
                       {
                           this.lbTip.Text = text;
                       }

               );
       }

       /// <summary>
       /// lbdown sits inside plTip, so download messages are visible only while that panel is
       /// shown.
       /// </summary>
       private void SetDwonTipText(string text)
       {
           this.UIThread(
                       () =>
                       {
                           this.lbdown.Text = text;
                       }

               );
       }

       /// <summary>
       /// plTip also holds the four buttons, so hiding it hides them too.
       /// </summary>
       private void SetTipVisibility(bool visibility)
       {
           this.UIThread(
               () =>
               {
                   this.plTip.Visible = visibility;
               }

               );
       }


       /// <summary>
       /// 初始化
       /// </summary>
       /// <returns></returns>
       public bool Init()
       {
           // Does nothing when cameraItem already reports IsInit, and sets the flag only when the
           // SDK init returns 1.
           if (cameraItem.IsInit)
               return true;
           if (RayNetSdk.COM_AVD_DEV_Init() == 1)
           {
               cameraItem.IsInit = true;

               return true;
           }
           return false;
       }
       /// <summary>
       /// 释放
       /// </summary>
       /// <returns></returns>
       public bool Unit()
       {
           // The mirror of Init. When not initialised it returns true without calling the SDK.
           if (!cameraItem.IsInit)
               return true;
           if (RayNetSdk.COM_AVD_DEV_DeInit() == 1)
           {
               cameraItem.IsInit = false;
               return true;
           }

           return false;
       }


       /// <summary>
       /// 连接服务器
       /// </summary>
       public void connectToServer()
       {
           // IsClosing is cleared first so the new workers do not stop at their closing checks.
           cameraItem.IsClosing = false;

           if (string.IsNullOrEmpty(cameraItem.ServerURL) || string.IsNullOrEmpty(cameraItem.UID))
           {
               return;
           }

           // Without Init, or while a connect run is still active, this call does nothing.
           if (!cameraItem.IsInit || bwConnectStatus.IsBusy)
               return;

           // An existing connection is fully closed first, audio devices included; they are
           // created again just below.
           if (cameraItem.IsConnected)
               CloseVideo(false);
           // CanListen and CanTalk record whether a device was found, and StartListen and
           // StartTalk refuse to start without them.
           if (AudioOut.Devices.Length > 0)
           {
               _audioOut = new AudioOut(AudioOut.Devices[0], 8000, 16, 1);
               cameraItem.CanListen = true;
           }
           else
           {
               cameraItem.CanListen = false;
           }
           if (AudioIn.Devices.Length > 0)
           {
               _audioIn = new AudioIn(AudioIn.Devices[0], 8000, 16, 1);
               cameraItem.CanTalk = true;
           }
           else
           {
               cameraItem.CanTalk = false;
           }

           // Everything after this, from opening the camera to starting video, happens on
           // bwConnectStatus.
           bwConnectStatus.RunWorkerAsync();

       }

       /// <summary>
       /// 关闭视频
       /// </summary>
       public void CloseVideo(bool reconnect=false)
       {
         
           // The order matters. Workers are first asked to stop, then playback, download,
           // recording, listening and talking are stopped while IsConnected is still true, because
           // each of their guards requires it. Video stops next, then the camera closes, and only
           // then is IsConnected cleared.
           try
           {
               SetTipText("正在关闭中，请稍后");
               if (bwConnectStatus.IsBusy)
               {
                   bwConnectStatus.CancelAsync();
               }

               if (bwLiveStream.IsBusy)
               {
                   bwLiveStream.CancelAsync();
               }


               // Each stop runs only if its flag is set, so the steps can run in any combination.
               if (cameraItem.IsRecordPlaybacking)
               {
                   StopPlayBack();
               }

               if (cameraItem.IsRecordDownloading)
               {
                   StopRecordDownload();
               }

               if (cameraItem.IsRecording)
               {
                   StopRecord();
               }

               if (cameraItem.IsListening)
               {
                   StopListen();
               }

               if (cameraItem.IsTalking)
               {
                   StopTalk();
               }


               // StopVideo also deletes the decoder under H264DecoderLock, waiting for a decode in
               // progress.
               if (cameraItem.IsConnected)
               {
                   StopVideo();
               }

               // The camera is closed only if an open succeeded in the connect loop. _handle is
               // zeroed either way just below.
               if (_handle > 0 && cameraItem.IsOpening)
               {
                   RayNetSdk.COM_AVD_DEV_CloseCamera(_handle);
                   _handle = 0;
               }

               cameraItem.IsConnected = false;
               _handle = 0;

               // IsClosing stays true only until the end of this method. A worker that checks it
               // in that window returns at once.
               cameraItem.IsClosing = true;

               SetTipVisibility(false);

               System.GC.Collect();

               // With reconnect false, the audio devices and all five workers are disposed. With
               // true they are kept so the connect loop can restart at once.
               if (!reconnect)
                   ClearDispose();


               cameraItem.IsClosing = false;

           }
           catch (Exception ex)
           {
               GlobalClass.log.Error("关闭：" + ex.ToString());
           }
       }

       /// <summary>
       /// Called by CloseVideo(false). It disposes both audio devices and all five workers and
       /// nulls the audio fields.
       /// </summary>
       public void ClearDispose()
       {
           if (_audioOut != null)
           {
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

           System.GC.Collect();
       }
       #endregion

       #region 解码视频流

       /// <summary>
       /// Maps DecoderType to a backend: 0 GarriTor, 1 hi_h264api, 2 RayDecSdk and 3 H264Play.
       /// Any other value returns false, which the connect loop reports as decoder creation
       /// failure. H264DecoderLock keeps create, decode and delete from overlapping, so a decoder
       /// is never freed in the middle of a frame.
       /// </summary>
       private bool CreateVideoDecoder(int decodeType)
       {
           lock (H264DecoderLock)
           {
               bool result = false;
               switch (decodeType)
               {
                   case 0:
                       {
                           result = CreateStreamCoderDecoder();
                           break;
                       }
                   case 1:
                       {
                           result = CreateHiDecoder();
                           break;
                       }
                   case 2:
                       {
                           result = CreateFFMpegDecoder();
                           break;
                       }
                   case 3:
                       {
                           result = CreateH264PlayDecoder();
                           break;
                       }
               }
               return result;
           }
       }

       /// <summary>
       /// Runs on the bwLiveStream thread for each complete chunk. It dispatches on the current
       /// DecoderType, and a value outside 0 to 3 drops the chunk.
       /// </summary>
       private void DecoderVideoStream(int length, IntPtr ptrData)
       {
           lock (H264DecoderLock)
           {
               switch (cameraItem.DecoderType)
               {
                   case 0:
                       {
                           DecoderStream(length, ptrData);
                           break;
                       }
                   case 1:
                       {
                           DecoderHiStream(length, ptrData);
                           break;
                       }
                   case 2:
                       {
                           DecoderFFMpegStream(length, ptrData);
                           break;
                       }
                   case 3:
                       {
                           DecoderH264PlayerDecoder(length, ptrData);
                           break;
                       }
               }
           }
       }

       /// <summary>
       /// A type outside 0 to 3 deletes nothing.
       /// </summary>
       private void DeleteVideoDecoder(int decodeType)
       {
           lock (H264DecoderLock)
           {
               switch (decodeType)
               {
                   case 0:
                       {
                           DeleteStreamCoderDecoder();
                           break;
                       }
                   case 1:
                       {
                           DeleteHiDecoder();
                           break;
                       }
                   case 2:
                       {
                           DeleteFFMpegDecoder();
                           break;
                       }
                   case 3:
                       {
                           DeleteH264PlayDecoder();
                           break;
                       }
               }
           }
       }


       private bool CreateHiDecoder()
       {
           try
           {
               // Following the inline notes, 120 × 80 macroblocks of 16 pixels give a frame buffer
               // of 1920 × 1280 pixels.
               hi_h264api.hiH264_DEC_ATTR_S pstAttr = new hi_h264api.hiH264_DEC_ATTR_S()
               {
                   /* pixel format */
                   uPictureFormat = 0,
                   /* stream input type */
                   uStreamInType = 0,
                   /* width of frame buffer, in macroblock, 16 pixel alignment */
                   uPicWidthInMB = 120,
                   /* height of frame buffer, in macroblock, 16 pixel alignment */
                   uPicHeightInMB = 80,
                   /* number of reference frame buffer, ignore when output ctrl is internal */
                   uBufNum = 8,
                   /*
                    * work mode
                    * bit15~bit00: decode frame mode:
                    *      bit0:I, bit1:P, bit2:B
                    * bit31~bit16: decode mode
                    *      bit16: control mode
                    *           0-continue mode, 1-step mode
                    *      bit17: output mode
                    *           0-display order, 1-decode order
                    *      bit18: buf alloc mode
                    *           0-extern buf, 1-internal buf
                    *      bit19: display mode
                    *           0-display immediately, 1-delay display
                    */
                   uWorkMode = 0x00000010
               };
               // Creation counts as success whenever Hi264DecCreate does not throw. The handle is
               // checked for IntPtr.Zero later, in DecoderHiStream.
               _decHandle = hi_h264api.Hi264DecCreate(ref pstAttr);
               // A fresh output struct, filled by reference on each decode call.
               _decodeFrame = new hi_h264api.hiH264_DEC_FRAME_S();
               return true;
           }
           catch (Exception ex)
           {
               GlobalClass.log.Error("海思解码器创建失败：" + ex.ToString());
               return false;
           }
       }

       private void DecoderHiStream(int length, IntPtr ptrData)
       {

           try
           {
               if (_decHandle != IntPtr.Zero && ptrData != IntPtr.Zero)
               {
                   int result = -1;
                   try
                   {
                       result = hi_h264api.Hi264DecFrame(_decHandle, ptrData, (uint)length, 0, ref _decodeFrame, 1);
                   }
                   catch (Exception ex)
                   {
                       GlobalClass.log.Error(cameraItem.CameraName + ":解码视频流00B01" + ex.ToString());
                   }
                   while (result != -1)
                   {
                       if (result == 0)
                       {
                           if (_decodeFrame.bError == 0)
                           {
                               _frameWidth = (int)_decodeFrame.uWidth;
                               _frameHeight = (int)_decodeFrame.uHeight;

                               // C# binds * before >>, so each chroma size is (height × UVStride)
                               // / 2. For a 1280 × 720 frame with strides 1280 and 640, Y is
                               // 921600 bytes and each chroma plane is 230400, a total of 1.5 × Y.
                               UInt32 lumaLength = _decodeFrame.uHeight * _decodeFrame.uYStride;

                               UInt32 chromaRLength = _decodeFrame.uHeight * _decodeFrame.uUVStride >> 1;
                               UInt32 chromaBLength = _decodeFrame.uHeight * _decodeFrame.uUVStride >> 1;

                               byte[] imagey1 = new byte[lumaLength];
                               byte[] imagew1 = new byte[chromaRLength];
                               byte[] imageu1 = new byte[chromaBLength];

                               byte[] imginm1 = new byte[lumaLength + chromaRLength + chromaBLength];
                               Marshal.Copy(_decodeFrame.pY, imagey1, 0, (int)lumaLength);
                               Marshal.Copy(_decodeFrame.pU, imagew1, 0, (int)chromaRLength);
                               Marshal.Copy(_decodeFrame.pV, imageu1, 0, (int)chromaBLength);
                               // imageu1 holds the pV plane and imagew1 the pU plane, so the
                               // combined buffer is laid out Y, V, U, the YV12 plane order that
                               // matches the conversion call.
                               Array.Copy(imagey1, imginm1, (int)lumaLength);//Y
                               Array.Copy(imageu1, 0, imginm1, (int)lumaLength, (int)chromaRLength);//v
                               Array.Copy(imagew1, 0, imginm1, (int)(lumaLength + chromaRLength), (int)chromaBLength);//U



                               ArraySegment<byte> frameRGB = ColorSpaceConversion.YV12ToRGB(new ArraySegment<byte>(imginm1), (int)_decodeFrame.uWidth, (int)_decodeFrame.uHeight);
                               Bitmap bmp = Visuals.ByteArrayToBitmap_RGB24((int)_decodeFrame.uWidth, (int)_decodeFrame.uHeight, frameRGB.Array);
                               lock (bmp)
                               {

                                   this.UIThread(() =>
                                   {
                                       // The frame is scaled to the control's current size before
                                       // display, so BackgroundImage never has the stream's own
                                       // size on this path.
                                       this.BackgroundImage = bmp.GetThumbnailImage(this.Width, this.Height, null, IntPtr.Zero);
                                   });

                               }
                           }
                       }

                       try
                       {
                           result = hi_h264api.Hi264DecFrame(_decHandle, IntPtr.Zero, 0, 0, ref _decodeFrame, 0);
                       }
                       catch (Exception ex)
                       {
                           GlobalClass.log.Error(cameraItem.CameraName + ":解码视频流00B02" + ex.ToString());
                       }

                       result = -1;
                       System.GC.Collect();
                   }
               }
           }
           catch (Exception e)
           {
               GlobalClass.log.Error(cameraItem.CameraName + ":解码视频流00B" + e.ToString());
           }
       }

       /// <summary>
       /// Clearing BackgroundImage stops the last decoded frame from staying on screen after the
       /// decoder is gone.
       /// </summary>
       private void DeleteHiDecoder()
       {
           if (_decHandle != IntPtr.Zero)
           {
               hi_h264api.Hi264DecDestroy(_decHandle);
               _decHandle = IntPtr.Zero;

               this.UIThread(() =>
               {
                   this.BackgroundImage = null;
               });
           }
       }


       /// <summary>
       /// RayDecSdk is given the window handle and renders by itself. An existing non-zero handle
       /// is reused, and a result of 0 counts as failure.
       /// </summary>
       private bool CreateFFMpegDecoder()
       {
           try
           {
               if (_decFFHandle == 0)
                   _decFFHandle = RayDecSdk.DV264_DEC_Init(picHanele, Marshal.StringToHGlobalAnsi(cameraItem.CameraName));
               if (_decFFHandle == 0)
               {
                   return false;
               }
               return true;
           }
           catch (Exception ex)
           {
               GlobalClass.log.Error("FFMpeg解码器创建失败：" + ex.ToString());
               return false;
           }
       }

       private void DecoderFFMpegStream(int length, IntPtr ptrData)
       {

           // The chunk is only handed over here; pictures appear through the SDK's own drawing
           // into picHanele.
           RayDecSdk.DV264_DEC_InputData(_decFFHandle, ptrData, (uint)length, 4);
       }

       /// <summary>
       /// Resetting the handle to 0 lets the next CreateFFMpegDecoder build a new decoder.
       /// </summary>
       private void DeleteFFMpegDecoder()
       {
           if (_decFFHandle != 0)
           {
               RayDecSdk.DV264_DEC_Release(_decFFHandle);
               _decFFHandle = 0;
           }
       }


       /// <summary>
       /// The GarriTor decoder is built lazily from the first chunk in DecoderStream, so
       /// creation here cannot fail.
       /// </summary>
       private bool CreateStreamCoderDecoder()
       {
           return true;
       }

       /// <summary>
       /// Copies the chunk to managed memory and decodes it with GarriTor. A non-null RGB24 result
       /// becomes a Bitmap scaled to the control, and a null result displays nothing.
       /// </summary>
       private void DecoderStream(int length, IntPtr ptrData)
       {
           try
           {
               byte[] imgdata = new byte[length];
               Marshal.Copy(ptrData, imgdata, 0, length);
               // The decoder is created on the first chunk. When Init on that chunk returns true,
               // its input size becomes the frame size used for every later bitmap.
               if (_videoDecoder == null)
               {
                   _videoDecoder = new H264Decoder();
                   if (_videoDecoder.Init(imgdata))
                   {
                       _frameHeight = _videoDecoder.InputHeight;
                       _frameWidth = _videoDecoder.InputWidth;
                   }
               }

               if (imgdata != null && imgdata.Length > 0)
               {
                   // The chunk that initialised the decoder is also decoded here, so the first
                   // chunk is not lost.
                   byte[] data = _videoDecoder.Decode(imgdata);

                   if (data != null)
                   {
                       Bitmap bmp = Visuals.ByteArrayToBitmap_RGB24(_frameWidth, _frameHeight, data);

                       lock (bmp)
                       {
                           this.UIThread(() =>
                           {
                               this.BackgroundImage = bmp.GetThumbnailImage(this.Width, this.Height, null, IntPtr.Zero);
                           });
                       }
                   }
               }
           }
           catch (Exception ex)
           {
               GlobalClass.log.Error(cameraItem.CameraName + ":解码流010" + ex.ToString());
           }
           System.GC.Collect();
       }

       /// <summary>
       /// The next DecoderStream call builds a fresh decoder from whatever chunk arrives then.
       /// </summary>
       private void DeleteStreamCoderDecoder()
       {
           if (_videoDecoder != null)
           {
               _videoDecoder.Dispose();
               _videoDecoder = null;
               this.UIThread(() =>
              {
                  this.BackgroundImage = null;
              });
           }
       }



       /// <summary>
       /// For a new port the order is GetPort, SetStreamOpenMode(0), OpenStream with 1024 × 900 =
       /// 921600, then Play into picHanele. A port already held (non-zero) returns true without
       /// setting anything up again.
       /// </summary>
       private bool CreateH264PlayDecoder()
       {
           try
           {
               if (_h264Port == 0)
               {
                   bool result = H264Play.H264_PLAY_GetPort(ref _h264Port);
                   if (result)
                   {


                       result = H264Play.H264_PLAY_SetStreamOpenMode(_h264Port, 0);
                       if (result)
                       {
                           result = H264Play.H264_PLAY_OpenStream(_h264Port, 0, 0, (1024 * 900));

                           if (result)
                           {
                               // Play counts as success whenever it does not throw, whatever it
                               // returns. A throw clears the port and falls through to false.
                               try
                               {
                                   result = H264Play.H264_PLAY_Play(_h264Port, picHanele);
                                   return true;
                               }
                               catch (Exception e)
                               {
                                   GlobalClass.log.Error("创建解码H264_PLAY_Play:" + e.ToString());
                                   _h264Port = 0;
                               }
                           }
                       }


                   }
               }
               else
               {
                   return true;
               }
           }
           catch (Exception ex)
           {
               _h264Port = 0;
               GlobalClass.log.Error(cameraItem.CameraName + ":创建解码：" + ex.ToString());
           }
           return false;

       }

       /// <summary>
       /// Each chunk is wrapped as one packet with a fixed frame rate of 15 and packet type 1. The
       /// packet points straight at the caller's buffer, which is only freed or unpinned after this
       /// call returns.
       /// </summary>
       private void DecoderH264PlayerDecoder(int length, IntPtr ptrData)
       {
           try
           {
               if (_h264Port > 0)
               {
                   if (length > 0 && ptrData != IntPtr.Zero)
                   {
                       H264Play.STDH264_PACKET_INFO p = new H264Play.STDH264_PACKET_INFO();
                       p.dwFrameRate = 15;
                       p.nPacketType = 1;
                       p.dwPacketSize = (uint)length;
                       p.pPacketBuffer = ptrData;

                       H264Play.H264_PLAY_InputStdH264Data(_h264Port, ref p);
                   }
               }
           }
           catch (Exception e)
           {
               GlobalClass.log.Error("解码：" + e.ToString());
           }
       }

       /// <summary>
       /// Teardown runs in the reverse order of creation: stop, close the stream, free the port.
       /// The port is reset to 0 even if one of these throws, so the next create asks for a new
       /// one.
       /// </summary>
       private void DeleteH264PlayDecoder()
       {
           if (_h264Port > 0)
           {
               try
               {
                   bool result = H264Play.H264_PLAY_Stop(_h264Port);
                   result = H264Play.H264_PLAY_CloseStream(_h264Port);
                   result = H264Play.H264_PLAY_FreePort(_h264Port);
               }
               catch (Exception e)
               {
                   GlobalClass.log.Error("删除解码：" + e.ToString());
               }
               _h264Port = 0;
           }
       }
       #endregion

       #region 播放录像带

       /// <summary>
       /// 查询录像
       /// </summary>
       /// <param name="startTime"></param>
       /// <param name="endTime"></param>
       /// <param name="index"></param>
       /// <param name="npage"></param>
       /// <returns></returns>
       public List<RecordFile> SearchRecord(string startTime, string endTime, ushort index, ushort npage)
       {
           // Returns null when there is no usable session, when the SDK search is refused, or when
           // fetching data throws. It returns an empty list when nothing arrived in time, and the
           // parsed files otherwise.
           if (_handle == 0 || !cameraItem.IsInit || !cameraItem.IsConnected)
               return null;
           SetTipText("正在查询录像中...");
           // Live video is stopped before searching, but a running record playback is left alone.
           if (!cameraItem.IsRecordPlaybacking && cameraItem.IsPlaying)
           {
               StopVideo();
           }
           List<RecordFile> recordFiles = new List<RecordFile>();
           if (RayNetSdk.COM_AVD_DEV_Search(_handle, 0, startTime, endTime, index, npage) == 1)
           {
               int ilen = 0;
               int count = 0;
               while (true)
               {
                   string retStr = "";
                   try
                   {
                       retStr = RayNetSdk.COM_AVD_DEV_Get_Search_Data(_handle, ref ilen);
                   }
                   catch
                   {
                       return null;
                   }
                   // Empty reads are retried every 200 ms. With count running from 0, the 22nd
                   // empty read gives up after 21 pauses, about 4.2 s.
                   if (0 >= ilen)
                   {
                       if (count > 20)
                       {
                           SetTipText("未查询到该时间段录像");
                           return recordFiles;
                       }
                       else
                       {
                           count++;
                           System.Threading.Thread.Sleep(200);
                       }
                   }
                   else
                   {

                       if (!string.IsNullOrEmpty(retStr))
                       {
                           // Only the first non-empty reply is used. Its JSON becomes RecordData,
                           // and its items are returned only when Size is greater than 0.
                           RecordData result = JsonConvert.DeserializeObject<RecordData>(retStr);

                           if (result != null && result.Size > 0)
                           {
                               foreach (var item in result.Array)
                               {
                                   // Desc joins path and size with "|". For example, Path "a.h264"
                                   // with Size 1024 gives "a.h264|1024".
                                   item.Desc = item.Path + "|" + item.Size;
                                   recordFiles.Add(item);
                               }
                           }

                           SetTipText("");

                           return recordFiles;
                       }
                   }
               }

           }
           SetTipText("未查询到该时间段录像");
           return null;
       }

       /// <summary>
       /// 回放录像
       /// </summary>
       /// <param name="path"></param>
       public void PlayBack(string path, double _unPercent = 0)
       {
           //先停止监听
           if (cameraItem.IsListening)
               StopListen();
           // An active playback is stopped first. If that stop succeeds, the check below sees
           // IsRecordPlaybacking false and starts the new path, so switching files takes one call;
           // if it fails, nothing new starts.
           if (cameraItem.IsRecordPlaybacking)
           {
               if (RayNetSdk.COM_AVD_DEV_Stop_Play_Record(_handle) == 1)
               {
                   cameraItem.IsRecordPlaybacking = false;
               }
           }
           else
           {
               // From live video the real-time stream is stopped and the existing decoder is
               // reused. From idle a decoder is created first, and a failure there abandons the
               // playback.
               if (cameraItem.IsPlaying)
               {
                   RayNetSdk.COM_AVD_DEV_Stop_Real_Play(_handle);
                   cameraItem.IsPlaying = false;
               }
               else
               {
                   if (!CreateVideoDecoder(cameraItem.DecoderType))
                   {
                       return;
                   }
               }
           }
           if (!cameraItem.IsRecordPlaybacking)
           {
               int res = 0;
               try
               {
                   res = RayNetSdk.COM_AVD_DEV_Start_Play_Record(_handle, path);
               }
               catch
               {
                   res = 0;
               }

               // Only a return of 1 starts playback. An exception counts as failure.
               if (res == 1)
               {
                   cameraItem.IsRecordPlaybacking = true;
                   // Hands the start position to the connect loop's case 23. 0 means no seek, a
                   // value in (0, 100] seeks once, and -1 computes the position from the device.
                   cameraItem.UnPercent = _unPercent;
                   if (!bwLiveStream.IsBusy)
                       bwLiveStream.RunWorkerAsync();

                   // StartListen needs IsPlaying, which bwLiveStream sets when its loop begins, so
                   // listening resumes only if the stream is already flagged as playing.
                   if (cameraItem.IsPlaying)
                   {
                       StartListen();
                   }
               }
           }
       }

       /// <summary>
       /// The flag is cleared only when the SDK confirms the stop. bwLiveStream is not cancelled
       /// here.
       /// </summary>
       public void StopPlayBack()
       {
           if (cameraItem.IsRecordPlaybacking)
           {
               if (RayNetSdk.COM_AVD_DEV_Stop_Play_Record(_handle) == 1)
               {
                   cameraItem.IsRecordPlaybacking = false;
               }
           }
       }

       /// <summary>
       /// Coming from playback, the playback is stopped and the current decoder reused; otherwise a
       /// decoder is created, and a failure there returns. StartVideo then returns false if the
       /// session is not connected.
       /// </summary>
       public void RealPlay()
       {

           if (cameraItem.IsRecordPlaybacking)
           {
               if (RayNetSdk.COM_AVD_DEV_Stop_Play_Record(_handle) == 1)
               {
                   cameraItem.IsRecordPlaybacking = false;
                   cameraItem.IsPlaying = false;
               }
           }
           else
           {
               if (!CreateVideoDecoder(cameraItem.DecoderType))
               {
                   return;
               }
           }
           if (StartVideo())
           {
               if (!bwLiveStream.IsBusy)
                   bwLiveStream.RunWorkerAsync();
           }


       }

       #endregion

       #region 录像下载

       /// <summary>
       /// Downloads the remote file fileName into savePath as fileName + ".wav". It returns true
       /// only when the SDK download starts, the worker is free, and any old local file could be
       /// opened and deleted.
       /// </summary>
       public bool StartRecordDownload(string savePath, string fileName, long fileSize)
       {
           if (_handle == 0 || !cameraItem.IsInit || !cameraItem.IsConnected)
               return false;

           // CanDownVideo turns false after a download stalls in bwDownload_DoWork, and only
           // StopRecordDownload sets it back.
           if (!cameraItem.CanDownVideo)
           {
               SetDwonTipText("录像下载未失败，请将摄像机升级为最新版!");

               return false;
           }

           // A download already running is stopped first, so at most one download runs at a time.
           if (cameraItem.IsRecordDownloading)
           {
               StopRecordDownload();
               SetDwonTipText("");
           }

           string fileNameSave = Path.Combine(savePath, fileName + ".wav");
           if (RayNetSdk.COM_AVD_DEV_Start_Download(_handle, fileName, 0, ref _downloadHandle) == 1)
           {
               if (!bwDownload.IsBusy)
               {
                   // An existing file is first opened with _lopen in read/write, share-deny-none
                   // mode, and the call stops if that open fails. Otherwise the test handle is
                   // closed and the file deleted.
                   if (System.IO.File.Exists(fileNameSave))
                   {
                       IntPtr vHandle = _lopen(fileNameSave, OF_READWRITE | OF_SHARE_DENY_NONE);
                       if (vHandle == HFILE_ERROR)
                       {
                           SetDwonTipText("文件被占用!");
                           return false;
                       }
                       CloseHandle(vHandle);
                       System.IO.File.Delete(fileNameSave);
                   }

                   _isFinish = false;
                   _currentSize = 0;


                   cameraItem.IsRecordDownloading = true;
                   // The file allows other readers while being written. The worker writes through
                   // _bw and the completion handler closes both streams.
                   _fs = new FileStream(fileNameSave, FileMode.Create, FileAccess.ReadWrite, FileShare.Read);
                   _bw = new BinaryWriter(_fs);
                   bwDownload.RunWorkerAsync(fileNameSave);
                   SetDwonTipText("准备开始下载录像...");
                   return true;
               }

           }
           else
           {
               cameraItem.IsRecordDownloading = false;
           }

           return false;
       }

       /// <summary>
       /// Only requests cancellation. Closing the file and ending the SDK download happen in
       /// bwDownload_RunWorkerCompleted when the worker exits.
       /// </summary>
       public bool StopRecordDownload()
       {
           if (_handle == 0 || !cameraItem.IsInit || !cameraItem.IsConnected || !cameraItem.IsRecordDownloading)
               return false;

           if (bwDownload.IsBusy)
           {
               bwDownload.CancelAsync();
           }

           cameraItem.IsRecordDownloading = false;

           // Re-enables downloads after a stall.
           cameraItem.CanDownVideo = true;

           SetDwonTipText("");


           return true;
       }

       /// <summary>
       /// Picks the final message: a stall (CanDownVideo false) gives the upgrade notice, _isFinish
       /// gives completion, anything else a user stop. Then it flushes and closes the file and ends
       /// the SDK download session.
       /// </summary>
       void bwDownload_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
       {
           if (cameraItem.CanDownVideo)
           {
               if (_isFinish)
               {
                   SetDwonTipText("录像下载完成，请手工打开下载后的文件进行观看!");
               }
               else
               {
                   SetDwonTipText("录像下载未完成，用户停止下载录像!");
               }
           }
           else
           {
               SetDwonTipText("录像下载未失败，请将摄像机升级为最新版!");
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

           int res = RayNetSdk.COM_AVD_DEV_Stop_Download(_handle, _downloadHandle);
       }

       /// <summary>
       /// ProgressPercentage carries the cumulative byte count passed to ReportProgress, not a
       /// percentage.
       /// </summary>
       void bwDownload_ProgressChanged(object sender, ProgressChangedEventArgs e)
       {
           SetDwonTipText("正在下载录像，当前已下载 " + e.ProgressPercentage.ToString() + " 字节!");
       }

       /// <summary>
       /// Reads up to 1400 bytes per call. -1 marks the end, a positive length is appended and
       /// reported, and 0 counts as an idle read. The idle count is kept over the whole download
       /// and not reset by data.
       /// </summary>
       void bwDownload_DoWork(object sender, DoWorkEventArgs e)
       {
           int showCount = 0;
           while (!bwDownload.CancellationPending && !_isFinish)
           {
               // The native buffer is allocated per pass and freed at the end of the pass.
               IntPtr ptrData = Marshal.AllocHGlobal(1400);
               int nLen = RayNetSdk.COM_AVD_DEV_Get_Download_Data(_handle, _downloadHandle, ptrData);
               // -1 sets _isFinish, which ends the loop and makes the completion handler report
               // success.
               if (nLen == -1)
               {
                   //录像下载完成
                   _isFinish = true;
               }
               else
               {
                   if (nLen > 0)
                   {
                       _currentSize += nLen;
                       byte[] imgdata = new byte[nLen];
                       Marshal.Copy(ptrData, imgdata, 0, imgdata.Length);

                       _bw.Write(imgdata);

                       bwDownload.ReportProgress(_currentSize);
                   }
                   else
                   {
                       // Trace: idle reads at counts 0 to 50 each pause 100 ms, and the next one,
                       // at 51, marks CanDownVideo false and returns. That is about 5.1 s of idle
                       // time in total.
                       if (showCount > 50)
                       {
                           cameraItem.CanDownVideo = false;
                           return;
                       }
                       showCount++;
                       System.Threading.Thread.Sleep(100);
                   }
               }
               Marshal.FreeHGlobal(ptrData);
           }
       }

       #endregion

       #region ui
       private System.ComponentModel.IContainer components = null;

       /// <summary>
       /// The dispose is routed through UIThread, the same way every UI update in this control is.
       /// </summary>
       protected override void Dispose(bool disposing)
       {

           this.UIThread(() =>
           {
               if (disposing && (components != null))
               {
                   components.Dispose();
               }
               base.Dispose(disposing);
           });
       }

       /// <summary>
       /// Builds a 600 × 350 black control with an 18-pixel plTip docked at the bottom. Inside it,
       /// lbTip fills the space, lbdown sits at x 130, and the four 18 × 18 buttons are docked
       /// right: talk, listen, capture and record.
       /// </summary>
       private void InitializeComponent()
       {
           this.plTip = new System.Windows.Forms.Panel();
           this.lbdown = new System.Windows.Forms.Label();
           this.lbTip = new System.Windows.Forms.Label();
           this.picTalk = new System.Windows.Forms.PictureBox();
           this.picListen = new System.Windows.Forms.PictureBox();
           this.picCapture = new System.Windows.Forms.PictureBox();
           this.picVideo = new System.Windows.Forms.PictureBox();
           this.plTip.SuspendLayout();
           ((System.ComponentModel.ISupportInitialize)(this.picTalk)).BeginInit();
           ((System.ComponentModel.ISupportInitialize)(this.picListen)).BeginInit();
           ((System.ComponentModel.ISupportInitialize)(this.picCapture)).BeginInit();
           ((System.ComponentModel.ISupportInitialize)(this.picVideo)).BeginInit();
           this.SuspendLayout();
           // 
           // plTip
           // 
           this.plTip.Controls.Add(this.lbdown);
           this.plTip.Controls.Add(this.lbTip);
           this.plTip.Controls.Add(this.picTalk);
           this.plTip.Controls.Add(this.picListen);
           this.plTip.Controls.Add(this.picCapture);
           this.plTip.Controls.Add(this.picVideo);
           this.plTip.Dock = System.Windows.Forms.DockStyle.Bottom;
           this.plTip.Location = new System.Drawing.Point(0, 332);
           this.plTip.Name = "plTip";
           this.plTip.Size = new System.Drawing.Size(600, 18);
           this.plTip.TabIndex = 4;
           this.plTip.Visible = false;
           // 
           // lbdown
           // 
           this.lbdown.AutoSize = true;
           this.lbdown.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
           this.lbdown.ForeColor = System.Drawing.Color.Red;
           this.lbdown.Location = new System.Drawing.Point(130, 6);
           this.lbdown.Name = "lbdown";
           this.lbdown.Size = new System.Drawing.Size(0, 12);
           this.lbdown.TabIndex = 6;
           // 
           // lbTip
           // 
           this.lbTip.AutoSize = true;
           this.lbTip.Dock = System.Windows.Forms.DockStyle.Fill;
           this.lbTip.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
           this.lbTip.ForeColor = System.Drawing.Color.DodgerBlue;
           this.lbTip.Location = new System.Drawing.Point(0, 0);
           this.lbTip.Margin = new System.Windows.Forms.Padding(0);
           this.lbTip.Name = "lbTip";
           this.lbTip.Padding = new System.Windows.Forms.Padding(0, 2, 0, 0);
           this.lbTip.Size = new System.Drawing.Size(0, 14);
           this.lbTip.TabIndex = 5;
           // 
           // picTalk
           // 
           this.picTalk.BackgroundImage = global::EvriTo.WinControl.Properties.Resources.notalk;
           this.picTalk.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
           this.picTalk.Dock = System.Windows.Forms.DockStyle.Right;
           this.picTalk.Location = new System.Drawing.Point(528, 0);
           this.picTalk.Name = "picTalk";
           this.picTalk.Size = new System.Drawing.Size(18, 18);
           this.picTalk.TabIndex = 4;
           this.picTalk.TabStop = false;
           // 
           // picListen
           // 
           this.picListen.BackgroundImage = global::EvriTo.WinControl.Properties.Resources.nolistener;
           this.picListen.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
           this.picListen.Dock = System.Windows.Forms.DockStyle.Right;
           this.picListen.Location = new System.Drawing.Point(546, 0);
           this.picListen.Name = "picListen";
           this.picListen.Size = new System.Drawing.Size(18, 18);
           this.picListen.TabIndex = 3;
           this.picListen.TabStop = false;
           // 
           // picCapture
           // 
           this.picCapture.BackgroundImage = global::EvriTo.WinControl.Properties.Resources.cameraphote;
           this.picCapture.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
           this.picCapture.Dock = System.Windows.Forms.DockStyle.Right;
           this.picCapture.Location = new System.Drawing.Point(564, 0);
           this.picCapture.Name = "picCapture";
           this.picCapture.Size = new System.Drawing.Size(18, 18);
           this.picCapture.TabIndex = 2;
           this.picCapture.TabStop = false;
           // 
           // picVideo
           // 
           this.picVideo.BackgroundImage = global::EvriTo.WinControl.Properties.Resources.recplayvideo;
           this.picVideo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
           this.picVideo.Dock = System.Windows.Forms.DockStyle.Right;
           this.picVideo.Location = new System.Drawing.Point(582, 0);
           this.picVideo.Name = "picVideo";
           this.picVideo.Size = new System.Drawing.Size(18, 18);
           this.picVideo.TabIndex = 1;
           this.picVideo.TabStop = false;
           // 
           // VideoPlayer
           // 
           this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
           this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
           this.BackColor = System.Drawing.Color.Black;
           this.Controls.Add(this.plTip);
           this.Name = "VideoPlayer";
           this.Size = new System.Drawing.Size(600, 350);
           this.plTip.ResumeLayout(false);
           this.plTip.PerformLayout();
           ((System.ComponentModel.ISupportInitialize)(this.picTalk)).EndInit();
           ((System.ComponentModel.ISupportInitialize)(this.picListen)).EndInit();
           ((System.ComponentModel.ISupportInitialize)(this.picCapture)).EndInit();
           ((System.ComponentModel.ISupportInitialize)(this.picVideo)).EndInit();
           this.ResumeLayout(false);

       }
        #endregion
        #endregion
    }
}
