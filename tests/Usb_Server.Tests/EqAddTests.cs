/*
 * Drives the device registration page inside the console and checks what authorising a drive
 * writes to the device, owner and scope tables and to the attached drive's own fields. Each test
 * resets the database, seeds a department, a person and machine groups, attaches drives described
 * as pipe-separated strings, then opens the console and its current page. Authorising goes through
 * the button handler and waits for the result message. Assertions then read rows back and look up
 * drive fields by index: 5 is the total size, 6 the volume, 7 the policy, 8 the secure area state
 * and 9 the access permission.
 */
using System.Linq;
using System.Windows.Forms;
using NUnit.Framework;
using EquipmentAdd;

namespace Usb_Server.Tests
{
    /// <summary>The device registration page as the console hosts it, with stand-in drives.</summary>
    [TestFixture]
    public class EqAddTests
    {
        /// <summary>
        /// A removable drive with a serial whose total and volume sizes are both 7632MB, so no
        /// split exists yet; tests find it again in device_tbl by that serial.
        /// </summary>
        const string E = "E|removable|Kingston|DataTraveler|0019E06B4A2F|7632|7632|-1|-1|0";
        /// <summary>
        /// Opened by each test and disposed in Close; it stays null until a test opens it.
        /// </summary>
        UsbServer console;

        /// <summary>
        /// Ids in the reset tables start at 1 in insert order, and the assertions rely on it:
        /// department 1, person 1 and machine groups 1 and 2.
        /// </summary>
        [SetUp]
        public void Seed()
        {
            Db.Reset();
            Db.Exec("insert into group_person_tbl (gpName) values ('研发部')");
            Db.Exec("insert into person_tbl (pName,pGpID) values ('张三',1)");
            Db.Exec("insert into group_machine_tbl (gmName) values ('一楼'),('二楼')");
            Drives.Attach(E);
            Ui.Set(typeof(EqAddMian), "Cl", 0);  // the policy a fresh start holds
        }

        [TearDown]
        public void Close()
        {
            // Setting it back to null stops a later test that fails before opening its own console
            // from disposing this one a second time.
            if (console != null) console.Dispose();
            console = null;
        }

        /// <summary>
        /// The message list is taken before the click so only this authorisation's messages count;
        /// on timeout the failure text joins every message seen, which shows the refusal that
        /// actually came.
        /// </summary>
        static void Authorise(Form page, string expected)
        {
            var messages = Ui.Answer();
            Ui.Click(page, "bt_sq_Click");
            Assert.True(Ui.Pump(() => messages.Contains(expected)), string.Join(" | ", messages));
        }

        /// <summary>
        /// A new drive must be stored with owner 1, both machine groups, permission 2, policy 4 and
        /// no expiry, and its volume shrunk to the chosen normal area.
        /// </summary>
        [Test]
        public void Authorise_NewDrive_WritesRowsAndSplitsDrive()
        {
            console = Ui.Console();
            // The console opens on the registration page, so no navigation click is needed.
            Form page = Ui.Page(console);
            Assert.IsInstanceOf<EqAddMian>(page);

            Authorise(page, "授权成功!");

            // concat_ws flattens each row to one string, and dTime is null yields 1 when no expiry
            // is stored.
            string[] row = Db.Column("select concat_ws(',',dID,dVid,dPid,dSerial,dPerm,dPolicy,dTime is null) from device_tbl");
            CollectionAssert.AreEqual(new[] { "1,Kingston,DataTraveler,0019E06B4A2F,2,4,1" }, row);
            // The normal size is picked by the page, not the test, so it is read back and used as
            // the reference for the drive checks below.
            string normal = Db.Value("select dRealParSize from device_tbl");
            Assert.AreEqual(normal, Db.Value("select dSizeFormat from device_tbl"), "the volume after the split");
            Assert.AreEqual("1", Db.Value("select dpPersonID from device_person_tbl where dpDeviceID=1"));
            // With the page's default scope, every seeded machine group is linked to the new
            // device.
            CollectionAssert.AreEquivalent(new[] { "1", "2" }, Db.Column("select dgGroupID from device_group_tbl where dgDeviceID=1"));

            string[] drive = Drives.Of('E');
            // Within(20) lets the drive report a volume up to 20MB away from the stored size, and
            // the next check leaves at least 200MB for the secure area, since 7632 - 200 = 7432.
            Assert.That(int.Parse(drive[6]), Is.EqualTo(int.Parse(normal)).Within(20), "volume is the normal area");
            Assert.Less(int.Parse(drive[6]), 7632 - 200);
            Assert.AreEqual("0", drive[7], "policy 4 reaches the DLL as 0");
            Assert.AreEqual("2", drive[8], "read/write secure area");
            Assert.AreEqual("2", drive[9], "access is the internal permission");
        }
    
