/*
 * Main console window. It is a borderless, transparency-keyed form with three top-level views:
 * group management, device management and the usage log. Each view shows its own sub-tabs, which
 * swap one hosted child form into pal_mian. The constructor runs the trial checks, hosts the
 * registration page, and starts a background thread and several timers. The timers poll static
 * flags that the hosted pages or the thread raise, and act on them on the UI thread. Closing fades
 * the form out through timer5 and then disposes the hosted pages.
 */
namespace Usb_Server
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Net;
    using System.Net.NetworkInformation;
    using System.Runtime.InteropServices;
    using System.Security;
    using System.Threading;
    using System.Windows.Forms;
    using Microsoft.Win32;
    using Timer = System.Windows.Forms.Timer;

    public class UsbServer : Form
    {
        /// <summary>
        /// Message and command values that panel2_MouseDown sends to start a caption-style drag of
        /// the borderless form.
        /// </summary>
        public const int WM_SYSCOMMAND = 0x112;
        private const int WM_SETREDRAW = 11;
        public const int SC_MOVE = 0xf010;
        public const int HTCAPTION = 2;
        /// <summary>
        /// Owns the timers and the tooltip, so Dispose releases them together with the form.
        /// </summary>
        private IContainer components = null;
        /// <summary>
        /// Read once by the constructor. Only when it is true does timer2, and with it GetSafe's
        /// login and dongle polling, start there.
        /// </summary>
        public static bool DisDog = false;
        /// <summary>
        /// Set by the Alt+F4 handler. While it is true, UsbServer_FormClosing cancels one close and
        /// then clears it.
        /// </summary>
        private bool gbok = false;
        /// <summary>
        /// Server address worked out in UsbServer_Load and passed to login by every GetSafe poll.
        /// </summary>
        public static string IP_Own = "";
        public static bool IsHostAlive = false;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private Label label6;
        private Label label8;
        private Label label9;
        private Label lb_gb;
        private Label lb_zdh;
        private Label lb_zxh;
        /// <summary>
        /// Last mouse-down point in the title area, or -1 before the first press. panel2_MouseDown
        /// compares it to spot a repeat press at the same spot.
        /// </summary>
        private int loc_x = -1;
        private int loc_y = -1;
        /// <summary>
        /// Raised by the SetUsbMsg thread and cleared by timer1_Tick, which then calls Qh. It is
        /// static because SetUsbMsg is static.
        /// </summary>
        private static bool qhMsg = false;
        public static int runTick = Environment.TickCount;
        /// <summary>
        /// Current top-level view: 0 for group management, 1 for device management (the start
        /// view), 2 for the usage log. Hover handlers and DisMrMian branch on it.
        /// </summary>
        private int index_choose = 1;
        /// <summary>
        /// Hosted pages, one field per page type. Each is disposed and rebuilt whenever its page is
        /// shown again, and timer5_Tick disposes them all on exit.
        /// </summary>
        private EquipmentAdd.EqAddMian sAllPage = null;
        private EquipmentMess.EqMessMian sAllPageMsg;
        private GroupSet.GroupSetMian sAllPageGs = null;
        private JournalMess.JournalMessMian sAllPageJm;
        private GroupMachine.GroupMachineMian sAllPageGm;
        /// <summary>
        /// True while the last login and dongle check passed. GetSafe compares the old and new
        /// values so that the lock message appears once per change.
        /// </summary>
        private bool SafePan = false;
        /// <summary>
        /// Argument array handed to the constructor of every hosted page except the one Qh builds.
        /// </summary>
        private string[] MMkey = new string[] { "{C1FC7499-2A23-46FF-811D-C0FAE2943881}" };
        /// <summary>
        /// Set by clicks and by Alt+F4. The next MouseMove on a top-bar control clears it, and for
        /// the window and help buttons draws the normal image instead of the hover image.
        /// </summary>
        private bool cli_bt = false;
        /// <summary>
        /// Zero until GetSafe first runs. GetSafe describes how it cycles after that.
        /// </summary>
        private static int TempInt = 0;
        /// <summary>
        /// timer1 passes thread results to the UI, timer2 runs GetSafe, timer3 and timer6 poll
        /// registration-page flags, timer4 and timer5 fade the form in and out, and timer7 repeats
        /// the trial check.
        /// </summary>
        private Timer timer1;
        private Timer timer2;
        private Timer timer3;
        private Timer timer4;
        private Timer timer5;
        private Timer timer6;
        private Timer timer7;
        /// <summary>
        /// Replaced by SetUsbMsg with the array EqMessMian publishes, and passed by Qh to the new
        /// registration page.
        /// </summary>
        public static string[] UsbSetting = new string[4];
        /// <summary>
        /// Created with the form but started only in the constructor, after the first page is
        /// hosted. It runs SetUsbMsg for the rest of the process.
        /// </summary>
        private Thread GetXg = new Thread(new ThreadStart(UsbServer.SetUsbMsg));
        /// <summary>
        /// Shows the help hint next to label8 on hover. label8_MouseLeave removes it again.
        /// </summary>
        private ToolTip toolTip1;

        public UsbServer()
        {
            // InitializeComponent must run first. The trial check below writes to label1, and the
            // page hosting uses pal_mian and the timers, all of which it creates.
            this.InitializeComponent();
            // In trial mode the run state is checked once here and then once a minute by timer7.
            // Any exception from the trial library counts as a failed registration and closes the
            // form.
            if (Properties.Settings.Default.On_trial)
            {
                try
                {
                    this.getRunState();
                }
                catch
                {
                    MessageBox.Show("注册验证失败!\r\n\r\n请联系鼎昌客服中心\r\n\r\n400-00-00000", "提示!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    this.Close();
                }
                this.timer7.Start();
            }
            // The form has no border, so maximizing would cover the whole screen. Capping it at
            // the working area keeps the taskbar visible.
            this.MaximumSize = new Size(Screen.PrimaryScreen.WorkingArea.Width, Screen.PrimaryScreen.WorkingArea.Height);
            // The window icon comes from the embedded resources, so it also appears on the taskbar
            // button of the borderless form.
            this.Icon = Properties.Resources.UsbIco;
            // In a newly built form sAllPage is still null, so only the else branch runs here.
            if (this.sAllPage != null)
            {
                this.sAllPage.Dispose();
                this.sAllPage = new EquipmentAdd.EqAddMian(this.MMkey);
            }
            else
            {
                this.sAllPage = new EquipmentAdd.EqAddMian(this.MMkey);
            }
            // Each time the registration page is rebuilt, UsbXl flips between 0 and -1. Any other
            // value becomes 0. The same toggle is repeated in DisMrMian, Qh and the sbdj click
            // handlers, so keep them in step.
            if (EquipmentAdd.EqAddMian.UsbXl == 0)
            {
                EquipmentAdd.EqAddMian.UsbXl = -1;
            }
            else
            {
                EquipmentAdd.EqAddMian.UsbXl = 0;
            }
            // The hosted page loses its own border and fills pal_mian, so it reads as part of the
            // console.
            this.sAllPage.FormBorderStyle = FormBorderStyle.None;
            this.sAllPage.Dock = DockStyle.Fill;
            // A Form can only be hosted inside a Panel once TopLevel is false. Adding a top-level
            // form as a child control throws.
            this.sAllPage.TopLevel = false;
            // Only one page is hosted at a time. The previous page is removed before the new one
            // is added.
            this.pal_mian.Controls.Clear();
            this.pal_mian.Controls.Add(this.sAllPage);
            // A child form added to a panel stays hidden until Show is called.
            this.sAllPage.Show();
            // This is a background thread so its endless polling loop does not keep the process
            // alive after the form closes.
            this.GetXg.IsBackground = true;
            this.GetXg.Start();
            // timer1 picks up qhMsg from GetXg and calls Qh on the UI thread.
            this.timer1.Start();
            // The dongle and login check only starts polling here when DisDog is set. Once GetSafe
            // has run, it restarts timer2 itself.
            if (DisDog)
            {
                this.timer2.Start();
            }
            // timer3 watches the registration page's bccg flag and timer6 its HqMsg flag. Both run
            // for as long as the form does.
            this.timer3.Start();
            this.timer6.Start();
            // Maximize is only available on the usage-log view. panel6_Click enables it, and the
            // other two views disable it again.
            this.lb_zdh.Enabled = false;
            // In trial mode, machines beyond the trial client quota are ungrouped. If that
            // database step fails, the console refuses to run.
            if (Properties.Settings.Default.On_trial && !this.DelMySqlDataTrialMsg())
            {
                MessageBox.Show("程序不允许手动修改数据及文件!请重新安装!", "提示!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                this.Close();
            }
        }

        /// <summary>
        /// Adds style bit 0x20000 (WS_MINIMIZEBOX). Without it, a borderless form cannot be
        /// minimized or restored from its taskbar button.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams createParams = base.CreateParams;
                createParams.Style |= 0x20000;
                return createParams;
            }
        }

        /// <summary>
        /// Trims grouped machines (mGmID&lt;&gt;0) down to the trial client quota. The first
        /// nClients grouped rows keep their group, and every other machine gets mGmID 0. For
        /// example, with a quota of 5 and 8 grouped machines, 3 are ungrouped. Returns false only
        /// when a query or update fails.
        /// </summary>
        private bool DelMySqlDataTrialMsg()
        {
            // With a quota of 0, the limited query returns no rows and the keep-list stays empty.
            // If any machine is grouped, every machine is then ungrouped.
            int nClients = 0;
            GetTrialClientsD(ref nClients);
            // The quota from the trial library is copied into the user settings so other parts of
            // the program can read it.
            Properties.Settings.Default.Trial_Nums = nClients;
            Mysql mysql = new Mysql();
            // Both arrays start empty, and Sql_strs_column also leaves them empty when it fails,
            // so they are not null at the check below.
            string[] mstrs = new string[0];
            string[] strArray2 = new string[0];
            // "limit 0,n" returns at most n rows, starting at the first.
            if (!mysql.Sql_strs_column(out mstrs, "select mID from machine_tbl where mGmID<>0 limit 0," + nClients))
            {
                return false;
            }
            // The second query counts all grouped machines. For example, a quota of 5 with 8
            // grouped rows gives 8 > 5, so the update runs.
            if (!mysql.Sql_strs_column(out strArray2, "select mID from machine_tbl where mGmID<>0"))
            {
                return false;
            }
            // Nothing is changed when the number of grouped machines is at or under the quota.
            if (((mstrs != null) && (strArray2 != null)) && (strArray2.Length > nClients))
            {
                string str = "";
                foreach (string str2 in mstrs)
                {
                    // Each id is quoted as a MySQL string literal. Backslashes are doubled and
                    // single quotes are doubled so an id cannot end the literal early.
                    str = str + "'" + (str2 ?? "").Replace("\\", "\\\\").Replace("'", "''") + "',";
                }
                // Drops the trailing comma, so "'a','b'," becomes "'a','b'".
                if ((str != null) && (str.Length != 0))
                {
                    str = str.Substring(0, str.Length - 1);
                    // Every machine whose id is not in the keep-list gets mGmID 0, grouped or not.
                    // Machines that were ungrouped already had 0, so only the grouped rows past
                    // the quota change.
                    if (!mysql.Sql_execute("update machine_tbl set mGmID='0' where mID not in (" + str + ")"))
                    {
                        return false;
                    }
                    return true;
                }
                // An empty keep-list means a quota of zero (or no rows returned), so every machine
                // is ungrouped.
                if (!mysql.Sql_execute("update machine_tbl set mGmID='0'"))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Polls the login and dongle checks. The main panel is re-enabled only when both return 0.
        /// Otherwise it is disabled and the error text from GetErr is shown. It always restarts
        /// timer2, so the check repeats about once a second.
        /// </summary>
        public void GetSafe()
        {
            // login gets the address from UsbServer_Load and type 2, the same value as its
            // default. Both native checks run on every poll, on the UI thread.
            int num = login(IP_Own, 2);
            int num2 = DogisOK();
            // The previous lock state is kept so the lock message appears only when the state
            // changes, not on every poll.
            bool safePan = this.SafePan;
            if ((num == 0) && (num2 == 0))
            {
                // Only a passing check re-enables the panel. A failing check disables it only
                // inside the message branches below.
                this.pal_mian.Enabled = true;
                this.SafePan = true;
            }
            else
            {
                this.SafePan = false;
            }
            // Worked trace. On the first poll the dongle fails, SafePan stays false and TempInt is
            // 0, so the message shows and TempInt goes 0, 1, 2. On the next failing poll the state
            // has not changed and TempInt is 2, so nothing is shown. A passing poll enables the
            // panel and TempInt becomes 3. The next failure flips SafePan from true to false, so
            // the message shows again.
            if (num == 0)
            {
                if (num2 == 0)
                {
                    // TempInt only records that the first check has happened. It wraps into the
                    // range 2..11 so it never returns to 0 and never overflows.
                    if (TempInt > 10)
                    {
                        TempInt = 1;
                    }
                    TempInt++;
                    this.timer2.Start();
                }
                else
                {
                    // The message is shown on the first check, or when the state moves from
                    // unlocked to locked. While the state stays locked, later polls stay silent.
                    if ((safePan != this.SafePan) || (TempInt == 0))
                    {
                        this.pal_mian.Enabled = false;
                        TempInt++;
                        // GetErr turns the dongle code into text. The branch below does the same
                        // with the login code.
                        MessageBox.Show(GetErr(num2) + "程序被锁定!", "提示!");
                    }
                    if (TempInt > 10)
                    {
                        TempInt = 1;
                    }
                    TempInt++;
                    this.timer2.Start();
                }
            }
            else
            {
                // When login fails, only its error is reported, even if the dongle check also
                // failed.
                if ((safePan != this.SafePan) || (TempInt == 0))
                {
                    this.pal_mian.Enabled = false;
                    TempInt++;
                    MessageBox.Show(GetErr(num) + "程序被锁定!", "提示!");
                }
                if (TempInt > 10)
                {
                    TempInt = 1;
                }
                TempInt++;
                this.timer2.Start();
            }
        }

        /// <summary>
        /// Exits when the system clock check or the trial period check fails. Near the end of the
        /// trial, the title shows how many days are left.
        /// </summary>
        public void getRunState()
        {
            if (!ValidTimeD())
            {
                MessageBox.Show("您修改系统时间,本软件将退出!", "提示!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                this.Close();
            }
            if (!IsPermitD())
            {
                MessageBox.Show("软件试用期限已到!", "提示!");
                this.Close();
            }
            // SetCurDateD runs on every call, both at start-up and on each timer7 tick.
            SetCurDateD();
            int nDay = 0;
            int dwRegTime = 0;
            // nDay and dwRegTime are filled by reference, and only nDay is used. When GetRegDateD
            // returns false, the title is left as it is.
            if (GetRegDateD(ref nDay, ref dwRegTime))
            {
                int num3 = GetDaysUsedD();
                // The title only changes in the last four days. For example, nDay 30 and 28 days
                // used gives 30 - 28 = 2, shown as 3 days left. A negative difference leaves the
                // title unchanged.
                if (((nDay - num3) < 4) && ((nDay - num3) >= 0))
                {
                    this.label1.Text = "鼎昌外存设备访问监控平台试用版（还可以用" + ((nDay - num3) + 1).ToString() + "天）";
                }
            }
        }

        /// <summary>
        /// GetTrialClientsD fills the client quota that DelMySqlDataTrialMsg enforces and copies
        /// into the settings.
        /// </summary>
        [DllImport("dcTrial.dll")]
        public static extern bool GetTrialClientsD(ref int nClients);
        [DllImport("dcTrial.dll")]
        public static extern bool SetTrialClientsD(int nClients);
        /// <summary>
        /// login takes an address and a type. Only type 2 is used here, and GetSafe treats 0 as
        /// success.
        /// </summary>
        [DllImport("Login.dll")]
        public static extern int login(string IP, int iType = 2);
        [DllImport("Login.dll")]
        public static extern int logout();
        /// <summary>
        /// DogisOK returns 0 when the dongle check passes. Any other code is passed to GetErr for
        /// the lock message.
        /// </summary>
        [DllImport("Login.dll")]
        public static extern int DogisOK();
        /// <summary>
        /// Maps a failing code from login or DogisOK to the text that GetSafe puts before the lock
        /// notice.
        /// </summary>
        [DllImport("Login.dll")]
        public static extern string GetErr(int n);
        [DllImport("dcTrial.dll")]
        public static extern bool ShowTrialDlg();
        /// <summary>
        /// ValidTimeD and IsPermitD are the two checks in getRunState. Each one failing shows its
        /// own message and closes the form.
        /// </summary>
        [DllImport("dcTrial.dll")]
        public static extern bool ValidTimeD();
        [DllImport("dcTrial.dll")]
        public static extern bool IsPermitD();
        [DllImport("dcTrial.dll")]
        public static extern bool IsRegistD();
        /// <summary>
        /// GetRegDateD and GetDaysUsedD give the two numbers that getRunState subtracts to decide
        /// whether to show the days left.
        /// </summary>
        [DllImport("dcTrial.dll")]
        public static extern bool GetRegDateD(ref int nDay, ref int dwRegTime);
        [DllImport("dcTrial.dll")]
        public static extern int GetDaysUsedD();
        [DllImport("dcTrial.dll")]
        public static extern bool SetCurDateD();

        /// <summary>
        /// Builds the layout by hand: a top bar (pal_top, panel2, panel1) with the three view
        /// buttons, the about button and the window buttons; the sub-tab bar pal_mid inside panel8;
        /// the host area pal_mian inside panel7; and the bottom edge images. timer2 ticks every
        /// 1000 ms, timer4 and timer5 every 50 ms, timer7 every 60000 ms, and timer1, timer3 and
        /// timer6 at the default. BackColor equals TransparencyKey, so any part of the form no
        /// control covers is see-through. The five sub-tab panels share two positions, so only
        /// Visible decides which tabs a view shows.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(UsbServer));
            this.pal_mian = new Panel();
            this.timer1 = new Timer(this.components);
            this.timer2 = new Timer(this.components);
            this.panel3 = new Panel();
            this.label3 = new Label();
            this.label2 = new Label();
            this.panel2 = new Panel();
            this.lb_zxh = new Label();
            this.lb_gb = new Label();
            this.lb_zdh = new Label();
            this.panel1 = new Panel();
            this.label8 = new Label();
            this.pal_mid = new Panel();
            this.rzjl_pl = new Panel();
            this.rzjl_lb = new Label();
            this.rywh_pl = new Panel();
            this.rywh_lb = new Label();
            this.sbdj_pl = new Panel();
            this.sbdj_lb = new Label();
            this.zdwh_pl = new Panel();
            this.zdwh_lb = new Label();
            this.sbxx_pl = new Panel();
            this.sbxx_lb = new Label();
            this.pal_top = new Panel();
            this.panel9 = new Panel();
            this.label9 = new Label();
            this.label1 = new Label();
            this.panel4 = new Panel();
            this.label4 = new Label();
            this.panel6 = new Panel();
            this.label6 = new Label();
            this.panel5 = new Panel();
            this.label5 = new Label();
            this.timer3 = new Timer(this.components);
            this.timer4 = new Timer(this.components);
            this.timer5 = new Timer(this.components);
            this.timer6 = new Timer(this.components);
            this.panel7 = new Panel();
            this.panel8 = new Panel();
            this.timer7 = new Timer(this.components);
            this.toolTip1 = new ToolTip(this.components);
            this.panel1.SuspendLayout();
            this.pal_mid.SuspendLayout();
            this.rzjl_pl.SuspendLayout();
            this.rywh_pl.SuspendLayout();
            this.sbdj_pl.SuspendLayout();
            this.zdwh_pl.SuspendLayout();
            this.sbxx_pl.SuspendLayout();
            this.pal_top.SuspendLayout();
            this.panel9.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel6.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel7.SuspendLayout();
            this.panel8.SuspendLayout();
            base.SuspendLayout();
            this.pal_mian.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pal_mian.BackColor = Color.White;
            this.pal_mian.Location = new Point(1, 0);
            this.pal_mian.Name = "pal_mian";
            this.pal_mian.Size = new Size(850, 0x1a7);
            this.pal_mian.TabIndex = 2;
            this.pal_mian.SizeChanged += new EventHandler(this.pal_mian_SizeChanged);
            this.timer1.Tick += new EventHandler(this.timer1_Tick);
            this.timer2.Interval = 0x3e8;
            this.timer2.Tick += new EventHandler(this.timer2_Tick);
            this.panel3.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panel3.BackgroundImage = Properties.Resources.mian_down2;
            this.panel3.Location = new Point(0x1a, 0x238);
            this.panel3.Name = "panel3";
            this.panel3.Size = new Size(0x328, 0x20);
            this.panel3.TabIndex = 9;
            this.label3.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.label3.BackColor = Color.Transparent;
            this.label3.Image = Properties.Resources.mian_down3;
            this.label3.Location = new Point(0x342, 0x238);
            this.label3.Name = "label3";
            this.label3.Size = new Size(0x12, 0x20);
            this.label3.TabIndex = 8;
            this.label2.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.label2.BackColor = Color.Transparent;
            this.label2.Image = Properties.Resources.mian_down1;
            this.label2.Location = new Point(0, 0x238);
            this.label2.Name = "label2";
            this.label2.Size = new Size(0x1a, 0x20);
            this.label2.TabIndex = 7;
            this.panel2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.panel2.BackgroundImage = Properties.Resources.mian_top2;
            this.panel2.Location = new Point(0x1af, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(0x86, 110);
            this.panel2.TabIndex = 5;
            this.panel2.MouseDown += new MouseEventHandler(this.panel2_MouseDown);
            this.lb_zxh.BackColor = Color.Transparent;
            this.lb_zxh.Image = Properties.Resources.toMin;
            this.lb_zxh.Location = new Point(0x71, 0);
            this.lb_zxh.Name = "lb_zxh";
            this.lb_zxh.Size = new Size(0x33, 0x11);
            this.lb_zxh.TabIndex = 3;
            this.lb_zxh.Click += new EventHandler(this.lb_zxh_Click);
            this.lb_zxh.MouseLeave += new EventHandler(this.lb_zxh_MouseLeave);
            this.lb_zxh.MouseMove += new MouseEventHandler(this.lb_zxh_MouseMove);
            this.lb_gb.BackColor = Color.Transparent;
            this.lb_gb.Image = Properties.Resources.close;
            this.lb_gb.Location = new Point(0xd4, 0);
            this.lb_gb.Name = "lb_gb";
            this.lb_gb.Size = new Size(60, 0x11);
            this.lb_gb.TabIndex = 5;
            this.lb_gb.Click += new EventHandler(this.lb_gb_Click);
            this.lb_gb.MouseLeave += new EventHandler(this.lb_gb_MouseLeave);
            this.lb_gb.MouseMove += new MouseEventHandler(this.lb_gb_MouseMove);
            this.lb_zdh.BackColor = Color.Transparent;
            this.lb_zdh.Image = Properties.Resources.toMax;
            this.lb_zdh.Location = new Point(0xa4, 0);
            this.lb_zdh.Name = "lb_zdh";
            this.lb_zdh.Size = new Size(0x30, 0x11);
            this.lb_zdh.TabIndex = 4;
            this.lb_zdh.Click += new EventHandler(this.lb_zdh_Click);
            this.lb_zdh.MouseLeave += new EventHandler(this.lb_zdh_MouseLeave);
            this.lb_zdh.MouseMove += new MouseEventHandler(this.lb_zdh_MouseMove);
            this.panel1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.panel1.BackColor = Color.Transparent;
            this.panel1.BackgroundImage = Properties.Resources.mian_top3;
            this.panel1.Controls.Add(this.label8);
            this.panel1.Controls.Add(this.lb_zxh);
            this.panel1.Controls.Add(this.lb_gb);
            this.panel1.Controls.Add(this.lb_zdh);
            this.panel1.Location = new Point(0x235, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(0x11f, 110);
            this.panel1.TabIndex = 4;
            this.label8.BackColor = Color.Transparent;
            this.label8.Image = Properties.Resources.answ;
            this.label8.Location = new Point(0x56, 0);
            this.label8.Name = "label8";
            this.label8.Size = new Size(20, 20);
            this.label8.TabIndex = 7;
            this.label8.Click += new EventHandler(this.label8_Click);
            this.label8.MouseLeave += new EventHandler(this.label8_MouseLeave);
            this.label8.MouseMove += new MouseEventHandler(this.label8_MouseMove);
            this.pal_mid.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.pal_mid.BackgroundImage = Properties.Resources.mian_mid_di;
            this.pal_mid.Controls.Add(this.rzjl_pl);
            this.pal_mid.Controls.Add(this.rywh_pl);
            this.pal_mid.Controls.Add(this.sbdj_pl);
            this.pal_mid.Controls.Add(this.zdwh_pl);
            this.pal_mid.Controls.Add(this.sbxx_pl);
            this.pal_mid.Location = new Point(1, 0);
            this.pal_mid.Name = "pal_mid";
            this.pal_mid.Size = new Size(850, 0x23);
            this.pal_mid.TabIndex = 1;
            this.rzjl_pl.BackColor = Color.Transparent;
            this.rzjl_pl.BackgroundImage = Properties.Resources.mid2;
            this.rzjl_pl.Controls.Add(this.rzjl_lb);
            this.rzjl_pl.Location = new Point(12, 4);
            this.rzjl_pl.Name = "rzjl_pl";
            this.rzjl_pl.Size = new Size(0x7e, 0x20);
            this.rzjl_pl.TabIndex = 1;
            this.rzjl_pl.Visible = false;
            this.rzjl_pl.Click += new EventHandler(this.rzjl_pl_Click);
            this.rzjl_lb.AutoSize = true;
            this.rzjl_lb.Location = new Point(0x22, 10);
            this.rzjl_lb.Name = "rzjl_lb";
            this.rzjl_lb.Size = new Size(0x35, 12);
            this.rzjl_lb.TabIndex = 0;
            this.rzjl_lb.Text = "日志记录";
            this.rzjl_lb.Click += new EventHandler(this.rzjl_lb_Click);
            this.rywh_pl.BackColor = Color.Transparent;
            this.rywh_pl.BackgroundImage = Properties.Resources.mid2;
            this.rywh_pl.Controls.Add(this.rywh_lb);
            this.rywh_pl.Location = new Point(12, 4);
            this.rywh_pl.Name = "rywh_pl";
            this.rywh_pl.Size = new Size(0x7e, 0x20);
            this.rywh_pl.TabIndex = 2;
            this.rywh_pl.Visible = false;
            this.rywh_pl.Click += new EventHandler(this.rywh_pl_Click);
            this.rywh_lb.AutoSize = true;
            this.rywh_lb.Location = new Point(0x22, 10);
            this.rywh_lb.Name = "rywh_lb";
            this.rywh_lb.Size = new Size(0x35, 12);
            this.rywh_lb.TabIndex = 0;
            this.rywh_lb.Text = "人员分组";
            this.rywh_lb.Click += new EventHandler(this.rywh_lb_Click);
            this.sbdj_pl.BackColor = Color.Transparent;
            this.sbdj_pl.BackgroundImage = Properties.Resources.mid2;
            this.sbdj_pl.Controls.Add(this.sbdj_lb);
            this.sbdj_pl.Location = new Point(12, 4);
            this.sbdj_pl.Name = "sbdj_pl";
            this.sbdj_pl.Size = new Size(0x7e, 0x20);
            this.sbdj_pl.TabIndex = 0;
            this.sbdj_pl.Click += new EventHandler(this.sbdj_pl_Click);
            this.sbdj_lb.AutoSize = true;
            this.sbdj_lb.Location = new Point(0x22, 10);
            this.sbdj_lb.Name = "sbdj_lb";
            this.sbdj_lb.Size = new Size(0x35, 12);
            this.sbdj_lb.TabIndex = 0;
            this.sbdj_lb.Text = "设备登记";
            this.sbdj_lb.Click += new EventHandler(this.sbdj_lb_Click);
            this.zdwh_pl.BackColor = Color.Transparent;
            this.zdwh_pl.BackgroundImage = Properties.Resources.mian_mid_lbbc_03;
            this.zdwh_pl.Controls.Add(this.zdwh_lb);
            this.zdwh_pl.Location = new Point(0x9b, 4);
            this.zdwh_pl.Name = "zdwh_pl";
            this.zdwh_pl.Size = new Size(0x7e, 0x20);
            this.zdwh_pl.TabIndex = 1;
            this.zdwh_pl.Visible = false;
            this.zdwh_pl.Click += new EventHandler(this.zdwh_pl_Click);
            this.zdwh_lb.AutoSize = true;
            this.zdwh_lb.Location = new Point(0x22, 10);
            this.zdwh_lb.Name = "zdwh_lb";
            this.zdwh_lb.Size = new Size(0x35, 12);
            this.zdwh_lb.TabIndex = 0;
            this.zdwh_lb.Text = "机器分组";
            this.zdwh_lb.Click += new EventHandler(this.zdwh_lb_Click);
            this.sbxx_pl.BackColor = Color.Transparent;
            this.sbxx_pl.BackgroundImage = Properties.Resources.mian_mid_lbbc_03;
            this.sbxx_pl.Controls.Add(this.sbxx_lb);
            this.sbxx_pl.Location = new Point(0x9b, 4);
            this.sbxx_pl.Name = "sbxx_pl";
            this.sbxx_pl.Size = new Size(0x7e, 0x20);
            this.sbxx_pl.TabIndex = 1;
            this.sbxx_pl.Click += new EventHandler(this.sbxx_pl_Click);
            this.sbxx_lb.AutoSize = true;
            this.sbxx_lb.Location = new Point(20, 10);
            this.sbxx_lb.Name = "sbxx_lb";
            this.sbxx_lb.Size = new Size(0x59, 12);
            this.sbxx_lb.TabIndex = 0;
            this.sbxx_lb.Text = "已登记设备信息";
            this.sbxx_lb.Click += new EventHandler(this.sbxx_lb_Click);
            this.pal_top.BackColor = Color.Transparent;
            this.pal_top.BackgroundImage = Properties.Resources.mian_top1;
            this.pal_top.Controls.Add(this.panel9);
            this.pal_top.Controls.Add(this.label1);
            this.pal_top.Controls.Add(this.panel4);
            this.pal_top.Controls.Add(this.panel6);
            this.pal_top.Controls.Add(this.panel5);
            this.pal_top.Location = new Point(0, 0);
            this.pal_top.Name = "pal_top";
            this.pal_top.Size = new Size(0x1af, 110);
            this.pal_top.TabIndex = 0;
            this.pal_top.MouseDown += new MouseEventHandler(this.panel2_MouseDown);
            this.panel9.BackColor = SystemColors.Desktop;
            this.panel9.BackgroundImage = (Image) resources.GetObject("panel9.BackgroundImage");
            this.panel9.Controls.Add(this.label9);
            this.panel9.Location = new Point(0x121, 0x17);
            this.panel9.Name = "panel9";
            this.panel9.Size = new Size(80, 80);
            this.panel9.TabIndex = 4;
            this.panel9.Click += new EventHandler(this.panel9_Click);
            this.panel9.MouseLeave += new EventHandler(this.panel9_MouseLeave);
            this.panel9.MouseMove += new MouseEventHandler(this.panel9_MouseMove);
            this.label9.AutoSize = true;
            this.label9.BackColor = Color.Transparent;
            this.label9.Location = new Point(14, 0x43);
            this.label9.Name = "label9";
            this.label9.Size = new Size(0x35, 12);
            this.label9.TabIndex = 0;
            this.label9.Text = "关于我们";
            this.label9.Click += new EventHandler(this.label9_Click);
            this.label9.MouseLeave += new EventHandler(this.label9_MouseLeave);
            this.label9.MouseMove += new MouseEventHandler(this.label9_MouseMove);
            this.label1.AutoSize = true;
            this.label1.Font = new Font("宋体", 9f, FontStyle.Bold, GraphicsUnit.Point, 0x86);
            this.label1.ForeColor = Color.White;
            this.label1.Location = new Point(8, 8);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0xa1, 12);
            this.label1.TabIndex = 3;
            this.label1.Text = "鼎昌外存设备访问监控平台";
            this.label1.MouseDown += new MouseEventHandler(this.panel2_MouseDown);
            this.panel4.BackColor = SystemColors.Desktop;
            this.panel4.BackgroundImage = (Image) resources.GetObject("panel4.BackgroundImage");
            this.panel4.Controls.Add(this.label4);
            this.panel4.Location = new Point(0xc9, 0x17);
            this.panel4.Name = "panel4";
            this.panel4.Size = new Size(80, 80);
            this.panel4.TabIndex = 0;
            this.panel4.Click += new EventHandler(this.panel4_Click);
            this.panel4.Paint += new PaintEventHandler(this.panel4_Paint);
            this.panel4.MouseLeave += new EventHandler(this.panel4_MouseLeave);
            this.panel4.MouseMove += new MouseEventHandler(this.panel4_MouseMove);
            this.label4.AutoSize = true;
            this.label4.BackColor = Color.Transparent;
            this.label4.Location = new Point(14, 0x43);
            this.label4.Name = "label4";
            this.label4.Size = new Size(0x35, 12);
            this.label4.TabIndex = 0;
            this.label4.Text = "分组管理";
            this.label4.Click += new EventHandler(this.label4_Click);
            this.label4.MouseLeave += new EventHandler(this.label4_MouseLeave);
            this.label4.MouseMove += new MouseEventHandler(this.label4_MouseMove);
            this.panel6.BackColor = SystemColors.Desktop;
            this.panel6.BackgroundImage = (Image) resources.GetObject("panel6.BackgroundImage");
            this.panel6.Controls.Add(this.label6);
            this.panel6.Location = new Point(0x70, 0x17);
            this.panel6.Name = "panel6";
            this.panel6.Size = new Size(80, 80);
            this.panel6.TabIndex = 2;
            this.panel6.Click += new EventHandler(this.panel6_Click);
            this.panel6.MouseLeave += new EventHandler(this.panel6_MouseLeave);
            this.panel6.MouseMove += new MouseEventHandler(this.panel6_MouseMove);
            this.label6.AutoSize = true;
            this.label6.BackColor = Color.Transparent;
            this.label6.Location = new Point(14, 0x43);
            this.label6.Name = "label6";
            this.label6.Size = new Size(0x35, 12);
            this.label6.TabIndex = 0;
            this.label6.Text = "使用记录";
            this.label6.Click += new EventHandler(this.label6_Click);
            this.label6.MouseLeave += new EventHandler(this.label6_MouseLeave);
            this.label6.MouseMove += new MouseEventHandler(this.label6_MouseMove);
            this.panel5.BackColor = SystemColors.Desktop;
            this.panel5.BackgroundImage = (Image) resources.GetObject("panel5.BackgroundImage");
            this.panel5.Controls.Add(this.label5);
            this.panel5.Location = new Point(0x1a, 0x17);
            this.panel5.Name = "panel5";
            this.panel5.Size = new Size(80, 80);
            this.panel5.TabIndex = 1;
            this.panel5.Click += new EventHandler(this.panel5_Click);
            this.panel5.Paint += new PaintEventHandler(this.panel5_Paint);
            this.panel5.MouseLeave += new EventHandler(this.panel5_MouseLeave);
            this.panel5.MouseMove += new MouseEventHandler(this.panel5_MouseMove);
            this.label5.AutoSize = true;
            this.label5.BackColor = Color.Transparent;
            this.label5.Location = new Point(15, 0x43);
            this.label5.Name = "label5";
            this.label5.Size = new Size(0x35, 12);
            this.label5.TabIndex = 0;
            this.label5.Text = "设备管理";
            this.label5.Click += new EventHandler(this.label5_Click);
            this.label5.MouseLeave += new EventHandler(this.label5_MouseLeave);
            this.label5.MouseMove += new MouseEventHandler(this.label5_MouseMove);
            this.timer3.Tick += new EventHandler(this.timer3_Tick);
            this.timer4.Interval = 50;
            this.timer4.Tick += new EventHandler(this.timer4_Tick);
            this.timer5.Interval = 50;
            this.timer5.Tick += new EventHandler(this.timer5_Tick);
            this.timer6.Tick += new EventHandler(this.timer6_Tick);
            this.panel7.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panel7.BackColor = SystemColors.Desktop;
            this.panel7.Controls.Add(this.pal_mian);
            this.panel7.Location = new Point(0, 0x91);
            this.panel7.Name = "panel7";
            this.panel7.Size = new Size(0x354, 0x1a7);
            this.panel7.TabIndex = 3;
            this.panel8.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.panel8.BackColor = SystemColors.Desktop;
            this.panel8.Controls.Add(this.pal_mid);
            this.panel8.Location = new Point(0, 110);
            this.panel8.Name = "panel8";
            this.panel8.Size = new Size(0x354, 0x23);
            this.panel8.TabIndex = 2;
            this.timer7.Interval = 0xea60;
            this.timer7.Tick += new EventHandler(this.timer7_Tick);
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.HotTrack;
            base.ClientSize = new Size(0x354, 600);
            base.Controls.Add(this.panel8);
            base.Controls.Add(this.panel7);
            base.Controls.Add(this.panel3);
            base.Controls.Add(this.label3);
            base.Controls.Add(this.label2);
            base.Controls.Add(this.panel2);
            base.Controls.Add(this.panel1);
            base.Controls.Add(this.pal_top);
            base.FormBorderStyle = FormBorderStyle.None;
            base.KeyPreview = true;
            base.Name = "UsbServer";
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "鼎昌外存设备访问监控平台";
            this.TransparencyKey = SystemColors.HotTrack;
            base.FormClosing += new FormClosingEventHandler(this.UsbServer_FormClosing);
            base.Load += new EventHandler(this.UsbServer_Load);
            base.KeyDown += new KeyEventHandler(this.UsbServer_KeyDown);
            this.panel1.ResumeLayout(false);
            this.pal_mid.ResumeLayout(false);
            this.rzjl_pl.ResumeLayout(false);
            this.rzjl_pl.PerformLayout();
            this.rywh_pl.ResumeLayout(false);
            this.rywh_pl.PerformLayout();
            this.sbdj_pl.ResumeLayout(false);
            this.sbdj_pl.PerformLayout();
            this.zdwh_pl.ResumeLayout(false);
            this.zdwh_pl.PerformLayout();
            this.sbxx_pl.ResumeLayout(false);
            this.sbxx_pl.PerformLayout();
            this.pal_top.ResumeLayout(false);
            this.pal_top.PerformLayout();
            this.panel9.ResumeLayout(false);
            this.panel9.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.panel6.ResumeLayout(false);
            this.panel6.PerformLayout();
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            this.panel7.ResumeLayout(false);
            this.panel8.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Online check for the help button. It counts as online only if the site answers within
        /// 5000 ms (0x1388) with a positive Content-Length. A missing length (-1), an empty body or
        /// any exception all return false.
        /// </summary>
        public static bool InternetGetConnectedState()
        {
            try
            {
                HttpWebResponse response;
                // The request is synchronous and runs on the UI thread, so a help click can block
                // the window for up to the timeout.
                HttpWebRequest request = (HttpWebRequest) WebRequest.Create("http://www.vendor.example");
                request.Timeout = 0x1388;
                // The response is closed on both paths before returning.
                if ((response = (HttpWebResponse) request.GetResponse()).ContentLength <= 0L)
                {
                    response.Close();
                    return false;
                }
                response.Close();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Only an IPStatus.Success reply counts. Any exception, such as no network, gives false.
        /// </summary>
        public static bool InternetGetConnectedState_Ping()
        {
            try
            {
                if (new Ping().Send("203.0.113.15").Status != IPStatus.Success)
                {
                    return false;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Opens the URL in the browser registered for http. If no handler is registered, it falls
        /// back to the shell. If starting the browser fails with a Win32Exception, it retries
        /// through the shell and ignores any further failure.
        /// </summary>
        private void OpenLink(string URL, bool openInNewWindow)
        {
            try
            {
                // Reads the default value of the http open command under HKEY_CLASSES_ROOT, opened
                // read-only.
                RegistryKey key = Registry.ClassesRoot.OpenSubKey(@"http\shell\open\command", false);
                if (key != null)
                {
                    string command = (string) key.GetValue("");
                    // The key is closed before any process starts.
                    key.Close();
                    // The registered command normally starts with the quoted browser path, for
                    // example "\"C:\\x\\browser.exe\" \"%1\"". Element 1 of a split on '"' is the
                    // path between the first two quotes.
                    string browser = command.Split(new char[] { '"' })[1];
                    // Both branches start the same browser with the URL as its only argument.
                    if (openInNewWindow)
                    {
                        Process process = new Process();
                        process.StartInfo.FileName = browser;
                        process.StartInfo.Arguments = URL;
                        process.Start();
                    }
                    else
                    {
                        Process.Start(browser, URL);
                    }
                }
                else
                {
                    // With no registered handler, the URL itself is handed to the shell.
                    Process.Start(URL);
                }
            }
            catch (Win32Exception)
            {
                // Only Win32Exception is caught here. A command with no quotes splits into one
                // element, so [1] throws IndexOutOfRangeException, which reaches the caller;
                // label8_Click ignores it.
                try
                {
                    Process.Start(URL);
                }
                catch
                {
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // components holds the timers and the tooltip. The hosted pages are disposed
            // separately in timer5_Tick.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Shows the default page for the top-level view in index_choose: 0 for group settings, 1
        /// for device registration, 2 for the journal. A fresh instance is created each time and
        /// the previous one is disposed. Other values leave the current page in place.
        /// </summary>
        private void DisMrMian()
        {
            switch (this.index_choose)
            {
                case 0:
                    // The old page is disposed before its replacement is built, so each page type
                    // has at most one live instance.
                    if (this.sAllPageGs != null)
                    {
                        this.sAllPageGs.Dispose();
                        this.sAllPageGs = new GroupSet.GroupSetMian(this.MMkey);
                    }
                    else
                    {
                        this.sAllPageGs = new GroupSet.GroupSetMian(this.MMkey);
                    }
                    this.sAllPageGs.FormBorderStyle = FormBorderStyle.None;
                    this.sAllPageGs.Dock = DockStyle.Fill;
                    this.sAllPageGs.TopLevel = false;
                    // Controls.Clear removes the previous page but does not dispose it. That page
                    // stays in its own field until its type is shown again or the form closes.
                    this.pal_mian.Controls.Clear();
                    this.pal_mian.Controls.Add(this.sAllPageGs);
                    this.sAllPageGs.Show();
                    return;

                case 1:
                    if (this.sAllPage != null)
                    {
                        this.sAllPage.Dispose();
                        this.sAllPage = new EquipmentAdd.EqAddMian(this.MMkey);
                    }
                    else
                    {
                        this.sAllPage = new EquipmentAdd.EqAddMian(this.MMkey);
                    }
                    // Same UsbXl toggle as in the constructor.
                    if (EquipmentAdd.EqAddMian.UsbXl == 0)
                    {
                        EquipmentAdd.EqAddMian.UsbXl = -1;
                    }
                    else
                    {
                        EquipmentAdd.EqAddMian.UsbXl = 0;
                    }
                    this.sAllPage.FormBorderStyle = FormBorderStyle.None;
                    this.sAllPage.Dock = DockStyle.Fill;
                    this.sAllPage.TopLevel = false;
                    this.pal_mian.Controls.Clear();
                    this.pal_mian.Controls.Add(this.sAllPage);
                    this.sAllPage.Show();
                    return;

                case 2:
                    // The log page runs its query in its constructor, so rebuilding it here
                    // reloads the log.
                    if (this.sAllPageJm != null)
                    {
                        this.sAllPageJm.Dispose();
                        this.sAllPageJm = new JournalMess.JournalMessMian(this.MMkey);
                    }
                    else
                    {
                        this.sAllPageJm = new JournalMess.JournalMessMian(this.MMkey);
                    }
                    this.sAllPageJm.FormBorderStyle = FormBorderStyle.None;
                    this.sAllPageJm.Dock = DockStyle.Fill;
                    this.sAllPageJm.TopLevel = false;
                    this.pal_mian.Controls.Clear();
                    this.pal_mian.Controls.Add(this.sAllPageJm);
                    this.sAllPageJm.Show();
                    return;
            }
        }

        /// <summary>
        /// Draws every sub-tab with the normal background, then highlights the one given by index:
        /// 0 register, 1 registered devices, 2 user groups, 3 machine groups, 4 log. Other values
        /// leave all of them normal.
        /// </summary>
        private void SetBackImg(int indexOfControl)
        {
            // All five are reset first, so after a valid index exactly one tab is highlighted.
            this.sbdj_pl.BackgroundImage = Properties.Resources.mian_mid_lbbc_03;
            this.sbxx_pl.BackgroundImage = Properties.Resources.mian_mid_lbbc_03;
            this.rywh_pl.BackgroundImage = Properties.Resources.mian_mid_lbbc_03;
            this.zdwh_pl.BackgroundImage = Properties.Resources.mian_mid_lbbc_03;
            this.rzjl_pl.BackgroundImage = Properties.Resources.mian_mid_lbbc_03;
            switch (indexOfControl)
            {
                case 0:
                    this.sbdj_pl.BackgroundImage = Properties.Resources.mid2;
                    return;

                case 1:
                    this.sbxx_pl.BackgroundImage = Properties.Resources.mid2;
                    return;

                case 2:
                    this.rywh_pl.BackgroundImage = Properties.Resources.mid2;
                    return;

                case 3:
                    this.zdwh_pl.BackgroundImage = Properties.Resources.mid2;
                    return;

                case 4:
                    this.rzjl_pl.BackgroundImage = Properties.Resources.mid2;
                    return;
            }
        }

        /// <summary>
        /// Sets the tab images for a newly entered view. sbdj, rywh and rzjl are highlighted, and
        /// sbxx and zdwh are normal. Because the hidden tabs share positions, each view shows its
        /// first tab highlighted and its second tab normal. The usage-log view shows no tabs.
        /// </summary>
        private void SetCshDis()
        {
            this.sbdj_pl.BackgroundImage = Properties.Resources.mid2;
            this.sbxx_pl.BackgroundImage = Properties.Resources.mian_mid_lbbc_03;
            this.rywh_pl.BackgroundImage = Properties.Resources.mid2;
            this.zdwh_pl.BackgroundImage = Properties.Resources.mian_mid_lbbc_03;
            this.rzjl_pl.BackgroundImage = Properties.Resources.mid2;
        }

        /// <summary>
        /// Runs on the GetXg background thread. It must not touch controls. It copies the settings
        /// that EqMessMian publishes and raises qhMsg, and timer1 then rebuilds the page on the UI
        /// thread.
        /// </summary>
        public static void SetUsbMsg()
        {
            while (true)
            {
                // The 100 ms sleep sets the polling rate and keeps the loop from spinning.
                Thread.Sleep(100);
                if (EquipmentMess.EqMessMian.Xg)
                {
                    // The flag is cleared before the copy, so each publish from EqMessMian is
                    // handled once.
                    EquipmentMess.EqMessMian.Xg = false;
                    // UsbSetting is assigned before qhMsg is raised, which is the order
                    // timer1_Tick and Qh rely on.
                    UsbSetting = EquipmentMess.EqMessMian.UsbMessCross;
                    qhMsg = true;
                }
            }
        }

        /// <summary>
        /// Switches to the registration page, built from the settings copied in by SetUsbMsg
        /// instead of MMkey. It must run on the UI thread, which is why it is only called from
        /// timer1.
        /// </summary>
        public void Qh()
        {
            // Only the register tab is highlighted. index_choose and the view buttons are not
            // changed, so the top bar keeps whichever view was selected, even the usage log, where
            // the register tab is hidden.
            this.SetBackImg(0);
            if (this.sAllPage != null)
            {
                this.sAllPage.Dispose();
                this.sAllPage = new EquipmentAdd.EqAddMian(UsbSetting);
            }
            else
            {
                this.sAllPage = new EquipmentAdd.EqAddMian(UsbSetting);
            }
            // Same UsbXl toggle as in the constructor and DisMrMian.
            if (EquipmentAdd.EqAddMian.UsbXl == 0)
            {
                EquipmentAdd.EqAddMian.UsbXl = -1;
            }
            else
            {
                EquipmentAdd.EqAddMian.UsbXl = 0;
            }
            this.sAllPage.FormBorderStyle = FormBorderStyle.None;
            this.sAllPage.Dock = DockStyle.Fill;
            this.sAllPage.TopLevel = false;
            this.pal_mian.Controls.Clear();
            this.pal_mian.Controls.Add(this.sAllPage);
            this.sAllPage.Show();
        }

        /// <summary>
        /// Alt+F4 raises KeyDown and then a system close. The close is cancelled once here, so the
        /// "No" answer is honoured and the "Yes" answer can fade out first. When timer5 calls Close
        /// later, gbok is already false and the close goes through.
        /// </summary>
        private void UsbServer_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.gbok)
            {
                e.Cancel = true;
                this.gbok = false;
            }
        }

        private void UsbServer_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is true, so the form sees Alt+F4 before any hosted page does.
            if (e.Alt && (e.KeyCode == Keys.F4))
            {
                this.cli_bt = true;
                // Either answer sets gbok, so the close that Alt+F4 raises next is cancelled once.
                if (MessageBox.Show("是否退出程序?", "提示!", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    this.gbok = true;
                }
                else
                {
                    this.gbok = true;
                    // Opacity is reset to 1.0 so that timer5's 0.125 steps start from full.
                    this.Opacity = 1.0;
                    this.timer5.Start();
                }
            }
        }

        /// <summary>
        /// Resolves the configured server name to an address for the login check. It then starts
        /// fully transparent and fades in with timer4.
        /// </summary>
        private void UsbServer_Load(object sender, EventArgs e)
        {
            // config.Getmess runs before config.LJ_ServName is read below.
            config.Getmess();
            try
            {
                // The first resolved address is used. Resolution throws when the name cannot be
                // resolved, which leads to the fallback below.
                IP_Own = Dns.GetHostByName(config.LJ_ServName).AddressList[0].ToString();
            }
            catch
            {
                // The fallback first tries the configured name as a literal address.
                IP_Own = config.LJ_ServName;
                // The raw name is kept only if it has four dot-separated parts. Otherwise the
                // first address of this machine is used.
                if ((IP_Own == "") || (IP_Own.Split(new char[] { '.' }).Length != 4))
                {
                    // A name such as "dbhost" has one part, so the first address of this machine's
                    // own host name is used. This lookup is outside the try.
                    IP_Own = Dns.GetHostByName(Dns.GetHostName()).AddressList[0].ToString();
                }
            }
            this.Opacity = 0.0;
            this.timer4.Start();
        }

        /// <summary>
        /// Called with a null window handle after restores, view switches and drags.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool InvalidateRect(IntPtr hwnd, IntPtr lpRect, bool bErase);
        /// <summary>
        /// Same view switch as panel4_Click, except that it does not restore a maximized window or
        /// change lb_zdh.
        /// </summary>
        private void label4_Click(object sender, EventArgs e)
        {
            this.index_choose = 0;
            // The group view shows the user-group and machine-group tabs and hides the device and
            // log tabs.
            this.rywh_pl.Visible = true;
            this.rywh_lb.Visible = true;
            this.zdwh_pl.Visible = true;
            this.zdwh_lb.Visible = true;
            this.sbdj_pl.Visible = false;
            this.sbdj_lb.Visible = false;
            this.sbxx_pl.Visible = false;
            this.sbxx_lb.Visible = false;
            this.rzjl_pl.Visible = false;
            this.rzjl_lb.Visible = false;
            // The chosen view's button gets its highlighted image, the same one MouseMove uses for
            // hover, and the other two buttons are reset.
            this.panel4.BackgroundImage = Properties.Resources.fzgl2;
            this.panel5.BackgroundImage = Properties.Resources.sbgl1;
            this.panel6.BackgroundImage = Properties.Resources.syjl1;
            // The sub-tab images are reset to each view's starting state, and then the view's
            // default page is built.
            this.SetCshDis();
            this.DisMrMian();
        }

        /// <summary>
        /// Leaving restores the normal image unless this view is selected, so the selected view
        /// stays highlighted.
        /// </summary>
        private void label4_MouseLeave(object sender, EventArgs e)
        {
            if (this.index_choose != 0)
            {
                this.panel4.BackgroundImage = Properties.Resources.fzgl1;
                Cursor.Current = Cursors.Arrow;
            }
        }

        private void label4_MouseMove(object sender, MouseEventArgs e)
        {
            // Hover only changes the image and cursor while group management is not the current
            // view.
            if (this.index_choose != 0)
            {
                // cli_bt is set by a click. The next mouse move clears it, so hover images resume
                // after a click.
                if (this.cli_bt)
                {
                    this.panel4.BackgroundImage = Properties.Resources.fzgl2;
                    this.cli_bt = false;
                }
                else
                {
                    this.panel4.BackgroundImage = Properties.Resources.fzgl2;
                }
                Cursor.Current = Cursors.Hand;
            }
        }

        /// <summary>
        /// Same as panel5_Click, except that it does not restore a maximized window or disable
        /// lb_zdh.
        /// </summary>
        private void label5_Click(object sender, EventArgs e)
        {
            this.index_choose = 1;
            this.rywh_pl.Visible = false;
            this.rywh_lb.Visible = false;
            this.zdwh_pl.Visible = false;
            this.zdwh_lb.Visible = false;
            this.sbdj_pl.Visible = true;
            this.sbdj_lb.Visible = true;
            this.sbxx_pl.Visible = true;
            this.sbxx_lb.Visible = true;
            this.rzjl_pl.Visible = false;
            this.rzjl_lb.Visible = false;
            this.panel4.BackgroundImage = Properties.Resources.fzgl1;
            this.panel5.BackgroundImage = Properties.Resources.sbgl2;
            this.panel6.BackgroundImage = Properties.Resources.syjl1;
            this.SetCshDis();
            this.DisMrMian();
        }

        /// <summary>
        /// The normal image is restored on leave unless device management is selected.
        /// </summary>
        private void label5_MouseLeave(object sender, EventArgs e)
        {
            if (this.index_choose != 1)
            {
                this.panel5.BackgroundImage = Properties.Resources.sbgl1;
                Cursor.Current = Cursors.Arrow;
            }
        }

        private void label5_MouseMove(object sender, MouseEventArgs e)
        {
            // Hover image and hand cursor appear only while device management is not the current
            // view.
            if (this.index_choose != 1)
            {
                if (this.cli_bt)
                {
                    this.panel5.BackgroundImage = Properties.Resources.sbgl2;
                    this.cli_bt = false;
                }
                else
                {
                    this.panel5.BackgroundImage = Properties.Resources.sbgl2;
                }
                Cursor.Current = Cursors.Hand;
            }
        }

        /// <summary>
        /// Same as panel6_Click, except that lb_zdh is not enabled, so after a click on this text
        /// maximize stays as it was. All sub-tabs are hidden, so the journal from DisMrMian is the
        /// view's only page.
        /// </summary>
        private void label6_Click(object sender, EventArgs e)
        {
            this.index_choose = 2;
            this.rywh_pl.Visible = false;
            this.rywh_lb.Visible = false;
            this.zdwh_pl.Visible = false;
            this.zdwh_lb.Visible = false;
            this.sbdj_pl.Visible = false;
            this.sbdj_lb.Visible = false;
            this.sbxx_pl.Visible = false;
            this.sbxx_lb.Visible = false;
            this.rzjl_pl.Visible = false;
            this.rzjl_lb.Visible = false;
            this.panel4.BackgroundImage = Properties.Resources.fzgl1;
            this.panel5.BackgroundImage = Properties.Resources.sbgl1;
            this.panel6.BackgroundImage = Properties.Resources.syjl2;
            this.SetCshDis();
            this.DisMrMian();
        }

        /// <summary>
        /// The normal image is restored on leave unless the usage log is selected.
        /// </summary>
        private void label6_MouseLeave(object sender, EventArgs e)
        {
            if (this.index_choose != 2)
            {
                this.panel6.BackgroundImage = Properties.Resources.syjl1;
                Cursor.Current = Cursors.Arrow;
            }
        }

        private void label6_MouseMove(object sender, MouseEventArgs e)
        {
            // Hover image and hand cursor appear only while the usage log is not the current view.
            if (this.index_choose != 2)
            {
                if (this.cli_bt)
                {
                    this.panel6.BackgroundImage = Properties.Resources.syjl2;
                    this.cli_bt = false;
                }
                else
                {
                    this.panel6.BackgroundImage = Properties.Resources.syjl2;
                }
                Cursor.Current = Cursors.Hand;
            }
        }

        /// <summary>
        /// Opens the online product page when the site responds, and the local Help/Help.html
        /// otherwise. Any failure is ignored.
        /// </summary>
        private void label8_Click(object sender, EventArgs e)
        {
            // cli_bt makes the next mouse move draw the normal help icon.
            this.cli_bt = true;
            try
            {
                // When the site answers, the page opens in a new window through the browser that
                // OpenLink finds.
                if (InternetGetConnectedState())
                {
                    this.OpenLink("http://www.vendor.example/product.aspx?id=2", true);
                }
                else
                {
                    // StartupPath has no trailing separator, so the path is joined with a leading
                    // '/'.
                    string help = Application.StartupPath + @"/Help/Help.html";
                    // Mono 6 no longer hands a document to the desktop's opener, so outside Windows
                    // the opener is named.
                    if (Environment.OSVersion.Platform == PlatformID.Unix)
                    {
                        // The path is quoted so that spaces in StartupPath stay one argument.
                        Process.Start("xdg-open", "\"" + help + "\"");
                    }
                    else
                    {
                        Process.Start(help);
                    }
                }
            }
            catch
            {
            }
        }

        private void label8_MouseLeave(object sender, EventArgs e)
        {
            this.label8.Image = Properties.Resources.answ;
            Cursor.Current = Cursors.Arrow;
            // RemoveAll hides the tooltip that label8_MouseMove shows.
            this.toolTip1.RemoveAll();
        }

        private void label8_MouseMove(object sender, MouseEventArgs e)
        {
            // Right after a click, the icon is drawn in its normal image once instead of the hover
            // image.
            if (this.cli_bt)
            {
                this.label8.Image = Properties.Resources.answ;
                this.cli_bt = false;
            }
            else
            {
                this.label8.Image = Properties.Resources.answ_on;
            }
            // The tooltip sits 60 px left of the help icon, just below it, so it stays inside the
            // window's right edge.
            this.toolTip1.Show("帮助", this.label8, new Point(this.label8.Location.X - 60, this.label8.Location.Y + this.label8.Height));
            Cursor.Current = Cursors.Hand;
        }

        private void label9_Click(object sender, EventArgs e)
        {
            this.cli_bt = true;
            // ShowDialog blocks this form until the about box closes. With no owner given,
            // CenterParent centers it over the active window, which is this form.
            new AboutForm().ShowDialog();
        }

        private void label9_MouseLeave(object sender, EventArgs e)
        {
            // panel9 and label9 share these images, so hovering either the icon or its caption
            // highlights the icon.
            this.panel9.BackgroundImage = Properties.Resources.about;
            Cursor.Current = Cursors.Arrow;
        }

        private void label9_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.cli_bt)
            {
                this.panel9.BackgroundImage = Properties.Resources.about;
                this.cli_bt = false;
            }
            else
            {
                this.panel9.BackgroundImage = Properties.Resources.about_on;
            }
            Cursor.Current = Cursors.Hand;
        }

        /// <summary>
        /// Unlike Alt+F4, this path does not set gbok, because no system close follows a label
        /// click. timer5 fades the form out and then calls Close.
        /// </summary>
        private void lb_gb_Click(object sender, EventArgs e)
        {
            this.cli_bt = true;
            if (MessageBox.Show("是否退出程序?", "提示!", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                this.Opacity = 1.0;
                this.timer5.Start();
            }
        }

        private void lb_gb_MouseLeave(object sender, EventArgs e)
        {
            // The normal close image comes back once the pointer leaves.
            this.lb_gb.Image = Properties.Resources.close;
            Cursor.Current = Cursors.Arrow;
        }

        private void lb_gb_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.cli_bt)
            {
                this.lb_gb.Image = Properties.Resources.close;
                this.cli_bt = false;
            }
            else
            {
                this.lb_gb.Image = Properties.Resources.close_on;
            }
            Cursor.Current = Cursors.Hand;
        }

        /// <summary>
        /// A disabled label raises no Click, so this runs only while lb_zdh is enabled, which is in
        /// the usage-log view.
        /// </summary>
        private void lb_zdh_Click(object sender, EventArgs e)
        {
            this.cli_bt = true;
            // Toggles between maximized and normal.
            this.WindowState = (this.WindowState != FormWindowState.Maximized) ? FormWindowState.Maximized : FormWindowState.Normal;
            if (this.WindowState == FormWindowState.Normal)
            {
                // A null window handle asks Windows to invalidate and redraw all windows. After a
                // restore this repaints whatever the larger, transparency-keyed form had covered.
                InvalidateRect(IntPtr.Zero, IntPtr.Zero, true);
            }
        }

        private void lb_zdh_MouseLeave(object sender, EventArgs e)
        {
            this.lb_zdh.Image = Properties.Resources.toMax;
            Cursor.Current = Cursors.Arrow;
        }

        private void lb_zdh_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.cli_bt)
            {
                this.lb_zdh.Image = Properties.Resources.toMax;
                this.cli_bt = false;
            }
            else
            {
                this.lb_zdh.Image = Properties.Resources.toMax_on;
            }
            Cursor.Current = Cursors.Hand;
        }

        /// <summary>
        /// Minimizing a borderless form works here only through the style bit that CreateParams
        /// adds.
        /// </summary>
        private void lb_zxh_Click(object sender, EventArgs e)
        {
            this.cli_bt = true;
            if (this.WindowState != FormWindowState.Minimized)
            {
                this.WindowState = FormWindowState.Minimized;
            }
        }

        private void lb_zxh_MouseLeave(object sender, EventArgs e)
        {
            // The normal minimize image comes back once the pointer leaves.
            this.lb_zxh.Image = Properties.Resources.toMin;
            Cursor.Current = Cursors.Arrow;
        }

        private void lb_zxh_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.cli_bt)
            {
                this.lb_zxh.Image = Properties.Resources.toMin;
                this.cli_bt = false;
            }
            else
            {
                this.lb_zxh.Image = Properties.Resources.toMin_on;
            }
            Cursor.Current = Cursors.Hand;
        }

        /// <summary>
        /// Releases the mouse capture that WinForms takes on mouse-down, which has to happen before
        /// SC_MOVE can start the drag.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();
        /// <summary>
        /// This is the overload used to send SC_MOVE + HTCAPTION with a zero lParam.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool SendMessage(IntPtr hwnd, int wMsg, int wParam, int IParam);
        [DllImport("user32.dll")]
        public static extern bool SendMessage(IntPtr hwnd, int wMsg, int wParam, IntPtr lParam);
        /// <summary>
        /// Drag handler for the custom title area (pal_top, panel2, label1). A second press at
        /// exactly the same client point counts as a double click and toggles maximize, but only
        /// while lb_zdh is enabled.
        /// </summary>
        private void panel2_MouseDown(object sender, MouseEventArgs e)
        {
            // Coordinates are relative to the control that raised the event. Presses at (40,10)
            // and then (40,10) toggle maximize, while (40,10) and then (41,10) only record the new
            // point. The point is not reset after a toggle, so a third press at the same spot
            // toggles again.
            if ((this.loc_x == e.X) && (this.loc_y == e.Y))
            {
                if (this.lb_zdh.Enabled)
                {
                    this.WindowState = (this.WindowState != FormWindowState.Maximized) ? FormWindowState.Maximized : FormWindowState.Normal;
                }
            }
            else
            {
                this.loc_x = e.X;
                this.loc_y = e.Y;
            }
            // A maximized window is not dragged.
            if (this.WindowState == FormWindowState.Normal)
            {
                ReleaseCapture();
                // After ReleaseCapture, SC_MOVE + HTCAPTION makes Windows drag the form as if its
                // caption had been grabbed.
                SendMessage(base.Handle, WM_SYSCOMMAND, SC_MOVE + HTCAPTION, 0);
                // SendMessage returns only after the drag ends, so the screen is repainted once
                // the window is in its new place.
                InvalidateRect(IntPtr.Zero, IntPtr.Zero, true);
            }
        }

        private void panel4_Click(object sender, EventArgs e)
        {
            // The device and group views cannot stay maximized, so the window is restored before
            // switching.
            if (this.WindowState == FormWindowState.Maximized)
            {
                this.WindowState = FormWindowState.Normal;
                InvalidateRect(IntPtr.Zero, IntPtr.Zero, true);
            }
            // From here on, the body matches label4_Click.
            this.index_choose = 0;
            this.rywh_pl.Visible = true;
            this.rywh_lb.Visible = true;
            this.zdwh_pl.Visible = true;
            this.zdwh_lb.Visible = true;
            this.sbdj_pl.Visible = false;
            this.sbdj_lb.Visible = false;
            this.sbxx_pl.Visible = false;
            this.sbxx_lb.Visible = false;
            this.rzjl_pl.Visible = false;
            this.rzjl_lb.Visible = false;
            this.panel4.BackgroundImage = Properties.Resources.fzgl2;
            this.panel5.BackgroundImage = Properties.Resources.sbgl1;
            this.panel6.BackgroundImage = Properties.Resources.syjl1;
            this.SetCshDis();
            this.DisMrMian();
            // Maximize is turned off for this view. Only panel6_Click turns it back on.
            this.lb_zdh.Enabled = false;
        }

        private void panel4_MouseLeave(object sender, EventArgs e)
        {
            // The normal image is restored on leave unless group management is selected.
            if (this.index_choose != 0)
            {
                this.panel4.BackgroundImage = Properties.Resources.fzgl1;
                Cursor.Current = Cursors.Arrow;
            }
        }

        private void panel4_MouseMove(object sender, MouseEventArgs e)
        {
            // Hover image and hand cursor appear only while group management is not the current
            // view.
            if (this.index_choose != 0)
            {
                if (this.cli_bt)
                {
                    this.panel4.BackgroundImage = Properties.Resources.fzgl2;
                    this.cli_bt = false;
                }
                else
                {
                    this.panel4.BackgroundImage = Properties.Resources.fzgl2;
                }
                Cursor.Current = Cursors.Hand;
            }
        }

        private void panel4_Paint(object sender, PaintEventArgs e)
        {
        }

        /// <summary>
        /// timer3_Tick also calls this, with null arguments, after a save on the registration page.
        /// Neither argument is read.
        /// </summary>
        private void panel5_Click(object sender, EventArgs e)
        {
            if (this.WindowState == FormWindowState.Maximized)
            {
                this.WindowState = FormWindowState.Normal;
                InvalidateRect(IntPtr.Zero, IntPtr.Zero, true);
            }
            this.index_choose = 1;
            this.rywh_pl.Visible = false;
            this.rywh_lb.Visible = false;
            this.zdwh_pl.Visible = false;
            this.zdwh_lb.Visible = false;
            this.sbdj_pl.Visible = true;
            this.sbdj_lb.Visible = true;
            this.sbxx_pl.Visible = true;
            this.sbxx_lb.Visible = true;
            this.rzjl_pl.Visible = false;
            this.rzjl_lb.Visible = false;
            this.panel4.BackgroundImage = Properties.Resources.fzgl1;
            this.panel5.BackgroundImage = Properties.Resources.sbgl2;
            this.panel6.BackgroundImage = Properties.Resources.syjl1;
            this.SetCshDis();
            this.DisMrMian();
            this.lb_zdh.Enabled = false;
        }

        private void panel5_MouseLeave(object sender, EventArgs e)
        {
            // The normal image is restored on leave unless device management is selected.
            if (this.index_choose != 1)
            {
                this.panel5.BackgroundImage = Properties.Resources.sbgl1;
                Cursor.Current = Cursors.Arrow;
            }
        }

        private void panel5_MouseMove(object sender, MouseEventArgs e)
        {
            // Hover image and hand cursor appear only while device management is not the current
            // view.
            if (this.index_choose != 1)
            {
                if (this.cli_bt)
                {
                    this.panel5.BackgroundImage = Properties.Resources.sbgl2;
                    this.cli_bt = false;
                }
                else
                {
                    this.panel5.BackgroundImage = Properties.Resources.sbgl2;
                }
                Cursor.Current = Cursors.Hand;
            }
        }

        private void panel5_Paint(object sender, PaintEventArgs e)
        {
        }

        /// <summary>
        /// There is no restore step here, so the window may stay maximized when this view is
        /// entered.
        /// </summary>
        private void panel6_Click(object sender, EventArgs e)
        {
            this.index_choose = 2;
            this.rywh_pl.Visible = false;
            this.rywh_lb.Visible = false;
            this.zdwh_pl.Visible = false;
            this.zdwh_lb.Visible = false;
            this.sbdj_pl.Visible = false;
            this.sbdj_lb.Visible = false;
            this.sbxx_pl.Visible = false;
            this.sbxx_lb.Visible = false;
            this.rzjl_pl.Visible = false;
            this.rzjl_lb.Visible = false;
            this.panel4.BackgroundImage = Properties.Resources.fzgl1;
            this.panel5.BackgroundImage = Properties.Resources.sbgl1;
            this.panel6.BackgroundImage = Properties.Resources.syjl2;
            this.SetCshDis();
            this.DisMrMian();
            // The usage-log view is the only one where maximize is allowed.
            this.lb_zdh.Enabled = true;
        }

        private void panel6_MouseLeave(object sender, EventArgs e)
        {
            // The normal image is restored on leave unless the usage log is selected.
            if (this.index_choose != 2)
            {
                this.panel6.BackgroundImage = Properties.Resources.syjl1;
                Cursor.Current = Cursors.Arrow;
            }
        }

        private void panel6_MouseMove(object sender, MouseEventArgs e)
        {
            // Hover image and hand cursor appear only while the usage log is not the current view.
            if (this.index_choose != 2)
            {
                if (this.cli_bt)
                {
                    this.panel6.BackgroundImage = Properties.Resources.syjl2;
                    this.cli_bt = false;
                }
                else
                {
                    this.panel6.BackgroundImage = Properties.Resources.syjl2;
                }
                Cursor.Current = Cursors.Hand;
            }
        }

        /// <summary>
        /// Same as label9_Click: a click on the icon or on its caption opens the same modal about
        /// box.
        /// </summary>
        private void panel9_Click(object sender, EventArgs e)
        {
            this.cli_bt = true;
            new AboutForm().ShowDialog();
        }

        private void panel9_MouseLeave(object sender, EventArgs e)
        {
            this.panel9.BackgroundImage = Properties.Resources.about;
            Cursor.Current = Cursors.Arrow;
        }

        private void panel9_MouseMove(object sender, MouseEventArgs e)
        {
            // Right after a click, the normal about image is drawn once, and the hover image
            // returns on the next move.
            if (this.cli_bt)
            {
                this.panel9.BackgroundImage = Properties.Resources.about;
                this.cli_bt = false;
            }
            else
            {
                this.panel9.BackgroundImage = Properties.Resources.about_on;
            }
            Cursor.Current = Cursors.Hand;
        }

        private Panel panel1;

        private Panel panel2;

        private Panel panel3;

        private Panel panel4;

        private Panel panel5;

        private Panel panel6;

        private Panel panel7;

        private Panel panel8;

        private Panel panel9;

        /// <summary>
        /// Sub-tab bar inside panel8. Its five tab panels overlap in two positions, and only the
        /// current view's tabs are visible.
        /// </summary>
        private Panel pal_mid;

        /// <summary>
        /// Lives inside panel7 and is anchored on all sides, so hosted pages docked with Fill
        /// resize with the window.
        /// </summary>
        private Panel pal_mian;

        private Panel pal_top;

        /// <summary>
        /// Each sub-tab has a Click handler on both its panel and its label that show the same
        /// page, so clicking the text or the panel behaves the same.
        /// </summary>
        private Panel rywh_pl;

        private Panel rzjl_pl;

        private Panel sbdj_pl;

        private Panel sbxx_pl;

        private Panel zdwh_pl;
        private Label rywh_lb;
        private Label rzjl_lb;
        private Label sbdj_lb;
        private Label sbxx_lb;
        private Label zdwh_lb;
        private void pal_mian_SizeChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Shows the user-group page, the same page DisMrMian builds for view 0, and highlights tab
        /// 2.
        /// </summary>
        private void rywh_pl_Click(object sender, EventArgs e)
        {
            this.SetBackImg(2);
            if (this.sAllPageGs != null)
            {
                this.sAllPageGs.Dispose();
                this.sAllPageGs = new GroupSet.GroupSetMian(this.MMkey);
            }
            else
            {
                this.sAllPageGs = new GroupSet.GroupSetMian(this.MMkey);
            }
            this.sAllPageGs.FormBorderStyle = FormBorderStyle.None;
            this.sAllPageGs.Dock = DockStyle.Fill;
            this.sAllPageGs.TopLevel = false;
            this.pal_mian.Controls.Clear();
            this.pal_mian.Controls.Add(this.sAllPageGs);
            this.sAllPageGs.Show();
        }

        /// <summary>
        /// Same as rywh_pl_Click, for a click on the tab's text.
        /// </summary>
        private void rywh_lb_Click(object sender, EventArgs e)
        {
            this.SetBackImg(2);
            if (this.sAllPageGs != null)
            {
                this.sAllPageGs.Dispose();
                this.sAllPageGs = new GroupSet.GroupSetMian(this.MMkey);
            }
            else
            {
                this.sAllPageGs = new GroupSet.GroupSetMian(this.MMkey);
            }
            this.sAllPageGs.FormBorderStyle = FormBorderStyle.None;
            this.sAllPageGs.Dock = DockStyle.Fill;
            this.sAllPageGs.TopLevel = false;
            this.pal_mian.Controls.Clear();
            this.pal_mian.Controls.Add(this.sAllPageGs);
            this.sAllPageGs.Show();
        }

        /// <summary>
        /// Shows the machine-group page. This tab and its label are the only places that build
        /// sAllPageGm.
        /// </summary>
        private void zdwh_pl_Click(object sender, EventArgs e)
        {
            this.SetBackImg(3);
            if (this.sAllPageGm != null)
            {
                this.sAllPageGm.Dispose();
                this.sAllPageGm = new GroupMachine.GroupMachineMian(this.MMkey);
            }
            else
            {
                this.sAllPageGm = new GroupMachine.GroupMachineMian(this.MMkey);
            }
            this.sAllPageGm.FormBorderStyle = FormBorderStyle.None;
            this.sAllPageGm.Dock = DockStyle.Fill;
            this.sAllPageGm.TopLevel = false;
            this.pal_mian.Controls.Clear();
            this.pal_mian.Controls.Add(this.sAllPageGm);
            this.sAllPageGm.Show();
        }

        /// <summary>
        /// Same as zdwh_pl_Click, for a click on the tab's text.
        /// </summary>
        private void zdwh_lb_Click(object sender, EventArgs e)
        {
            this.SetBackImg(3);
            if (this.sAllPageGm != null)
            {
                this.sAllPageGm.Dispose();
                this.sAllPageGm = new GroupMachine.GroupMachineMian(this.MMkey);
            }
            else
            {
                this.sAllPageGm = new GroupMachine.GroupMachineMian(this.MMkey);
            }
            this.sAllPageGm.FormBorderStyle = FormBorderStyle.None;
            this.sAllPageGm.Dock = DockStyle.Fill;
            this.sAllPageGm.TopLevel = false;
            this.pal_mian.Controls.Clear();
            this.pal_mian.Controls.Add(this.sAllPageGm);
            this.sAllPageGm.Show();
        }

        private void rzjl_pl_Click(object sender, EventArgs e)
        {
            this.SetBackImg(4);
            if (this.sAllPageJm != null)
            {
                this.sAllPageJm.Dispose();
                this.sAllPageJm = new JournalMess.JournalMessMian(this.MMkey);
            }
            else
            {
                this.sAllPageJm = new JournalMess.JournalMessMian(this.MMkey);
            }
            this.sAllPageJm.FormBorderStyle = FormBorderStyle.None;
            this.sAllPageJm.Dock = DockStyle.Fill;
            this.sAllPageJm.TopLevel = false;
            this.pal_mian.Controls.Clear();
            this.pal_mian.Controls.Add(this.sAllPageJm);
            this.sAllPageJm.Show();
        }

        private void rzjl_lb_Click(object sender, EventArgs e)
        {
            this.SetBackImg(4);
            if (this.sAllPageJm != null)
            {
                this.sAllPageJm.Dispose();
                this.sAllPageJm = new JournalMess.JournalMessMian(this.MMkey);
            }
            else
            {
                this.sAllPageJm = new JournalMess.JournalMessMian(this.MMkey);
            }
            this.sAllPageJm.FormBorderStyle = FormBorderStyle.None;
            this.sAllPageJm.Dock = DockStyle.Fill;
            this.sAllPageJm.TopLevel = false;
            this.pal_mian.Controls.Clear();
            this.pal_mian.Controls.Add(this.sAllPageJm);
            this.sAllPageJm.Show();
        }

        /// <summary>
        /// Rebuilds the registration page from MMkey, which drops any settings Qh passed in.
        /// </summary>
        private void sbdj_pl_Click(object sender, EventArgs e)
        {
            this.SetBackImg(0);
            if (this.sAllPage != null)
            {
                this.sAllPage.Dispose();
                this.sAllPage = new EquipmentAdd.EqAddMian(this.MMkey);
            }
            else
            {
                this.sAllPage = new EquipmentAdd.EqAddMian(this.MMkey);
            }
            // Same UsbXl toggle as in the constructor, DisMrMian and Qh.
            if (EquipmentAdd.EqAddMian.UsbXl == 0)
            {
                EquipmentAdd.EqAddMian.UsbXl = -1;
            }
            else
            {
                EquipmentAdd.EqAddMian.UsbXl = 0;
            }
            this.sAllPage.FormBorderStyle = FormBorderStyle.None;
            this.sAllPage.Dock = DockStyle.Fill;
            this.sAllPage.TopLevel = false;
            this.pal_mian.Controls.Clear();
            this.pal_mian.Controls.Add(this.sAllPage);
            this.sAllPage.Show();
        }

        /// <summary>
        /// Same as sbdj_pl_Click, for a click on the tab's text.
        /// </summary>
        private void sbdj_lb_Click(object sender, EventArgs e)
        {
            this.SetBackImg(0);
            if (this.sAllPage != null)
            {
                this.sAllPage.Dispose();
                this.sAllPage = new EquipmentAdd.EqAddMian(this.MMkey);
            }
            else
            {
                this.sAllPage = new EquipmentAdd.EqAddMian(this.MMkey);
            }
            if (EquipmentAdd.EqAddMian.UsbXl == 0)
            {
                EquipmentAdd.EqAddMian.UsbXl = -1;
            }
            else
            {
                EquipmentAdd.EqAddMian.UsbXl = 0;
            }
            this.sAllPage.FormBorderStyle = FormBorderStyle.None;
            this.sAllPage.Dock = DockStyle.Fill;
            this.sAllPage.TopLevel = false;
            this.pal_mian.Controls.Clear();
            this.pal_mian.Controls.Add(this.sAllPage);
            this.sAllPage.Show();
        }

        /// <summary>
        /// Shows the registered-devices page and highlights tab 1. That page's static Xg flag and
        /// UsbMessCross array are what SetUsbMsg polls. timer6_Tick also calls this, with null
        /// arguments.
        /// </summary>
        private void sbxx_pl_Click(object sender, EventArgs e)
        {
            this.SetBackImg(1);
            if (this.sAllPageMsg != null)
            {
                this.sAllPageMsg.Dispose();
                this.sAllPageMsg = new EquipmentMess.EqMessMian(this.MMkey);
            }
            else
            {
                this.sAllPageMsg = new EquipmentMess.EqMessMian(this.MMkey);
            }
            this.sAllPageMsg.FormBorderStyle = FormBorderStyle.None;
            this.sAllPageMsg.Dock = DockStyle.Fill;
            this.sAllPageMsg.TopLevel = false;
            this.pal_mian.Controls.Clear();
            this.pal_mian.Controls.Add(this.sAllPageMsg);
            this.sAllPageMsg.Show();
        }

        /// <summary>
        /// Same as sbxx_pl_Click, for a click on the tab's text.
        /// </summary>
        private void sbxx_lb_Click(object sender, EventArgs e)
        {
            this.SetBackImg(1);
            if (this.sAllPageMsg != null)
            {
                this.sAllPageMsg.Dispose();
                this.sAllPageMsg = new EquipmentMess.EqMessMian(this.MMkey);
            }
            else
            {
                this.sAllPageMsg = new EquipmentMess.EqMessMian(this.MMkey);
            }
            this.sAllPageMsg.FormBorderStyle = FormBorderStyle.None;
            this.sAllPageMsg.Dock = DockStyle.Fill;
            this.sAllPageMsg.TopLevel = false;
            this.pal_mian.Controls.Clear();
            this.pal_mian.Controls.Add(this.sAllPageMsg);
            this.sAllPageMsg.Show();
        }

        /// <summary>
        /// timer1 hands work from the GetXg thread to the UI thread. It runs at the default 100 ms
        /// interval because InitializeComponent sets none.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (qhMsg)
            {
                // The flag is cleared before Qh runs, so a new publish that arrives during Qh is
                // kept for the next tick.
                qhMsg = false;
                this.Qh();
            }
        }

        private void timer2_Tick(object sender, EventArgs e)
        {
            // The timer is stopped before the check so that, while GetSafe's modal message box is
            // open, further ticks cannot run GetSafe again. GetSafe restarts the timer itself.
            this.timer2.Stop();
            this.GetSafe();
        }

        /// <summary>
        /// When a registration page sets bccg, the console switches to the device management view.
        /// The flag is cleared first so each save is handled once. Errors are swallowed so the
        /// timer keeps running.
        /// </summary>
        private void timer3_Tick(object sender, EventArgs e)
        {
            try
            {
                if (EquipmentAdd.EqAddMian.bccg)
                {
                    EquipmentAdd.EqAddMian.bccg = false;
                    // panel5_Click rebuilds the registration page through DisMrMian, so after a
                    // save the page starts fresh and the window is restored if it was maximized.
                    this.panel5_Click(null, null);
                }
            }
            catch
            {
            }
        }

        private void timer4_Tick(object sender, EventArgs e)
        {
            // Fade-in: 0.125 per 50 ms tick reaches full opacity in 8 ticks, about 400 ms.
            double opacity = this.Opacity + 0.125;
            this.Opacity = opacity;
            if (opacity >= 1.0)
            {
                // After one fade-in the timer is disposed, so it cannot be started again.
                this.timer4.Dispose();
                this.timer4.Stop();
            }
        }

        private void timer5_Tick(object sender, EventArgs e)
        {
            // Fade-out at the same rate: from 1.0 it reaches 0 in 8 ticks. Only then are the
            // hosted pages disposed and the form closed.
            this.Opacity -= 0.125;
            if (this.Opacity <= 0.0)
            {
                // The registration page is closed first, and then every hosted page that was ever
                // built is disposed.
                if (this.sAllPage != null)
                {
                    this.sAllPage.Close();
                }
                if (this.sAllPageGs != null)
                {
                    this.sAllPageGs.Dispose();
                }
                if (this.sAllPage != null)
                {
                    this.sAllPage.Dispose();
                }
                if (this.sAllPageJm != null)
                {
                    this.sAllPageJm.Dispose();
                }
                if (this.sAllPageMsg != null)
                {
                    this.sAllPageMsg.Dispose();
                }
                if (this.sAllPageGs != null)
                {
                    this.sAllPageGs.Dispose();
                }
                if (this.sAllPageGm != null)
                {
                    this.sAllPageGm.Dispose();
                }
                if (this.sAllPageJm != null)
                {
                    this.sAllPageJm.Dispose();
                }
                // timer5 is disposed before Close, so no further fade tick fires while the form
                // closes.
                this.timer5.Dispose();
                this.timer5.Stop();
                this.Close();
            }
        }

        /// <summary>
        /// When a registration page sets HqMsg, the console opens the registered-devices page. The
        /// flag is cleared first, and errors are swallowed so polling continues.
        /// </summary>
        private void timer6_Tick(object sender, EventArgs e)
        {
            try
            {
                if (EquipmentAdd.EqAddMian.HqMsg)
                {
                    // Opening the registered-devices page does not change index_choose or which
                    // sub-tabs are visible. It only replaces the hosted page and highlights tab 1.
                    EquipmentAdd.EqAddMian.HqMsg = false;
                    this.sbxx_pl_Click(null, null);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Repeats the trial check once a minute (0xea60 = 60000 ms).
        /// </summary>
        private void timer7_Tick(object sender, EventArgs e)
        {
            try
            {
                // getRunState shows its own messages for a changed clock or an expired trial. Only
                // an exception from the trial library reaches this catch.
                this.getRunState();
            }
            catch
            {
                // The timer is stopped before the modal message, so no further tick fires while it
                // is open or during the close.
                this.timer7.Stop();
                MessageBox.Show("注册验证失败!\r\n\r\n请联系鼎昌客服中心\r\n\r\n400-00-00000", "提示!", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                this.Close();
            }
        }
    }
}
