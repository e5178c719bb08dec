 /*
  * Holds client settings as get/set properties over private fields, with defaults coming only from
  * field initializers: decoder and stream codes, carousel interval, storage folder names, alarm
  * popup options, login and lock strings, update flag, version and branding text. No accessor
  * validates, converts or links values, so ranges and meanings are kept by whatever code reads and
  * writes an instance. Fields without initializers stay null until assigned.
  */
 using System;
using System.Xml.XPath;


namespace PrireRex.Model
{
    public class SysConfig
    {
        /// <summary>
        /// -1:没有自动选择
        /// 0:代表Dyne设备
        /// 1:代表KL设备
        /// 2:代表海信设备
        /// </summary>
        private int decoderType = 3;

        /// <summary>
        /// 0:视频流
        /// 1:图片流
        /// </summary>
        private int codeStream = 0;

        /// <summary>
        /// 轮巡秒数
        /// </summary>
        private int carouselSecond = 10;

        /// <summary>
        /// 录像目录
        /// </summary>
        private string vodiePath = "Video";

        /// <summary>
        /// 拍照目录
        /// </summary>
        private string photographPath = "Capture";

        /// <summary>
        /// 下载路径
        /// </summary>
        private string downLoadPath = "DwonVideo";

        #region 报警弹出窗口相关配置
        /// <summary>
        /// 原始报警
        /// </summary>
        private bool isAlarmTip1 = false;
        /// <summary>
        /// 视频丢失
        /// </summary>
        private bool isAlarmTip2 = false;
        /// <summary>
        /// 移动侦测
        /// </summary>
        private bool isAlarmTip3 = false;
        /// <summary>
        /// 视频遮挡
        /// </summary>
        private bool isAlarmTip4 = false;
        /// <summary>
        /// 温度报警
        /// </summary>
        private bool isAlarmTip5 = false;
        /// <summary>
        /// 电源报警
        /// </summary>
        private bool isAlarmTip6 = false;
        /// <summary>
        /// 湿度报警
        /// </summary>
        private bool isAlarmTip7 = false;
        /// <summary>
        /// 弹出报警窗口数量
        /// </summary>
        private int alarmWindow = 1;
        /// <summary>
        /// 弹出报警窗口时间(秒)
        /// </summary>
        private int alarmCloseSecond = 5;
        /// <summary>
        /// 报警提醒音乐
        /// </summary>
        private string alarmMusic = "ALARM1";
        #endregion

        #region v4.2.0.0 登录页面改版
        /// <summary>
        /// 记住密码
        /// </summary>
        private bool isRememberPWD = false;

        /// <summary>
        /// 自动登录
        /// </summary>
        private bool isAutoLogin = false;
        #endregion
        
		/// <summary>
		/// Null until assigned; the class stores it as given and never compares or transforms it.
		/// </summary>
		private string lockPWD;
		
		private string version;
		/// <summary>
		/// Starts true, the only flag in this class that is on by default.
		/// </summary>
		private bool isAutoUpdate = true;
		/// <summary>
		/// Both titles start with the same text, but they are separate fields, so changing one
		/// leaves the other as it was.
		/// </summary>
		private string shortTitle = "手机看店连锁版";
		private string fullTitle = "手机看店连锁版";
		
		#region 公共属性

		/// <summary>
		/// Takes any int, including -1 or values beyond the listed codes; the default is 3.
		/// </summary>
		public int DecoderType
		{
			get { return this.decoderType; }
			set { this.decoderType = value; }
		}
		/// <summary>
		/// Login name and password are plain strings held exactly as set, null until assigned.
		/// </summary>
		private string loginUser;
		public string LoginUser
		{
			get { return this.loginUser; }
			set { this.loginUser = value; }
		}

		private string loginPwd;
		public string LoginPwd
		{
			get { return this.loginPwd; }
			set { this.loginPwd = value; }
		}

		/// <summary>
		/// Any int is accepted, though the field documents only 0 and 1.
		/// </summary>
		public int CodeStream
		{
			get { return this.codeStream; }
			set { this.codeStream = value; }
		}

		/// <summary>
		/// Defaults to 10; zero or negative intervals are not rejected here.
		/// </summary>
		public int CarouselSecond
		{
			get { return this.carouselSecond; }
			set { this.carouselSecond = value; }
		}

		/// <summary>
		/// The three folder defaults are bare relative names, so where files land depends on how
		/// the caller combines them with a base directory.
		/// </summary>
		public string VodiePath
		{
			get { return this.vodiePath; }
			set { this.vodiePath = value; }
		}

		public string PhotographPath
		{
			get { return this.photographPath; }
			set { this.photographPath = value; }
		}