        /// <summary>
        /// Sets the normal-area text, then raises the Enter key handler with the box as sender, as
        /// a user confirming the value would.
        /// </summary>
        static void TypeNormalSize(Form page, string mb)
        {
            TextBox box = Ui.Control<TextBox>(page, "textBox1");
            box.Text = mb;
            Ui.Call(page, "textBox1_KeyDown", box, new KeyEventArgs(Keys.Enter));
        }

        /// <summary>
        /// A drive authorised again with its saved split keeps its partition with no format prompt;
        /// only a changed normal size asks to format, and a declined prompt leaves the drive as it
        /// was.
        /// </summary>
        [Test]
        public void Authorise_RegisteredDrive_KeepsPartitionOrRebuildsAfterFormatPrompt()
        {
            console = Ui.Console();
            Form page = Ui.Page(console);
            Authorise(page, "授权成功!");
            string normal = Db.Value("select dRealParSize from device_tbl");
            // after the result the page reloads the drive: it is registered, with its saved split
            Assert.True(Ui.Pump(() => Ui.Control<Label>(page, "label6").Visible));
            Assert.AreEqual(normal, Ui.Control<TextBox>(page, "textBox1").Text);

            Drives.Set('E', 7, "9");  // a policy only CreateSafeDiskProcess would store
            Authorise(page, "授权成功!");
            Assert.That(Ui.Messages, Has.None.Contains("格式化"));
            Assert.AreEqual(normal, Drives.Of('E')[6], "partition kept");
            Assert.AreEqual("0", Drives.Of('E')[7], "policy set again by SetPolicy");
            Assert.AreEqual("1", Db.Value("select count(*) from device_tbl"));

            // 1500MB differs from the saved split, so the next authorisation has to ask before
            // formatting; this first prompt is answered No.
            TypeNormalSize(page, "1500");
            var messages = Ui.Answer(DialogResult.No);
            Ui.Click(page, "bt_sq_Click");
            Assert.That(messages, Has.Exactly(1).StartsWith("授权需要进行磁盘格式化"));
            Assert.AreEqual(normal, Drives.Of('E')[6], "no answer, no change");

            // This time the prompt takes the default answer, so the format goes ahead; Messages[0]
            // shows the prompt came before the success message.
            Ui.Answer();
            Ui.Click(page, "bt_sq_Click");
            Assert.True(Ui.Pump(() => Ui.Messages.Contains("授权成功!")), string.Join(" | ", Ui.Messages));
            Assert.That(Ui.Messages[0], Does.StartWith("授权需要进行磁盘格式化"));
            Assert.That(int.Parse(Drives.Of('E')[6]), Is.EqualTo(1500).Within(20), "partition rebuilt");
            Assert.AreEqual("1500", Db.Value("select dRealParSize from device_tbl"));
        }

