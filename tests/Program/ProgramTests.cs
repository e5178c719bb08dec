/*
 * Drives the WinForms program inside the test process. The login dialog is shown and clicked as a
 * user would, and the main window is opened on what sign-in stored in GlobalClass. Results are
 * checked in that static state, in the SQLite database and in the saved user file. SignIn and
 * PumpUntil carry every test: work the program finishes in the background is waited for by pumping
 * window messages until a condition holds. Each body runs through OwnThread.Run, so windows are
 * made and pumped on one dedicated thread, and the main-window tests sign in before creating
 * WinForm.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EvriTo.WinControl;
using PrireRex.Core;
using PrireRex.Framework;
using PrireRex.Model;
using PrireRexOS;
using Xunit;

namespace PrireRex.Tests.Program
{
    /// <summary>
    /// The program (007) against the stand-in servers: sign-in, the main window and the alarm push.
    /// </summary>
    public class ProgramTests
    {
        /// <summary>
        /// Searches the whole control tree under parent. Single throws when no control, or more
        /// than one, has the name, and the cast throws when the match is of another type.
        /// </summary>
        private static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Reads a private instance field by reflection. GetField looks only on the runtime type,
        /// so a private field declared in a base class is not found: GetField returns null and the
        /// call fails.
        /// </summary>
        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>Shows the login dialog as Program.Main does and signs in with the given fields.</summary>
        private static Login SignIn(string user, string password)
        {
            // The configuration is loaded from the .config file beside the assembly that holds
            // Login, before the dialog is created.
            GlobalClass.sysConfig = GetMegoEyes.GetAppConfig(typeof(Login).Assembly.Location + ".config");
            var login = new Login();
            // Show, not ShowDialog: a modal dialog would block this thread, while PumpUntil below
            // keeps the message loop running.
            login.Show();
            Find<TextBox>(login, "txtUser").Text = user;
            Find<TextBox>(login, "txtPwd").Text = password;
            Button btnLogin = Find<Button>(login, "btnLogin");
            btnLogin.PerformClick();
            // The sign-in runs in the background; the button is enabled again when it has finished.
            PumpUntil(() => btnLogin.Enabled, 60);
            return login;
        }

        /// <summary>
        /// The condition is checked before each round, so the method returns at once if it already
        /// holds. On timeout it simply returns and leaves the caller's assertions to fail. DoEvents
        /// runs queued window messages, among them work handed back to the UI thread.
        /// </summary>
        private static void PumpUntil(Func<bool> done, int seconds)
        {
            var watch = Stopwatch.StartNew();
            while (!done() && watch.Elapsed.TotalSeconds < seconds)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(50);
            }
        }

        /// <summary>
        /// Closes the main window, answering OK to its confirmation box, and returns the groups it saved. Under the test
        /// host the program's folder is the SDK's testhost folder: the saved file is removed from there.
        /// </summary>
        private static string CloseConfirmed(WinForm form)
        {
            // Application.StartupPath is the host's folder here, so the user file is looked for
            // under its User subfolder.
            string userFolder = Path.Combine(Application.StartupPath, "User");
            // A WinForms timer ticks on this thread, and it keeps ticking while the confirmation
            // box runs its modal loop inside form.Close. The tick finds the box by its title and
            // answers OK, which ends that loop.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Text == "关闭提示").ToList())
                {
                    timer.Stop();
                    box.DialogResult = DialogResult.OK;
                }
            };
            timer.Start();
            form.Close();
            timer.Dispose();
            // The file is named after the signed-in user's UserCelId, e.g. User/admin.config for
            // the admin account.
            string json = System.IO.File.ReadAllText(Path.Combine(userFolder, GlobalClass.LUserInfo.UserCelId + ".config"));
            // Removing the whole folder lets the next test start without this test's saved groups.
            Directory.Delete(userFolder, true);
            return json;
        }

        [Fact]
        public void Login_SignsInAndLoadsDevicesGroupsAndMapPoints() => OwnThread.Run(() =>
        {
            // using disposes the dialog once its result is checked; the signed-in state stays in
            // GlobalClass.
            using (Login login = SignIn("admin", "admin123"))
            {
                Assert.Equal(DialogResult.OK, login.DialogResult);
            }
            // Sign-in fills GlobalClass: the session, own and shared devices, device groups and
            // map points are each checked by a known id.
            Assert.Equal("admin", GlobalClass.LUserInfo.UserCelId);
            Assert.False(string.IsNullOrEmpty(GlobalClass.LUserInfo.SessionId));
            Assert.True(GlobalClass.hstDeviceList.ContainsKey("HMC100001"));
            Assert.True(GlobalClass.hstShareDevices.ContainsKey("HMC300001"));
            Assert.Contains(GlobalClass.dtDeviceGroup, g => g.GroupName == "一号楼" && g.DeviceUIDList.Contains("HMC100001"));
            Assert.Contains(GlobalClass.dtGisMap, p => p.CameraIn == "HMC100001");
            // The per-user tables carry the user id as a suffix, so the three names checked here
            // all end in admin.
            DataTable tables = SqliteHelper.GetDBDataTable("User", "select name from sqlite_master where type='table'");
            foreach (string table in new[] { "OpenAlarmadmin", "UserInfoadmin", "Areaadmin" })
            {
                Assert.Contains(tables.Rows.Cast<DataRow>(), r => (string)r["name"] == table);
            }
        });

        [Fact]
        public void Login_KeepsTheDialogOpenOnAnEmptyFieldOrAWrongPassword() => OwnThread.Run(() =>
        {
            // An empty field is told before any call; a refused sign-in shows the service's message.
            foreach (var attempt in new[] { Tuple.Create("", "请输入用户名和密码！"), Tuple.Create("wrong", "用户名或密码错误") })
            {
                using (Login login = SignIn("admin", attempt.Item1))
                {
                    // DialogResult.None means the dialog was not closed, so the user can try
                    // again.
                    Assert.Equal(DialogResult.None, login.DialogResult);
                    Assert.Equal(attempt.Item2, Find<Label>(login, "lbTip").Text);
                }
            }
        });

        [Fact]
        public void MainWindow_ShowsEachPageAndSavesTheUsersGroupsOnClose() => OwnThread.Run(() =>
        {
            SignIn("admin", "admin123").Dispose();
            var form = new WinForm();
            form.Show();
            // ConPanel is the private container of the pages. After each click exactly one of its
            // children must be visible, and it must be of the page type paired with the button.
            Control pages = Field<Control>(form, "ConPanel");
            var buttons = new[]
            {
                Tuple.Create("btnPlayback", typeof(MeVideoReplay)), Tuple.Create("btnAlarm", typeof(MeVideoWarning)),
                Tuple.Create("btnGISMap", typeof(MeVideoGISMap)), Tuple.Create("btnGroup", typeof(MeVideoGroup)),
                Tuple.Create("btnSetting", typeof(MeVideoSetting)), Tuple.Create("btnUser", typeof(MeVideoUserInfo)),
                Tuple.Create("btnMonitor", typeof(MeVideoMonitor)),
            };
            foreach (var button in buttons)
            {
                Field<Button>(form, button.Item1).PerformClick();
                var shown = pages.Controls.Cast<Control>().Where(c => c.Visible).Select(c => c.GetType()).ToList();
                Assert.Equal(new[] { button.Item2 }, shown);
            }

            // Closing saves the user's groups as JSON, and the map point loaded at sign-in for
            // HMC100001 must be among them.
            Assert.Contains("\"GISMap\":[{\"CameraIn\":\"HMC100001\"", CloseConfirmed(form));
        });

        [Fact]
        public void MainWindow_StoresAPushedAlarm() => OwnThread.Run(() =>
        {
            SignIn("admin", "admin123").Dispose();
            GlobalClass.sysConfig.IsAlarmTip1 = true;
            // Counts stored alarms for this camera with Rea 1. SQLite returns count(*) as a 64-bit
            // integer, hence the long cast.
            string count = "select count(*) from OpenAlarmadmin where Uid='HMC100001' and Rea='1'";
            long before = (long)SqliteHelper.GetDBDataTable("User", count).Rows[0][0];

            var form = new WinForm();
            form.Show();
            // The alarm is sent only once the window's private isRealPush flag is true; the test
            // treats that flag as the window being ready for pushed alarms.
            PumpUntil(() => Field<bool>(form, "isRealPush"), 30);
            Assert.True(Field<bool>(form, "isRealPush"));

            // The stand-in's ClientPush action publishes the alarm through the project's own push server.
            Unitily.getHttpWebRequest("http://alarm.example/ClientPush.ashx?actionType=11&userId=admin&cameraId=HMC100001&rea=1&io=1", 10000);
            // Waits for the count to rise, then requires exactly one more row, so a duplicated
            // delivery also fails the test.
            PumpUntil(() => (long)SqliteHelper.GetDBDataTable("User", count).Rows[0][0] > before, 30);
            Assert.Equal(before + 1, (long)SqliteHelper.GetDBDataTable("User", count).Rows[0][0]);
            // Closing through the confirmation box also removes the saved user folder.
            CloseConfirmed(form);
        });
    }
}
