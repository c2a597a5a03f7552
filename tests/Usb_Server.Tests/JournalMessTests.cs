/*
 * Checks the usage log page. Rows come newest first, with device serial, owner and machine name
 * looked up by id, and a row whose device or machine id matches nothing still shows with those
 * cells empty; the console is disposed in finally so a failed assertion doesn't leave it open.
 */
using System.Linq;
using System.Windows.Forms;
using NUnit.Framework;

namespace Usb_Server.Tests
{
    /// <summary>The usage log page (使用记录) as the console hosts it.</summary>
    [TestFixture]
    public class JournalMessTests
    {
        [Test]
        public void Log_NewestFirstWithJoinedNames_RowsWithGoneDeviceOrMachineStillShow()
        {
            Db.Reset();
            Db.Exec("insert into device_tbl (dVid,dPid,dSerial) values ('Kingston','DataTraveler','SN-1')");
            Db.Exec("insert into group_person_tbl (gpName) values ('研发部')");
            Db.Exec("insert into person_tbl (pName,pGpID) values ('张三',1)");
            Db.Exec("insert into device_person_tbl (dpDeviceID,dpPersonID) values (1,1)");
            Db.Exec("insert into machine_tbl (mName) values ('PC-001')");
            // Device 9 and machine 7 don't exist, and the rows are inserted out of time order so
            // the sort is tested.
            Db.Exec("insert into journal_tbl (jDeviceID,jMachineID,jTime,jContent) values "
                + "(1,1,'2026-01-01 08:00:00','插入设备'),(9,1,'2026-01-03 08:00:00','未登记设备'),(1,7,'2026-01-02 08:00:00','拷贝文件')");
            Drives.Attach();
            UsbServer console = Ui.Console();
            try
            {
                Ui.Click(console, "panel6_Click");
                Form page = Ui.Page(console);
                Assert.IsInstanceOf<JournalMess.JournalMessMian>(page);
                DataGridView grid = Ui.Control<DataGridView>(page, "dgv_rz");
                Assert.AreEqual(DockStyle.Fill, grid.Dock);
                CollectionAssert.AreEqual(new[] { "时间", "设备序列号", "持有者", "机器名称", "内容" }, grid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));
                // Each row is flattened to its cell texts joined by commas, so an empty lookup
                // shows as two adjacent commas.
                string[] rows = grid.Rows.Cast<DataGridViewRow>()
                    .Select(r => string.Join(",", r.Cells.Cast<DataGridViewCell>().Select(c => c.Value.ToString()))).ToArray();
                CollectionAssert.AreEqual(new[] { "2026-01-03 08:00:00,,,PC-001,未登记设备", "2026-01-02 08:00:00,SN-1,张三,,拷贝文件", "2026-01-01 08:00:00,SN-1,张三,PC-001,插入设备" }, rows);
            }
            finally
            {
                console.Dispose();
            }
        }
    }
}