        /// <summary>
        /// Each value is judged against the 7632MB drive: 8000 is over the total and clears the
        /// box; 7500 leaves 132MB, under the 200MB secure minimum, and the label falls back to
        /// 2000MB; 10 is raised to the 20MB minimum with a single message naming it.
        /// </summary>
        [Test]
        public void SizeTyped_OutsideLimits_IsRefusedAndReplaced()
        {
            console = Ui.Console();
            Form page = Ui.Page(console);
            TextBox box = Ui.Control<TextBox>(page, "textBox1");
            Label normal = Ui.Control<Label>(page, "lb_wb_ptqbfb");

            var messages = Ui.Answer();
            TypeNormalSize(page, "8000");
            CollectionAssert.AreEqual(new[] { "普通区不能大于总容量!" }, messages);
            Assert.AreEqual("", box.Text);

            messages = Ui.Answer();
            TypeNormalSize(page, "7500");
            CollectionAssert.AreEqual(new[] { "安全区不能小于200MB!" }, messages);
            Assert.That(normal.Text, Does.EndWith("(2000MB)"));

            messages = Ui.Answer();
            TypeNormalSize(page, "10");
            Assert.AreEqual(1, messages.Count);
            Assert.That(messages[0], Does.Contain("20MB"));
            Assert.That(normal.Text, Does.EndWith("(20MB)"));
        }

        /// <summary>
        /// The checks run in a fixed order, department, then owner, then machine scope, and each
        /// stops authorisation with its own message; the console's registration button reloads the
        /// page so rows inserted meanwhile show up.
        /// </summary>
        [Test]
        public void Authorise_WithoutDepartmentOwnerOrScope_IsStopped()
        {
            // Emptying departments and people leaves the owner choices empty, which trips the
            // first check.
            Db.Exec("truncate table group_person_tbl");
            Db.Exec("truncate table person_tbl");
            console = Ui.Console();
            var messages = Ui.Answer();
            Ui.Click(Ui.Page(console), "bt_sq_Click");
            CollectionAssert.AreEqual(new[] { "请选择设备持有者部门!" }, messages);

            Db.Exec("insert into group_person_tbl (gpName) values ('研发部')");
            Ui.Click(console, "sbdj_pl_Click");
            messages = Ui.Answer();
            Ui.Click(Ui.Page(console), "bt_sq_Click");
            CollectionAssert.AreEqual(new[] { "请选择设备持有者!" }, messages);

            Db.Exec("insert into person_tbl (pName,pGpID) values ('张三',1)");
            Ui.Click(console, "sbdj_pl_Click");
            Form page = Ui.Page(console);
            // Unticking cb_nb_qx leaves no machine group ticked, as the next line confirms, so
            // only the scope check can fail.
            Ui.Control<CheckBox>(page, "cb_nb_qx").Checked = false;
            Assert.AreEqual(0, Ui.Control<CheckedListBox>(page, "clb_nb_bm").CheckedItems.Count);
            messages = Ui.Answer();
            Ui.Click(page, "bt_sq_Click");
            CollectionAssert.AreEqual(new[] { "使用范围不能为空!" }, messages);

            // After a pause there must still be no device row, and the drive must keep its full
            // 7632MB volume.
            Ui.Pump(600);
            Assert.AreEqual("0", Db.Value("select count(*) from device_tbl"));
            Assert.AreEqual("7632", Drives.Of('E')[6]);
        }
    
        /// <summary>
        /// A drive with an empty serial field; attached ahead of E, it pushes E to index 1 of the
        /// drive list.
        /// </summary>
        const string NoSerial = "D|removable|Generic|Card||3000|3000|-1|-1|0";

        /// <summary>
        /// Inserts a registered device and links it to machine group 1. Serial and expiry are
        /// spliced into the SQL as given, so expiry must be an SQL literal such as null or a quoted
        /// timestamp; max(dID) picks the row just inserted, so the two statements must run in this
        /// order.
        /// </summary>
        static void Register(string serial, int perm, int policy, string expiry)
        {
            Db.Exec("insert into device_tbl (dVid,dPid,dSerial,dRealParSize,dSizeFormat,dPerm,dPolicy,dTime) values ('Kingston','DataTraveler','"
                + serial + "','7632','7632'," + perm + "," + policy + "," + expiry + ")");
            Db.Exec("insert into device_group_tbl (dgDeviceID,dgGroupID) select max(dID),1 from device_tbl");
        }

