/*
 * Tests the console window by calling its click handlers through reflection and pumping messages
 * until the hosted page or window state changes. Each test starts from empty tables, an empty
 * drive file and a console opened with the trial check off. The tests cover view and sub-tab
 * switching, and page changes asked for through EqAddMian's static flags. They also cover closing
 * with confirmation by button or Alt+F4, help opened through an xdg-open script placed first on
 * PATH, and the modal About dialog read and closed by a timer.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NUnit.Framework;
using EquipmentAdd;

namespace Usb_Server.Tests
{
    /// <summary>The console window: views, sub-tabs, window buttons, help and about.</summary>
    [TestFixture]
    public class UsbServerTests
    {
        /// <summary>
        /// A fresh console for each test, disposed in TearDown.
        /// </summary>
        UsbServer console;

        [SetUp]
        public void Open()
        {
            Db.Reset();
            // No lines means no drives are present.
            Drives.Attach();
            // Opens with On_trial false in memory, shows the form and pumps for 800 ms.
            console = Ui.Console();
        }

        [TearDown]
        public void Close()
        {
            console.Dispose();
        }

        /// <summary>
        /// A null click skips the handler and only waits. An empty tabs list means all four sub-tab
        /// panels must be hidden.
        /// </summary>
        void Shows<T>(string click, params string[] tabs)
        {
            if (click != null) Ui.Click(console, click);
            Assert.True(Ui.Pump(() => Ui.Page(console) is T), click + " shows " + typeof(T).Name);
            // Sub-tab panels are compared as a set, so order doesn't matter.
            string[] visible = new[] { "sbdj_pl", "sbxx_pl", "rywh_pl", "zdwh_pl" }.Where(t => Ui.Control<Panel>(console, t).Visible).ToArray();
            CollectionAssert.AreEquivalent(tabs, visible, click);
        }

        [Test]
        public void ViewsAndSubTabs_SwitchTheHostedPage()
        {
            // The 800 ms pump in Ui.Console is enough for the fade-in to reach full opacity.
            Assert.AreEqual(1.0, console.Opacity, "faded in");
            Shows<EqAddMian>(null, "sbdj_pl", "sbxx_pl");
            Shows<GroupSet.GroupSetMian>("panel4_Click", "rywh_pl", "zdwh_pl");
            Shows<GroupMachine.GroupMachineMian>("zdwh_pl_Click", "rywh_pl", "zdwh_pl");
            Shows<GroupSet.GroupSetMian>("rywh_lb_Click", "rywh_pl", "zdwh_pl");
            // The maximise label stays disabled outside the log view.
            Assert.False(Ui.Control<Label>(console, "lb_zdh").Enabled);

            // The log view shows no sub-tabs.
            Shows<JournalMess.JournalMessMian>("panel6_Click");
            Assert.True(Ui.Control<Label>(console, "lb_zdh").Enabled, "only the log view may be maximised");

            Shows<EqAddMian>("panel5_Click", "sbdj_pl", "sbxx_pl");
            Assert.False(Ui.Control<Label>(console, "lb_zdh").Enabled);
            Shows<EquipmentMess.EqMessMian>("sbxx_lb_Click", "sbdj_pl", "sbxx_pl");
            Shows<EqAddMian>("sbdj_lb_Click", "sbdj_pl", "sbxx_pl");
            Shows<GroupSet.GroupSetMian>("label4_Click", "rywh_pl", "zdwh_pl");
            Shows<JournalMess.JournalMessMian>("label6_Click");
            Shows<EqAddMian>("label5_Click", "sbdj_pl", "sbxx_pl");

            // a registration page asks for the device view (bccg), then for the registered devices (HqMsg)
            Ui.Click(console, "panel4_Click");
            // Only the static flag is set, with no click; the page changes while Pump runs.
            EqAddMian.bccg = true;
            Shows<EqAddMian>(null, "sbdj_pl", "sbxx_pl");
            EqAddMian.HqMsg = true;
            Shows<EquipmentMess.EqMessMian>(null, "sbdj_pl", "sbxx_pl");

        }

        [Test]
        public void Close_AsksToConfirm_ThenFadesOutAndCloses()
        {
            // The queued No answers the exit confirmation.
            var messages = Ui.Answer(DialogResult.No);
            Ui.Click(console, "lb_gb_Click");
            Ui.Pump(500);
            // Exactly one message was shown, the exit confirmation.
            Assert.AreEqual(new[] { "是否退出程序?" }, messages);
            Assert.False(console.IsDisposed);
            Assert.AreEqual(1.0, console.Opacity);

            // Alt+F4: the key asks, and the close the system sends after it is held back
            Ui.Answer(DialogResult.No);
            // The key handler asks first; the Close after it stands for the system's close and
            // must not dispose the form.
            Ui.Call(console, "UsbServer_KeyDown", console, new KeyEventArgs(Keys.Alt | Keys.F4));
            console.Close();
            Ui.Pump(500);
            Assert.False(console.IsDisposed);

            messages = Ui.Answer(DialogResult.Yes);
            Ui.Click(console, "lb_gb_Click");
            // After Yes, the opacity dropping below 1 shows the fade-out began.
            Assert.True(Ui.Pump(() => console.Opacity < 1.0 || console.IsDisposed));
            Assert.True(Ui.Pump(() => console.IsDisposed || !console.Visible), "closed after the fade");
        }

        [Test]
        public void Help_WithoutNetwork_OpensHelpFileBesideExe()
        {
            string dir = Path.Combine(Path.GetTempPath(), "opener-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string opened = Path.Combine(dir, "opened.txt");
            // The script writes its first argument to opened.txt, so the test can see what was
            // opened.
            File.WriteAllText(Path.Combine(dir, "xdg-open"), "#!/bin/sh\necho \"$1\" > " + opened + "\n");
            System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(dir, "xdg-open")).WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            // The ':' separator and chmod above assume a Unix host.
            Environment.SetEnvironmentVariable("PATH", dir + ":" + path);
            try
            {
                Ui.Click(console, "label8_Click");
                // Waits longer than Pump's default 10 seconds.
                Assert.True(Ui.Pump(() => File.Exists(opened), 15000), "the opener was asked");
                // The argument is the help page under StartupPath, joined with '/'.
                Assert.AreEqual(Application.StartupPath + "/Help/Help.html", File.ReadAllText(opened).Trim());
                Assert.True(File.Exists(Path.Combine(TestContext.CurrentContext.TestDirectory, "Help", "Help.html")), "shipped beside the exe");
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }

        [Test]
        public void About_OpensDialogWithNameAndVersion()
        {
            string shown = null;
            // The About dialog is modal, so label9_Click blocks. This timer runs inside the
            // dialog's loop, reads its labels and clicks close so the call returns.
            var closer = new Timer { Interval = 50 };
            closer.Tick += delegate
            {
                AboutForm about = Application.OpenForms.OfType<AboutForm>().FirstOrDefault();
                if (about == null) return;
                closer.Stop();
                shown = Ui.Control<Label>(about, "lb_mc").Text + " " + Ui.Control<Label>(about, "lb_bb").Text;
                Ui.Control<Button>(about, "bt_gb").PerformClick();
            };
            closer.Start();
            Ui.Click(console, "label9_Click");
            // Name and version labels joined by one space.
            Assert.That(shown, Does.StartWith("Usb_Server 版本: 1.0.0"));
        }
    }
}
