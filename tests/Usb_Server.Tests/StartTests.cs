/*
 * Tests the console's start-up and its data layer against the test database. One test checks that
 * a refused trial check shows the refusal, disposes the form and ungroups machines beyond the
 * quota. Another checks that the Mysql helpers return true with empty strings when there are no
 * rows, and false when the SQL fails. The last checks how the connection string is built from the
 * INI, then restores the file.
 */
using System.Data;
using System.IO;
using NUnit.Framework;

namespace Usb_Server.Tests
{
    /// <summary>The start behind the trial check, the data access and the database settings.</summary>
    [TestFixture]
    public class StartTests
    {
        [SetUp]
        public void Clean()
        {
            // Every table is truncated, so the counts asserted below see only this test's rows.
            Db.Reset();
        }

        [Test]
        public void Start_TrialRefused_ShowsRefusalClosesAndKeepsOnlyQuotaGrouped()
        {
            // Three machines have a group and one has group 0, so a quota of 2 leaves one grouped
            // machine over.
            Db.Exec("insert into machine_tbl (mName,mGmID) values ('pc1',1),('pc2',1),('pc3',2),('pc4',0)");
            UsbServer.SetTrialClientsD(2);
            // Ui.Console sets this to false, so each test sets it for itself.
            Properties.Settings.Default["On_trial"] = true;  // as shipped
            // The message box is answered OK by the timer, so the constructor's modal message
            // doesn't block the test thread.
            var messages = Ui.Answer();

            // as Main does: the constructor closes the form when the trial check refuses
            UsbServer form = new UsbServer();

            Assert.That(messages, Has.Member("软件试用期限已到!"));
            // Being disposed shows the constructor closed the form.
            Assert.True(form.IsDisposed);
            Assert.AreEqual(2, Properties.Settings.Default.Trial_Nums);
            // Three grouped machines and a quota of 2: pc1 and pc2 keep their groups and pc3 is
            // reset to 0.
            Assert.AreEqual("2", Db.Value("select count(*) from machine_tbl where mGmID<>0"));
            Assert.AreEqual("0", Db.Value("select mGmID from machine_tbl where mName='pc3'"));
            // Main ends here; in this process the closed form's timers would go on polling
            foreach (string timer in new[] { "timer1", "timer3", "timer6", "timer7" })
                Ui.Get<System.Windows.Forms.Timer>(form, timer).Stop();
        }

        [Test]
        public void Mysql_NoRowGivesEmptyStrings_FailureGivesFalse()
        {
            Mysql sql = new Mysql();
            string s;
            string[] row;
            // On an empty table, success is reported and the output is "".
            Assert.True(sql.Sql_str(out s, "select pName from person_tbl"));
            Assert.AreEqual("", s);
            // With no row, there is one empty string for each of the six selected columns.
            Assert.True(sql.Sql_strs(out row, "select dVid,dPid,dSerial,dID,dPerm,dRealParSize from device_tbl"));
            CollectionAssert.AreEqual(new[] { "", "", "", "", "", "" }, row);

            Db.Exec("insert into person_tbl (pName,pGpID) values ('张三',1),('李四',1)");
            Assert.True(sql.Sql_strs_column(out row, "select pName from person_tbl order by pID"));
            CollectionAssert.AreEqual(new[] { "张三", "李四" }, row);

            DataSet ds;
            // A failing statement gives false, and Sql_str still sets its output to "".
            Assert.False(sql.Sql_execute("update no_such_tbl set x=1"));
            Assert.False(sql.Sql_dataset(out ds, "select * from no_such_tbl"));
            Assert.False(sql.Sql_str(out s, "select nothing from no_such_tbl"));
            Assert.AreEqual("", s);
        }

        [Test]
        public void Config_ConnectionStringFromIni_EmptyWithoutFile()
        {
            // Saved so the finally block restores the copy the database helpers read.
            string ini = File.ReadAllText("\\ServerConfig.ini");
            try
            {
                // The [Other] section also has a Server key; the expected db.local shows only
                // [Server] is read.
                File.WriteAllText("\\ServerConfig.ini", "[Other]\nServer=wrong\n[Server]\nServer=db.local\nUser=u1\nPass=p1\nPort=3307\n");
                Assert.AreEqual("Server=db.local;Port=3307;Database=dc_usb_control;Uid=u1;Pwd=p1;", config.Get_connstr());
                File.Delete("\\ServerConfig.ini");
                // With the file gone, the result is an empty string, not an exception.
                Assert.AreEqual("", config.Get_connstr());
            }
            finally
            {
                File.WriteAllText("\\ServerConfig.ini", ini);
            }
        }
    }
}