        /// <summary>
        /// E is registered whole, 7632MB in both sizes with permission 1; choosing it after the
        /// serial-less drive must keep its own size, not the 3000MB of the drive listed first.
        /// </summary>
        [Test]
        public void Authorise_RegisteredWholeDriveAfterDriveWithoutSerial_KeepsItsOwnSize()
        {
            Drives.Attach(NoSerial, E);
            Register("0019E06B4A2F", 1, 2, "null");
            console = Ui.Console();
            Form page = Ui.Page(console);
            ComboBox drivesBox = Ui.Control<ComboBox>(page, "cmb_pf");
            drivesBox.SelectedIndex = 1;
            Assert.True(Ui.Control<Label>(page, "label6").Visible);

            Authorise(page, "授权成功!");
            Assert.AreEqual("7632", Db.Value("select dRealParSize from device_tbl"));
            Assert.AreEqual("7632", Drives.Of('E')[6]);
            Assert.AreEqual("1", Drives.Of('E')[9], "access is the saved permission");
        }

        /// <summary>
        /// Closing the console sets each drive's access from the database: the stored dPerm when
        /// registered and unexpired, 0 when unregistered or expired, and untouched when the drive
        /// has no serial.
        /// </summary>
        [Test]
        public void Leaving_ResetsEachAttachedDrivesAccess()
        {
            Drives.Attach(NoSerial, E,
                "F|removable|Kingston|DataTraveler|UNREGISTERED|7632|7632|-1|-1|2",
                "G|removable|Kingston|DataTraveler|EXPIRED|7632|7632|-1|-1|2");
            Register("0019E06B4A2F", 1, 2, "null");
            // A past expiry timestamp makes this drive count as expired.
            Register("EXPIRED", 2, 2, "'2020-01-01 00:00:00'");
            console = Ui.Console();
            Form page = Ui.Page(console);
            // E and D are set to 2 first, so the closing pass is seen to change E to its dPerm and
            // leave D at 2.
            Drives.Set('E', 9, "2");
            Drives.Set('D', 9, "2");

            Ui.Answer();
            Ui.Click(console, "lb_gb_Click");
            Assert.True(Ui.Pump(() => console.IsDisposed || !console.Visible));

            Assert.AreEqual("1", Drives.Of('E')[9], "registered: its dPerm");
            Assert.AreEqual("0", Drives.Of('F')[9], "unregistered: forbidden");
            Assert.AreEqual("0", Drives.Of('G')[9], "expired: forbidden");
            Assert.AreEqual("2", Drives.Of('D')[9], "no serial: left alone");
        }

        /// <summary>
        /// G is split at 2999MB of 15200MB with 1 in fields 7 to 9; H is a fixed drive, unsplit and
        /// not registered.
        /// </summary>
        const string G = "G|removable|SanDisk|Cruzer|4C530001|15200|2999|1|1|1";
        const string H = "H|fixed|Seagate|Expansion|NA8X1234|30000|30000|-1|-1|0";

        /// <summary>G registered read-only with a secure area, owned by 孙七, for 三楼 and 五楼; H unregistered.</summary>
        static void AttachRegisteredGAndH()
        {
            // These rows come after the seed, so the department and person get id 2 and the
            // machine groups ids 3 to 5, matching the device links below.
            Db.Exec("insert into group_person_tbl (gpName) values ('市场部')");
            Db.Exec("insert into person_tbl (pName,pGpID) values ('孙七',2)");
            Db.Exec("insert into group_machine_tbl (gmName) values ('三楼'),('四楼'),('五楼')");
            // dRealParSize 3000 is what the page shows while the drive reports 2999, and the tests
            // expect both values to survive untouched.
            Db.Exec("insert into device_tbl (dVid,dPid,dSerial,dRealParSize,dSizeFormat,dPerm,dPolicy,dTime) values ('SanDisk','Cruzer','4C530001','3000','2999',1,1,null)");
            Db.Exec("insert into device_person_tbl (dpDeviceID,dpPersonID) values (1,2)");
            Db.Exec("insert into device_group_tbl (dgDeviceID,dgGroupID) values (1,3),(1,5)");
            Drives.Attach(G, H);
        }

