/*
 * Checks the person groups page: adding departments and people, refusing blank names, and deleting
 * a department together with its people. Each test resets the database and opens the page from the
 * console. Add types a name into a box and clicks its add button, and the registration page
 * confirms that new rows reach the owner choices.
 */
using System.Linq;
using System.Windows.Forms;
using NUnit.Framework;

namespace Usb_Server.Tests
{
    /// <summary>The person groups page (人员分组) as the console hosts it.</summary>
    [TestFixture]
    public class GroupSetTests
    {
        UsbServer console;
        Form page;

        [SetUp]
        public void Open()
        {
            Db.Reset();
            Drives.Attach();
            console = Ui.Console();
            Ui.Click(console, "rywh_pl_Click");
            page = Ui.Page(console);
            Assert.IsInstanceOf<GroupSet.GroupSetMian>(page);
        }

        [TearDown]
        public void Close()
        {
            console.Dispose();
        }

        void Add(string box, string button, string name)
        {
            Ui.Control<TextBox>(page, box).Text = name;
            Ui.Click(page, button);
        }

        [Test]
        public void AddedDepartmentAndPerson_AreOfferedAsOwnerOnRegistrationPage()
        {
            Add("txt_bm", "bt_bm_tj_Click", "研发部");
            Add("txt_bm", "bt_bm_tj_Click", "财务部");
            Add("txt_ry", "bt_ry_tj_Click", "王五");
            CollectionAssert.AreEqual(new[] { "王五" }, Ui.Control<ListBox>(page, "lsb_ry").Items.Cast<string>());

            Ui.Click(console, "sbdj_pl_Click");
            Form add = Ui.Page(console);
            ComboBox departments = Ui.Control<ComboBox>(add, "cmb_nb_bm");
            CollectionAssert.AreEqual(new[] { "研发部", "财务部" }, departments.Items.Cast<string>());
            departments.SelectedItem = "财务部";
            CollectionAssert.AreEqual(new[] { "王五" }, Ui.Control<ComboBox>(add, "cmb_nb_ssr").Items.Cast<string>());
        }

        /// <summary>
        /// A whitespace-only name counts as empty; exactly two messages means the valid department
        /// was added without one.
        /// </summary>
        [Test]
        public void EmptyNames_AreRefused()
        {
            var messages = Ui.Answer();
            Add("txt_bm", "bt_bm_tj_Click", "  ");
            Add("txt_bm", "bt_bm_tj_Click", "研发部");
            Add("txt_ry", "bt_ry_tj_Click", "");
            CollectionAssert.AreEqual(new[] { "部门名称不能为空!", "人员姓名不能为空!" }, messages);
            Assert.AreEqual("1", Db.Value("select count(*) from group_person_tbl"));
            Assert.AreEqual("0", Db.Value("select count(*) from person_tbl"));
        }

        [Test]
        public void DeletingDepartment_AfterConfirming_DeletesItsPeople()
        {
            Db.Exec("insert into group_person_tbl (gpName) values ('研发部'),('财务部')");
            Db.Exec("insert into person_tbl (pName,pGpID) values ('张三',1),('李四',1),('王五',2)");
            // Reopening the page makes it show the rows inserted after SetUp.
            Ui.Click(console, "rywh_pl_Click");
            page = Ui.Page(console);

            // Declining the confirmation must leave both departments in place.
            Ui.Answer(DialogResult.No);
            Ui.Click(page, "bt_bm_sc_Click");
            Assert.AreEqual("2", Db.Value("select count(*) from group_person_tbl"));

            var messages = Ui.Answer();
            Ui.Click(page, "bt_bm_sc_Click");
            // The confirmation names 研发部, the department deleted, and both its people go with it,
            // from the database and from the people list.
            Assert.That(messages[0], Does.Contain("研发部"));
            CollectionAssert.AreEqual(new[] { "财务部" }, Db.Column("select gpName from group_person_tbl"));
            CollectionAssert.AreEqual(new[] { "王五" }, Db.Column("select pName from person_tbl"));
            CollectionAssert.AreEqual(new[] { "王五" }, Ui.Control<ListBox>(page, "lsb_ry").Items.Cast<string>());
        }
    }
}