		public string DownLoadPath
		{
			get { return this.downLoadPath; }
			set { this.downLoadPath = value; }
		}
		#endregion

		#region 报警弹出窗口相关的公共属性
		/// <summary>
		/// 原始报警
		/// </summary>
		public bool IsAlarmTip1
		{
			// All seven alarm-tip flags start false, so each alarm type stays off until enabled.
			get { return this.isAlarmTip1; }
			set { this.isAlarmTip1 = value; }
		}
		/// <summary>
		/// 视频丢失
		/// </summary>
		public bool IsAlarmTip2
		{
			get { return this.isAlarmTip2; }
			set { this.isAlarmTip2 = value; }
		}
		/// <summary>
		/// 移动侦测
		/// </summary>
		public bool IsAlarmTip3
		{
			get { return this.isAlarmTip3; }
			set { this.isAlarmTip3 = value; }
		}
		/// <summary>
		/// 视频遮挡
		/// </summary>
		public bool IsAlarmTip4
		{
			get { return this.isAlarmTip4; }
			set { this.isAlarmTip4 = value; }
		}
		/// <summary>
		/// 温度报警
		/// </summary>
		public bool IsAlarmTip5
		{
			get { return this.isAlarmTip5; }
			set { this.isAlarmTip5 = value; }
		}
		/// <summary>
		/// 电源报警
		/// </summary>
		public bool IsAlarmTip6
		{
			get { return this.isAlarmTip6; }
			set { this.isAlarmTip6 = value; }
		}
		/// <summary>
		/// 湿度报警
		/// </summary>
		public bool IsAlarmTip7
		{
			get { return this.isAlarmTip7; }
			set { this.isAlarmTip7 = value; }
		}
		/// <summary>
		/// 弹出报警窗口数量
		/// </summary>
		public int AlarmWindow
		{
			// Defaults to 1 window; there is no bounds check, so 0 or negative values pass
			// through.
			get { return this.alarmWindow; }
			set { this.alarmWindow = value; }
		}
		/// <summary>
		/// 弹出报警窗口时间
		/// </summary>
		public int AlarmCloseSecond
		{
			// Seconds, default 5; not checked for zero or negative.
			get { return this.alarmCloseSecond; }
			set { this.alarmCloseSecond = value; }
		}
		/// <summary>
		/// 报警提醒音乐
		/// </summary>
		public string AlarmMusic
		{
			// A name string defaulting to ALARM1, not checked against any list here.
			get { return this.alarmMusic; }
			set { this.alarmMusic = value; }
		}

		#endregion

		#region v4.2.0.0 登录页面改版
		/// <summary>
		/// 记住密码
		/// </summary>
		public bool IsRememberPWD
		{
			// Remember-password and auto-login both default to false and are independent; nothing
			// here stops auto-login being on while remember-password is off.
			get { return isRememberPWD; }
			set { isRememberPWD = value; }
		}

		/// <summary>
		/// 自动登录
		/// </summary>
		public bool IsAutoLogin
		{
			get { return isAutoLogin; }
			set { isAutoLogin = value; }
		}

		#endregion

        /// <summary>
        /// 锁定密码
        /// </summary>
        public string LockPWD
        {
            get { return this.lockPWD; }
            set { this.lockPWD = value; }
        }
        public string Version
		{
			get { return this.version; }
			set { this.version = value; }
		}
		public bool IsAutoUpdate
		{
			get { return this.isAutoUpdate; }
			set { this.isAutoUpdate = value; }
		}
		private string logoIco;
		/// <summary>
		/// Logo icon and image values are null until set, while the titles below have defaults.
		/// </summary>
		public string LogoIco
		{
			get { return this.logoIco; }
			set { this.logoIco = value; }
		}
		private string logoIMG;
		public string LogoIMG
		{
			get { return this.logoIMG; }
			set { this.logoIMG = value; }
		}
		public string ShortTitle
		{
			get { return this.shortTitle; }
			set { this.shortTitle = value; }
		}
		public string FullTitle
		{
			get { return this.fullTitle; }
			set { this.fullTitle = value; }
		}
		private string copyright;
		public string Copyright
		{
			get { return this.copyright; }
			set { this.copyright = value; }
		}
		private string instructions;
		public string Instructions
		{
			get { return this.instructions; }
			set { this.instructions = value; }
		}
		private string authorName;
		/// <summary>
		/// The public name is lowercase author over the field authorName, so code that binds or
		/// serializes by property name sees author.
		/// </summary>
		public string author
		{
			get { return this.authorName; }
			set { this.authorName = value; }
		}
    } 
}