        /// <summary>
        /// Checks that each saved setting of G reaches the form: registered label, read-only
        /// permission, owner, the two scope groups, the ticked secure area and the saved 3000
        /// rather than the drive's 2999.
        /// </summary>
        static void AssertShowsG(Form page)
        {
            Assert.True(Ui.Control<Label>(page, "label6").Visible, "registered");
            Assert.True(Ui.Control<RadioButton>(page, "rb_nb_zd").Checked, "只读");
            Assert.AreEqual("孙七", Ui.Control<ComboBox>(page, "cmb_nb_ssr").Text);
            CollectionAssert.AreEqual(new[] { "三楼", "五楼" }, Ui.Control<CheckedListBox>(page, "clb_nb_bm").CheckedItems.Cast<string>());
            Assert.True(Ui.Control<CheckBox>(page, "checkBox2").Checked, "划分安全区");
            Assert.AreEqual("3000", Ui.Control<TextBox>(page, "textBox1").Text);
        }

        [Test]
        public void ChoosingRegisteredDrive_AfterSecureAreaHidden_LoadsAndKeepsItsSettings()
        {
            AttachRegisteredGAndH();
            console = Ui.Console();
            Form page = Ui.Page(console);
            ComboBox drivesBox = Ui.Control<ComboBox>(page, "cmb_pf");
            AssertShowsG(page);

            // Choosing H and hiding the secure area must not carry over into G's settings once G
            // is chosen again.
            drivesBox.SelectedIndex = 1;
            Ui.Control<CheckBox>(page, "checkBox2").Checked = false;
            Ui.Call(page, "checkBox2_MouseUp", null, null);
            drivesBox.SelectedIndex = 0;
            AssertShowsG(page);

            Authorise(page, "授权成功!");
            Assert.That(Ui.Messages, Has.None.Contains("格式化"));
            // The stored values stay as registered: permission 1, policy 1, no expiry, normal size
            // 3000.
            Assert.AreEqual("1,1,1,3000", Db.Value("select concat_ws(',',dPerm,dPolicy,dTime is null,dRealParSize) from device_tbl"));
            Assert.AreEqual("2999", Drives.Of('G')[6], "partition kept");
        }

        /// <summary>
        /// label6 marks a registered drive and must hide once the unregistered H is chosen.
        /// </summary>
        [Test]
        public void ChoosingUnregisteredDrive_AfterRegisteredOne_ShowsItUnregistered()
        {
            AttachRegisteredGAndH();
            console = Ui.Console();
            Form page = Ui.Page(console);
            Assert.True(Ui.Control<Label>(page, "label6").Visible);

            Ui.Control<ComboBox>(page, "cmb_pf").SelectedIndex = 1;
            Assert.False(Ui.Control<Label>(page, "label6").Visible);
        }

        /// <summary>
        /// G's saved policy 2 hides the secure-area bar; J is chosen while the bar is hidden, and
        /// the bar is then shown again.
        /// </summary>
        [Test]
        public void ChoosingDrive_WhileSecureAreaHidden_GetsItsOwnSplitWhenShown()
        {
            Db.Exec("insert into group_person_tbl (gpName) values ('市场部')");
            Db.Exec("insert into person_tbl (pName,pGpID) values ('孙七',2)");
            Db.Exec("insert into device_tbl (dVid,dPid,dSerial,dRealParSize,dSizeFormat,dPerm,dPolicy,dTime) values ('SanDisk','Cruzer','4C530001','15200','15200',1,2,null)");
            Db.Exec("insert into device_person_tbl (dpDeviceID,dpPersonID) values (1,2)");
            Db.Exec("insert into device_group_tbl (dgDeviceID,dgGroupID) values (1,1)");
            Drives.Attach("G|removable|SanDisk|Cruzer|4C530001|15200|15200|2|1|1", "J|removable|Kingston|DataTraveler|0019E06B4A2F|3900|3900|-1|-1|0");
            console = Ui.Console();
            Form page = Ui.Page(console);
            CheckBox secureArea = Ui.Control<CheckBox>(page, "checkBox2");
            Assert.False(secureArea.Checked, "G's policy 2 hides the bar");

            Ui.Control<ComboBox>(page, "cmb_pf").SelectedIndex = 1;
            secureArea.Checked = true;
            Ui.Call(page, "checkBox2_MouseUp", null, null);

            // J's own default split, as when it is chosen with the bar shown
            Assert.AreEqual("601", Ui.Control<TextBox>(page, "textBox1").Text);
            // 601MB of J's 3900MB gives 601 / 3900 = 15.41% for the normal area and 3299 / 3900 =
            // 84.59% for the secure area.
            Assert.AreEqual("普通区15.41% (601MB)", Ui.Control<Label>(page, "lb_wb_ptqbfb").Text);
            Assert.AreEqual("安全区84.59% (3299MB)", Ui.Control<Label>(page, "lb_wb_aqqbfb").Text);
            Assert.AreEqual(601, Ui.Get<int>(page, "PtqUsbDx"));
            Authorise(page, "授权成功!");
            // Both stored sizes equal the 601 taken from the bar, and so does the drive's volume.
            Assert.AreEqual("601,601", Db.Value("select concat_ws(',',dRealParSize,dSizeFormat) from device_tbl where dSerial='0019E06B4A2F'"));
            Assert.AreEqual("601", Drives.Of('J')[6]);
        }

