using System;
using System.Drawing;
using System.Windows.Forms;
using PrireRex.Framework;
using PrireRex.Model;

namespace EvriTo.WinControl
{
    /// <summary>
    /// 参数配置:显示GetMegoEyes.GetAppConfig读入的系统配置,保存到程序配置文件的appSettings
    /// </summary>
    public class MeVideoSetting : UserControl
    {
        private TextBox tbPhotographPath;
        private TextBox tbVodiePath;
        private TextBox tbDownLoadPath;
        private ComboBox cbCodeStream;
        private NumericUpDown nudCarouselSecond;
        private CheckBox[] cbAlarmTips;
        private ComboBox cbAlarmWindow;
        private NumericUpDown nudAlarmCloseSecond;
        private ComboBox cbAlarmMusic;
        private CheckBox cbAutoUpdate;
        private Button btnSave;
        private Label lbTip;

        public MeVideoSetting()
        {
            InitializeComponent();
            this.btnSave.Click += new EventHandler(btnSave_Click);
        }

        /// <summary>
        /// 显示当前配置
        /// </summary>
        public void InitConfig()
        {
            SysConfig config = GlobalClass.sysConfig;
            tbPhotographPath.Text = config.PhotographPath;
            tbVodiePath.Text = config.VodiePath;
            tbDownLoadPath.Text = config.DownLoadPath;
            cbCodeStream.SelectedIndex = config.CodeStream == 1 ? 1 : 0;
            nudCarouselSecond.Value = Math.Max(nudCarouselSecond.Minimum, Math.Min(nudCarouselSecond.Maximum, config.CarouselSecond));
            bool[] tips = { config.IsAlarmTip1, config.IsAlarmTip2, config.IsAlarmTip3, config.IsAlarmTip4, config.IsAlarmTip5, config.IsAlarmTip6, config.IsAlarmTip7 };
            for (int i = 0; i < tips.Length; i++)
                cbAlarmTips[i].Checked = tips[i];
            cbAlarmWindow.SelectedIndex = config.AlarmWindow == 0 ? 0 : 1;
            nudAlarmCloseSecond.Value = Math.Max(nudAlarmCloseSecond.Minimum, Math.Min(nudAlarmCloseSecond.Maximum, config.AlarmCloseSecond));
            cbAlarmMusic.SelectedItem = config.AlarmMusic;
            if (cbAlarmMusic.SelectedIndex < 0)
                cbAlarmMusic.SelectedIndex = 0;
            cbAutoUpdate.Checked = config.IsAutoUpdate;
            lbTip.Text = "";
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            SysConfig config = GlobalClass.sysConfig;
            config.PhotographPath = tbPhotographPath.Text.Trim();
            config.VodiePath = tbVodiePath.Text.Trim();
            config.DownLoadPath = tbDownLoadPath.Text.Trim();
            config.CodeStream = cbCodeStream.SelectedIndex;
            config.CarouselSecond = (int)nudCarouselSecond.Value;
            config.IsAlarmTip1 = cbAlarmTips[0].Checked;
            config.IsAlarmTip2 = cbAlarmTips[1].Checked;
            config.IsAlarmTip3 = cbAlarmTips[2].Checked;
            config.IsAlarmTip4 = cbAlarmTips[3].Checked;
            config.IsAlarmTip5 = cbAlarmTips[4].Checked;
            config.IsAlarmTip6 = cbAlarmTips[5].Checked;
            config.IsAlarmTip7 = cbAlarmTips[6].Checked;
            config.AlarmWindow = cbAlarmWindow.SelectedIndex;
            config.AlarmCloseSecond = (int)nudAlarmCloseSecond.Value;
            config.AlarmMusic = cbAlarmMusic.Text;
            config.IsAutoUpdate = cbAutoUpdate.Checked;

            // 与Program读取时同一个配置文件;布尔值按GetBAppConfigKey的约定写成"1"/"0"
            string configPath = Application.ExecutablePath + ".config";
            bool saved = Unitily.SetAppConfig(configPath, "PhotographPath", config.PhotographPath)
                & Unitily.SetAppConfig(configPath, "VodiePath", config.VodiePath)
                & Unitily.SetAppConfig(configPath, "DownLoadPath", config.DownLoadPath)
                & Unitily.SetAppConfig(configPath, "CodeStream", config.CodeStream.ToString())
                & Unitily.SetAppConfig(configPath, "CarouselSecond", config.CarouselSecond.ToString())
                & Unitily.SetAppConfig(configPath, "AlarmWindow", config.AlarmWindow.ToString())
                & Unitily.SetAppConfig(configPath, "AlarmCloseSecond", config.AlarmCloseSecond.ToString())
                & Unitily.SetAppConfig(configPath, "AlarmMusic", config.AlarmMusic)
                & Unitily.SetAppConfig(configPath, "IsAutoUpdate", config.IsAutoUpdate ? "1" : "0");
            for (int i = 0; i < cbAlarmTips.Length; i++)
            {
                saved &= Unitily.SetAppConfig(configPath, "IsAlarmTip" + (i + 1), cbAlarmTips[i].Checked ? "1" : "0");
            }
            lbTip.Text = saved ? "保存成功" : "保存失败";
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            int top = 20;
            tbPhotographPath = this.AddRow("tbPhotographPath", "截图目录", new TextBox { Width = 400 }, 140, ref top);
            tbVodiePath = this.AddRow("tbVodiePath", "录像目录", new TextBox { Width = 400 }, 140, ref top);
            tbDownLoadPath = this.AddRow("tbDownLoadPath", "下载目录", new TextBox { Width = 400 }, 140, ref top);
            cbCodeStream = this.AddRow("cbCodeStream", "码流", new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Items = { "视频流", "图片流" } }, 140, ref top);
            nudCarouselSecond = this.AddRow("nudCarouselSecond", "轮播间隔(秒)", new NumericUpDown { Minimum = 1, Maximum = 3600 }, 140, ref top);
            string[] tipNames = { "外部报警", "移动侦测", "遮挡报警", "防拆报警", "提醒宝报警", "声音报警", "人脸报警" };
            cbAlarmTips = new CheckBox[tipNames.Length];
            for (int i = 0; i < tipNames.Length; i++)
            {
                cbAlarmTips[i] = new CheckBox { Text = tipNames[i], Name = "cbAlarmTip" + (i + 1), Location = new Point(140 + (i % 4) * 110, top + (i / 4) * 30), AutoSize = true };
                this.Controls.Add(cbAlarmTips[i]);
            }
            this.Controls.Add(new Label { Text = "报警提示", Location = new Point(20, top + 4), AutoSize = true });
            top += 70;
            cbAlarmWindow = this.AddRow("cbAlarmWindow", "报警弹出方式", new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Items = { "报警窗口", "提示框" } }, 140, ref top);
            nudAlarmCloseSecond = this.AddRow("nudAlarmCloseSecond", "提示框关闭(秒)", new NumericUpDown { Minimum = 1, Maximum = 3600 }, 140, ref top);
            cbAlarmMusic = this.AddRow("cbAlarmMusic", "报警音乐", new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Items = { "ALARM1", "ALARM2", "ALARM3", "ALARM4", "ALARM5" } }, 140, ref top);
            cbAutoUpdate = this.AddRow("cbAutoUpdate", "自动更新", new CheckBox { Text = "启动时检查新版本", AutoSize = true }, 140, ref top);
            btnSave = new Button { Name = "btnSave", Text = "保 存", Location = new Point(140, top + 10), Size = new Size(100, 32), BackColor = Color.FromArgb(106, 186, 235), ForeColor = Color.White, UseVisualStyleBackColor = false };
            lbTip = new Label { Name = "lbTip", Location = new Point(260, top + 18), AutoSize = true };
            this.Controls.Add(btnSave);
            this.Controls.Add(lbTip);
            this.AutoScroll = true;
            this.BackColor = Color.White;
            this.Name = "MeVideoSetting";
            this.Size = new Size(1000, 600);
            this.ResumeLayout(false);
        }
    }
}
