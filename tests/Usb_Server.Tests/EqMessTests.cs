/*
 * Exercises the registered-devices list and the edit round trip. The modify button on the list
 * opens the registration page in save mode, loaded with one device's saved owner, scope and
 * permission, and saving returns to the list. The seed gives that device id 1, owner 2 in
 * department 2, scope group 2, read-only permission and policy 4. Tests differ in whether the
 * edited drive is attached, which decides whether its split and policy show and whether its
 * partition is touched.
 */
using System;
using System.Windows.Forms;
using NUnit.Framework;
using EquipmentAdd;
using EquipmentMess;

namespace Usb_Server.Tests
{
    /// <summary>The registered devices page (已登记设备信息) and the edit round trip through the console.</summary>
    [TestFixture]
    public class EqMessTests
    {
        /// <summary>
        /// The seeded device's serial, reporting 598MB of 7632MB as its volume, so the drive
        /// already holds the saved split.
        /// </summary>
        const string E = "E|removable|Kingston|DataTraveler|0019E06B4A2F|7632|598|0|2|1";
        UsbServer console;

        [SetUp]
        public void Seed()
        {
            Db.Reset();
            Db.Exec("insert into group_person_tbl (gpName) values ('研发部'),('财务部')");
            Db.Exec("insert into person_tbl (pName,pGpID) values ('张三',1),('王五',2)");
            Db.Exec("insert into group_machine_tbl (gmName) values ('一楼'),('二楼')");
            // No dTime is given, so the device starts with no expiry.
            Db.Exec("insert into device_tbl (dVid,dPid,dSerial,dRealParSize,dSizeFormat,dPerm,dPolicy) values ('Kingston','DataTraveler','0019E06B4A2F','598','598',1,4)");
            Db.Exec("insert into device_person_tbl (dpDeviceID,dpPersonID) values (1,2)");
            Db.Exec("insert into device_group_tbl (dgDeviceID,dgGroupID) values (1,2)");
            Ui.Set(typeof(EqAddMian), "Cl", 0);
        }

        [TearDown]
        public void Close()
        {
            // Each test here opens the console, so it is set by the time this runs.
            console.Dispose();
        }

        /// <summary>
        /// Reaches the edit page the way a user would and checks it loaded the seeded device: the
        /// row selected in the list, the save caption, the owner, the department, the single scope
        /// group and read-only permission.
        /// </summary>
        Form OpenEditPage()
        {
            console = Ui.Console();
            Ui.Click(console, "sbxx_pl_Click");
            Form list = Ui.Page(console);
            Assert.IsInstanceOf<EqMessMian>(list);
            Assert.AreEqual("0019E06B4A2F", Ui.Control<DataGridView>(list, "dgv_sb").SelectedRows[0].Cells["序列号"].Value);
            Ui.Click(list, "bt_xg_Click");
            Assert.True(Ui.Pump(() => Ui.Page(console) is EqAddMian));
            Form page = Ui.Page(console);
            Assert.AreEqual("保 存", Ui.Control<Button>(page, "bt_sq").Text);
            Assert.AreEqual("王五", Ui.Control<ComboBox>(page, "cmb_nb_ssr").Text);
            Assert.AreEqual("财务部", Ui.Control<ComboBox>(page, "cmb_nb_bm").Text);
            CollectionAssert.AreEqual(new[] { "二楼" }, Ui.Control<CheckedListBox>(page, "clb_nb_bm").CheckedItems);
            Assert.True(Ui.Control<RadioButton>(page, "rb_nb_zd").Checked, "saved permission: read-only");
            return page;
        }

        /// <summary>
        /// Waits for both the success message and the console's return to the list, since saving
        /// ends by going back there.
        /// </summary>
        void Save(Form page)
        {
            var messages = Ui.Answer();
            Ui.Click(page, "bt_sq_Click");
            Assert.True(Ui.Pump(() => messages.Contains("保存成功!") && Ui.Page(console) is EqMessMian), string.Join(" | ", messages));
        }

