using System;
using System.Drawing;
using System.IO;
using System.Media;
using System.Windows.Forms;
using EvriTo.WinControl.Properties;

namespace EvriTo.WinControl
{
    /// <summary>
    /// 屏幕右下角的提示窗口,到时自动关闭
    /// </summary>
    public class AlertForm : Form
    {
        private Timer closeTimer;
        private SoundPlayer soundPlayer;

        public AlertForm()
        {
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.StartPosition = FormStartPosition.Manual;
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.FormClosed += new FormClosedEventHandler(AlertForm_FormClosed);
        }

        /// <summary>
        /// args: 0 内容面板, 1 标题, 2 样式, 3 宽, 4 高, 5 弹出毫秒, 6 停留毫秒(到时关闭), 7 消失毫秒,
        /// 报警时另有 8 提示类型, 9 报警音乐(ALARM1-ALARM5)
        /// </summary>
        public void Show(object[] args)
        {
            this.Text = args[1].ToString();
            this.ClientSize = new Size(Convert.ToInt32(args[3]), Convert.ToInt32(args[4]));
            // The content control joins this form's Controls, so it is disposed with the form.
            this.Controls.Add((Control)args[0]);
            // 已打开的提示窗口依次向上排列
            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            // Height is read after ClientSize is set, so it includes the border.
            int top = area.Bottom - this.Height;
            // Each new alert goes above the highest open one. Math.Max stops a long stack from
            // rising past the top of the work area.
            foreach (Form form in Application.OpenForms)
            {
                if (form is AlertForm && form != this)
                    top = Math.Min(top, form.Top - this.Height);
            }
            this.Location = new Point(area.Right - this.Width, Math.Max(area.Top, top));
            // Sound plays only when ten or more args are passed, that is, for alarms.
            if (args.Length > 9)
            {
                // GetStream returns null for an unknown name, and ALARM1 is used instead.
                Stream wav = Resources.ResourceManager.GetStream(Convert.ToString(args[9])) ?? Resources.ALARM1;
                soundPlayer = new SoundPlayer(wav);
                soundPlayer.Play();
            }
            closeTimer = new Timer();
            // Timer.Interval rejects values below 1. A stay time of 0 or less closes the form on
            // the first tick.
            closeTimer.Interval = Math.Max(1, Convert.ToInt32(args[6]));
            closeTimer.Tick += delegate { this.Close(); };
            closeTimer.Start();
            // This calls the parameterless Form.Show, not this overload.
            this.Show();
        }

        private void AlertForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (closeTimer != null)
                closeTimer.Dispose();
            if (soundPlayer != null)
                soundPlayer.Dispose();
        }
    }
}
