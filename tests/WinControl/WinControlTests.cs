/*
 * Drives the WinForms pages and dialogs of EvriTo.WinControl end to end, each test on its own
 * thread through OwnThread.Run. SignIn fills the static GlobalClass fields (config, user, device
 * lists, groups, GIS map) and creates the per-user SQLite tables the pages read, so tests that
 * touch devices call it first. Helpers find controls by name, host a page in a plain form, pump
 * the message loop until a condition holds, and raise protected event methods by reflection to act
 * as a user would. The tests share GlobalClass state and the application config file, and they
 * replace or restore both as they go.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EvriTo.WinControl;
using Mono.Data.Sqlite;
using PrireRex.Core;
using PrireRex.Framework;
using PrireRex.Model;
using PrireRex.ObtaRa;
using Xunit;
using File = System.IO.File;

namespace PrireRex.Tests.WinControl
{
    /// <summary>
    /// The pages and dialogs of 008 against the stand-ins of stubs/cloud (through http_proxy) and
    /// the camera SDK stand-in, signed in as the Login form does.
    /// </summary>
    public class WinControlTests
    {
        /// <summary>
        /// Guards the whole of SignIn so two concurrent calls cannot interleave their writes to the
        /// shared GlobalClass fields.
        /// </summary>
        private static readonly object SignInLock = new object();

        private static void SignIn()
        {
            lock (SignInLock)
            {
                // A fresh SysConfig comes first so settings changed by an earlier test, such as
                // AlarmMusic or VodiePath, do not carry over.
                GlobalClass.sysConfig = new SysConfig();
                var login = new ServiceLogin();
                // Chained assignment: the user goes into GlobalClass.LUserInfo and is also kept
                // locally, because its SessionId and UserCelId key every call that follows.
                LoginUserInfo user = GlobalClass.LUserInfo = login.LoginInService("admin", "admin123");
                GlobalClass.hstDeviceList = login.getDeviceList(user.SessionId, user.UserCelId);
                GlobalClass.hstShareDevices = login.getShareDeviceList(user.SessionId, user.UserCelId);
                var service = new GetVELTETRAService();
                // Builds the group table from the group info and the device list fetched above, so
                // it has to run after hstDeviceList is set.
                GlobalClass.dtDeviceGroup = service.getDeviceGroup(service.getGroupInfo(user.UserCelId), GlobalClass.hstDeviceList);
                GlobalClass.dtGisMap = service.getGISMap(user.UserCelId);
                // Each table name ends in UserCelId, so every user gets separate OpenAlarm, Area
                // and UserInfo tables in the "User" database. "if not exists" lets repeated
                // sign-ins run safely. These are the tables the customer and alarm tests later
                // write to and query.
                SqliteHelper.GetDBDataTable("User",
                    "create table if not exists OpenAlarm" + user.UserCelId + "(Uid text,SendTime text,Io text,Rea text);" +
                    "create table if not exists Area" + user.UserCelId + "(AreaID integer primary key autoincrement,AreaFZR text,AreaTEL text,AreaName text,ParentID integer);" +
                    "create table if not exists UserInfo" + user.UserCelId + "(UserID integer primary key autoincrement,UserName text,UAddress text,UName1 text,UTel1 text,UserType text,AreaID integer,Device text);");
            }
        }

        private static T Find<T>(Control root, string name) where T : Control
        {
            // Searches all descendants. Single throws if the name is missing or appears twice, and
            // the cast throws on a different control type, so a renamed designer control fails
            // right here.
            return (T)root.Controls.Find(name, true).Single();
        }

        private static ItemDevice FirstDevice()
        {
            // Ordering by CameraIn makes every test pick the same device whatever order the
            // hashtable yields. First throws on an empty list.
            return GlobalClass.hstDeviceList.Values.Cast<ItemDevice>().OrderBy(d => d.CameraIn).First();
        }

        private static void Pump(Func<bool> done)
        {
            // Waits at most 150 × 100 ms = 15 s. Window messages are processed between checks so
            // worker callbacks marshalled with Invoke can run. On timeout it returns silently and
            // leaves the following assertions to fail.
            for (int i = 0; i < 150 && !done(); i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Shows a window whose Load starts workers. Mono raises Load of a window that is shown before it
        /// has a handle while it makes that handle, before the window knows its thread; a worker that
        /// reports back at once then finds no Invoke needed and works the window from its own thread.
        /// </summary>
        private static void ShowWithHandle(Form form)
        {
            // Reading Handle forces the handle to be created before Show, so Load runs on a window
            // that already knows its thread.
            IntPtr handle = form.Handle;
            form.Show();
        }

        private static Form ShowPage(Control page)
        {
            // The page is docked into a plain host form. The form is returned so the caller's
            // using disposes it, together with the page as its child.
            var form = new Form { Size = new Size(1000, 700) };
            page.Dock = DockStyle.Fill;
            form.Controls.Add(page);
            form.Show();
            return form;
        }

        /// <summary>Closes each message box as it opens and counts them.</summary>
        private static Timer CloseMessageBoxes(Action onClose)
        {
            // A WinForms timer, so Tick runs on the UI thread only while messages are pumped, for
            // example by Pump. The caller disposes it to stop it.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // Matches by type name. ToList takes a snapshot first, because closing a box
                // changes Application.OpenForms during the loop.
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                {
                    box.Close();
                    onClose();
                }
            };
            timer.Start();
            return timer;
        }

        /// <summary>
        /// As a user does: a left double-click on the device's node of the page's device tree.
        /// </summary>
        private static void DoubleClickDevice(Control page, ItemDevice device)
        {
            TreeView tree = Find<TreeView>(page, "treeDevice");
            // Tree node keys are CameraIn values. Indexing [0] throws if the device has no node.
            tree.SelectedNode = tree.Nodes.Find(device.CameraIn, true)[0];
            // OnNodeMouseDoubleClick is protected. Invoking it with the left button and a click
            // count of 2 raises NodeMouseDoubleClick, which reaches the same handler as a real
            // double-click.
            typeof(TreeView).GetMethod("OnNodeMouseDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(tree, new object[] { new TreeNodeMouseClickEventArgs(tree.SelectedNode, MouseButtons.Left, 2, 0, 0) });
        }

        [Fact]
        public void Pages_InitialiseFromTheSignedInUser() => OwnThread.Run(() =>
        {
            SignIn();
            // The expected root text is the user name, three spaces, then the device count in
            // parentheses. The monitor, warning, replay and GIS map trees all share it.
            string root = "admin   (" + GlobalClass.hstDeviceList.Count + ")";
            using (var monitor = new MeVideoMonitor())
            {
                monitor.InitMonitor();
                monitor.InitDevice();
                TreeView tree = Find<TreeView>(monitor, "treeDevice");
                Assert.Equal(root, tree.Nodes[0].Text);
                Assert.Equal(5, tree.ImageList.Images.Count);
                // A device node dragged inside the tree is accepted.
                var drag = new DragEventArgs(new DataObject(tree.Nodes[0].Nodes[0]), 0, 0, 0, DragDropEffects.Move, DragDropEffects.None);
                // OnDragEnter is protected. Calling it runs the tree's DragEnter handler, which
                // must set Effect to Move out of the allowed Move effect.
                typeof(Control).GetMethod("OnDragEnter", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tree, new object[] { drag });
                Assert.Equal(DragDropEffects.Move, drag.Effect);
            }
            using (var warning = new MeVideoWarning())
            {
                warning.InitAlarm();
                Assert.Equal(root, Find<TreeView>(warning, "treeDevice").Nodes[0].Text);
            }
            using (var replay = new MeVideoReplay())
            {
                replay.InitDevice();
                Assert.Equal(root, Find<TreeView>(replay, "treeDevice").Nodes[0].Text);
            }
            using (var group = new MeVideoGroup())
            {
                // The ungrouped group 1 is left out of this tree, also when it is listed first.
                GroupDevice noGroup = GlobalClass.dtDeviceGroup.Single(g => g.GroupID == 1);
                // Moving group 1 to the front shows that it is left out because of its ID, not
                // because of where it sits in the list.
                GlobalClass.dtDeviceGroup.Remove(noGroup);
                GlobalClass.dtDeviceGroup.Insert(0, noGroup);
                group.InitGroup();
                TreeView tree = Find<TreeView>(group, "treeDevice");
                // Nodes without a Tag are the group nodes under the root; only group "2" is
                // expected among them.
                Assert.Equal(new[] { "2" }, tree.Nodes[0].Nodes.Cast<TreeNode>().Where(n => n.Tag == null).Select(n => n.Name));
            }
            using (var map = new MeVideoGISMap())
            {
                map.InitGISMap();
                Assert.Equal(root, Find<TreeView>(map, "treeDevice").Nodes[0].Text);
            }
            using (var users = new MeVideoUserInfo())
            {
                users.InitUser();
            }
            using (var setting = new MeVideoSetting())
            {
                // Set before InitConfig, so the combo box must pick up the configured value rather
                // than a default.
                GlobalClass.sysConfig.AlarmMusic = "ALARM4";
                setting.InitConfig();
                Assert.Equal("ALARM4", Find<ComboBox>(setting, "cbAlarmMusic").Text);
            }
        });

        [Fact]
        public void Setting_SavedValuesAreReadBackByGetAppConfig() => OwnThread.Run(() =>
        {
            // The config file sits next to the running executable. Any existing content is backed
            // up and restored in finally; when there is none, a minimal appSettings file is
            // written here and deleted afterwards.
            string configPath = Application.ExecutablePath + ".config";
            string backup = File.Exists(configPath) ? File.ReadAllText(configPath) : null;
            if (backup == null)
                File.WriteAllText(configPath, "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><appSettings></appSettings></configuration>");
            try
            {
                // Only sysConfig is needed here; this page does not depend on a signed-in user.
                GlobalClass.sysConfig = new SysConfig();
                var setting = new MeVideoSetting();
                using (ShowPage(setting))
                {
                    setting.InitConfig();
                    Find<NumericUpDown>(setting, "nudCarouselSecond").Value = 25;
                    Find<ComboBox>(setting, "cbAlarmMusic").SelectedItem = "ALARM3";
                    Find<CheckBox>(setting, "cbAlarmTip2").Checked = true;
                    Find<ComboBox>(setting, "cbAlarmWindow").SelectedIndex = 0;
                    Find<Button>(setting, "btnSave").PerformClick();
                    Assert.Equal("保存成功", Find<Label>(setting, "lbTip").Text);
                }
                // Reads the saved file back on its own, apart from the page, which shows the
                // values were persisted and not just held in memory.
                SysConfig read = GetMegoEyes.GetAppConfig(configPath);
                Assert.Equal(25, read.CarouselSecond);
                Assert.Equal("ALARM3", read.AlarmMusic);
                Assert.True(read.IsAlarmTip2);
                // Checking cbAlarmTip2 must leave IsAlarmTip1 false in the saved config.
                Assert.False(read.IsAlarmTip1);
                Assert.Equal(0, read.AlarmWindow);
                // Saving also updates the in-memory GlobalClass.sysConfig, not only the file.
                Assert.Equal(25, GlobalClass.sysConfig.CarouselSecond);
            }
            finally
            {
                if (backup == null)
                    File.Delete(configPath);
                else
                    File.WriteAllText(configPath, backup);
            }
        });

        [Fact]
        public void Customers_AreaAddedThenCustomerAddedAndModified() => OwnThread.Run(() =>
        {
            SignIn();
            string id = GlobalClass.LUserInfo.UserCelId;
            // Eight random hex characters make the name unique, so queries by UserName find only
            // this run's row in the persistent database.
            string name = "客户" + Guid.NewGuid().ToString("N").Substring(0, 8);
            using (var area = new MeAreaSetting())
            {
                area.Show();
                Find<TextBox>(area, "tbAreaName").Text = "东区";
                Find<TextBox>(area, "tbFZR").Text = "张三";
                Find<TextBox>(area, "tbFZRTel").Text = "123";
                Find<Button>(area, "btnSave").PerformClick();
                // The saved area must appear as a top-level node of the area tree.
                Assert.Contains(Find<TreeView>(area, "tvArea").Nodes.Cast<TreeNode>(), n => n.Text == "东区");
            }
            string uid = FirstDevice().CameraIn;
            var changes = new List<string>();

            using (var add = new MeUserInfo { bAdd = true })
            {
                // Records each DataChange name. A single add must raise it exactly once, carrying
                // the new customer's name.
                add.DataChange += (s, e) => changes.Add(e.name);
                add.Show();
                Find<TextBox>(add, "tbUserName").Text = name;
                Find<TextBox>(add, "tbUserType").Text = "门店";
                CheckedListBox devices = Find<CheckedListBox>(add, "clbDevice");
                // The list items are pairs keyed by camera UID. If the UID is missing, FindIndex
                // returns -1 and SetItemChecked throws.
                devices.SetItemChecked(devices.Items.Cast<KeyValuePair<string, string>>().ToList().FindIndex(d => d.Key == uid), true);
                Find<Button>(add, "btnSave").PerformClick();
            }
            Assert.Equal(new[] { name }, changes);
            // The value is passed as a parameter; only the table name, built from the user's ID,
            // is concatenated.
            DataTable row = SqliteHelper.GetDBDataTable("User", "select UserID,Device,UserType from UserInfo" + id + " where UserName=@n", new SqliteParameter("@n", name));
            Assert.Equal(uid, row.Rows[0]["Device"]);
            Assert.Equal("门店", row.Rows[0]["UserType"]);

            // Passing the stored UserID with bAdd false opens the dialog in edit mode, which must
            // load the saved name and checked device.
            using (var modify = new MeUserInfo { bAdd = false, UserId = row.Rows[0]["UserID"].ToString() })
            {
                modify.Show();
                Assert.Equal(name, Find<TextBox>(modify, "tbUserName").Text);
                Assert.Equal(new[] { uid }, Find<CheckedListBox>(modify, "clbDevice").CheckedItems.Cast<KeyValuePair<string, string>>().Select(d => d.Key));
                Find<TextBox>(modify, "tbTel").Text = "555";
                Find<Button>(modify, "btnSave").PerformClick();
            }
            // Only the phone number was changed, so the row found by the same name must now hold
            // "555".
            Assert.Equal("555", SqliteHelper.GetDBDataTable("User", "select UTel1 from UserInfo" + id + " where UserName=@n", new SqliteParameter("@n", name)).Rows[0][0]);
        });

        [Fact]
        public void Dialogs_OpenForACameraAlarm() => OwnThread.Run(() =>
        {
            SignIn();
            ItemDevice device = FirstDevice();
            // Seeds an alarm row for the device, so RealAlarmForm's alarm list has at least one
            // entry to show.
            SqliteHelper.GetDBDataTable("User", "insert into OpenAlarm" + GlobalClass.LUserInfo.UserCelId + "(Uid,SendTime,Io,Rea) values(@u,@t,'10','2')",
                new SqliteParameter("@u", device.CameraIn), new SqliteParameter("@t", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));

            using (var real = new RealAlarmForm { deviceItem = device, DevSn = device.CameraIn, DtAlarm = DateTime.Now, stralarmType = "门磁报警", alarmForm = "外部输入" })
            {
                ShowWithHandle(real);
                // Gives the form's workers up to 5 s to fill the list while messages are pumped.
                for (int i = 0; i < 50 && Find<ListView>(real, "lvAlarm").Items.Count == 0; i++)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(100);
                }
                Assert.NotEmpty(Find<ListView>(real, "lvAlarm").Items);
                // The sound stops at tick 10; a repeated alarm (isecond back to 0) starts it again.
                MethodInfo tick = typeof(RealAlarmForm).GetMethod("playTimer_Tick", BindingFlags.NonPublic | BindingFlags.Instance);
                FieldInfo player = typeof(RealAlarmForm).GetField("SoSoftPlayer", BindingFlags.NonPublic | BindingFlags.Instance);
                // playTimer_Tick is private and is called directly. At isecond 10 it must drop the
                // player field to null; back at 0, the next tick must create it again.
                real.isecond = 10;
                tick.Invoke(real, new object[] { null, EventArgs.Empty });
                Assert.Null(player.GetValue(real));
                real.isecond = 0;
                tick.Invoke(real, new object[] { null, EventArgs.Empty });
                Assert.NotNull(player.GetValue(real));
                real.Close();
            }
            using (var alarm = new AlarmForm { deviceItem = device, DtAlarm = DateTime.Now, stralarmType = "门磁报警", alarmForm = "外部输入" })
            {
                ShowWithHandle(alarm);
                alarm.Close();
            }
            // GISVideo starts no load-time workers here, so a plain Show is enough.
            using (var gis = new GISVideo { deviceItem = device })
            {
                gis.Show();
                gis.Close();
            }
        });

        [Fact]
        public void Replay_ListsAndPlaysLocalSdCardAndCloudRecordings() => OwnThread.Run(() =>
        {
            SignIn();
            ItemDevice device = FirstDevice();
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(dir, device.CameraNickName));
            // Half a second of 8 kHz 8-bit silence.
            using (var w = new BinaryWriter(File.Create(Path.Combine(dir, device.CameraNickName, "rec.avi"))))
            {
                // Builds a PCM WAV header: RIFF size 36 + 4000, a 16-byte fmt chunk, format 1, one
                // channel, 8000 Hz, 8000 bytes per second, block align 1, 8 bits.
                w.Write(System.Text.Encoding.ASCII.GetBytes("RIFF")); w.Write(36 + 4000); w.Write(System.Text.Encoding.ASCII.GetBytes("WAVEfmt "));
                w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(8000); w.Write(8000); w.Write((short)1); w.Write((short)8);
                // 4000 bytes of 128, the 8-bit midpoint, at 8000 bytes per second give 0.5 s,
                // which is the duration asserted after the local search.
                w.Write(System.Text.Encoding.ASCII.GetBytes("data")); w.Write(4000); w.Write(Enumerable.Repeat((byte)128, 4000).ToArray());
            }
            // The file sits in a folder named after the camera under VodiePath, where the local
            // search looks.
            GlobalClass.sysConfig.VodiePath = dir;
            var replay = new MeVideoReplay();
            using (ShowPage(replay))
            {
                replay.InitDevice();
                DoubleClickDevice(replay, device);
                ListView list = Find<ListView>(replay, "serchresListView");
                Button search = Find<Button>(replay, "btnSearch");
                VLCPlayer player = Find<VLCPlayer>(replay, "vlcPlayer1");

                Find<RadioButton>(replay, "rbLocation").Checked = true;
                search.PerformClick();
                Pump(() => player.isPlaying);
                Assert.Single(list.Items);
                // Compared to one decimal place, so small rounding in the reported duration
                // passes.
                Assert.Equal(0.5, player.duration, 1);

                // Start time of midnight today for the SD card search.
                Find<DateTimePicker>(replay, "vTimePicker1").Value = DateTime.Today;
                Find<RadioButton>(replay, "rbSDCard").Checked = true;
                search.PerformClick();
                Pump(() => search.Enabled && list.Items.Count > 0 && player.isPlaying);
                Assert.NotEmpty(list.Items);
                Assert.True(player.cameraItem.IsRecordPlaybacking);

                // Yesterday's cloud recording, downloaded to DownLoadPath/<camera>; "下载完成" is answered.
                GlobalClass.sysConfig.DownLoadPath = Path.Combine(dir, "DownVideo");
                // The cloud search covers yesterday, with the end time set to 23:59:59.
                Find<MonthCalendar>(replay, "vCalendar").SetDate(DateTime.Today.AddDays(-1));
                Find<DateTimePicker>(replay, "vTimePicker2").Value = DateTime.Today.AddDays(1).AddSeconds(-1);
                Find<RadioButton>(replay, "rbCloud").Checked = true;
                search.PerformClick();
                Pump(() => search.Enabled && list.Items.Count > 0 && player.isPlaying);
                Assert.Single(list.Items);
                // Column 6 holds the recording's size in bytes. The downloaded file must be
                // exactly that many zero bytes.
                long size = long.Parse(list.Items[0].SubItems[6].Text);
                int boxes = 0;
                using (CloseMessageBoxes(() => boxes++))
                {
                    list.Items[0].Checked = true;
                    Find<Button>(replay, "batchDown").PerformClick();
                    // The download counts as finished once the completion message box has been
                    // seen and closed.
                    Pump(() => boxes > 0);
                    string mp4 = Directory.GetFiles(Path.Combine(dir, "DownVideo", device.CameraNickName), "Cloud*.mp4").Single();
                    Assert.Equal(new byte[size], File.ReadAllBytes(mp4));

                    // A new search is not refused as still downloading.
                    search.PerformClick();
                    // Search being disabled right after the click shows the new search started. A
                    // count of one box afterwards shows no second message came up.
                    Assert.False(search.Enabled);
                    Pump(() => search.Enabled && player.isPlaying);
                    Assert.Equal(1, boxes);
                }
                // Stops the page's play timer, which would outlive the page here.
                replay.InitSearch();
            }
        });

        [Fact]
        public void Monitor_PlaysLiveVideoOfADoubleClickedDevice_AndTakesASnapshot() => OwnThread.Run(() =>
        {
            SignIn();
            ItemDevice device = FirstDevice();
            var monitor = new MeVideoMonitor();
            using (ShowPage(monitor))
            {
                monitor.InitMonitor();
                DoubleClickDevice(monitor, device);
                // The first video panel hosts the player that the double-click fills.
                VideoPlayer player = (VideoPlayer)Find<MyPanel>(monitor, "VideoPanel0").Controls[0];
                Pump(() => player.cameraItem.IsPlaying);
                Assert.Equal(device.CameraNickName, player.cameraItem.CameraName);
                Assert.True(player.cameraItem.IsPlaying);

                // The toolbar's snapshot: Capture/<camera>/<time>.jpg, shown in a pop-up.
                GlobalClass.sysConfig.PhotographPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
                // OnClick is protected. Raising it on the snapshot picture box runs the toolbar's
                // capture handler.
                typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(Find<PictureBox>(monitor, "btnCamera"), new object[] { EventArgs.Empty });
                // Single requires exactly one jpg in the camera's folder under the new
                // PhotographPath.
                string jpg = Directory.GetFiles(Path.Combine(GlobalClass.sysConfig.PhotographPath, device.CameraNickName), "*.jpg").Single();
                AlertForm popUp = Application.OpenForms.OfType<AlertForm>().Single();
                Assert.Equal(device.CameraNickName + ":截图提示", popUp.Text);
                popUp.Close();
                // Stops the live stream before the host form and page are disposed.
                player.CloseVideo(false);
            }
        });

        [Fact]
        public void VideoPlayerEx_RecordStatusOfACameraThatNeverAnswers_GivesUp()
        {
            var player = new VideoPlayerEx(new CamerUIDInfo("HMC100001", "admin", "admin", "http://ddns.example", "大门", 0), new PictureBox(), 3, 0);
            // Runs on the thread pool, so a query that hangs shows up as a failed Wait instead of
            // blocking the test run.
            var query = System.Threading.Tasks.Task.Run(() => player.getRecordStatus());
            Assert.True(query.Wait(TimeSpan.FromSeconds(30)), "the record status query still waits");
            // Giving up must report 0 as the record status.
            Assert.Equal(0, query.Result);
        }
    }
}