        [Test]
        public void EditDetachedDevice_SavesPermissionAndExpiry_BackToList()
        {
            // another registered drive is attached, the edited one is not
            Drives.Attach(E.Replace("0019E06B4A2F", "ATTACHED"));
            Db.Exec("insert into device_tbl (dVid,dPid,dSerial,dRealParSize,dSizeFormat,dPerm,dPolicy) values ('Kingston','DataTraveler','ATTACHED','598','598',2,4)");
            Db.Exec("insert into device_person_tbl (dpDeviceID,dpPersonID) values (2,1)");
            Db.Exec("insert into device_group_tbl (dgDeviceID,dgGroupID) values (2,1)");
            Form page = OpenEditPage();
            Ui.Click(page, "bt_cz_Click");  // 取消
            Assert.True(Ui.Pump(() => Ui.Page(console) is EqMessMian));
            // Opening the edit page again after cancelling must still treat the device as
            // detached.
            Ui.Click(Ui.Page(console), "bt_xg_Click");
            Assert.True(Ui.Pump(() => Ui.Page(console) is EqAddMian));
            page = Ui.Page(console);
            Assert.False(Ui.Control<GroupBox>(page, "gb_wbsyqx").Enabled, "detached: no external settings");

            // Forbidden permission and a timed expiry are the only changes; policy 4 and size 598
            // must stay as stored because the drive isn't attached.
            Ui.Control<RadioButton>(page, "rb_nb_jy").Checked = true;
            Ui.Control<RadioButton>(page, "rb_nb_yxqz").Checked = true;
            Ui.Control<DateTimePicker>(page, "dt_nb_yxsj").Value = new DateTime(2030, 6, 1, 12, 0, 0);
            Save(page);

            CollectionAssert.AreEqual(new[] { "0,4,598,2030-06-01 12:00:00" }, Db.Column("select concat_ws(',',dPerm,dPolicy,dRealParSize,dTime) from device_tbl where dID=1"));
            // Owner and scope are left as seeded by the save.
            Assert.AreEqual("2", Db.Value("select dpPersonID from device_person_tbl where dpDeviceID=1"));
            CollectionAssert.AreEqual(new[] { "2" }, Db.Column("select dgGroupID from device_group_tbl where dgDeviceID=1"));
        }

        /// <summary>
        /// With the drive attached, its saved policy 5 and split show on the page. Saving an
        /// unchanged split brings no format prompt, while ticking the operation log and typing a
        /// new size store policy 4 and rebuild the partition.
        /// </summary>
        [Test]
        public void EditAttachedDevice_ShowsItsPolicyAndSplit_SavesThemToo()
        {
            // The serial-less drive is attached first, and it must keep its 3000MB while E is
            // repartitioned.
            Drives.Attach("D|removable|Generic|Card||3000|3000|-1|-1|0", E);
            Db.Exec("update device_tbl set dPolicy=5");
            Form page = OpenEditPage();
            Assert.AreEqual("598", Ui.Control<TextBox>(page, "textBox1").Text, "its split");
            Assert.AreEqual("7632MB", Ui.Control<Label>(page, "label1").Text, "its size");
            Assert.False(Ui.Control<CheckBox>(page, "checkBox3").Checked, "policy 5: no operation log");

            Ui.Control<RadioButton>(page, "rb_nb_dx").Checked = true;
            Save(page);
            Assert.That(Ui.Messages, Has.None.Contains("格式化"));
            CollectionAssert.AreEqual(new[] { "2,5,598" }, Db.Column("select concat_ws(',',dPerm,dPolicy,dRealParSize) from device_tbl"));
            Assert.AreEqual("598", Drives.Of('E')[6], "partition kept");

            // The console is back on the list, whose modify button reopens the same device.
            Ui.Click(Ui.Page(console), "bt_xg_Click");
            Assert.True(Ui.Pump(() => Ui.Page(console) is EqAddMian));
            page = Ui.Page(console);
            Ui.Control<CheckBox>(page, "checkBox3").Checked = true;  // log operations: policy 4
            Ui.Control<TextBox>(page, "textBox1").Text = "1500";
            Ui.Call(page, "textBox1_KeyDown", Ui.Control<TextBox>(page, "textBox1"), new KeyEventArgs(Keys.Enter));
            Save(page);
            CollectionAssert.AreEqual(new[] { "2,4,1500" }, Db.Column("select concat_ws(',',dPerm,dPolicy,dRealParSize) from device_tbl"));
            Assert.That(int.Parse(Drives.Of('E')[6]), Is.EqualTo(1500).Within(20), "partition rebuilt");
            Assert.AreEqual("3000", Drives.Of('D')[6], "the drive without a serial is left alone");
        }

        /// <summary>
        /// With no drives attached and the list selection cleared, modify only reports that no
        /// device was chosen.
        /// </summary>
        [Test]
        public void Modify_WithNoRowChosen_SaysSo()
        {
            Drives.Attach();
            console = Ui.Console();
            Ui.Click(console, "sbxx_pl_Click");
            Form list = Ui.Page(console);
            Ui.Control<DataGridView>(list, "dgv_sb").ClearSelection();
            var messages = Ui.Answer();
            Ui.Click(list, "bt_xg_Click");
            CollectionAssert.AreEqual(new[] { "请选择要修改的设备!" }, messages);
            Assert.False(EqMessMian.Xg);
        }
    }
}