        /// <summary>
        /// K reports 3000 of its 8000MB as its volume, with saved policy 3 hiding the bar;
        /// checkBox1 and then checkBox2 are ticked and their MouseUp handlers raised to show it.
        /// </summary>
        [Test]
        public void ChoosingPartitionedDrive_WhoseSavedPolicyHidesSecureArea_PlacesItsSavedSplit()
        {
            Db.Exec("insert into group_person_tbl (gpName) values ('市场部')");
            Db.Exec("insert into person_tbl (pName,pGpID) values ('孙七',2),('赵六',2)");
            Db.Exec("insert into group_machine_tbl (gmName) values ('三楼'),('四楼')");
            Db.Exec("insert into device_tbl (dVid,dPid,dSerial,dRealParSize,dSizeFormat,dPerm,dPolicy,dTime) values ('SanDisk','Cruzer','4C530001','601','601',1,1,null),('Kingston','DataTraveler','0019E06B4A2F','3000','3000',1,3,null)");
            Db.Exec("insert into device_person_tbl (dpDeviceID,dpPersonID) values (1,2),(2,3)");
            Db.Exec("insert into device_group_tbl (dgDeviceID,dgGroupID) values (1,3),(2,4)");
            Drives.Attach("G|removable|SanDisk|Cruzer|4C530001|15200|15200|1|1|1", "K|removable|Kingston|DataTraveler|0019E06B4A2F|8000|3000|3|1|1");
            console = Ui.Console();
            Form page = Ui.Page(console);

            Ui.Control<ComboBox>(page, "cmb_pf").SelectedIndex = 1;
            Assert.False(Ui.Control<CheckBox>(page, "checkBox1").Checked, "K's policy 3 hides the bar");
            Ui.Control<CheckBox>(page, "checkBox1").Checked = true;
            Ui.Call(page, "checkBox1_MouseUp", null, null);
            Ui.Control<CheckBox>(page, "checkBox2").Checked = true;
            Ui.Call(page, "checkBox2_MouseUp", null, null);

            // the bar's own measure of 3000MB, as when K's saved policy leaves the bar shown
            Assert.AreEqual("3000", Ui.Control<TextBox>(page, "textBox1").Text);
            // Placed at the saved split, the bar measures 3005MB, not the typed 3000: dSizeFormat
            // and the drive's volume take 3005 while dRealParSize keeps 3000.
            Assert.AreEqual(139, Ui.Control<SplitContainer>(page, "splitContainer1").SplitterDistance);
            Assert.AreEqual(3005, Ui.Get<int>(page, "PtqUsbDx"));
            Authorise(page, "授权成功!");
            Assert.AreEqual("3000,3005", Db.Value("select concat_ws(',',dRealParSize,dSizeFormat) from device_tbl where dSerial='0019E06B4A2F'"));
            Assert.AreEqual("3005", Drives.Of('K')[6]);
        }
    }
}
