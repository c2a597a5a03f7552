/*
 * Checks the machine groups page: adding and deleting groups, moving machines in and out of them,
 * and the trial-mode limit on grouped machines. Each test starts from three ungrouped machines
 * with the page open. GroupColumn reads the group shown for each machine in list order, and Join
 * moves one machine into the group selected in the groups list, the first group unless a test
 * selects another.
 */
using System.Linq;
using System.Windows.Forms;
using NUnit.Framework;

namespace Usb_Server.Tests
{
    /// <summary>The machine groups page (机器分组) as the console hosts it.</summary>
    [TestFixture]
    public class GroupMachineTests
    {
        UsbServer console;
        Form page;

        [SetUp]
        public void Open()
        {
            Db.Reset();
            // Machines start ungrouped; mGmID 0 is how that is stored, as the removal check below
            // shows.
            Db.Exec("insert into machine_tbl (mName) values ('pc1'),('pc2'),('pc3')");
            Drives.Attach();
            console = Ui.Console();
            OpenPage();
        }

        void OpenPage()
        {
            Ui.Click(console, "zdwh_pl_Click");
            page = Ui.Page(console);
            Assert.IsInstanceOf<GroupMachine.GroupMachineMian>(page);
        }

        [TearDown]
        public void Close()
        {
            // Settings.Default is a single shared instance, so the trial flag one test sets is
            // cleared here before later tests run.
            Properties.Settings.Default["On_trial"] = false;
            console.Dispose();
        }

        void Join(int machine)
        {
            Ui.Control<ListView>(page, "lv_jq").Items[machine].Selected = true;
            Ui.Click(page, "bt_jr_Click");
        }

        string[] GroupColumn()
        {
            return Ui.Control<ListView>(page, "lv_jq").Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text).ToArray();
        }

        [Test]
        public void AddedGroupWithMachine_IsOfferedAsScopeOnRegistrationPage()
        {
            Ui.Control<TextBox>(page, "txt_zd").Text = "一楼";
            Ui.Click(page, "bt_zd_tj_Click");
            Join(1);
            CollectionAssert.AreEqual(new[] { "未分组", "一楼", "未分组" }, GroupColumn());
            // The new group is the first row of the reset table, so pc2 now holds group id 1.
            Assert.AreEqual("1", Db.Value("select mGmID from machine_tbl where mName='pc2'"));

            Ui.Control<ListView>(page, "lv_jq").Items[1].Selected = true;
            Ui.Click(page, "bt_yc_Click");
            Assert.AreEqual("0", Db.Value("select mGmID from machine_tbl where mName='pc2'"));

            // The registration page still offers the group after its only machine has left it.
            Ui.Click(console, "sbdj_pl_Click");
            CollectionAssert.AreEqual(new[] { "一楼" }, Ui.Control<CheckedListBox>(Ui.Page(console), "clb_nb_bm").Items.Cast<string>());
        }

        /// <summary>
        /// An empty name is refused first; delete then removes 一楼, the selected group, after a
        /// confirmation naming it, and its two machines fall back to ungrouped while pc3 keeps 二楼.
        /// </summary>
        [Test]
        public void DeletingGroup_UngroupsItsMachines_EmptyNameRefused()
        {
            Db.Exec("insert into group_machine_tbl (gmName) values ('一楼'),('二楼')");
            Db.Exec("update machine_tbl set mGmID=1 where mName in ('pc1','pc2')");
            Db.Exec("update machine_tbl set mGmID=2 where mName='pc3'");
            OpenPage();

            var messages = Ui.Answer();
            Ui.Click(page, "bt_zd_tj_Click");
            Ui.Click(page, "bt_zd_sc_Click");
            Assert.AreEqual("分组名称不能为空!", messages[0]);
            Assert.That(messages[1], Does.Contain("一楼"));
            CollectionAssert.AreEqual(new[] { "二楼" }, Db.Column("select gmName from group_machine_tbl"));
            CollectionAssert.AreEqual(new[] { "未分组", "未分组", "二楼" }, GroupColumn());
        }

        /// <summary>
        /// With a quota of one, the first join succeeds and the second is refused with one trial
        /// message; moving the already grouped pc1 to 二楼 is still allowed with the quota used up.
        /// </summary>
        [Test]
        public void TrialMode_RefusesMachinePastQuota()
        {
            Db.Exec("insert into group_machine_tbl (gmName) values ('一楼'),('二楼')");
            OpenPage();
            Properties.Settings.Default["On_trial"] = true;
            Properties.Settings.Default.Trial_Nums = 1;

            var messages = Ui.Answer();
            Join(0);
            Join(1);
            Assert.AreEqual(1, messages.Count);
            Assert.That(messages[0], Does.StartWith("试用版"));
            CollectionAssert.AreEqual(new[] { "1", "0", "0" }, Db.Column("select mGmID from machine_tbl order by mID"));

            Ui.Control<ListBox>(page, "lsb_zd").SelectedIndex = 1;
            Join(0);
            Assert.AreEqual("2", Db.Value("select mGmID from machine_tbl where mName='pc1'"), "a grouped machine may move");
        }
    }
}
