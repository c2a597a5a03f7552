/*
 * A WinForms page that registers a removable drive, or edits a saved registration, under an
 * internal permission, an expiry, an owner, usage groups and an external-use policy with a
 * normal/secure split. Native DLL calls read the drive's vendor, product, serial and size and set
 * its access, while MySQL tables keep the settings. A run flows from bt_sq_Click, which validates
 * and copies the choices, through timer2 and CreateSafeUsb to the background CreateUsb. CreateUsb
 * repartitions or reapplies policy, writes device_tbl and the link tables, and reports a code
 * through Mess. Because that thread cannot touch controls, state passes through static fields that
 * timer1 and timer7 poll on the UI thread. Other timers rescan drives when their count changes,
 * and closing the page resets each attached drive's access from the database.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using MySql.Data.MySqlClient;
using System.Threading;
using System.Runtime.InteropServices;
using System.Data;
using System.Drawing;
using Usb_Server;


namespace EquipmentAdd
{
    /// <summary>
    /// Two modes come from the constructor argument: Bctype false registers a drive picked from the
    /// list, Bctype true edits a saved device. Most state is static, so every instance of this form
    /// in the process shares it, and the constructor resets the mode flags itself.
    /// </summary>
    public class EqAddMian : Form
    {
        // 为属性添加使用DllImport导入的动态库中的非托管函数        
        // 载入非托管DLL        
        [DllImport("Kernel32", EntryPoint = "GetProcAddress")]
        public extern static IntPtr GetProcAddress(IntPtr handle, String funcname);
        /// <summary>
        /// LoadLibrary and GetProcAddress let CreateUsb bind the partition functions at run time
        /// through GetAddress, instead of through fixed DllImport entries like the ones below.
        /// </summary>
        [DllImport("Kernel32", EntryPoint = "LoadLibrary")]
        public extern static IntPtr LoadLibrary(String funcname);
        [DllImport("Kernel32", EntryPoint = "FreeLibrary")]
        public extern static int FreeLibrary(IntPtr handle);
        //结束
        //判断设备是否可用        
        [DllImport("darcrd.dll", EntryPoint = "IsUValid")]
        public extern static byte IsUValid(Byte pf);
        //结束
        //获取序列号
        [DllImport("IUsbOpt.dll", EntryPoint = "GetUSerialD")]
        public extern static string GetUSerialD(Byte Pf);
        //结束
        //读取容量
        [DllImport("damtdisk.dll", EntryPoint = "GetURealSizeD")]
        public extern static Int64 GetURealSizeD(Byte Pf);
        //结束        
        //设置权限        
        [DllImport("IUsbOpt.dll", EntryPoint = "SetLabelAccessD")]
        public extern static Boolean SetLabelAccessD(Byte Pf, int nAccess);
        //结束
        [DllImport("IUsbOpt.dll", EntryPoint = "SetLabelAcessSerialD")]
        public extern static Boolean SetLabelAcessSerialD(Byte[] szVID, Byte[] szPID, Byte[] szSerial, Int32 nAccess);
        //结束
        //刷新权限        
        [DllImport("IUsbOpt.dll", EntryPoint = "FreshLabelD")]
        public extern static void FreshLabelD(Byte Pf);
        //结束

        [DllImport("Kernel32.dll", EntryPoint = "OutputDebugString")]
        public extern static void OutputDebugString(string Msg);

        public EqAddMian(string[] UsbMsg_Own)
        {
            // InitializeComponent must run first, because every loader below fills or selects
            // controls and raises their handlers.
            InitializeComponent();
            // Four strings mean edit mode: the device's vendor, product and serial plus its dID.
            // Departments and groups are loaded before ShowSeting so it can select saved entries
            // by name.
            if (UsbMsg_Own != null && UsbMsg_Own.Length == 4)     //如果是设置
            {
                // DisPersonFzMsg selects the first department, which raises
                // cmb_nb_bm_SelectedIndexChanged and fills the owner list before the saved owner
                // is chosen by name.
                DisPersonFzMsg();
                DisFzMsg();
                // DisUsbName selects the first drive, raising cmb_pf_SelectedIndexChanged;
                // ShowSeting then overwrites the fields with the saved row.
                DisUsbName();
                // Bctype is set before ShowSeting and before the timers start, because timer6 and
                // EqAddMian_Load check it to stay out of edit mode.
                Bctype = true;
                ShowSeting(UsbMsg_Own);
                // Reads the ticks that ShowSeting restored, so FzMsg2 matches the saved scope if
                // the user saves without changing it.
                GetFzMsg();
            }
            else                                            //如果不是设置
            {
                // Static flags may keep values from an earlier instance of this page, so both are
                // reset for registration mode.
                Bctype = false;
                HqMsg = false;
                DisFzMsg();
                // Checking select-all runs cb_nb_qx_CheckedChanged, which ticks every group
                // DisFzMsg has just loaded.
                cb_nb_qx.Checked = true;
                DisPersonFzMsg();
                DisUsbName();
                cb_nb_qx_Click(null, null);
                // Fills FzMsg2 from the ticked groups before any save.
                GetFzMsg();
            }
            // timer1 polls the button flags set by the worker thread, timer5 fires once after 3
            // seconds, timer6 watches the drive count every 500 ms, and timer7 waits for a result
            // code to show.
            timer1.Start();
            checkBox1.ForeColor = Color.FromArgb(0, 70, 213);
            splitContainer1.Panel1.BackColor = Color.FromArgb(46, 167, 224);
            splitContainer1.Panel2.BackColor = Color.FromArgb(143, 195, 31);
            panel3.BackColor = Color.FromArgb(46, 167, 224);
            panel4.BackColor = Color.FromArgb(143, 195, 31);
            timer5.Start();
            timer6.Start();
            timer7.Start();
        }

        // 申明一个委托类
        //定义调用非托管代码中函数的委托        
        public delegate int CreateSafeDiskProcessO(System.Byte byteDriverLetter, Int64 iRealDiskSize, Int32 iPolicy, Int32 iPermission);
        /// <summary>
        /// Signatures for the exports that CreateUsb binds at run time from
        /// CreateSafeDiskProcess.dll.
        /// </summary>
        public delegate Boolean SetPermission(Byte byteDriverLetter, Int32 iPermission);
        public delegate Boolean SetPolicy(Byte byteDriverLetter, Int32 iPolicy);
        /// <summary>
        /// Bound by CreateUsb through GetAddress on each run. Each stays null when its export
        /// cannot be found, because GetAddress returns null and the cast keeps it.
        /// </summary>
        private static CreateSafeDiskProcessO UsbCreateSafeDiskProcess;
        private static SetPolicy UsbSetPolicy;
        private static SetPermission UsbSetPermission;
        /// <summary>
        /// Holds the edit-mode arguments; index 3 is the dID used by every edit-mode write.
        /// </summary>
        public static string[] TempUb = new string[4];
        /// <summary>
        /// Static fields are shared with the worker thread in CreateUsb, which cannot read
        /// controls.
        /// </summary>
        public static bool Bctype = false;
        /// <summary>
        /// In edit mode, this records whether the edited device is currently attached.
        /// </summary>
        public static bool Pd = false;
        /// <summary>
        /// Set by cmb_pf_SelectedIndexChanged and ShowSeting. The split percentages, the default
        /// splitter place and the policy-2 stored size are all derived from it.
        /// </summary>
        public static Int64 UsbDx = 0;//Usb盘总容量
        /// <summary>
        /// Entries are [gmID, gmName] for every row of group_machine_tbl, loaded by DisFzMsg.
        /// clb_nb_bm lists the names in the same order.
        /// </summary>
        private static List<string[]> FzMsg = new List<string[]>();//分组信息
        /// <summary>
        /// Entries are [gpID, gpName] for every department row. cmb_nb_bm holds the names at the
        /// same indexes, which GetPerson relies on.
        /// </summary>
        private static List<string[]> FzMsg1 = new List<string[]>();//分组信息
        /// <summary>
        /// The FzMsg entries whose names are ticked. The worker thread writes one device_group_tbl
        /// row for each entry.
        /// </summary>
        private static List<string[]> FzMsg2 = new List<string[]>();//分组信息
        /// <summary>
        /// The chosen drive item's text: its first byte in the default encoding is the drive
        /// letter, and its first three characters are the root, such as "E:\".
        /// </summary>
        public static string Pf_Safe_Create = "";       //制作安全盘的盘符
        /// <summary>
        /// For example, a 30% split of a 1000MB drive gives 300. This value is passed to
        /// CreateSafeDiskProcess and compared with the stored size.
        /// </summary>
        public static int PtqUsbDx = 0;     //普通区大小
        /// <summary>
        /// Internal permission, 0 forbid, 1 read-only, 2 read/write. It starts at 2, and it is what
        /// every restore after a temporary read/write grant passes back.
        /// </summary>
        public static int Qx = 2;           //权限
        /// <summary>
        /// Policy code. bt_sq_Click, the three MouseUp handlers and the saved dPolicy of a selected
        /// registered drive all set it. The size checks read it to skip their limits for 2 and 3.
        /// </summary>
        public static int Cl = 0;           //策略
        /// <summary>
        /// timer1 re-enables the buttons only from these two flags. Mess sets the first. timer7
        /// sets the second after the message, and the grant-failure path in CreateUsb sets both.
        /// </summary>
        private static bool bt_sq_Enabled = false;      //授权按钮状态
        private static bool bt_sq_Enabled2 = false;       //创建安全盘进程状态
        /// <summary>
        /// Rows of [vendor, product, serial, drive byte] filled by GUsbMess. Each scan clears it
        /// before filling it.
        /// </summary>
        private List<string[]> TempUsbMsg = new List<string[]>();
        private List<string> UsbMess = new List<string>();//USB盘属性信息
        /// <summary>
        /// Database helper for UI-thread methods. CreateUsb is static and cannot reach this
        /// instance field, so it creates its own.
        /// </summary>
        Mysql msq = new Mysql();
        /// <summary>
        /// Module handle from LoadLibrary in CreateUsb; zero until the first run.
        /// </summary>
        private static IntPtr hurs = IntPtr.Zero;//库句柄

        /// <summary>
        /// Normal-area size in MB as text, parsed from lb_wb_ptqbfb by GetPtdx.
        /// </summary>
        public static string Ptdx = "";//普通大小
        /// <summary>
        /// Set to true by CreateUsb after a successful edit-mode save.
        /// </summary>
        public static bool bccg = false;
        /// <summary>
        /// timer7 shows a message only while these two differ. MsgShowStr stays -1, Mess writes the
        /// code to MsgShowStr2, and ShowMsg puts both back to -1.
        /// </summary>
        private static int MsgShowStr = -1;
        private static int MsgShowStr2 = -1;
        /// <summary>
        /// Csh, Cph and Xlh are copies of the vendor, product and serial labels made by GetUsbMsg.
        /// Every device_tbl lookup in CreateUsb keys on these three.
        /// </summary>
        private static string Csh = "";//厂商代号
        private static string Cph = "";//产品代号
        private static string Xlh = "";//序列号
        /// <summary>
        /// MySQL datetime text, or empty for no limit, which writes dTime as null.
        /// </summary>
        private static string DateT = "";//有效期限
        /// <summary>
        /// Holds the owner's pID after GetUsbMsg, despite the name; CreateUsb writes it into
        /// device_person_tbl.
        /// </summary>
        private static string UName = "";//保存有效期限到数据库
        private static string UsbVid = "";
        private static string UsbPid = "";
        private static string UsbSerial = "";
        /// <summary>
        /// When true, CreateUsb calls the DLL under policy 2; bt_sq_Click sets it from
        /// label6.Visible.
        /// </summary>
        private static bool LBDis = false;
        /// <summary>
        /// Set by ShowMsg on code 15 and by the cancel button in edit mode.
        /// </summary>
        public static bool HqMsg = false;       //用于判断是否有设备授权
        /// <summary>
        /// Cleared by bt_sq_Click before a run; set by Mess and by the edit-mode success path when
        /// the worker ends.
        /// </summary>
        public static bool Wc = false;           //初始化权限完成或异常中断的同时关闭loading界面
        /// <summary>
        /// Drive count last seen by timer6.
        /// </summary>
        public static int UsbXl = 0;  
        public static bool Jzresuh = false;                                      

        //转义SQL语句中的字符串值
        private static string SqlEsc(string str)
        {
            // null becomes an empty string. The result is meant to sit between single quotes in
            // MySQL text.
            return str == null ? "" : MySqlHelper.EscapeString(str);
        }
            
        //初始化信息
        public void ShowSeting(string[] UsbMsg_Own)
        {
            // Fills the form from the saved row of device TempUb[3]. The inner joins return no row
            // when the device has no owner link, and the saved values are then not shown.
            TempUb = UsbMsg_Own;
            // Edit mode turns the two buttons into Save and Cancel, and locks the drive choice and
            // refresh, since the device is fixed.
            bt_sq.Text = "保 存";
            bt_cz.Text = "取 消";
            cmb_pf.Enabled = false;
            bt_sx.Enabled = false;

            // The passed vendor, product and serial are shown even when the device is detached and
            // cannot be read.
            lb_csdh.Text = UsbMsg_Own[0];
            lb_cpdh.Text = UsbMsg_Own[1];
            lb_xlh.Text = UsbMsg_Own[2];

            string SqlStr_Select = "select a.dPerm,a.dPolicy,a.dTime,c.pName,c.pID,d.gpName,d.gpID from device_tbl a inner join device_person_tbl b on a.dID=b.dpDeviceID inner join person_tbl c on b.dpPersonID=c.pID inner join group_person_tbl d on c.pGpID=d.gpID where a.dID='" + SqlEsc(UsbMsg_Own[3]) + "'";
            DataSet ds = new DataSet();
            // If this query fails, the form keeps only the identifiers and the attachment check
            // below does not run.
            if (!msq.Sql_dataset(out ds, SqlStr_Select))
            {
                return;
            }
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                // dPerm 0, 1 and 2 select forbid, read-only and read/write; any other text shows
                // forbid.
                switch (ds.Tables[0].Rows[0]["dPerm"].ToString())
                {
                    case "0": rb_nb_jy.Checked = true; rb_nb_zd.Checked = false; rb_nb_dx.Checked = false; break;
                    case "1": rb_nb_jy.Checked = false; rb_nb_zd.Checked = true; rb_nb_dx.Checked = false; break;
                    case "2": rb_nb_jy.Checked = false; rb_nb_zd.Checked = false; rb_nb_dx.Checked = true; break;
                    default: rb_nb_jy.Checked = true; rb_nb_zd.Checked = false; rb_nb_dx.Checked = false; break;
                }
                // An empty dTime means no expiry; otherwise the date picker is enabled with the
                // saved time.
                if (ds.Tables[0].Rows[0]["dTime"].ToString() == "")
                {
                    rb_nb_wxz.Checked = true; rb_nb_yxqz.Checked = false;
                }
                else
                {
                    rb_nb_wxz.Checked = false; rb_nb_yxqz.Checked = true;
                    dt_nb_yxsj.Value = DateTime.Parse(ds.Tables[0].Rows[0]["dTime"].ToString());
                }
                // Selecting the department raises cmb_nb_bm_SelectedIndexChanged, which reloads
                // the owner list, so the owner has to be selected after it.
                if (ds.Tables[0].Rows[0]["gpName"].ToString() != "")
                    cmb_nb_bm.SelectedItem = ds.Tables[0].Rows[0]["gpName"].ToString();
                if (ds.Tables[0].Rows[0]["pName"].ToString() != "")
                    cmb_nb_ssr.SelectedItem = ds.Tables[0].Rows[0]["pName"].ToString();
                

                int i_checked1 = 0;
                string SqlStr_checked1 = "select b.gmName from device_group_tbl a inner join group_machine_tbl b on a.dgGroupID=b.gmID where dgDeviceID='" + SqlEsc(UsbMsg_Own[3]) + "'";
                DataSet dss = new DataSet();
                if (!msq.Sql_dataset(out dss, SqlStr_checked1))
                {
                    return;
                }
                for (int i = 0; i < clb_nb_bm.Items.Count; i++)
                {
                    // Every group is first unticked, then ticked when a saved group name matches
                    // it.
                    clb_nb_bm.SetItemChecked(i, false);
                    for (int j = 0; j < dss.Tables[0].Rows.Count; j++)
                    {
                        
                        if (clb_nb_bm.Items[i].ToString() == dss.Tables[0].Rows[j]["gmName"].ToString())
                        {
                            clb_nb_bm.SetItemChecked(i, true);
                            i_checked1++;
                        }
                    }
                }
                // Select-all is ticked only when every group was matched.
                if (i_checked1 == clb_nb_bm.Items.Count)
                {
                    cb_nb_qx.Checked = true;
                }
            }
            // A drive letter is taken as the first byte of each drive text in the default ANSI
            // encoding.
            GetPf.GetUsbName();
            // TempUsbMsg is rebuilt from every drive in the list, to find the edited device among
            // attached drives by vendor, product and serial.
            TempUsbMsg.Clear();
            foreach (string j in GetPf.Pf)
            {
                GUsbMess(System.Text.Encoding.Default.GetBytes(j)[0]);
            }

            int k = -1;
            Pd = false;
            for (int i = 0; i < TempUsbMsg.Count; i++)
            {
                // There is no break, so if several attached drives match, k ends at the last one.
                if (TempUsbMsg[i][0] == UsbMsg_Own[0] && TempUsbMsg[i][1] == UsbMsg_Own[1] && TempUsbMsg[i][2] == UsbMsg_Own[2])
                {
                    Pd = true;
                    k = i;
                }
            }
            // Device not attached: external settings stay disabled, and only internal ones can be
            // saved (the OnlySave path in bt_sq_Click).
            if (!Pd)
            {
                gb_wbsyqx.Enabled = false;
                return;
            }

            if (k < 0)
            {
                return;
            }

            try
            {
                // Read/write is granted so size and serial can be read, then Qx is applied again.
                SetLabelAccessD(Convert.ToByte(TempUsbMsg[k][3]), 2);
                // UsbDx is set before DisUsbMess, which prints it in label1.
                UsbDx = GetURealSizeD(Convert.ToByte(TempUsbMsg[k][3])) / 1024 / 1024;
                DisUsbMess(Convert.ToByte(TempUsbMsg[k][3]));
                SetLabelAccessD(Convert.ToByte(TempUsbMsg[k][3]), EquipmentAdd.EqAddMian.Qx);//设置权限

                string tempDx = "";
                // The stored normal-area size in MB, read by dID.
                msq.Sql_str(out tempDx, "select dRealParSize from device_tbl where dID='" + SqlEsc(UsbMsg_Own[3]) + "'");
                // Shows the stored normal-area size; an empty value becomes 0.
                textBox1.Text = tempDx == "" ? "0" : tempDx;
            
            for(int i=0;i<TempUsbMsg.Count;i++)
            {
                if (UsbMsg_Own[0] == TempUsbMsg[i][0] && UsbMsg_Own[1] == TempUsbMsg[i][1] && UsbMsg_Own[2] == TempUsbMsg[i][2])
                {
                    // The index in GetPf.Pf is used as the combo index, because DisUsbName added
                    // the items in that order. Setting it raises cmb_pf_SelectedIndexChanged even
                    // with the combo disabled; -1 clears the selection.
                    cmb_pf.SelectedIndex = GetPf.Pf.FindIndex(p => System.Text.Encoding.Default.GetBytes(p)[0].ToString() == TempUsbMsg[i][3]);
                    break;
                }
            }
            }
            catch { }
        }

        //获取USB属性
        private void GUsbMess(Byte Pf)
        {
            // GetUSerialD returns vendor*product*serial; the drive-letter byte is appended as a
            // decimal fourth field, e.g. "69" for drive E. Drives with no serial are skipped, so
            // TempUsbMsg can be shorter than the drive list. Each call appends to TempUsbMsg
            // without clearing it.
            string Usb_Mess = GetUSerialD(Pf);
            if (Usb_Mess == null || Usb_Mess == "")
                return;
            Usb_Mess = Usb_Mess + "*" + Pf.ToString();
            TempUsbMsg.Add(Usb_Mess.Split('*'));
        }

        //获取目标函数的委托类的接口
        private static System.Delegate GetAddress(IntPtr dllModule, String functionname, System.Type t)
        {
            //获取一个与非托管DLL中的指定函数关联的指向该函数首地址的指针            
            IntPtr ProcAddress = GetProcAddress(dllModule, functionname);
            //如果函数为空则返回空            
            if (ProcAddress == IntPtr.Zero)
            {
                return null;
            }
            //把获得的函数地址指针封装成与委托类同类型的委托，返回该接口            
            return Marshal.GetDelegateForFunctionPointer(ProcAddress, t);
        }

        //将获取到的盘符添加到盘符列表
        private void DisUsbName()
        {
            // When GetUsbName reports failure, the combo is left as it was. bt_sx_Click clears it
            // before calling, so after a refresh it ends empty.
            if (!GetPf.GetUsbName())
            {
                return;
            }
            foreach (string pf in GetPf.Pf)
            {
                cmb_pf.Items.Add(pf);
            }
            if (cmb_pf.Items.Count > 0)
                cmb_pf.SelectedIndex = 0;
        }

        //显示USB盘属性信息
        private void DisUsbMess(Byte Pf)
        {
            // Expects at least vendor, product and serial; otherwise the labels keep their old
            // text. UsbDx must be set before the call because label1 shows it.
            UsbMess.Clear();
            string Usb_Mess = GetUSerialD(Pf);
            if (Usb_Mess == null || Usb_Mess == "")
                return;
            UsbMess.AddRange(Usb_Mess.Split('*'));
            if (UsbMess.Count < 3)
                return;
            lb_csdh.Text = UsbMess[0];
            lb_cpdh.Text = UsbMess[1];
            lb_xlh.Text = UsbMess[2];
            label1.Text = UsbDx.ToString() + "MB";
        }

        /// <summary>
        /// Copies the UI choices into static fields for the worker thread. Policy codes for Cl: 0
        /// secure area with logging, 1 secure area without logging, 4 and 5 the same two with a
        /// read/write secure area, 2 external use without a secure area, 3 external use forbidden.
        /// </summary>
        public void CreateSafeUsb()
        {
            // A background thread, so it does not keep the process alive when the application
            // exits.
            System.Threading.Thread thThread = new System.Threading.Thread(new System.Threading.ThreadStart(CreateUsb));
            thThread.IsBackground = true;
            // Copied here because CreateUsb cannot read cmb_pf from its thread. The whole item
            // text is kept, and the worker takes the letter and root from it.
            EqAddMian.Pf_Safe_Create = cmb_pf.Text;
            if (rb_nb_jy.Checked)
                EqAddMian.Qx = 0;
            else if (rb_nb_zd.Checked)
                EqAddMian.Qx = 1;
            else
                EqAddMian.Qx = 2;

            // Cl was taken by bt_sq_Click before the Loading dialog opened. This runs while the
            // dialog is up, and under Mono a modal dialog disables the page, so panel6.Enabled
            // and panel7.Enabled would read false here.
            // Read/write secure-area access turns 0 into 4 and 1 into 5; read-only leaves them as
            // they are.
            if (EqAddMian.Cl == 0 && rb_wb_zd.Checked)
                EqAddMian.Cl = 0;
            else if (EqAddMian.Cl == 0 && rb_wb_dx.Checked)
                EqAddMian.Cl = 4;

            if (EqAddMian.Cl == 1 && rb_wb_zd.Checked)
                EqAddMian.Cl = 1;
            else if (EqAddMian.Cl == 1 && rb_wb_dx.Checked)
                EqAddMian.Cl = 5;

            // bt_sq stays disabled until timer1 sees both flags set, so a second run cannot start
            // meanwhile.
            bt_sq.Enabled = false;          //鼠标点击授权后将授权按钮设置为假
            thThread.Start();
        }

        /// <summary>
        /// Runs on a background thread started by CreateSafeUsb, so it reads only the static fields
        /// copied beforehand and touches no control. Its outcome reaches the UI through Mess, which
        /// timer7 and timer1 poll. result starts at 20, which ShowMsg shows as the generic failure
        /// text unless a path below sets it.
        /// </summary>
        public static void CreateUsb()
        {
            int result = 20;
           
            // Editing a device that is not attached: the drive steps are skipped, and result 0
            // lets the database update below run.
            if (Bctype && !Pd)
            {
                result = 0;
            }
            else
            {
                try
                {
                    //策略 0 拒载 1 根据配置加载 2 安全加载 3 一项为真授权 4
                    //权限 0 禁止 1 只读 2 读写
                    Byte Up = System.Text.Encoding.Default.GetBytes(EqAddMian.Pf_Safe_Create)[0];
                    // Read/write (2) is granted first so the partition calls can reach the drive;
                    // the chosen permission Qx is applied again near the end. If the grant fails,
                    // both button flags are set so timer1 re-enables the buttons, and code 26 is
                    // reported.
                    if (!SetLabelAccessD(Up, 2))
                    {
                        if (global::Usb_Server.Properties.Settings.Default.DebugMsg)
                        {
                            OutputDebugString("下发权限失败");
                        }
                        bt_sq_Enabled = true;       //没下发权限时将授权按钮设置为真
                        bt_sq_Enabled2 = true;       //没有下发权限时将创建安全盘过程状态设置为真
                        Mess(26);
                        return;
                    }
                    else
                    {
                        if (global::Usb_Server.Properties.Settings.Default.DebugMsg)
                        {
                            OutputDebugString("已下发读写权限");
                        }
                    }

                    #region 创建安全盘进程调用
                    //重新定义DLL导入的关于创建安全磁盘过程的方法，将本类中的相关委托定义指向DLL导入的方法      
                    hurs = LoadLibrary("CreateSafeDiskProcess.dll");
                    // GetAddress yields null for any export it cannot find, including when
                    // LoadLibrary returned a zero handle.
                    UsbCreateSafeDiskProcess = (CreateSafeDiskProcessO)GetAddress(hurs, "CreateSafeDiskProcess", typeof(CreateSafeDiskProcessO));
                    UsbSetPolicy = (SetPolicy)GetAddress(hurs, "SetPolicy", typeof(SetPolicy));
                    UsbSetPermission = (SetPermission)GetAddress(hurs, "SetPermission", typeof(SetPermission));
                    #endregion

                    // Captured before the database reads. PtqUsbDx was last written by the
                    // splitter handler on the UI thread.
                    int iRealDiskSize = PtqUsbDx;//普通磁盘分区的大小
                    try
                    {
                        // A local helper, because this static method cannot use the form's msq
                        // field.
                        Mysql msq = new Mysql();
                        string pl = "";
                        msq.Sql_str(out pl, "select dPolicy from device_tbl where dVid='" + SqlEsc(Csh) + "' and dPid='" + SqlEsc(Cph) + "' and dSerial='" + SqlEsc(Xlh) + "'");
                        string dx = "";
                        msq.Sql_str(out dx, "select dRealParSize from device_tbl where dVid='" + SqlEsc(Csh) + "' and dPid='" + SqlEsc(Cph) + "' and dSerial='" + SqlEsc(Xlh) + "'");

                        bool NoCreate = false;//是否跳过制作安全盘
                        try
                        {
                            // When the stored and chosen policy are both 2, clearing LBDis sends
                            // the no-secure-area branch below to result 0 without a DLL call.
                            if (pl == "2" && Cl == 2)
                            {
                                LBDis = false;
                            }
                            // Convert.ToInt32 throws when the device has no row yet and the
                            // strings are empty. The empty catch then leaves NoCreate false, so an
                            // unregistered device always goes through CreateSafeDiskProcess.
                            int Pl1 = Convert.ToInt32(pl.Trim());
                            // Dx1 is the stored normal-area size in MB. For example, stored policy
                            // 4 and chosen 1 keep the partition if the size is close, while stored
                            // 2 and chosen 0 always rebuild.
                            int Dx1 = Convert.ToInt32(dx.Trim());
                            //策略相同或同属策略0、1、4、5，且容量相差20MB以内时，无需重新制作安全盘
                            if ((Pl1 == Cl) || ((Pl1 == 0) && (Cl == 1)) || ((Pl1 == 1) && (Cl == 0)) || ((Pl1 == 0) && (Cl == 4)) || ((Pl1 == 0) && (Cl == 5))
                                || ((Pl1 == 4) && (Cl == 0)) || ((Pl1 == 4) && (Cl == 1)) || ((Pl1 == 4) && (Cl == 5)) || ((Pl1 == 1) && (Cl == 4))
                                || ((Pl1 == 1) && (Cl == 5)) || ((Pl1 == 5) && (Cl == 0)) || ((Pl1 == 5) && (Cl == 4)) || ((Pl1 == 5) && (Cl == 1)))
                            {
                                // The bounds are strict: stored 1000MB keeps the partition for 981
                                // to 1019MB, while 980 or 1020 rebuilds it. bt_sq_Click uses the
                                // mirror of this test to decide whether to warn about formatting.
                                if (iRealDiskSize < Dx1 + 20 && iRealDiskSize > Dx1 - 20)
                                {
                                    result = 0;//不需要创建安全盘进程
                                    try
                                    {
                                        // The first three characters of the drive text are used as
                                        // the drive root, e.g. "E:\". A failed copy is ignored and
                                        // does not change result.
                                        if (!System.IO.File.Exists(EqAddMian.Pf_Safe_Create.Substring(0, 3) + "SafeDisk.exe"))
                                        {
                                            if (global::Usb_Server.Properties.Settings.Default.DebugMsg)
                                            {
                                                OutputDebugString("复制SafeDisk.exe到U盘");
                                            }
                                            System.IO.File.Copy(Application.StartupPath + "\\lockusb\\SafeDisk.exe", EqAddMian.Pf_Safe_Create.Substring(0, 3) + "SafeDisk.exe", true);
                                        }
                                    }
                                    catch { }
                                    // 0 and 4 log operations and 1 and 5 do not, so SetPolicy only
                                    // ever receives 0 or 1 here. 0 and 1 are the read-only choices
                                    // (permission 1) and 4 and 5 the read/write ones (permission
                                    // 2), matching the codes 0 forbid, 1 read-only, 2 read/write.
                                    if (Cl == 0 || Cl == 4)
                                    {
                                        if (global::Usb_Server.Properties.Settings.Default.DebugMsg)
                                        {
                                            OutputDebugString("设置策略为0");
                                        }
                                        UsbSetPolicy(Up, 0);
                                    }
                                    else
                                    {
                                        if (global::Usb_Server.Properties.Settings.Default.DebugMsg)
                                        {
                                            OutputDebugString("设置策略为1");
                                        }
                                        UsbSetPolicy(Up, 1);
                                    }
                                    if (Cl == 0 || Cl == 1)
                                    {
                                        if (global::Usb_Server.Properties.Settings.Default.DebugMsg)
                                        {
                                            OutputDebugString("设置权限UsbSetPermission为1");
                                        }
                                        UsbSetPermission(Up, 1);
                                    }
                                    else
                                    {
                                        if (global::Usb_Server.Properties.Settings.Default.DebugMsg)
                                        {
                                            OutputDebugString("设置权限UsbSetPermission为2");
                                        }
                                        UsbSetPermission(Up, 2);
                                    }
                                    // NoCreate skips the partition call below; SetLabelAccessD and
                                    // FreshLabelD after it still run.
                                    NoCreate = true;
                                }

                            }
                            // Policy 3 (external use forbidden) is unchanged, so there is nothing
                            // to repartition. Only policy 3 and permission 0 are sent.
                            if (!NoCreate && Pl1 == Cl && Pl1 == 3)
                            {
                                result = 0;
                                if (global::Usb_Server.Properties.Settings.Default.DebugMsg)
                                {
                                    OutputDebugString("设置策略为" + Cl + "UsbSetPermission权限为0");
                                }
                                // Cl is 3 in this branch, so the stored and chosen policy are both
                                // 3.
                                UsbSetPolicy(Up, Cl);
                                UsbSetPermission(Up, 0);
                                NoCreate = true;
                            }
                        }
                        catch
                        {

                        }

                        if (!NoCreate)
                        {
                            // Policies 4 and 5 reach the DLL as 0 and 1. The read/write difference
                            // is applied after the call by UsbSetPermission. The permission
                            // argument is the internal permission Qx.
                            int iPolicy = Cl;//加载策略
                            if (iPolicy == 4)
                                iPolicy = 0;
                            else if (iPolicy == 5)
                                iPolicy = 1;
                            int iPermission = EquipmentAdd.EqAddMian.Qx;//加载权限
                            // Policy 2 keeps no secure area. The DLL is called with size -1 only
                            // when LBDis is set, which bt_sq_Click takes from label6, meaning the
                            // drive is already registered. Otherwise nothing is written to the
                            // drive and result is 0.
                            if (Cl == 2)
                            {
                                if (LBDis)
                                {
                                    if(global::Usb_Server.Properties.Settings.Default.DebugMsg)
                                    {
                                        OutputDebugString("开始制作安全盘盘符"+Up.ToString()+"大小"+iRealDiskSize+"策略"+iPolicy+"权限"+iPermission);
                                    }
                                    result = UsbCreateSafeDiskProcess(Up, -1, iPolicy, iPermission);       //调用创建安全磁盘过程            
                                }
                                else
                                {
                                    result = 0;
                                }
                            }
                            else
                            {
                                if (global::Usb_Server.Properties.Settings.Default.DebugMsg)
                                {
                                    OutputDebugString("开始制作安全盘盘符" + Up.ToString() + "大小" + iRealDiskSize + "策略" + iPolicy + "权限" + iPermission);
                                }
                                // iRealDiskSize is PtqUsbDx, the normal-area size in MB last taken
                                // from the splitter.
                                result = UsbCreateSafeDiskProcess(Up, iRealDiskSize, iPolicy, iPermission);       //调用创建安全磁盘过程            
                            }
                            // After a rebuild, the permission sent follows the same mapping as the
                            // no-rebuild path: 0 and 1 get 1, 4 and 5 get 2, 3 gets 0, and policy
                            // 2 gets no SetPermission call.
                            if (Cl == 0 || Cl == 1)
                            {
                                if (global::Usb_Server.Properties.Settings.Default.DebugMsg)
                                {
                                    OutputDebugString("设置权限UsbSetPermission 1");
                                }
                                UsbSetPermission(Up, 1);
                            }
                            else if (Cl == 4 || Cl == 5)
                            {
                                if (global::Usb_Server.Properties.Settings.Default.DebugMsg)
                                {
                                    OutputDebugString("设置权限UsbSetPermission 2");
                                }
                                UsbSetPermission(Up, 2);
                            }
                            else if (Cl == 3)
                            {
                                if (global::Usb_Server.Properties.Settings.Default.DebugMsg)
                                {
                                    OutputDebugString("设置权限UsbSetPermission 0");
                                }
                                UsbSetPermission(Up, 0);
                            }
                        }

                        //设置安全盘磁盘权限
                        if (global::Usb_Server.Properties.Settings.Default.DebugMsg)
                        {
                            OutputDebugString("设置权限SetLabelAccessD " + EquipmentAdd.EqAddMian.Qx);
                        }
                        // Replaces the temporary read/write grant with the chosen internal
                        // permission and refreshes the label. An exception earlier in this block
                        // skips both.
                        SetLabelAccessD(Up, EquipmentAdd.EqAddMian.Qx);
                        if (global::Usb_Server.Properties.Settings.Default.DebugMsg)
                        {
                            OutputDebugString("刷新权限 " + Up);
                        }
                        FreshLabelD(Up);
                    }
                    catch (Exception esr)
                    {
                        if (global::Usb_Server.Properties.Settings.Default.DebugMsg)
                        {
                            OutputDebugString("制作安全盘出错" + esr.ToString());
                        }
                    }
                }
                catch { Mess(26); return; }
            }
            // 0 means either the DLL call succeeded or no rebuild was needed. Any other code skips
            // the database and goes straight to Mess.
            if (result == 0)
            {
                #region 更新数据库
                if (global::Usb_Server.Properties.Settings.Default.DebugMsg)
                {
                    OutputDebugString("开始写入数据库数据");
                }
                string SqlStr_select = "";              //下面几句是用来查询数据库中是否存在相应USB设备
                string dBID = "";
                string dBID1 = "";
                string dSizeFormat = "";//磁盘容量格式
                long dSize = 0;
                try
                {
                    // Holds the total volume size in MB as a whole number. It stays empty if the
                    // size cannot be read, and is still written.
                    dSize = UsbSafePd.GetUsbDx(Pf_Safe_Create.Substring(0, 3)) / 1024 / 1024;
                    dSizeFormat = dSize.ToString("0.");    //将容量格式化成整数
                }
                catch { }
                Mysql msq = new Mysql();
                // Looked up by identifiers in both modes. In edit mode the update keys on
                // TempUb[3] instead, so this value is unused there.
                msq.Sql_str(out SqlStr_select, "select dID from device_tbl where dVid='" + SqlEsc(Csh) + "' and dPid='" + SqlEsc(Cph) + "' and dSerial='" + SqlEsc(Xlh) + "'");
                // Bctype false means registering from the drive list: the row is looked up by
                // vendor, product and serial, then updated or inserted. Bctype true means editing
                // the row whose dID came in TempUb[3].
                if (!Bctype)//如果是授权功能,那么更新备份信息
                {
                    dBID = SqlStr_select;
                    if (dBID != "")         //如果数据库中存在则更新相应容量大小属性信息,否则新增一条数据记录
                    {
                        // The stored normal-area size is 0 for policy 3, the whole drive (UsbDx)
                        // for policy 2, and otherwise Ptdx parsed from the normal-area label.
                        if (EquipmentAdd.EqAddMian.Cl == 3)             //如果为保密柜工具，容量大小为0
                        {
                            // Inside this branch Cl is 3, so dRealParSize is always written as 0;
                            // the expiry clause sets dTime to null when DateT is empty.
                            if (!msq.Sql_execute("update device_tbl set dVid='" + SqlEsc(EqAddMian.Csh) + "',dPid='" + SqlEsc(EqAddMian.Cph) + "',dSerial='" + SqlEsc(EqAddMian.Xlh) + "',dRealParSize='" + (EquipmentAdd.EqAddMian.Cl == 3 ? "0" : SqlEsc(EqAddMian.Ptdx)) + "',dSizeFormat='" + dSizeFormat + "'" +
                                ",dPerm='" + EquipmentAdd.EqAddMian.Qx + "',dPolicy='" + EquipmentAdd.EqAddMian.Cl + "'" +
                                (DateT == "" ? ",dTime=null" : ",dTime='" + DateT + "'") +
                                " where dID='" + SqlEsc(dBID) + "'"))
                            {
                                Mess(26);
                                return;
                            }
                        }
                        else
                        {
                            if (!msq.Sql_execute("update device_tbl set dVid='" + SqlEsc(EqAddMian.Csh) + "',dPid='" + SqlEsc(EqAddMian.Cph) + "',dSerial='" + SqlEsc(EqAddMian.Xlh) + "',dRealParSize='" + (EquipmentAdd.EqAddMian.Cl == 2 ? EqAddMian.UsbDx.ToString() : SqlEsc(EqAddMian.Ptdx)) + "',dSizeFormat='" + dSizeFormat + "'" +
                                ",dPerm='" + EquipmentAdd.EqAddMian.Qx + "',dPolicy='" + EquipmentAdd.EqAddMian.Cl + "'" +
                                (DateT == "" ? ",dTime=null" : ",dTime='" + DateT + "'") +
                                " where dID='" + SqlEsc(dBID) + "'"))
                            {
                                Mess(26);
                                return;
                            }
                        }
                    }
                    else
                    {
                        // The same two cases as the update: policy 3 stores size 0, and other
                        // policies store UsbDx for 2 or Ptdx.
                        if (EquipmentAdd.EqAddMian.Cl == 3)
                        {
                            // dTime is listed as a column only when an expiry was chosen, so the
                            // column list and value list stay the same length.
                            if (!msq.Sql_execute("insert into device_tbl (dVid,dPid,dSerial,dRealParSize,dSizeFormat,dPerm,dPolicy" + (DateT == "" ? "" : ",dTime") + ") values('" + SqlEsc(EqAddMian.Csh) + "','" + SqlEsc(EqAddMian.Cph) + "','" + SqlEsc(EqAddMian.Xlh) +
                                "','" + (EquipmentAdd.EqAddMian.Cl == 3 ? "0" : SqlEsc(EqAddMian.Ptdx)) + "','" + dSizeFormat + "'" +
                                ",'" + EquipmentAdd.EqAddMian.Qx + "','" + EquipmentAdd.EqAddMian.Cl + "'" + (DateT == "" ? ")" : ",'" + DateT + "')")))
                            {
                                Mess(26);
                                return;
                            }
                        }
                        else
                        {
                            if (!msq.Sql_execute("insert into device_tbl (dVid,dPid,dSerial,dRealParSize,dSizeFormat,dPerm,dPolicy" + (DateT == "" ? "" : ",dTime") + ") values('" + SqlEsc(EqAddMian.Csh) + "','" + SqlEsc(EqAddMian.Cph) + "','" + SqlEsc(EqAddMian.Xlh) +
                                "','" + (EquipmentAdd.EqAddMian.Cl == 2 ? EqAddMian.UsbDx.ToString() : SqlEsc(EqAddMian.Ptdx)) + "','" + dSizeFormat + "'" +
                                ",'" + EquipmentAdd.EqAddMian.Qx + "','" + EquipmentAdd.EqAddMian.Cl + "'" + (DateT == "" ? ")" : ",'" + DateT + "')")))
                            {
                                Mess(26);
                                return;
                            }
                        }
                    }
                }
                else
                {
                    // If the device is attached, size, policy, permission and expiry are all
                    // saved. If it is not attached, only permission and expiry are saved, since
                    // partition and policy were never applied to the drive.
                    if (Pd)
                    {

                        // Ptdx came from GetPtdx or, for policy 2, from the drive size in
                        // bt_sq_Click; dSizeFormat may be empty if the volume size could not be
                        // read.
                        if (!msq.Sql_execute("update device_tbl set dRealParSize='" + SqlEsc(Ptdx) + "',dSizeFormat='" + dSizeFormat + "'" +
                                ",dPerm='" + EquipmentAdd.EqAddMian.Qx + "',dPolicy='" + EquipmentAdd.EqAddMian.Cl + "'" +
                                (DateT == "" ? ",dTime=null" : ",dTime='" + DateT + "'") +
                                " where dID='" + SqlEsc(TempUb[3]) + "'"))
                        {
                            Mess(26);
                            return;
                        }
                    }
                    else
                    {
                        if (!msq.Sql_execute("update device_tbl set dPerm='" + EquipmentAdd.EqAddMian.Qx + "'," +
                                (DateT == "" ? "dTime=null" : "dTime='" + DateT + "'") +
                                " where dID='" + SqlEsc(TempUb[3]) + "'"))
                        {
                            Mess(26);
                            return;
                        }
                    }
                }
                #endregion
                try
                {
                    // Resolves the dID to link. Edit mode uses the passed ID. A fresh insert looks
                    // up the new row by vendor, product and serial. An existing row first has its
                    // scope rows cleared, and dBID1 is re-read.
                    if (Bctype)
                        dBID = TempUb[3];
                    else if (dBID == null || dBID == "")
                    {
                        msq.Sql_str(out dBID, "select dID from device_tbl where dVid='" + SqlEsc(EqAddMian.Csh) + "' and dPid='" + SqlEsc(EqAddMian.Cph) + "' and dSerial='" + SqlEsc(EqAddMian.Xlh) + "'");
                    }
                    else
                    {
                        msq.Sql_execute("delete from device_group_tbl where dgDeviceID='" + SqlEsc(dBID) + "'");
                        // dBID1 is read with the same identifiers as dBID, so for an existing row
                        // the two are normally equal.
                        msq.Sql_str(out dBID1, "select dID from device_tbl where dVid='" + SqlEsc(EqAddMian.Csh) + "' and dPid='" + SqlEsc(EqAddMian.Cph) + "' and dSerial='" + SqlEsc(EqAddMian.Xlh) + "'");
                    }
                    string SqlStr = "";
                    // count() returns the text "0" when the device has no owner row, which takes
                    // the insert branch.
                    msq.Sql_str(out SqlStr, "select count(dpDeviceID) from device_person_tbl where dpDeviceID='" + SqlEsc(dBID) + "'");
                    // Keeps one owner row per device: it is inserted when none exists, otherwise
                    // repointed to UName, which GetUsbMsg set to the person's pID.
                    if (SqlStr == null || SqlStr == "" || SqlStr == "0")
                    {
                        msq.Sql_execute("insert into device_person_tbl (dpDeviceID,dpPersonID) values('" + SqlEsc(dBID) + "','" + SqlEsc(UName) + "')");
                    }
                    else
                    {
                        // With dBID1 empty, the row keyed by dBID is repointed. Otherwise dBID1
                        // becomes the new device ID, and the old key comes from dBID.
                        msq.Sql_execute("update device_person_tbl set dpDeviceID='" + SqlEsc(dBID1 == "" ? dBID : dBID1) + "',dpPersonID='" + SqlEsc(UName) + "' where dpDeviceID='" + SqlEsc(dBID == "" ? dBID1 : dBID) + "'");
                    }
                    // Scope rows are replaced wholesale from FzMsg2, whose entries are [gmID,
                    // gmName] for each ticked group.
                    msq.Sql_execute("delete from device_group_tbl where dgDeviceID='" + SqlEsc(dBID1 == "" ? dBID : dBID1) + "'");
                    // Each ticked group adds one row. bt_sq_Click refuses to start with no ticked
                    // group, so at least one row is expected.
                    for (int i = 0; i < FzMsg2.Count; i++)
                    {
                        msq.Sql_execute("insert into device_group_tbl (dgDeviceID,dgGroupID) values('" + SqlEsc(dBID1 == "" ? dBID : dBID1) + "','" + SqlEsc(FzMsg2[i][0]) + "')");
                    }
                    if (global::Usb_Server.Properties.Settings.Default.DebugMsg)
                    {
                        OutputDebugString("写入完成");
                    }
                }
                catch { }
                // Edit mode reports code 15 (saved) instead of the run result and also sets bccg.
                if (Bctype)
                {
                    bccg = true;
                    EqAddMian.Wc = true;
                    EquipmentAdd.Loading.CloseWinBl = true;
                    Mess(15);
                    return;
                }
            }

            // Codes other than 0 come from CreateSafeDiskProcess or stay 20; ShowMsg maps them to
            // message texts.
            Mess(result);
        }

        /// <summary>
        /// Called by bt_sq_Click after the read/write grant. The value it sets is the normal-area
        /// size saved for policies other than 2 and 3.
        /// </summary>
        public bool GetPtdx()
        {
            try
            {
                // Takes the text between the last "(" and the last "M": "普通区30.00% (300MB)" gives
                // "300". Any parse failure shows a message and returns false.
                EqAddMian.Ptdx = lb_wb_ptqbfb.Text.Substring(lb_wb_ptqbfb.Text.LastIndexOf("(") + 1,
                     lb_wb_ptqbfb.Text.LastIndexOf("M") - lb_wb_ptqbfb.Text.LastIndexOf("(") - 1);
                return true;
            }
            catch
            {
                MessageBox.Show("获取磁盘信息失败!", "提示!");
                return false;
            }
        }

        /// <summary>
        /// Called from the worker thread, so it only sets static fields. timer7 shows the message
        /// on the UI thread once MsgShowStr2 differs from MsgShowStr (-1). timer1 re-enables the
        /// buttons from bt_sq_Enabled.
        /// </summary>
        public static void Mess(int tempMsg)
        {
            bt_sq_Enabled = true;
            Wc = true;
            EquipmentAdd.Loading.CloseWinBl = true;
            MsgShowStr2 = tempMsg;
        }

        /// <summary>
        /// Both codes go back to -1 first so timer7 does not show the same result twice. timer7 is
        /// then restarted to wait for the next result. Code 15 also sets both button flags.
        /// </summary>
        public void ShowMsg(int tempMsg)
        {
            MsgShowStr = -1;
            MsgShowStr2 = -1;
            switch (tempMsg)
            {
                case 0:
                    MessageBox.Show("授权成功!", "提示!");
                    break;
                case 1:
                    MessageBox.Show("输入的盘符不是Usb设备!", "提示!");
                    break;
                case 3:
                    MessageBox.Show("输入的策略不符合规则!", "提示!");
                    break;
                case 4:
                    MessageBox.Show("输入的权限不符合规则!", "提示!");
                    break;
                case 10:
                    MessageBox.Show("制作真实分区失败!", "提示!");
                    break;
                case 11:
                    MessageBox.Show("格式化真实分区失败!", "提示!");
                    break;
                case 12:
                    MessageBox.Show("创建安全磁盘失败!", "提示!");
                    break;
                case 13:
                    MessageBox.Show("格式化安全磁盘失败!", "提示!");
                    break;
                case 14:
                    MessageBox.Show("卸载安全磁盘失败!", "提示!");
                    break;
                case 15:
                    MessageBox.Show("保存成功!", "提示!");
                    // Only the edit-mode save path in CreateUsb reports 15.
                    HqMsg = true;
                    EqAddMian.bt_sq_Enabled = true;
                    EqAddMian.bt_sq_Enabled2 = true;
                    break;
                case 26:
                    MessageBox.Show("授权失败!", "提示!");
                    break;
                default:
                    MessageBox.Show("操作失败!", "提示!");
                    break;

            }
            // Clearing Jzresuh lets timer6 resume watching the drive count, and restarting timer7
            // waits for the next code.
            Jzresuh = false;
            timer7.Start();
        }

        //获取创建USB盘的基本信息
        public void GetUsbMsg()
        {
            // Snapshot of the labels for the worker thread.
            Csh = lb_csdh.Text;
            Cph = lb_cpdh.Text;
            Xlh = lb_xlh.Text;
            if (!rb_nb_wxz.Checked)
            {
                // MySQL datetime text, also the form FormClosing compares against.
                DateT = dt_nb_yxsj.Value.ToString("yyyy-MM-dd HH:mm:ss");
            }
            else
            {
                DateT = "";
            }
            // The placeholder item means no department was chosen; bt_sq_Click checks the same
            // before a run.
            if (cmb_nb_bm.Text == "--部门--")
            {
                MessageBox.Show("请选择设备持有者部门!", "提示!");
                // Returning here leaves UName as it was after the previous call.
                return;
            }
            if (cmb_nb_ssr.Text == "--所属人--")
            {
                MessageBox.Show("请选择设备持有者!", "提示!");
                return;
            }
            UName = cmb_nb_ssr.Text;
            // UName ends up as the pID that device_person_tbl stores; the lookup is by name.
            msq.Sql_str(out UName, "select pID from person_tbl where pName='" + SqlEsc(UName) + "'");
        }

        private void splitContainer1_SplitterMoved(object sender, SplitterEventArgs e)
        {
            // label1 holds the total in MB and cmb_pf the drive; without both there is nothing to
            // split.
            if (label1.Text == "" || label1.Text.Trim() == "" || cmb_pf.Text == "" || cmb_pf.Text.Trim() == "")
            {
                MessageBox.Show("请先选择磁盘!", "提示!");
                return;
            }

            // Under Mono a splitter panel reads zero width while the bar is hidden (Windows keeps
            // its width), so there is nothing to measure: the labels and PtqUsbDx stay as they are.
            if (splitContainer1.Panel1.Width + splitContainer1.Panel2.Width == 0)
            {
                return;
            }
            // Shares of the bar width: Panel1 96 and Panel2 224 give 30% and 70%, so on a 1000MB
            // drive PtqUsbDx becomes 300.
            double pt = ((double)splitContainer1.Panel1.Width / (splitContainer1.Panel1.Width + splitContainer1.Panel2.Width)) * 100;
            double aq = ((double)splitContainer1.Panel2.Width / (splitContainer1.Panel1.Width + splitContainer1.Panel2.Width)) * 100;
            PtqUsbDx = Convert.ToInt32(UsbDx * pt / 100);
            // sr and cg are one-shot flags set by SrDx and the size-check handlers so the labels
            // they wrote are not overwritten by this move. Each is cleared after skipping once,
            // and on mouse-up.
            if (!sr)
            { 
                lb_wb_ptqbfb.Text = "普通区" + pt.ToString("0.00") + "% (" + (UsbDx * pt / 100).ToString("0.") + "MB)";
            }
            else
            {
                sr = false;
            }
            if(!cg)
            {
                lb_wb_aqqbfb.Text = "安全区" + aq.ToString("0.00") + "% (" + (UsbDx * aq / 100).ToString("0.") + "MB)";
            }
            else
            {
                cg = false;
            }
        }


        private void bt_sq_Click(object sender, EventArgs e)
        {
            // Jzresuh pauses timer6's drive-list refresh until ShowMsg clears it.
            Jzresuh = true;
            // Copies of the identifier labels taken at the click, before validation.
            UsbVid = lb_csdh.Text;
            UsbPid = lb_cpdh.Text;
            UsbSerial = lb_xlh.Text;

            // In edit mode the drive combo may be empty, because a detached device can still be
            // saved.
            if (cmb_pf.Text.Trim() == "" && !Bctype)
            {
                MessageBox.Show("请选择磁盘!", "提示!");
                bt_cz.Enabled = true;
                bt_sq.Enabled = true;
                return;
            }
            Int64 UsbSize = 0;
            try
            {
                // Raw byte size of the chosen drive. It stays 0 if the combo is empty or the call
                // throws, and only a positive value replaces Ptdx for policy 2 below.
                UsbSize = GetURealSizeD(System.Text.Encoding.Default.GetBytes(cmb_pf.Text)[0]);
            }
            catch { }

            if (cmb_nb_bm.Text.Trim() == "" || cmb_nb_bm.Text.Trim() == "--部门--")
            {

                MessageBox.Show("请选择设备持有者部门!", "提示!");
                bt_cz.Enabled = true;
                bt_sq.Enabled = true;
                return;
            }

            if (cmb_nb_ssr.Text.Trim() == "" || cmb_nb_ssr.Text.Trim() == "--所属人--")
            {

                MessageBox.Show("请选择设备持有者!", "提示!");
                bt_cz.Enabled = true;
                bt_sq.Enabled = true;
                return;
            }
            // At least one usage group is required, because the worker builds scope rows only from
            // FzMsg2.
            if (clb_nb_bm.CheckedItems.Count == 0)
            {
                MessageBox.Show("使用范围不能为空!", "提示!");
                bt_cz.Enabled = true;
                bt_sq.Enabled = true;
                return;
            }

            // Panel7 enabled means a secure area is chosen: logged gives 0, unlogged gives 1.
            // Panel6 enabled with no secure area gives 2, and anything else gives 3. CreateSafeUsb
            // later only turns 0 and 1 into 4 and 5.
            if (panel7.Enabled && rb_wb_yjl.Checked)
                Cl = 0;
            else if (panel7.Enabled && rb_wb_wjl.Checked)
                Cl = 1;
            else if (panel6.Enabled && rb_wb_waqq.Checked)
                Cl = 2;
            else
                Cl = 3;
            bool OnlySave = false;//设备不在线时只保存设置
            // No secure area, so there is no format prompt; Ptdx is the whole drive in MB.
            if (Cl == 2)
            {
                // GetFzMsg must run while bt_sq is still enabled, because it returns early when
                // the button is disabled.
                GetFzMsg();
                EqAddMian.bt_sq_Enabled2 = false;
                bt_cz.Enabled = false;
                EqAddMian.bt_sq_Enabled = false;
                bt_sq.Enabled = false;
                if (rb_nb_jy.Checked)
                    EqAddMian.Qx = 0;
                else if (rb_nb_zd.Checked)
                    EqAddMian.Qx = 1;
                else
                    EqAddMian.Qx = 2;

                if (panel7.Enabled && rb_wb_yjl.Checked)
                    EqAddMian.Cl = 0;
                else if (panel7.Enabled && rb_wb_wjl.Checked)
                    EqAddMian.Cl = 1;
                else if (panel6.Enabled && rb_wb_waqq.Checked)
                    EqAddMian.Cl = 2;
                else
                    EqAddMian.Cl = 3;

                if (EqAddMian.Cl == 0 && rb_wb_zd.Checked)
                    EqAddMian.Cl = 0;
                else if (EqAddMian.Cl == 0 && rb_wb_dx.Checked)
                    EqAddMian.Cl = 4;

                if (EqAddMian.Cl == 1 && rb_wb_zd.Checked)
                    EqAddMian.Cl = 1;
                else if (EqAddMian.Cl == 1 && rb_wb_dx.Checked)
                    EqAddMian.Cl = 5;

                GetUsbMsg();            //获取创建安全盘的USB设备最新USB属性
                // Ptdx for policy 2 is the whole drive in MB; for example 8,000,000,000 bytes
                // gives 7629.
                if (UsbSize > 0 && Cl == 2)
                {
                    Ptdx = (UsbSize / 1024 / 1024).ToString();
                }
            }
            else
            {
                try
                {
                    // In edit mode with the device detached, the drive is skipped and only the
                    // settings are saved (OnlySave).
                    if (!Bctype || Pd)
                    {
                        // Read/write is granted so the size and partition can be read; CreateUsb
                        // applies Qx at the end.
                        if (!SetLabelAccessD(System.Text.Encoding.Default.GetBytes(cmb_pf.Text)[0], 2))
                        {
                            MessageBox.Show("无权限!", "提示!");
                            bt_cz.Enabled = true;
                            bt_sq.Enabled = true;
                            return;
                        }
                        if (global::Usb_Server.Properties.Settings.Default.DebugMsg)
                        {
                            OutputDebugString(cmb_pf.Text + "下发权限2");
                        }
                        Int64 Dx_U1 = UsbSafePd.GetUsbDx(cmb_pf.Text.Substring(0, 3));//普通盘大小
                        // Wc is cleared before the run, and Mess sets it again when the worker
                        // ends.
                        Wc = false;
                        if (!GetPtdx())
                        {
                            if (global::Usb_Server.Properties.Settings.Default.DebugMsg)
                            {
                                OutputDebugString("获取普通分区大小失败");
                            }
                            MessageBox.Show("授权失败!", "提示!");

                            bt_cz.Enabled = true;
                            bt_sq.Enabled = true;
                            return;
                        }
                        // As in the policy-2 branch, FzMsg2 is rebuilt before bt_sq is disabled.
                        GetFzMsg();
                        EqAddMian.bt_sq_Enabled2 = false;
                        bt_cz.Enabled = false;
                        EqAddMian.bt_sq_Enabled = false;
                        bt_sq.Enabled = false;
                        if (rb_nb_jy.Checked)
                            EqAddMian.Qx = 0;
                        else if (rb_nb_zd.Checked)
                            EqAddMian.Qx = 1;
                        else
                            EqAddMian.Qx = 2;

                        if (panel7.Enabled && rb_wb_yjl.Checked)
                            EqAddMian.Cl = 0;
                        else if (panel7.Enabled && rb_wb_wjl.Checked)
                            EqAddMian.Cl = 1;
                        else if (panel6.Enabled && rb_wb_waqq.Checked)
                            EqAddMian.Cl = 2;
                        else
                            EqAddMian.Cl = 3;

                        if (EqAddMian.Cl == 0 && rb_wb_zd.Checked)
                            EqAddMian.Cl = 0;
                        else if (EqAddMian.Cl == 0 && rb_wb_dx.Checked)
                            EqAddMian.Cl = 4;

                        if (EqAddMian.Cl == 1 && rb_wb_zd.Checked)
                            EqAddMian.Cl = 1;
                        else if (EqAddMian.Cl == 1 && rb_wb_dx.Checked)
                            EqAddMian.Cl = 5;

                        GetUsbMsg();            //获取创建安全盘的USB设备最新USB属性

                    }
                    else
                    {
                        // OnlySave skips the format prompt and the stored-policy comparison. The
                        // worker then sees Pd false and writes only permission and expiry.
                        OnlySave = true;
                    }
                }
                catch (Exception esr)
                {
                    if (global::Usb_Server.Properties.Settings.Default.DebugMsg)
                    {
                        OutputDebugString(esr.ToString());
                    }
                    MessageBox.Show("授权失败!", "提示!");

                    bt_cz.Enabled = true;
                    bt_sq.Enabled = true;
                    return;
                }
            }

            if (!OnlySave)
            {
                if (UsbSize > 0 && Cl == 2)
                {
                    Ptdx = (UsbSize / 1024 / 1024).ToString();
                }

                // pl is the policy just chosen; pl2 and dx2 will hold the stored ones.
                int pl = Cl;
                string pl1 = "";
                string dx1 = "";
                int pl2 = 0;
                int dx2 = 0;
                // Dx is the normal-area size from the splitter. It is compared with the stored
                // size under the same 20MB rule CreateUsb uses to decide on a rebuild.
                int Dx = PtqUsbDx;
                Mysql msq = new Mysql();
                msq.Sql_str(out pl1, "select dPolicy from device_tbl where dVid='" + SqlEsc(Csh) + "' and dPid='" + SqlEsc(Cph) + "' and dSerial='" + SqlEsc(Xlh) + "'");
                msq.Sql_str(out dx1, "select dRealParSize from device_tbl where dVid='" + SqlEsc(Csh) + "' and dPid='" + SqlEsc(Cph) + "' and dSerial='" + SqlEsc(Xlh) + "'");
                // Restores the chosen internal permission after the read/write grant made in the
                // branch above.
                SetLabelAccessD(System.Text.Encoding.Default.GetBytes(cmb_pf.Text)[0], EquipmentAdd.EqAddMian.Qx);//设置权限
                try
                {
                    // For an unregistered drive the stored strings are empty, so these conversions
                    // throw and the catch decides from label6 alone.
                    pl2 = Convert.ToInt32(pl1.Trim());
                    dx2 = Convert.ToInt32(dx1.Trim());

                    // Prompts when the policy moves outside the group 0, 1, 4, 5 or the size moves
                    // by 20MB or more, e.g. stored 1000 and chosen 980 or 1020. Policy 2 and an
                    // unchanged policy 3 are not formatted, so they get no prompt.
                    if (((pl2 != pl) && !((pl2 == 0) && (pl == 1)) && !((pl2 == 1) && (pl == 0)) && !((pl2 == 0) && (pl == 4)) && !((pl2 == 0) && (pl == 5))
                                    && !((pl2 == 4) && (pl == 0)) && !((pl2 == 4) && (pl == 1)) && !((pl2 == 4) && (pl == 5)) && !((pl2 == 1) && (pl == 4))
                                    && !((pl2 == 1) && (pl == 5)) && !((pl2 == 5) && (pl == 0)) && !((pl2 == 5) && (pl == 4)) && !((pl2 == 5) && (pl == 1)))
                        || (Dx >= dx2 + 20 || Dx <= dx2 - 20))
                    {
                        if (pl != 2)
                        {
                            if (!(pl2 == pl && pl2 == 3))
                            {
                                if (!Bctype || Pd)
                                {
                                    //在制作安全盘时需要为用户认知提示
                                    if (MessageBox.Show("授权需要进行磁盘格式化,请先备份您磁盘上的重要文件！\r\n\r\n点击\"是\"继续,\"否\"取消。", "提示!", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                                    {
                                        bt_cz.Enabled = true;
                                        bt_sq.Enabled = true;
                                        return;
                                    }
                                }
                            }
                        }
                    }
                    if (label6.Visible)
                    {
                        LBDis = true;
                    }
                    else
                    {
                        LBDis = false;
                    }
                }
                catch
                {
                    if (pl == 2)
                    {
                        bt_cz.Enabled = true;
                        bt_sq.Enabled = true;
                    }
                    else if (label6.Visible)
                    {
                        LBDis = true;
                        if (MessageBox.Show("授权需要进行磁盘格式化,请先备份您磁盘上的重要文件！\r\n\r\n点击\"是\"继续,\"否\"取消。", "提示!", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
                        {
                            bt_cz.Enabled = true;
                            bt_sq.Enabled = true;
                            return;
                        }
                    }
                    else
                    {
                        LBDis = false;
                    }
                }
            }
            timer2.Start();
            if (global::Usb_Server.Properties.Settings.Default.DebugMsg)
            {
                OutputDebugString("开始制作安全盘");
            }
            // The worker receives label6.Visible, whatever the branches above set.
            LBDis = label6.Visible;
            // While Loading.Changed is true, timer7 holds back the result message.
            EquipmentAdd.Loading.Changed = true;
            Loading lodil = new Loading();
            lodil.ShowDialog();
            // ShowDialog does not dispose the form it shows, so it is disposed here once the
            // dialog closes.
            lodil.Dispose();
        }

        private void bt_cz_Click(object sender, EventArgs e)
        {
            // In edit mode this button reads 取 消: it sets HqMsg and leaves the fields untouched.
            if (Bctype)
            {
                HqMsg = true;
                return;
            }
            // Reset restores the defaults: first department, read/write, all groups unticked, no
            // expiry, and external use with a logged secure area.
            if (cmb_nb_bm.Items.Count > 0)
                cmb_nb_bm.SelectedIndex = 0;
            rb_nb_dx.Checked = true;
            // Changing select-all from code also reaches cb_nb_qx_CheckedChanged, which unticks
            // every group while CkFalse is clear.
            cb_nb_qx.Checked = false;

            rb_nb_wxz.Checked = true;

            rb_wb_wbyxsy.Checked = true;
            rb_wb_yaqq.Checked = true;
            rb_wb_yjl.Checked = true;
            // Same default split as when a drive is selected: about 600MB of normal area from
            // 2000MB up, 10% below.
            double bd = (double)2000 / UsbDx;
            // For example 4000MB: bd is 0.5, so the bar goes to 20% and then 15%, about 600MB. The
            // first assignment moves the bar away, so the second is always a change and raises
            // SplitterMoved.
            if (UsbDx < 2000)
            {
                splitContainer1.SplitterDistance = Convert.ToInt32((splitContainer1.Panel1.Width + splitContainer1.Panel2.Width) * 0.1);
            }
            else
            {
                splitContainer1.SplitterDistance = Convert.ToInt32((splitContainer1.Panel1.Width + splitContainer1.Panel2.Width) * bd * 0.4);
                splitContainer1.SplitterDistance = Convert.ToInt32((splitContainer1.Panel1.Width + splitContainer1.Panel2.Width) * bd * 0.3);
            }
        }

        private void bt_sx_Click(object sender, EventArgs e)
        {
            // Clearing the items drops the selection; DisUsbName then selects the first drive,
            // which reloads its details.
            cmb_pf.Items.Clear();
            // label6 marks a registered drive. It stays hidden until the reload finds the drive in
            // device_tbl.
            label6.Visible = false;
            DisUsbName();
            // No drive found: the placeholder texts are restored.
            if (cmb_pf.Items.Count < 1)
            {
                label4.Text = "      ";
                lb_csdh.Text = "      ";
                lb_cpdh.Text = "      ";
                lb_xlh.Text = "                        ";
                label1.Visible = false;
                lb_wb_ptqbfb.Text = "普通区10%";
                lb_wb_aqqbfb.Text = "安全区90%";
            }
            else
            {
                label1.Visible = true;
            }
        }

        private bool CkFalse = false, Qxcl = false;
        private void cb_nb_qx_CheckedChanged(object sender, EventArgs e)
        {
            // Qxcl, set on a mouse press on the box, means the user clicked it, so all groups
            // follow it. CkFalse means clb_nb_bm cleared the box because one group was unticked.
            // That change must not untick the others, so the flag is consumed once.
            if (!CkFalse || Qxcl)
            {
                bool ckBl = cb_nb_qx.Checked;
                for (int i = 0; i < clb_nb_bm.Items.Count; i++)
                {
                    clb_nb_bm.SetItemCheckState(i, ckBl ? CheckState.Checked : CheckState.Unchecked);
                }
                // FzMsg2 is rebuilt from the new ticks.
                GetFzMsg();
                Qxcl = false;
            }
            else
            {
                CkFalse = false;
            }
        }

        private void clb_nb_bm_SelectedIndexChanged(object sender, EventArgs e)
        {
            // While a select-all click is being processed, the tick count is not re-checked.
            if (!Qxcl)
            {
                int ckCount = 0;
                for (int i = 0; i < clb_nb_bm.Items.Count; i++)
                {
                    if (clb_nb_bm.GetItemChecked(i))
                    {
                        ckCount++;
                    }
                }
                if (ckCount == clb_nb_bm.Items.Count)
                {
                    // Setting select-all when every group is ticked runs cb_nb_qx_CheckedChanged,
                    // which ticks all groups again with no visible change.
                    cb_nb_qx.Checked = true;
                }
                else
                {
                    CkFalse = true;
                    cb_nb_qx.Checked = false;
                }
            }
            GetFzMsg();
        }

        private void GetFzMsg()
        {
            try
            {
                // A disabled bt_sq means a run is in progress. FzMsg2 is then left as it is,
                // because the worker reads it when writing scope rows.
                if (!bt_sq.Enabled)      //如果不是点击授权按钮进入时则不执行该方法
                {
                    return;
                }
                FzMsg2.Clear();
                for (int i = 0; i < clb_nb_bm.CheckedIndices.Count; i++)
                {
                    for (int j = 0; j < FzMsg.Count; j++)
                    {
                        string ss = clb_nb_bm.CheckedItems[i].ToString();
                        // Matching is by name, so two groups with the same name both enter FzMsg2.
                        if (ss == FzMsg[j][1])
                        {
                            FzMsg2.Add(FzMsg[j]);
                        }
                    }
                }
            }
            catch { }
        }

        //界面初始化时的部门管理设置
        private void DisFzMsg()
        {
            // A new list replaces the static one, so groups from an earlier instance are not
            // reused.
            FzMsg = new List<string[]>();
            DataSet ds = new DataSet();
            // If the query fails, FzMsg stays empty while clb_nb_bm keeps any items it had.
            if (!msq.Sql_dataset(out ds, "select gmID,gmName from group_machine_tbl"))
            {
                return;
            }

            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                DataTable dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    string[] gStr = new string[2];
                    gStr[0] = dt.Rows[i]["gmID"].ToString();
                    gStr[1] = dt.Rows[i]["gmName"].ToString();
                    FzMsg.Add(gStr);
                }
                clb_nb_bm.Items.Clear();
                for (int i = 0; i < FzMsg.Count; i++)
                {
                    clb_nb_bm.Items.Add(FzMsg[i][1]);
                }
            }
        }

        //界面初始化时的人员部门管理设置
        private void DisPersonFzMsg()
        {
            FzMsg1 = new List<string[]>();
            DataSet ds = new DataSet();
            if (!msq.Sql_dataset(out ds, "select gpID,gpName from group_person_tbl"))
            {
                return;
            }

            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                DataTable dt = ds.Tables[0];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    string[] gStr = new string[2];
                    gStr[0] = dt.Rows[i]["gpID"].ToString();
                    gStr[1] = dt.Rows[i]["gpName"].ToString();
                    FzMsg1.Add(gStr);
                }
                // Items are replaced only when rows exist, so a combo index equals its FzMsg1
                // index, which GetPerson relies on. With no rows the placeholder stays, and
                // GetPerson finds no ID.
                cmb_nb_bm.Items.Clear();
                for (int i = 0; i < FzMsg1.Count; i++)
                {
                    cmb_nb_bm.Items.Add(FzMsg1[i][1]);
                }
                // Selecting index 0 raises cmb_nb_bm_SelectedIndexChanged, which loads that
                // department's people.
                if (cmb_nb_bm.Items.Count > 0)
                    cmb_nb_bm.SelectedIndex = 0;
            }
        }

        private void GetPerson()
        {
            string str = "";
            try
            {
                // An out-of-range index (the placeholder, or nothing selected) leaves str empty
                // and the owner list unchanged.
                str = FzMsg1[cmb_nb_bm.SelectedIndex][0];
            }
            catch { }
            if (str == "")
                return;
            string[] tempStr = new string[0];
            // Owners are listed by name for the department's gpID; GetUsbMsg later maps the chosen
            // name back to a pID.
            if (!msq.Sql_strs_column(out tempStr, "select pName from person_tbl where pGpID='" + SqlEsc(str) + "'"))
            {
                return;
            }
            // The list is cleared before the empty check. A department with no people leaves the
            // owner combo empty, and bt_sq_Click then refuses to run.
            cmb_nb_ssr.Items.Clear();
            if (tempStr.Length < 1)
                return;
            cmb_nb_ssr.Items.AddRange(tempStr);
            cmb_nb_ssr.SelectedIndex = 0;
        }

        private void cmb_nb_bm_SelectedIndexChanged(object sender, EventArgs e)
        {
            GetPerson();
        }

        /// <summary>
        /// Fires on both check and uncheck, so panel6 is enabled either way; the logging panel
        /// follows the secure-area radio.
        /// </summary>
        private void rb_wb_wbyxsy_CheckedChanged(object sender, EventArgs e)
        {
            panel6.Enabled = true;
            if (rb_wb_yaqq.Checked)
            {
                panel7.Enabled = true;
            }
            else
            {
                panel7.Enabled = false;
                panel5.Visible = false;
            }
            // checkBox1 and this radio update each other. The exchange stops because setting
            // Checked to its current value raises no event.
            checkBox1.Checked = rb_wb_wbyxsy.Checked;
        }

        private void rb_wb_wbjzsy_CheckedChanged(object sender, EventArgs e)
        {
            // Forbidding external use disables both option panels, so every later computation of
            // Cl gives 3.
            panel6.Enabled = false;
            panel7.Enabled = false;
            if (!rb_wb_wbjzsy.Checked)
            {
                panel5.Visible = true;
            }
            else
            {
                panel5.Visible = false;
            }
        }

        private void rb_wb_yaqq_CheckedChanged(object sender, EventArgs e)
        {
            panel7.Enabled = true;
            if (rb_wb_yaqq.Checked)
            {
                panel5.Visible = true;
            }
            else
            {
                panel5.Visible = false;
            }
            checkBox2.Checked = rb_wb_yaqq.Checked;
        }

        /// <summary>
        /// Without a secure area the logging panel is disabled, so the next computation gives 2.
        /// </summary>
        private void rb_wb_waqq_CheckedChanged(object sender, EventArgs e)
        {
            panel7.Enabled = false;
        }

        //DisUsbName()方法中执行完刷新后会执行下面这个方法
        private void cmb_pf_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The owner label is reset from red; it turns red again below if the saved device
            // lacks a department or owner.
            xs_lb_8.ForeColor = Color.Black;
            try
            {
                // Read/write is granted while size and saved settings are read; Qx is applied
                // again at the end of the method.
                SetLabelAccessD(System.Text.Encoding.Default.GetBytes(cmb_pf.Text)[0], 2);//设置权限
                // Whole MB; for example 16,000,000,000 bytes gives 15258.
                UsbDx = GetURealSizeD(System.Text.Encoding.Default.GetBytes(cmb_pf.Text)[0]) / 1024 / 1024;
                label4.Text = UsbDx.ToString() + "MB";
                try
                {
                    // A drive whose text contains 硬盘 and which is under 20MB cannot hold a secure
                    // area, so that option is switched off.
                    if (cmb_pf.Text != "" && cmb_pf.Text.Contains("硬盘"))
                    {
                        if (Convert.ToInt32(label4.Text.Replace("MB", "")) < 20)
                        {
                            checkBox1.Checked = true;
                            checkBox2.Checked = false;
                        }
                    }
                }
                catch
                {
                    checkBox1.Checked = true;
                    checkBox2.Checked = false;
                }
                // DisUsbMess fills the identifier labels that the device_tbl lookup below uses, so
                // it must run first.
                DisUsbMess(System.Text.Encoding.Default.GetBytes(cmb_pf.Text)[0]);
                // Default split: 10% of the bar under 2000MB; otherwise 2000/UsbDx × 0.3 of it,
                // which is about 600MB on any drive, e.g. 7.5% of an 8000MB drive.
                // Under Mono a hidden bar measures 0 wide (Windows keeps its width), so a bar hidden
                // on the shown page is shown while the split is placed and measured.
                bool yc = gb_wbsyqx.Visible && !panel5.Visible;
                if (yc)
                {
                    panel5.Visible = true;
                }
                double bd = (double)2000 / UsbDx;
                if (UsbDx < 2000)
                {
                    splitContainer1.SplitterDistance = Convert.ToInt32((splitContainer1.Panel1.Width + splitContainer1.Panel2.Width) * 0.1);
                }
                else
                {
                    splitContainer1.SplitterDistance = Convert.ToInt32((splitContainer1.Panel1.Width + splitContainer1.Panel2.Width) * bd * 0.4);
                    splitContainer1.SplitterDistance = Convert.ToInt32((splitContainer1.Panel1.Width + splitContainer1.Panel2.Width) * bd * 0.3);
                }
                if (yc)
                {
                    panel5.Visible = false;
                }
                if (cmb_pf.Text != "")
                {
                    #region 查询与设备找到匹配的信息
                    string[] dUB = new string[6];
                    // dUB gets vendor, product, serial, dID, dPerm and dRealParSize in that order;
                    // an unregistered drive is expected to leave dPerm empty.
                    msq.Sql_strs(out dUB, "select dVid,dPid,dSerial,dID,dPerm,dRealParSize from device_tbl where (dVid='" + SqlEsc(lb_csdh.Text.Trim()) + "') and (dPid='" + SqlEsc(lb_cpdh.Text.Trim()) + "') and (dSerial='" + SqlEsc(lb_xlh.Text.Trim()) + "')");
                    // dUB[4] is dPerm; a non-empty value means the device is registered.
                    label6.Visible = false;
                    if (dUB[4] != "")    //如果数据库中存在该USB盘信息，则将该USB盘的属性信息填写到相关控件
                    {
                        // Select-all is cleared first, and ticked again below only if every group
                        // is saved for the device.
                        cb_nb_qx.Checked = false;
                        label6.Visible = true;
                        // Qx follows the saved permission, so the restores below apply it.
                        Qx = Convert.ToInt32(dUB[4]);
                        // Left joins let a device without an owner still load. A missing
                        // department or owner turns the owner label red.
                        string sqlD = "select a.dPerm,a.dPolicy,a.dTime,c.pName,c.pID,d.gpName,d.gpID from device_tbl a left join device_person_tbl b on a.dID=b.dpDeviceID left join person_tbl c on b.dpPersonID=c.pID left join group_person_tbl d on c.pGpID=d.gpID where a.dID='" + SqlEsc(dUB[3]) + "'";
                        DataSet dsD = new DataSet();
                        if (!msq.Sql_dataset(out dsD, sqlD))
                        {
                            return;
                        }

                        if (dsD.Tables.Count > 0 && dsD.Tables[0].Rows.Count > 0)
                        {
                            switch (dsD.Tables[0].Rows[0]["dPerm"].ToString())
                            {
                                case "0": rb_nb_jy.Checked = true; rb_nb_zd.Checked = false; rb_nb_dx.Checked = false; break;
                                case "1": rb_nb_jy.Checked = false; rb_nb_zd.Checked = true; rb_nb_dx.Checked = false; break;
                                case "2": rb_nb_jy.Checked = false; rb_nb_zd.Checked = false; rb_nb_dx.Checked = true; break;
                                default: rb_nb_jy.Checked = true; rb_nb_zd.Checked = false; rb_nb_dx.Checked = false; break;
                            }
                            if (dsD.Tables[0].Rows[0]["dTime"].ToString() == "")
                            {
                                rb_nb_wxz.Checked = true; rb_nb_yxqz.Checked = false;
                            }
                            else
                            {
                                rb_nb_wxz.Checked = false; rb_nb_yxqz.Checked = true;
                                dt_nb_yxsj.Value = DateTime.Parse(dsD.Tables[0].Rows[0]["dTime"].ToString());
                            }
                            if (dsD.Tables[0].Rows[0]["gpName"].ToString() != "")
                            {
                                cmb_nb_bm.SelectedItem = dsD.Tables[0].Rows[0]["gpName"].ToString();
                            }
                            else
                            {
                                xs_lb_8.ForeColor = Color.Red;
                            }
                            if (dsD.Tables[0].Rows[0]["pName"].ToString() != "")
                            {
                                cmb_nb_ssr.SelectedItem = dsD.Tables[0].Rows[0]["pName"].ToString();
                            }
                            else
                            {
                                xs_lb_8.ForeColor = Color.Red;
                            }
                            int i_checked = 0;
                            string sqlC = "select b.gmName from device_group_tbl a inner join group_machine_tbl b on a.dgGroupID=b.gmID where dgDeviceID='" + SqlEsc(dUB[3]) + "'";
                            DataSet dsC = new DataSet();
                            if (!msq.Sql_dataset(out dsC, sqlC))
                            {
                                return;
                            }
                            // Each group ends ticked if any saved group has its name. With no
                            // saved groups, the ticks stay as they were.
                            for (int i = 0; i < clb_nb_bm.Items.Count; i++)
                            {
                                for (int j = 0; j < dsC.Tables[0].Rows.Count; j++)
                                {
                                    if (clb_nb_bm.Items[i].ToString() == dsC.Tables[0].Rows[j]["gmName"].ToString())
                                    {
                                        clb_nb_bm.SetItemChecked(i, true);
                                        i_checked++;
                                        break;
                                    }
                                    else
                                    {
                                        clb_nb_bm.SetItemChecked(i, false);
                                    }
                                }
                            }
                            if (i_checked == clb_nb_bm.Items.Count)
                            {
                                cb_nb_qx.Checked = true;
                            }
                            try
                            {
                                // Cl follows the saved policy so the size checks know whether
                                // limits apply.
                                Cl = Convert.ToInt32(dsD.Tables[0].Rows[0]["dPolicy"].ToString());
                            }
                            catch { }


                            // Each saved policy sets the radios that map back to the same code: 0
                            // logged read-only, 1 unlogged read-only, 4 logged read/write, 5
                            // unlogged read/write, 2 no secure area, 3 external use forbidden.
                            switch (dsD.Tables[0].Rows[0]["dPolicy"].ToString())
                            {
                                case "0": rb_wb_wbyxsy.Checked = true; rb_wb_yaqq.Checked = true; rb_wb_yjl.Checked = true; rb_wb_zd.Checked = true; pl_wbsyqx.Visible = true; break;
                                case "1": rb_wb_wbyxsy.Checked = true; rb_wb_yaqq.Checked = true; rb_wb_wjl.Checked = true; rb_wb_zd.Checked = true; pl_wbsyqx.Visible = true; break;
                                case "2": rb_wb_wbyxsy.Checked = true; rb_wb_waqq.Checked = true; pl_wbsyqx.Visible = false; break;
                                case "3": rb_wb_wbjzsy.Checked = true; pl_wbsyqx.Visible = false; break;

                                case "4": rb_wb_wbyxsy.Checked = true; rb_wb_yaqq.Checked = true; rb_wb_yjl.Checked = true; rb_wb_dx.Checked = true; pl_wbsyqx.Visible = true; break;
                                case "5": rb_wb_wbyxsy.Checked = true; rb_wb_yaqq.Checked = true; rb_wb_wjl.Checked = true; rb_wb_dx.Checked = true; pl_wbsyqx.Visible = true; break;

                                default: rb_wb_wbyxsy.Checked = true; rb_wb_yaqq.Checked = true; rb_wb_yjl.Checked = true; break;
                            }
                        }
                        #endregion

                        #region 设置普通区大小

                        // As for the default split: the saved policy may just have hidden the bar.
                        yc = gb_wbsyqx.Visible && !panel5.Visible;
                        try
                        {
                            if (yc)
                            {
                                panel5.Visible = true;
                            }
                            SetLabelAccessD(System.Text.Encoding.Default.GetBytes(cmb_pf.Text)[0], 2);//设置权限
                            //获取盘符所在磁盘大小
                            Int64 Dx_U1 = UsbSafePd.GetUsbDx(cmb_pf.Text.Substring(0, 3));
                            //获取盘符所在磁盘容量
                            Int64 Dx_P1 = GetURealSizeD(System.Text.Encoding.Default.GetBytes(cmb_pf.Text)[0]) / 1024 / 1024;
                            SetLabelAccessD(System.Text.Encoding.Default.GetBytes(cmb_pf.Text)[0], EquipmentAdd.EqAddMian.Qx);//设置权限
                            //如果所扫描出来的磁盘大小小于相应盘符所在磁盘内存200MB以上
                            if (Dx_U1 / 1024 / 1024 < (Dx_P1 - 200))
                            {
                                // For example, a 1000MB device whose volume shows 700MB is already
                                // split, so the stored normal size is applied through SrDx; sr is
                                // then cleared so the next drag rewrites the labels.
                                textBox1.Text = dUB[5];
                                SrDx();
                                sr = false;
                            }
                            else
                            {
                                // Otherwise the volume fills the drive, so the attached devices
                                // are rescanned and the default split is placed again.
                                GetPf.GetUsbName();
                                TempUsbMsg.Clear();
                                foreach (string j in GetPf.Pf)
                                {
                                    GUsbMess(System.Text.Encoding.Default.GetBytes(j)[0]);
                                }


                                int k = -1;

                                for (int i = 0; i < TempUsbMsg.Count; i++)
                                {
                                    if (TempUsbMsg[i][0] == dUB[0] && TempUsbMsg[i][1] == dUB[1] && TempUsbMsg[i][2] == dUB[2])
                                    {
                                        EqAddMian.Pd = true;
                                        k = i;
                                    }
                                }
                                if (Pd)
                                {
                                    if (k < 0)
                                    {
                                        return;
                                    }
                                    try
                                    {
                                        SetLabelAccessD(System.Text.Encoding.Default.GetBytes(cmb_pf.Text)[0], 2);
                                        UsbDx = GetURealSizeD(Convert.ToByte(TempUsbMsg[k][3])) / 1024 / 1024;
                                        DisUsbMess(Convert.ToByte(TempUsbMsg[k][3]));
                                        SetLabelAccessD(System.Text.Encoding.Default.GetBytes(cmb_pf.Text)[0], EquipmentAdd.EqAddMian.Qx);//设置权限
                                        bd = (double)2000 / UsbDx;
                                        if (UsbDx < 2000)
                                        {
                                            splitContainer1.SplitterDistance = Convert.ToInt32((splitContainer1.Panel1.Width + splitContainer1.Panel2.Width) * 0.1);
                                        }
                                        else
                                        {
                                            splitContainer1.SplitterDistance = Convert.ToInt32((splitContainer1.Panel1.Width + splitContainer1.Panel2.Width) * bd * 0.4);
                                            splitContainer1.SplitterDistance = Convert.ToInt32((splitContainer1.Panel1.Width + splitContainer1.Panel2.Width) * bd * 0.3);
                                        }
                                    }
                                    catch { }
                                }
                            }
                        }
                        catch { }
                        finally
                        {
                            // The bar is hidden again even if a step above threw.
                            if (yc)
                            {
                                panel5.Visible = false;
                            }
                        }
                        #endregion
                    }
                }
                else
                {
                    label6.Visible = false;
                }
                // Final restore of the chosen permission, whichever branch ran.
                SetLabelAccessD(System.Text.Encoding.Default.GetBytes(cmb_pf.Text)[0], EquipmentAdd.EqAddMian.Qx);//设置权限
            }
            catch
            {
                // Any failure hides the registered banner, so a half-read drive is treated as
                // unregistered.
                label6.Visible = false;
            }
        }

        private void lb_wb_ptqbfb_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Cuts off the trailing "MB)": "普通区10.00% (100MB)" gives "100", and label1
                // "1000MB" gives "1000".
                string str_ptdx = lb_wb_ptqbfb.Text.Substring(lb_wb_ptqbfb.Text.LastIndexOf("(") + 1, lb_wb_ptqbfb.Text.Length - 4 - lb_wb_ptqbfb.Text.LastIndexOf("("));
                string str_pfqv = label1.Text.Substring(0, label1.Text.Length - 2);
                int Dx1 = Convert.ToInt32(str_ptdx);
                int Dx2 = Convert.ToInt32(str_pfqv);
                // If the normal area is under 20MB, the bar is moved back to about that size and a
                // message is shown. Policies 2 and 3 have no split to check and skip this.
                if (Dx1 < 20)
                {
                    // For example, a 1000MB total gives bd 0.02, so the bar goes to 2.2% and then
                    // 2.4%, about 24MB.
                    double bd = 20 / (double)Dx2;
                    splitContainer1.SplitterDistance = Convert.ToInt32((splitContainer1.Panel1.Width + splitContainer1.Panel2.Width) * bd * 1.1);
                    splitContainer1.SplitterDistance = Convert.ToInt32((splitContainer1.Panel1.Width + splitContainer1.Panel2.Width) * bd * 1.2);
                    if (Cl == 2 || Cl == 3)
                    {
                        lb_wb_ptqbfb_Click(null, null);
                        return;
                    }
                    MessageBox.Show("普通区不能小于20MB!", "提示!");
                    // The normal percentage is the text between the three-character prefix and
                    // "%": "普通区2.40% (24MB)" gives "2.40", and the secure label is rebuilt as its
                    // complement.
                    string ptqbfb = lb_wb_ptqbfb.Text;
                    ptqbfb = ptqbfb.Substring(3, ptqbfb.LastIndexOf("%") - 3);
                    lb_wb_aqqbfb.Text = "安全区" + (100 - Convert.ToDouble(ptqbfb)).ToString("0.00") + "% (" + (UsbDx * (100 - Convert.ToDouble(ptqbfb)) / 100).ToString("0.") + "MB)";
                    cg = true;
                    return;
                }
                else
                {
                    // A normal size of 20MB or more is copied into textBox1.
                    lb_wb_ptqbfb_Click(null, null);
                }
            }
            catch { }
        }

        private void rb_wb_waqq_Click(object sender, EventArgs e)
        {
            if (cmb_pf.Text == "" || cmb_pf.Text.Trim() == "")
            {
                MessageBox.Show("请先选择磁盘!", "提示!");
                return;
            }
            try
            {
                // Grants read/write to the chosen drive; the letter is the first byte of the combo
                // text.
                SetLabelAccessD(System.Text.Encoding.Default.GetBytes(cmb_pf.Text)[0], 2);
            }
            catch { }
        }

        private void cb_nb_qx_Click(object sender, EventArgs e)
        {

        }

        private void rb_nb_wxz_CheckedChanged(object sender, EventArgs e)
        {
            // The date picker is enabled only when an expiry is chosen; GetUsbMsg reads it only
            // then.
            if (rb_nb_wxz.Checked)
            {
                dt_nb_yxsj.Enabled = false;
            }
            else
            {
                dt_nb_yxsj.Enabled = true;
            }
        }

        private void dt_nb_yxsj_MouseMove(object sender, MouseEventArgs e)
        {
        }

        private void splitContainer1_MouseDown(object sender, MouseEventArgs e)
        {
        }


        private void splitContainer1_SplitterMoving(object sender, SplitterCancelEventArgs e)
        {

        }


        private void lb_wb_ptqbfb_Click(object sender, EventArgs e)
        {
            try
            {
                if (cmb_pf.Text == "")
                {
                    return;
                }
                // Same parse as GetPtdx: "普通区10.00% (100MB)" puts "100" into textBox1.
                string str_dx = lb_wb_ptqbfb.Text;
                str_dx = str_dx.Substring(str_dx.LastIndexOf("(") + 1, str_dx.LastIndexOf("M") - str_dx.LastIndexOf("(") - 1);
                textBox1.Text = str_dx;
                textBox1.Visible = true;
            }
            catch { }

        }

        private void textBox1_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter applies the typed size. SrDx also calls this with a made-up Enter to apply a
            // corrected value.
            if (e.KeyCode == Keys.Enter)
            {
                SrDx();
            }
        }
        //sr保持拖动不变
        private bool sr = false;
        /// <summary>
        /// cg skips one rewrite of the secure label and sr one of the normal label; SplitterMoved
        /// clears each after skipping.
        /// </summary>
        private bool cg = false;

        /// <summary>
        /// Applies the normal-area size typed in textBox1, in MB. Limits: at most the total, at
        /// least 20, and a secure area of at least 200. Out-of-range values are replaced and
        /// reapplied through textBox1_KeyDown. Policies 2 and 3 skip the limits.
        /// </summary>
        public void SrDx()
        {
            int ptdxc = 0;
            int ptdx1 = 0;
            try
            {
                ptdxc = Convert.ToInt32(textBox1.Text);
                // label1 holds the total as "1000MB"; the part before the last "M" is parsed.
                ptdx1 = Convert.ToInt32(label1.Text.Substring(0,label1.Text.LastIndexOf("M")));
                if (ptdxc > ptdx1)
                {
                    MessageBox.Show("普通区不能大于总容量!", "提示!");
                    textBox1.Text = "";
                    return;
                }
                if (ptdxc > ptdx1 - 200)
                {
                    if (Cl == 2||Cl==3)
                    {
                        lb_wb_ptqbfb_Click(null, null);
                        return;
                    }
                    MessageBox.Show("安全区不能小于200MB!", "提示!");
                    // E.g. total 1000 and typed 900: 900 > 800, so it becomes 100. On a 4000MB
                    // drive it becomes 2000.
                    if (ptdx1 > 2200)
                    {
                        textBox1.Text = "2000";
                        textBox1_KeyDown(textBox1, new KeyEventArgs(Keys.Return));
                    }
                    else
                    {
                        textBox1.Text = "100";
                        textBox1_KeyDown(textBox1, new KeyEventArgs(Keys.Return));
                    }
                    return;
                }
                if (ptdxc < 20)
                {
                    if (Cl == 2 || Cl == 3)
                    {
                        lb_wb_ptqbfb_Click(null, null);
                        return;
                    }
                    MessageBox.Show("普通区不能不小于20MB!", "提示!");
                    textBox1.Text = "20";
                    textBox1_KeyDown(textBox1, new KeyEventArgs(Keys.Return));
                    return;
                }
            }
            catch
            {
                MessageBox.Show("请输入整数!", "提示!");
                textBox1.Text = "";
                return;
            }
            string ptdx = lb_wb_ptqbfb.Text;
            try
            {
                // Read/write is granted while the split is applied, and Qx is restored at the end.
                SetLabelAccessD(System.Text.Encoding.Default.GetBytes(cmb_pf.Text)[0], 2);
                // sr and cg keep the SplitterMoved raised by the new SplitterDistance from
                // rewriting these labels.
                sr = true;
                // E.g. 300 of 1000MB gives 30.00% normal, a secure area of 70.00% (700MB), and the
                // splitter at 30% of the bar.
                double bd = (double)ptdxc / UsbDx;
                // Keeps the label's text up to "区" and rebuilds the rest: 300 of 1000MB gives
                // "普通区30.00% (300MB)".
                ptdx = ptdx.Substring(0, ptdx.LastIndexOf("区") + 1) + (bd * 100).ToString("0.00") + "% (" + textBox1.Text + "MB)";
                string aqdx = "安全区" + ((1 - bd) * 100).ToString("0.00") + "% (" + (UsbDx - ptdxc).ToString("0.") + "MB)";
                cg = true;
                lb_wb_ptqbfb.Text = ptdx;
                lb_wb_aqqbfb.Text = aqdx;
                splitContainer1.SplitterDistance = Convert.ToInt32((splitContainer1.Panel1.Width + splitContainer1.Panel2.Width) * bd);
                SetLabelAccessD(System.Text.Encoding.Default.GetBytes(cmb_pf.Text)[0], EquipmentAdd.EqAddMian.Qx);//设置权限
            }
            catch { }
        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            // Allowing external use enables the secure-area box. The secure-area permission panel
            // shows only when a secure area is also chosen.
            if (checkBox1.Checked)
            {
                rb_wb_wbyxsy.Checked = true;
                checkBox2.Enabled = true;
                if (checkBox2.Checked)
                {
                    checkBox3.Enabled = true;
                    pl_wbsyqx.Visible = true;
                }
                else
                {
                    checkBox3.Enabled = false;
                    pl_wbsyqx.Visible = false;
                }
                SetMessXs();
            }
            else
            {
                // Forbidding external use clears logging, disables the sub-options and selects the
                // forbid radio, which disables both panels.
                pl_wbsyqx.Visible = false;
                checkBox3.Checked = false;
                label8.Text = "禁止外部使用";
                checkBox2.Enabled = false;
                checkBox3.Enabled = false;
                rb_wb_wbjzsy.Checked = true;
                SetMessXs();
            }
        }

        private void checkBox2_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Same rule as on drive selection: a 硬盘 drive under 20MB gets no secure area.
                if (cmb_pf.Text != "" && cmb_pf.Text.Contains("硬盘"))
                {
                    if (Convert.ToInt32(label4.Text.Replace("MB", "")) < 20)
                    {
                        checkBox2.Checked = false;
                    }
                }
            }
            catch
            {
                checkBox2.Checked = false;
            }
            // A secure area selects rb_wb_yaqq and enables logging. Without one, logging is
            // cleared and rb_wb_waqq is selected.
            if (checkBox2.Checked)
            {
                pl_wbsyqx.Visible = true;
                rb_wb_yaqq.Checked = true;
                checkBox3.Enabled = true;
                SetMessXs();
            }
            else
            {
                pl_wbsyqx.Visible = false;
                checkBox3.Checked = false;
                checkBox3.Enabled = false;
                rb_wb_waqq.Checked = true;
                // Called by hand, because setting Checked from code raises CheckedChanged but not
                // Click.
                rb_wb_waqq_Click(null, null);
                SetMessXs();
            }
        }

        private void checkBox3_CheckedChanged(object sender, EventArgs e)
        {
            // The logging box selects rb_wb_yjl or rb_wb_wjl, which give Cl 0 or 1 on the next
            // read.
            if (checkBox3.Checked)
            {
                rb_wb_yjl.Checked = true;
                SetMessXs();
            }
            else
            {
                rb_wb_wjl.Checked = true;
                SetMessXs();
            }
        }

        private void rb_wb_yjl_CheckedChanged(object sender, EventArgs e)
        {
            // Keeps the box in step with the radio; equal values raise no event, so the two
            // handlers do not loop.
            checkBox3.Checked = rb_wb_yjl.Checked;
        }

        /// <summary>
        /// Hint text from the three boxes. The texts state the 20MB and 200MB limits that SrDx and
        /// the label handlers apply.
        /// </summary>
        public void SetMessXs()
        {
            if (checkBox1.Checked)
            {
                if (checkBox2.Checked)
                {
                    if (checkBox3.Checked)
                    {
                        label8.Text = "提示:\r\n    1.允许外部使用\r\n\r\n    2.普通区(20MB以上)和安全区(200MB以上)\r\n\r\n    3.监控外存设备外部使用的操作记录";
                    }
                    else
                    {
                        label8.Text = "提示:\r\n    1.允许外部使用\r\n\r\n    2.普通区(20MB以上)和安全区(200MB以上)\r\n\r\n    3.不监控外存设备外部使用的操作记录";
                    }
                }
                else
                {
                    label8.Text = "提示:\r\n    1.允许外部使用\r\n\r\n    2.外存设备全部划分普通区\r\n\r\n    3.不监控外存设备外部使用的操作记录";
                }
            }
            else
            {
                label8.Text = "提示:\r\n    禁止外部使用";
            }
        }

        private void label8_Click(object sender, EventArgs e)
        {

        }

        private void label8_Paint(object sender, PaintEventArgs e)
        {
        }

        private void label8_ParentChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Polls flags set by the worker thread. The buttons come back only when both flags are
        /// set. bt_sq_Enabled2 alone also re-enables them and reloads the drive list.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (bt_sq_Enabled)
            {
                if (bt_sq_Enabled2)
                {
                    bt_sq_Enabled = false;
                    bt_sq.Enabled = true;
                    bt_cz.Enabled = true;
                }
                bt_sq.Text = "授 权";
            }
            if (bt_sq_Enabled2)
            {
                bt_sq_Enabled2 = false;
                bt_sq.Enabled = true;
                bt_cz.Enabled = true;
                // Reloads the drive list, so the banner, size and saved settings show the state
                // the run left.
                bt_sx_Click(null, null);
            }
        }

        /// <summary>
        /// One-shot timer. bt_sq_Click starts it just before Loading.ShowDialog blocks, so the tick
        /// arrives inside the dialog's message loop and starts the worker while the dialog is
        /// shown.
        /// </summary>
        private void timer2_Tick(object sender, EventArgs e)
        {
            timer2.Stop();
            // GetUsbMsg runs again here, so the worker gets the labels' values as they are when
            // the dialog is up.
            GetUsbMsg();
            if (global::Usb_Server.Properties.Settings.Default.DebugMsg)
            {
                OutputDebugString("获取USB信息");
            }
            CreateSafeUsb();
        }

        private void timer3_Tick(object sender, EventArgs e)
        {
            // Appends up to three dots, then resets the text.
            if (D_Sq < 3)
            {
                bt_sq.Text += ".";
                D_Sq++;
            }
            else
            {
                bt_sq.Text = "保 存";
                D_Sq = 0;
            }
        }

        private void splitContainer1_Click(object sender, EventArgs e)
        {

        }

        private int D_Sq = 0;

        private bool kstc = false;

        private void label6_Click(object sender, EventArgs e)
        {
        }

        private void timer4_Tick(object sender, EventArgs e)
        {

        }

        private void timer5_Tick(object sender, EventArgs e)
        {
            kstc = true;
            timer5.Stop();
        }

        private void textBox1_KeyUp(object sender, KeyEventArgs e)
        {

        }

        private void textBox1_KeyPress(object sender, KeyPressEventArgs e)
        {
            
        }

        private void clb_nb_bm_Click(object sender, EventArgs e)
        {
            GetFzMsg();
        }

        private void timer6_Tick(object sender, EventArgs e)
        {
            // Runs every 500 ms. Paused in edit mode and while a run is in progress (Jzresuh,
            // which ShowMsg clears).
            if (Bctype || Jzresuh)
            {
                return;
            }
            int UsbSl = 0;
            // DriveInfo.GetDrives lists every drive, not only removable ones, so any drive change
            // triggers a refresh.
            foreach (DriveInfo drive in DriveInfo.GetDrives())
            {
                
                // Counts drive roots other than A: and B:; any change in the count reloads the
                // drive list.
                if (drive.Name != "A:\\" && drive.Name != "B:\\")
                {
                    UsbSl++;
                }
            }
            if (UsbXl != UsbSl)
            {
                UsbXl = UsbSl;
                bt_sx_Click(null, null);
            }
        }

        private void EqAddMian_Load(object sender, EventArgs e)
        {
            // Under Mono the splitter panels have no width until the page is shown, so the
            // constructor's load of the chosen drive cannot place the split; it runs again here
            // (in edit mode only for the edited drive, when it is attached).
            if (!Bctype || Pd)
            {
                cmb_pf_SelectedIndexChanged(null, null);
            }
        }

        /// <summary>
        /// On close, each attached drive that has a serial gets its access reset: unregistered or
        /// expired devices to 0, others to the stored dPerm, and then the label is refreshed. This
        /// replaces the read/write grants this form made while reading drives.
        /// </summary>
        private void EqAddMian_FormClosing(object sender, FormClosingEventArgs e)
        {
            // GetPf.Pf is not rescanned here, so it holds the drives from the last scan.
            TempUsbMsg.Clear();
            foreach (string j in GetPf.Pf)
            {
                GUsbMess(System.Text.Encoding.Default.GetBytes(j)[0]);
            }

            string ss = "";
            string si = "";
            
            bool bll = false;
            for (int i = 0; i < TempUsbMsg.Count; i++)
            {
                bll = false;
            // count(dID) gives "0" for an unregistered device, which takes the reset-to-0 branch.
            msq.Sql_str(out ss, "select count(dID) from device_tbl where dVid='" + SqlEsc(TempUsbMsg[i][0]) + "' and dPid='" + SqlEsc(TempUsbMsg[i][1]) + "' and dSerial='" + SqlEsc(TempUsbMsg[i][2]) + "'");

            // Returns a row only when the expiry has already passed. The "yyyy-MM-dd HH:mm:ss"
            // form orders the same way as the datetime it is compared with.
            msq.Sql_str(out si, "select dTime from device_tbl where dVid='" + SqlEsc(TempUsbMsg[i][0]) + "' and dPid='" + SqlEsc(TempUsbMsg[i][1]) + "' and dSerial='" + SqlEsc(TempUsbMsg[i][2]) + "' and dTime<'" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "'");
            if (si != null && si.Trim() != "")
            {
                bll = true;
            }
            if (ss == null || ss == "" || ss == "0" || bll)
            {
                try
                {
                    Byte Pf = Convert.ToByte(TempUsbMsg[i][3]);
                    SetLabelAccessD(Pf, 0);//强制服务那边尽可能将权限设置为默认值
                    FreshLabelD(Pf);
                    if (global::Usb_Server.Properties.Settings.Default.DebugMsg)
                    {
                        OutputDebugString(Pf.ToString() + "设为拒绝并刷新权限");
                    }
                }
                catch { }
            }
            else
            {
                // A failed dPerm query ends the loop, so any later drives keep their current
                // access.
                if (!msq.Sql_str(out ss, "select dPerm from device_tbl where dVid='" + SqlEsc(TempUsbMsg[i][0]) + "' and dPid='" + SqlEsc(TempUsbMsg[i][1]) + "' and dSerial='" + SqlEsc(TempUsbMsg[i][2]) + "'"))
                {
                    return;
                }
                try
                {
                    // The fourth field is the drive-letter byte written by GUsbMess, e.g. "69" for
                    // E.
                    Byte Pf = Convert.ToByte(TempUsbMsg[i][3]);
                    SetLabelAccessD(Pf, Convert.ToInt32(ss));//强制服务那边尽可能将权限设置为默认值
                    FreshLabelD(Pf);
                    if (global::Usb_Server.Properties.Settings.Default.DebugMsg)
                    {
                        OutputDebugString(Pf.ToString() + "设为" + ss + "并刷新权限");
                    }
                }
                catch { }
            }
            }
        }


        /// <summary>
        /// Waits while the loading dialog is up (Loading.Changed). It stops itself before the
        /// modal MessageBox, because the box's message loop would otherwise keep delivering ticks.
        /// </summary>
        private void timer7_Tick(object sender, EventArgs e)
        {
            if (MsgShowStr == MsgShowStr2 || Loading.Changed)
            {
                return;
            }
            timer7.Stop();
            ShowMsg(MsgShowStr2);
            // Setting bt_sq_Enabled2 lets timer1 re-enable the buttons and reload the drive list.
            EqAddMian.bt_sq_Enabled2 = true;
        }

        private void cb_nb_qx_MouseDown(object sender, MouseEventArgs e)
        {
            // A mouse press comes before the click changes the box, so this marks the next
            // CheckedChanged as the user's.
            Qxcl = true;
        }

        private void checkBox1_MouseUp(object sender, MouseEventArgs e)
        {
            // Recomputes Cl on each click so SrDx and the label handlers see whether split limits
            // apply.
            if (panel7.Enabled && rb_wb_yjl.Checked)
                Cl = 0;
            else if (panel7.Enabled && rb_wb_wjl.Checked)
                Cl = 1;
            else if (panel6.Enabled && rb_wb_waqq.Checked)
                Cl = 2;
            else
                Cl = 3;
        }

        private void checkBox2_MouseUp(object sender, MouseEventArgs e)
        {

            // Same mapping as checkBox1_MouseUp, read after the click has updated the panels.
            if (panel7.Enabled && rb_wb_yjl.Checked)
                Cl = 0;
            else if (panel7.Enabled && rb_wb_wjl.Checked)
                Cl = 1;
            else if (panel6.Enabled && rb_wb_waqq.Checked)
                Cl = 2;
            else
                Cl = 3;
        }

        private void checkBox3_MouseUp(object sender, MouseEventArgs e)
        {
            // Same mapping again, after the logging box changed the radios.
            if (panel7.Enabled && rb_wb_yjl.Checked)
                Cl = 0;
            else if (panel7.Enabled && rb_wb_wjl.Checked)
                Cl = 1;
            else if (panel6.Enabled && rb_wb_waqq.Checked)
                Cl = 2;
            else
                Cl = 3;
        }

        private void bt_cz_MouseHover(object sender, EventArgs e)
        {
            // The tooltip is shown at an offset from the button; MouseLeave removes it.
            toolTip1.Show("点击更改默认设置", bt_cz, new Point(75, 25));
        }

        private void bt_cz_MouseLeave(object sender, EventArgs e)
        {
            toolTip1.RemoveAll();
        }

        private void textBox1_Leave(object sender, EventArgs e)
        {
            if(cmb_pf.Text != "")
            {
                // Leaving the box applies the value as Enter would.
                textBox1_KeyDown(textBox1, new KeyEventArgs(Keys.Return));
            }
        }

        private void splitContainer1_MouseUp(object sender, MouseEventArgs e)
        {
            // Clears any one-shot suppression left by SrDx once the user drags the splitter.
            cg = false;
            sr = false;
        }

        private void lb_wb_aqqbfb_Click(object sender, EventArgs e)
        {

        }

        private void lb_wb_aqqbfb_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Parses the secure label's MB value: "安全区70.00% (700MB)" gives "700".
                string str_ptdx = lb_wb_aqqbfb.Text.Substring(lb_wb_aqqbfb.Text.LastIndexOf("(") + 1, lb_wb_aqqbfb.Text.Length - 4 - lb_wb_aqqbfb.Text.LastIndexOf("("));
                string str_pfqv = label1.Text.Substring(0, label1.Text.Length - 2);
                int Dx1 = Convert.ToInt32(str_ptdx);
                int Dx2 = Convert.ToInt32(str_pfqv);
                // If the secure area is under 200MB, the bar is reset to 2000/total × 0.7 of its
                // width, a normal area of about 1400MB. On a drive under 1800MB the first placement
                // (× 0.8) would leave under 200MB, so 100 takes the place of 2000 (about 70MB), as
                // SrDx falls back to 100. Policies 2 and 3 skip this.
                if (Dx1 < 200)
                {
                    double bd = (Dx2 < 1800 ? 100 : 2000) / (double)Dx2;
                    splitContainer1.SplitterDistance = Convert.ToInt32((splitContainer1.Panel1.Width + splitContainer1.Panel2.Width) * bd * 0.8);
                    splitContainer1.SplitterDistance = Convert.ToInt32((splitContainer1.Panel1.Width + splitContainer1.Panel2.Width) * bd * 0.7);
                    if (Cl == 2 || Cl == 3)
                    {
                        lb_wb_ptqbfb_Click(null, null);
                        return;
                    }
                    MessageBox.Show("安全区不能小于200MB!", "提示!");
                    // As in the normal-area handler, the secure label is rewritten from the normal
                    // percentage, and cg is set.
                    string ptqbfb = lb_wb_ptqbfb.Text;
                    ptqbfb = ptqbfb.Substring(3, ptqbfb.LastIndexOf("%") - 3);
                    lb_wb_aqqbfb.Text = "安全区" + (100 - Convert.ToDouble(ptqbfb)).ToString("0.00") + "% (" + (UsbDx * (100 - Convert.ToDouble(ptqbfb)) / 100).ToString("0.") + "MB)";
                    cg = true;
                    return;
                }
            }
            catch { }
        }

        #region Windows 窗体设计器生成的代码

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The timers and tooltip were created with components, so they are disposed with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the page: the drive row, the internal-permission group, and the external-use
        /// group with the split bar. It wires every handler above, so they fire as soon as the
        /// constructor sets values. The start texts "普通区10.00% (100MB)" and "1000MB" are in the
        /// forms the label parsers expect.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.gb_wbsyqx = new System.Windows.Forms.GroupBox();
            this.pl_wbsyqx = new System.Windows.Forms.Panel();
            this.rb_wb_zd = new System.Windows.Forms.RadioButton();
            this.rb_wb_dx = new System.Windows.Forms.RadioButton();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.checkedListBox1 = new System.Windows.Forms.CheckedListBox();
            this.panel5 = new System.Windows.Forms.Panel();
            this.label7 = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.lb_wb_ptqbfb = new System.Windows.Forms.Label();
            this.lb_wb_aqqbfb = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.panel4 = new System.Windows.Forms.Panel();
            this.checkBox3 = new System.Windows.Forms.CheckBox();
            this.checkBox2 = new System.Windows.Forms.CheckBox();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.panel8 = new System.Windows.Forms.Panel();
            this.rb_wb_wbyxsy = new System.Windows.Forms.RadioButton();
            this.rb_wb_wbjzsy = new System.Windows.Forms.RadioButton();
            this.panel7 = new System.Windows.Forms.Panel();
            this.rb_wb_yjl = new System.Windows.Forms.RadioButton();
            this.rb_wb_wjl = new System.Windows.Forms.RadioButton();
            this.panel6 = new System.Windows.Forms.Panel();
            this.rb_wb_yaqq = new System.Windows.Forms.RadioButton();
            this.rb_wb_waqq = new System.Windows.Forms.RadioButton();
            this.gb_nbsyqx = new System.Windows.Forms.GroupBox();
            this.cb_nb_qx = new System.Windows.Forms.CheckBox();
            this.clb_nb_bm = new System.Windows.Forms.CheckedListBox();
            this.xs_lb_9 = new System.Windows.Forms.Label();
            this.cmb_nb_ssr = new System.Windows.Forms.ComboBox();
            this.cmb_nb_bm = new System.Windows.Forms.ComboBox();
            this.xs_lb_8 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.dt_nb_yxsj = new System.Windows.Forms.DateTimePicker();
            this.rb_nb_yxqz = new System.Windows.Forms.RadioButton();
            this.rb_nb_wxz = new System.Windows.Forms.RadioButton();
            this.xs_lb_7 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.rb_nb_dx = new System.Windows.Forms.RadioButton();
            this.rb_nb_zd = new System.Windows.Forms.RadioButton();
            this.rb_nb_jy = new System.Windows.Forms.RadioButton();
            this.xs_lb_6 = new System.Windows.Forms.Label();
            this.lb_xlh = new System.Windows.Forms.Label();
            this.lb_cpdh = new System.Windows.Forms.Label();
            this.lb_csdh = new System.Windows.Forms.Label();
            this.xs_lb_5 = new System.Windows.Forms.Label();
            this.xs_lb_4 = new System.Windows.Forms.Label();
            this.xs_lb_3 = new System.Windows.Forms.Label();
            this.cmb_pf = new System.Windows.Forms.ComboBox();
            this.xs_lb_2 = new System.Windows.Forms.Label();
            this.xs_lb_1 = new System.Windows.Forms.Label();
            this.bt_sx = new System.Windows.Forms.Button();
            this.bt_sq = new System.Windows.Forms.Button();
            this.bt_cz = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.timer2 = new System.Windows.Forms.Timer(this.components);
            this.label4 = new System.Windows.Forms.Label();
            this.timer3 = new System.Windows.Forms.Timer(this.components);
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.timer4 = new System.Windows.Forms.Timer(this.components);
            this.timer5 = new System.Windows.Forms.Timer(this.components);
            this.timer6 = new System.Windows.Forms.Timer(this.components);
            this.timer7 = new System.Windows.Forms.Timer(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.gb_wbsyqx.SuspendLayout();
            this.pl_wbsyqx.SuspendLayout();
            this.panel5.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panel8.SuspendLayout();
            this.panel7.SuspendLayout();
            this.panel6.SuspendLayout();
            this.gb_nbsyqx.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // gb_wbsyqx
            // 
            this.gb_wbsyqx.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.gb_wbsyqx.Controls.Add(this.pl_wbsyqx);
            this.gb_wbsyqx.Controls.Add(this.label8);
            this.gb_wbsyqx.Controls.Add(this.checkedListBox1);
            this.gb_wbsyqx.Controls.Add(this.panel5);
            this.gb_wbsyqx.Controls.Add(this.checkBox3);
            this.gb_wbsyqx.Controls.Add(this.checkBox2);
            this.gb_wbsyqx.Controls.Add(this.checkBox1);
            this.gb_wbsyqx.Controls.Add(this.label3);
            this.gb_wbsyqx.Controls.Add(this.label2);
            this.gb_wbsyqx.Controls.Add(this.panel8);
            this.gb_wbsyqx.Controls.Add(this.panel7);
            this.gb_wbsyqx.Controls.Add(this.panel6);
            this.gb_wbsyqx.Location = new System.Drawing.Point(14, 252);
            this.gb_wbsyqx.Name = "gb_wbsyqx";
            this.gb_wbsyqx.Size = new System.Drawing.Size(824, 133);
            this.gb_wbsyqx.TabIndex = 25;
            this.gb_wbsyqx.TabStop = false;
            // 
            // pl_wbsyqx
            // 
            this.pl_wbsyqx.Controls.Add(this.rb_wb_zd);
            this.pl_wbsyqx.Controls.Add(this.rb_wb_dx);
            this.pl_wbsyqx.Controls.Add(this.label9);
            this.pl_wbsyqx.Location = new System.Drawing.Point(168, 92);
            this.pl_wbsyqx.Name = "pl_wbsyqx";
            this.pl_wbsyqx.Size = new System.Drawing.Size(228, 32);
            this.pl_wbsyqx.TabIndex = 10;
            // 
            // rb_wb_zd
            // 
            this.rb_wb_zd.AutoSize = true;
            this.rb_wb_zd.Location = new System.Drawing.Point(108, 4);
            this.rb_wb_zd.Name = "rb_wb_zd";
            this.rb_wb_zd.Size = new System.Drawing.Size(47, 16);
            this.rb_wb_zd.TabIndex = 2;
            this.rb_wb_zd.Text = "只读";
            this.rb_wb_zd.UseVisualStyleBackColor = true;
            // 
            // rb_wb_dx
            // 
            this.rb_wb_dx.AutoSize = true;
            this.rb_wb_dx.Checked = true;
            this.rb_wb_dx.Location = new System.Drawing.Point(166, 4);
            this.rb_wb_dx.Name = "rb_wb_dx";
            this.rb_wb_dx.Size = new System.Drawing.Size(47, 16);
            this.rb_wb_dx.TabIndex = 3;
            this.rb_wb_dx.TabStop = true;
            this.rb_wb_dx.Text = "读写";
            this.rb_wb_dx.UseVisualStyleBackColor = true;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(6, 6);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(95, 12);
            this.label9.TabIndex = 28;
            this.label9.Text = "安全区读写权限:";
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(523, 20);
            this.label8.Name = "label8";
            this.label8.Padding = new System.Windows.Forms.Padding(3);
            this.label8.Size = new System.Drawing.Size(286, 91);
            this.label8.TabIndex = 27;
            this.label8.Text = "提示:\r\n    1.允许外部使用\r\n\r\n    2.普通区(20MB以上)和安全区(200MB以上)\r\n\r\n    3.监控外存设备外部使用的操作记录";
            this.label8.Click += new System.EventHandler(this.label8_Click);
            this.label8.Paint += new System.Windows.Forms.PaintEventHandler(this.label8_Paint);
            this.label8.ParentChanged += new System.EventHandler(this.label8_ParentChanged);
            // 
            // checkedListBox1
            // 
            this.checkedListBox1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.checkedListBox1.CheckOnClick = true;
            this.checkedListBox1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            this.checkedListBox1.Location = new System.Drawing.Point(520, 17);
            this.checkedListBox1.Name = "checkedListBox1";
            this.checkedListBox1.Size = new System.Drawing.Size(291, 100);
            this.checkedListBox1.TabIndex = 27;
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.label7);
            this.panel5.Controls.Add(this.textBox1);
            this.panel5.Controls.Add(this.splitContainer1);
            this.panel5.Controls.Add(this.lb_wb_ptqbfb);
            this.panel5.Controls.Add(this.lb_wb_aqqbfb);
            this.panel5.Controls.Add(this.panel3);
            this.panel5.Controls.Add(this.label1);
            this.panel5.Controls.Add(this.panel4);
            this.panel5.Location = new System.Drawing.Point(129, 21);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(385, 73);
            this.panel5.TabIndex = 21;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.label7.Location = new System.Drawing.Point(190, 46);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(17, 12);
            this.label7.TabIndex = 19;
            this.label7.Text = "MB";
            // 
            // textBox1
            // 
            this.textBox1.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.textBox1.Location = new System.Drawing.Point(121, 43);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(65, 21);
            this.textBox1.TabIndex = 18;
            this.textBox1.Text = "100";
            this.textBox1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.textBox1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox1_KeyDown);
            this.textBox1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox1_KeyPress);
            this.textBox1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBox1_KeyUp);
            this.textBox1.Leave += new System.EventHandler(this.textBox1_Leave);
            // 
            // splitContainer1
            // 
            this.splitContainer1.BackColor = System.Drawing.SystemColors.ControlText;
            this.splitContainer1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitContainer1.Location = new System.Drawing.Point(12, 17);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.BackColor = System.Drawing.Color.SkyBlue;
            this.splitContainer1.Panel1MinSize = 1;
            this.splitContainer1.Panel2.BackColor = System.Drawing.Color.Salmon;
            this.splitContainer1.Panel2MinSize = 1;
            this.splitContainer1.Size = new System.Drawing.Size(321, 23);
            this.splitContainer1.SplitterDistance = 41;
            this.splitContainer1.TabIndex = 12;
            this.splitContainer1.SplitterMoving += new System.Windows.Forms.SplitterCancelEventHandler(this.splitContainer1_SplitterMoving);
            this.splitContainer1.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitContainer1_SplitterMoved);
            this.splitContainer1.Click += new System.EventHandler(this.splitContainer1_Click);
            this.splitContainer1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.splitContainer1_MouseDown);
            this.splitContainer1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.splitContainer1_MouseUp);
            // 
            // lb_wb_ptqbfb
            // 
            this.lb_wb_ptqbfb.AutoSize = true;
            this.lb_wb_ptqbfb.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.lb_wb_ptqbfb.Location = new System.Drawing.Point(44, 46);
            this.lb_wb_ptqbfb.Name = "lb_wb_ptqbfb";
            this.lb_wb_ptqbfb.Size = new System.Drawing.Size(125, 12);
            this.lb_wb_ptqbfb.TabIndex = 13;
            this.lb_wb_ptqbfb.Text = "普通区10.00% (100MB)";
            this.lb_wb_ptqbfb.TextChanged += new System.EventHandler(this.lb_wb_ptqbfb_TextChanged);
            this.lb_wb_ptqbfb.Click += new System.EventHandler(this.lb_wb_ptqbfb_Click);
            // 
            // lb_wb_aqqbfb
            // 
            this.lb_wb_aqqbfb.AutoSize = true;
            this.lb_wb_aqqbfb.Location = new System.Drawing.Point(242, 46);
            this.lb_wb_aqqbfb.Name = "lb_wb_aqqbfb";
            this.lb_wb_aqqbfb.Size = new System.Drawing.Size(119, 12);
            this.lb_wb_aqqbfb.TabIndex = 14;
            this.lb_wb_aqqbfb.Text = "安全区90.00%(900MB)";
            this.lb_wb_aqqbfb.TextChanged += new System.EventHandler(this.lb_wb_aqqbfb_TextChanged);
            this.lb_wb_aqqbfb.Click += new System.EventHandler(this.lb_wb_aqqbfb_Click);
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.SkyBlue;
            this.panel3.Location = new System.Drawing.Point(12, 46);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(26, 13);
            this.panel3.TabIndex = 15;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(339, 23);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 12);
            this.label1.TabIndex = 17;
            this.label1.Text = "1000MB";
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.Color.Salmon;
            this.panel4.Location = new System.Drawing.Point(210, 45);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(26, 13);
            this.panel4.TabIndex = 16;
            // 
            // checkBox3
            // 
            this.checkBox3.AutoSize = true;
            this.checkBox3.Checked = true;
            this.checkBox3.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox3.Location = new System.Drawing.Point(27, 78);
            this.checkBox3.Name = "checkBox3";
            this.checkBox3.Size = new System.Drawing.Size(96, 16);
            this.checkBox3.TabIndex = 26;
            this.checkBox3.Text = "监控操作记录";
            this.checkBox3.UseVisualStyleBackColor = true;
            this.checkBox3.CheckedChanged += new System.EventHandler(this.checkBox3_CheckedChanged);
            this.checkBox3.MouseUp += new System.Windows.Forms.MouseEventHandler(this.checkBox3_MouseUp);
            // 
            // checkBox2
            // 
            this.checkBox2.AutoSize = true;
            this.checkBox2.Checked = true;
            this.checkBox2.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox2.Location = new System.Drawing.Point(27, 37);
            this.checkBox2.Name = "checkBox2";
            this.checkBox2.Size = new System.Drawing.Size(84, 16);
            this.checkBox2.TabIndex = 25;
            this.checkBox2.Text = "划分安全区";
            this.checkBox2.UseVisualStyleBackColor = true;
            this.checkBox2.CheckedChanged += new System.EventHandler(this.checkBox2_CheckedChanged);
            this.checkBox2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.checkBox2_MouseUp);
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.Checked = true;
            this.checkBox1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox1.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.checkBox1.Location = new System.Drawing.Point(13, -1);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(96, 16);
            this.checkBox1.TabIndex = 24;
            this.checkBox1.Text = "外部使用权限";
            this.checkBox1.UseVisualStyleBackColor = true;
            this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            this.checkBox1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.checkBox1_MouseUp);
            // 
            // label3
            // 
            this.label3.Image = global::Usb_Server.Properties.Resources.fx2;
            this.label3.Location = new System.Drawing.Point(445, 47);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(25, 50);
            this.label3.TabIndex = 23;
            this.label3.Visible = false;
            // 
            // label2
            // 
            this.label2.Image = global::Usb_Server.Properties.Resources.fx2;
            this.label2.Location = new System.Drawing.Point(336, 69);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(25, 50);
            this.label2.TabIndex = 22;
            this.label2.Visible = false;
            // 
            // panel8
            // 
            this.panel8.Controls.Add(this.rb_wb_wbyxsy);
            this.panel8.Controls.Add(this.rb_wb_wbjzsy);
            this.panel8.Location = new System.Drawing.Point(231, 17);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(106, 110);
            this.panel8.TabIndex = 20;
            this.panel8.Visible = false;
            // 
            // rb_wb_wbyxsy
            // 
            this.rb_wb_wbyxsy.AutoSize = true;
            this.rb_wb_wbyxsy.Checked = true;
            this.rb_wb_wbyxsy.Location = new System.Drawing.Point(3, 68);
            this.rb_wb_wbyxsy.Name = "rb_wb_wbyxsy";
            this.rb_wb_wbyxsy.Size = new System.Drawing.Size(95, 16);
            this.rb_wb_wbyxsy.TabIndex = 1;
            this.rb_wb_wbyxsy.TabStop = true;
            this.rb_wb_wbyxsy.Text = "外部允许使用";
            this.rb_wb_wbyxsy.UseVisualStyleBackColor = true;
            this.rb_wb_wbyxsy.CheckedChanged += new System.EventHandler(this.rb_wb_wbyxsy_CheckedChanged);
            // 
            // rb_wb_wbjzsy
            // 
            this.rb_wb_wbjzsy.AutoSize = true;
            this.rb_wb_wbjzsy.Location = new System.Drawing.Point(3, 18);
            this.rb_wb_wbjzsy.Name = "rb_wb_wbjzsy";
            this.rb_wb_wbjzsy.Size = new System.Drawing.Size(95, 16);
            this.rb_wb_wbjzsy.TabIndex = 0;
            this.rb_wb_wbjzsy.Text = "外部禁止使用";
            this.rb_wb_wbjzsy.UseVisualStyleBackColor = true;
            this.rb_wb_wbjzsy.CheckedChanged += new System.EventHandler(this.rb_wb_wbjzsy_CheckedChanged);
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.rb_wb_yjl);
            this.panel7.Controls.Add(this.rb_wb_wjl);
            this.panel7.Location = new System.Drawing.Point(469, 39);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(70, 77);
            this.panel7.TabIndex = 19;
            this.panel7.Visible = false;
            // 
            // rb_wb_yjl
            // 
            this.rb_wb_yjl.AutoSize = true;
            this.rb_wb_yjl.Checked = true;
            this.rb_wb_yjl.Location = new System.Drawing.Point(3, 3);
            this.rb_wb_yjl.Name = "rb_wb_yjl";
            this.rb_wb_yjl.Size = new System.Drawing.Size(59, 16);
            this.rb_wb_yjl.TabIndex = 4;
            this.rb_wb_yjl.TabStop = true;
            this.rb_wb_yjl.Text = "有记录";
            this.rb_wb_yjl.UseVisualStyleBackColor = true;
            this.rb_wb_yjl.CheckedChanged += new System.EventHandler(this.rb_wb_yjl_CheckedChanged);
            // 
            // rb_wb_wjl
            // 
            this.rb_wb_wjl.AutoSize = true;
            this.rb_wb_wjl.Location = new System.Drawing.Point(3, 49);
            this.rb_wb_wjl.Name = "rb_wb_wjl";
            this.rb_wb_wjl.Size = new System.Drawing.Size(59, 16);
            this.rb_wb_wjl.TabIndex = 5;
            this.rb_wb_wjl.Text = "无记录";
            this.rb_wb_wjl.UseVisualStyleBackColor = true;
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.rb_wb_yaqq);
            this.panel6.Controls.Add(this.rb_wb_waqq);
            this.panel6.Location = new System.Drawing.Point(359, 59);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(83, 68);
            this.panel6.TabIndex = 18;
            this.panel6.Visible = false;
            // 
            // rb_wb_yaqq
            // 
            this.rb_wb_yaqq.AutoSize = true;
            this.rb_wb_yaqq.Checked = true;
            this.rb_wb_yaqq.Location = new System.Drawing.Point(4, 3);
            this.rb_wb_yaqq.Name = "rb_wb_yaqq";
            this.rb_wb_yaqq.Size = new System.Drawing.Size(71, 16);
            this.rb_wb_yaqq.TabIndex = 2;
            this.rb_wb_yaqq.TabStop = true;
            this.rb_wb_yaqq.Text = "有安全区";
            this.rb_wb_yaqq.UseVisualStyleBackColor = true;
            this.rb_wb_yaqq.CheckedChanged += new System.EventHandler(this.rb_wb_yaqq_CheckedChanged);
            // 
            // rb_wb_waqq
            // 
            this.rb_wb_waqq.AutoSize = true;
            this.rb_wb_waqq.Location = new System.Drawing.Point(4, 49);
            this.rb_wb_waqq.Name = "rb_wb_waqq";
            this.rb_wb_waqq.Size = new System.Drawing.Size(71, 16);
            this.rb_wb_waqq.TabIndex = 3;
            this.rb_wb_waqq.Text = "无安全区";
            this.rb_wb_waqq.UseVisualStyleBackColor = true;
            this.rb_wb_waqq.CheckedChanged += new System.EventHandler(this.rb_wb_waqq_CheckedChanged);
            this.rb_wb_waqq.Click += new System.EventHandler(this.rb_wb_waqq_Click);
            // 
            // gb_nbsyqx
            // 
            this.gb_nbsyqx.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.gb_nbsyqx.Controls.Add(this.cb_nb_qx);
            this.gb_nbsyqx.Controls.Add(this.clb_nb_bm);
            this.gb_nbsyqx.Controls.Add(this.xs_lb_9);
            this.gb_nbsyqx.Controls.Add(this.cmb_nb_ssr);
            this.gb_nbsyqx.Controls.Add(this.cmb_nb_bm);
            this.gb_nbsyqx.Controls.Add(this.xs_lb_8);
            this.gb_nbsyqx.Controls.Add(this.panel2);
            this.gb_nbsyqx.Controls.Add(this.xs_lb_7);
            this.gb_nbsyqx.Controls.Add(this.panel1);
            this.gb_nbsyqx.Controls.Add(this.xs_lb_6);
            this.gb_nbsyqx.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            this.gb_nbsyqx.Location = new System.Drawing.Point(15, 82);
            this.gb_nbsyqx.Name = "gb_nbsyqx";
            this.gb_nbsyqx.Size = new System.Drawing.Size(824, 163);
            this.gb_nbsyqx.TabIndex = 24;
            this.gb_nbsyqx.TabStop = false;
            this.gb_nbsyqx.Text = "内部使用权限";
            // 
            // cb_nb_qx
            // 
            this.cb_nb_qx.AutoSize = true;
            this.cb_nb_qx.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            this.cb_nb_qx.Location = new System.Drawing.Point(465, 136);
            this.cb_nb_qx.Name = "cb_nb_qx";
            this.cb_nb_qx.Size = new System.Drawing.Size(48, 16);
            this.cb_nb_qx.TabIndex = 9;
            this.cb_nb_qx.Text = "全选";
            this.cb_nb_qx.UseVisualStyleBackColor = true;
            this.cb_nb_qx.CheckedChanged += new System.EventHandler(this.cb_nb_qx_CheckedChanged);
            this.cb_nb_qx.Click += new System.EventHandler(this.cb_nb_qx_Click);
            this.cb_nb_qx.MouseDown += new System.Windows.Forms.MouseEventHandler(this.cb_nb_qx_MouseDown);
            // 
            // clb_nb_bm
            // 
            this.clb_nb_bm.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.clb_nb_bm.CheckOnClick = true;
            this.clb_nb_bm.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            this.clb_nb_bm.Location = new System.Drawing.Point(519, 20);
            this.clb_nb_bm.Name = "clb_nb_bm";
            this.clb_nb_bm.Size = new System.Drawing.Size(291, 132);
            this.clb_nb_bm.TabIndex = 8;
            this.clb_nb_bm.Click += new System.EventHandler(this.clb_nb_bm_Click);
            this.clb_nb_bm.SelectedIndexChanged += new System.EventHandler(this.clb_nb_bm_SelectedIndexChanged);
            // 
            // xs_lb_9
            // 
            this.xs_lb_9.AutoSize = true;
            this.xs_lb_9.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            this.xs_lb_9.Location = new System.Drawing.Point(440, 25);
            this.xs_lb_9.Name = "xs_lb_9";
            this.xs_lb_9.Size = new System.Drawing.Size(59, 12);
            this.xs_lb_9.TabIndex = 7;
            this.xs_lb_9.Text = "使用范围:";
            // 
            // cmb_nb_ssr
            // 
            this.cmb_nb_ssr.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmb_nb_ssr.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            this.cmb_nb_ssr.FormattingEnabled = true;
            this.cmb_nb_ssr.Items.AddRange(new object[] {
            "--所属人--"});
            this.cmb_nb_ssr.Location = new System.Drawing.Point(192, 72);
            this.cmb_nb_ssr.Name = "cmb_nb_ssr";
            this.cmb_nb_ssr.Size = new System.Drawing.Size(91, 20);
            this.cmb_nb_ssr.TabIndex = 6;
            // 
            // cmb_nb_bm
            // 
            this.cmb_nb_bm.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmb_nb_bm.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            this.cmb_nb_bm.FormattingEnabled = true;
            this.cmb_nb_bm.Items.AddRange(new object[] {
            "--部门--"});
            this.cmb_nb_bm.Location = new System.Drawing.Point(93, 72);
            this.cmb_nb_bm.Name = "cmb_nb_bm";
            this.cmb_nb_bm.Size = new System.Drawing.Size(93, 20);
            this.cmb_nb_bm.TabIndex = 5;
            this.cmb_nb_bm.SelectedIndexChanged += new System.EventHandler(this.cmb_nb_bm_SelectedIndexChanged);
            // 
            // xs_lb_8
            // 
            this.xs_lb_8.AutoSize = true;
            this.xs_lb_8.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            this.xs_lb_8.Location = new System.Drawing.Point(14, 76);
            this.xs_lb_8.Name = "xs_lb_8";
            this.xs_lb_8.Size = new System.Drawing.Size(71, 12);
            this.xs_lb_8.TabIndex = 4;
            this.xs_lb_8.Text = "设备持有者:";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.dt_nb_yxsj);
            this.panel2.Controls.Add(this.rb_nb_yxqz);
            this.panel2.Controls.Add(this.rb_nb_wxz);
            this.panel2.Location = new System.Drawing.Point(67, 122);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(328, 28);
            this.panel2.TabIndex = 3;
            // 
            // dt_nb_yxsj
            // 
            this.dt_nb_yxsj.CustomFormat = "yyyy年MM月dd日 HH时mm分";
            this.dt_nb_yxsj.Enabled = false;
            this.dt_nb_yxsj.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            this.dt_nb_yxsj.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dt_nb_yxsj.Location = new System.Drawing.Point(146, 3);
            this.dt_nb_yxsj.Name = "dt_nb_yxsj";
            this.dt_nb_yxsj.Size = new System.Drawing.Size(171, 21);
            this.dt_nb_yxsj.TabIndex = 4;
            this.dt_nb_yxsj.MouseMove += new System.Windows.Forms.MouseEventHandler(this.dt_nb_yxsj_MouseMove);
            // 
            // rb_nb_yxqz
            // 
            this.rb_nb_yxqz.AutoSize = true;
            this.rb_nb_yxqz.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            this.rb_nb_yxqz.Location = new System.Drawing.Point(69, 5);
            this.rb_nb_yxqz.Name = "rb_nb_yxqz";
            this.rb_nb_yxqz.Size = new System.Drawing.Size(71, 16);
            this.rb_nb_yxqz.TabIndex = 1;
            this.rb_nb_yxqz.Text = "有效期至";
            this.rb_nb_yxqz.UseVisualStyleBackColor = true;
            // 
            // rb_nb_wxz
            // 
            this.rb_nb_wxz.AutoSize = true;
            this.rb_nb_wxz.Checked = true;
            this.rb_nb_wxz.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            this.rb_nb_wxz.Location = new System.Drawing.Point(7, 5);
            this.rb_nb_wxz.Name = "rb_nb_wxz";
            this.rb_nb_wxz.Size = new System.Drawing.Size(59, 16);
            this.rb_nb_wxz.TabIndex = 0;
            this.rb_nb_wxz.TabStop = true;
            this.rb_nb_wxz.Text = "无限制";
            this.rb_nb_wxz.UseVisualStyleBackColor = true;
            this.rb_nb_wxz.CheckedChanged += new System.EventHandler(this.rb_nb_wxz_CheckedChanged);
            // 
            // xs_lb_7
            // 
            this.xs_lb_7.AutoSize = true;
            this.xs_lb_7.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            this.xs_lb_7.Location = new System.Drawing.Point(14, 128);
            this.xs_lb_7.Name = "xs_lb_7";
            this.xs_lb_7.Size = new System.Drawing.Size(47, 12);
            this.xs_lb_7.TabIndex = 2;
            this.xs_lb_7.Text = "有效期:";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.rb_nb_dx);
            this.panel1.Controls.Add(this.rb_nb_zd);
            this.panel1.Controls.Add(this.rb_nb_jy);
            this.panel1.Location = new System.Drawing.Point(79, 16);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(183, 28);
            this.panel1.TabIndex = 1;
            // 
            // rb_nb_dx
            // 
            this.rb_nb_dx.AutoSize = true;
            this.rb_nb_dx.Checked = true;
            this.rb_nb_dx.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            this.rb_nb_dx.Location = new System.Drawing.Point(113, 5);
            this.rb_nb_dx.Name = "rb_nb_dx";
            this.rb_nb_dx.Size = new System.Drawing.Size(47, 16);
            this.rb_nb_dx.TabIndex = 2;
            this.rb_nb_dx.TabStop = true;
            this.rb_nb_dx.Text = "读写";
            this.rb_nb_dx.UseVisualStyleBackColor = true;
            // 
            // rb_nb_zd
            // 
            this.rb_nb_zd.AutoSize = true;
            this.rb_nb_zd.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            this.rb_nb_zd.Location = new System.Drawing.Point(60, 5);
            this.rb_nb_zd.Name = "rb_nb_zd";
            this.rb_nb_zd.Size = new System.Drawing.Size(47, 16);
            this.rb_nb_zd.TabIndex = 1;
            this.rb_nb_zd.Text = "只读";
            this.rb_nb_zd.UseVisualStyleBackColor = true;
            // 
            // rb_nb_jy
            // 
            this.rb_nb_jy.AutoSize = true;
            this.rb_nb_jy.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            this.rb_nb_jy.Location = new System.Drawing.Point(7, 5);
            this.rb_nb_jy.Name = "rb_nb_jy";
            this.rb_nb_jy.Size = new System.Drawing.Size(47, 16);
            this.rb_nb_jy.TabIndex = 0;
            this.rb_nb_jy.Text = "禁用";
            this.rb_nb_jy.UseVisualStyleBackColor = true;
            // 
            // xs_lb_6
            // 
            this.xs_lb_6.AutoSize = true;
            this.xs_lb_6.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            this.xs_lb_6.Location = new System.Drawing.Point(14, 21);
            this.xs_lb_6.Name = "xs_lb_6";
            this.xs_lb_6.Size = new System.Drawing.Size(59, 12);
            this.xs_lb_6.TabIndex = 0;
            this.xs_lb_6.Text = "读写权限:";
            // 
            // lb_xlh
            // 
            this.lb_xlh.AutoSize = true;
            this.lb_xlh.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, 134);
            this.lb_xlh.Location = new System.Drawing.Point(680, 47);
            this.lb_xlh.MaximumSize = new System.Drawing.Size(150, 0);
            this.lb_xlh.Name = "lb_xlh";
            this.lb_xlh.Size = new System.Drawing.Size(149, 12);
            this.lb_xlh.TabIndex = 23;
            this.lb_xlh.Text = "                        ";
            // 
            // lb_cpdh
            // 
            this.lb_cpdh.AutoSize = true;
            this.lb_cpdh.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, 134);
            this.lb_cpdh.Location = new System.Drawing.Point(580, 47);
            this.lb_cpdh.MaximumSize = new System.Drawing.Size(45, 0);
            this.lb_cpdh.Name = "lb_cpdh";
            this.lb_cpdh.Size = new System.Drawing.Size(41, 12);
            this.lb_cpdh.TabIndex = 22;
            this.lb_cpdh.Text = "      ";
            // 
            // lb_csdh
            // 
            this.lb_csdh.AutoSize = true;
            this.lb_csdh.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, 134);
            this.lb_csdh.Location = new System.Drawing.Point(462, 47);
            this.lb_csdh.MaximumSize = new System.Drawing.Size(45, 0);
            this.lb_csdh.Name = "lb_csdh";
            this.lb_csdh.Size = new System.Drawing.Size(41, 12);
            this.lb_csdh.TabIndex = 21;
            this.lb_csdh.Text = "      ";
            // 
            // xs_lb_5
            // 
            this.xs_lb_5.AutoSize = true;
            this.xs_lb_5.Location = new System.Drawing.Point(631, 47);
            this.xs_lb_5.Name = "xs_lb_5";
            this.xs_lb_5.Size = new System.Drawing.Size(47, 12);
            this.xs_lb_5.TabIndex = 20;
            this.xs_lb_5.Text = "序列号:";
            // 
            // xs_lb_4
            // 
            this.xs_lb_4.AutoSize = true;
            this.xs_lb_4.Location = new System.Drawing.Point(522, 47);
            this.xs_lb_4.Name = "xs_lb_4";
            this.xs_lb_4.Size = new System.Drawing.Size(59, 12);
            this.xs_lb_4.TabIndex = 19;
            this.xs_lb_4.Text = "产品代号:";
            // 
            // xs_lb_3
            // 
            this.xs_lb_3.AutoSize = true;
            this.xs_lb_3.Location = new System.Drawing.Point(404, 47);
            this.xs_lb_3.Name = "xs_lb_3";
            this.xs_lb_3.Size = new System.Drawing.Size(59, 12);
            this.xs_lb_3.TabIndex = 18;
            this.xs_lb_3.Text = "厂商代号:";
            // 
            // cmb_pf
            // 
            this.cmb_pf.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmb_pf.FormattingEnabled = true;
            this.cmb_pf.Location = new System.Drawing.Point(97, 43);
            this.cmb_pf.Name = "cmb_pf";
            this.cmb_pf.Size = new System.Drawing.Size(121, 20);
            this.cmb_pf.TabIndex = 16;
            this.cmb_pf.SelectedIndexChanged += new System.EventHandler(this.cmb_pf_SelectedIndexChanged);
            // 
            // xs_lb_2
            // 
            this.xs_lb_2.AutoSize = true;
            this.xs_lb_2.Location = new System.Drawing.Point(26, 47);
            this.xs_lb_2.Name = "xs_lb_2";
            this.xs_lb_2.Size = new System.Drawing.Size(65, 12);
            this.xs_lb_2.TabIndex = 15;
            this.xs_lb_2.Text = "盘符/卷标:";
            // 
            // xs_lb_1
            // 
            this.xs_lb_1.AutoSize = true;
            this.xs_lb_1.Location = new System.Drawing.Point(15, 17);
            this.xs_lb_1.Name = "xs_lb_1";
            this.xs_lb_1.Size = new System.Drawing.Size(83, 12);
            this.xs_lb_1.TabIndex = 14;
            this.xs_lb_1.Text = "设备基本信息:";
            // 
            // bt_sx
            // 
            this.bt_sx.Location = new System.Drawing.Point(222, 42);
            this.bt_sx.Name = "bt_sx";
            this.bt_sx.Size = new System.Drawing.Size(54, 23);
            this.bt_sx.TabIndex = 28;
            this.bt_sx.Text = "刷新";
            this.bt_sx.UseVisualStyleBackColor = true;
            this.bt_sx.Click += new System.EventHandler(this.bt_sx_Click);
            // 
            // bt_sq
            // 
            this.bt_sq.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.bt_sq.Location = new System.Drawing.Point(300, 391);
            this.bt_sq.Name = "bt_sq";
            this.bt_sq.Size = new System.Drawing.Size(75, 23);
            this.bt_sq.TabIndex = 29;
            this.bt_sq.Text = "授 权";
            this.bt_sq.UseVisualStyleBackColor = true;
            this.bt_sq.Click += new System.EventHandler(this.bt_sq_Click);
            // 
            // bt_cz
            // 
            this.bt_cz.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.bt_cz.Location = new System.Drawing.Point(468, 391);
            this.bt_cz.Name = "bt_cz";
            this.bt_cz.Size = new System.Drawing.Size(75, 23);
            this.bt_cz.TabIndex = 30;
            this.bt_cz.Text = "重 置";
            this.bt_cz.UseVisualStyleBackColor = true;
            this.bt_cz.Click += new System.EventHandler(this.bt_cz_Click);
            this.bt_cz.MouseLeave += new System.EventHandler(this.bt_cz_MouseLeave);
            this.bt_cz.MouseHover += new System.EventHandler(this.bt_cz_MouseHover);
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // timer2
            // 
            this.timer2.Tick += new System.EventHandler(this.timer2_Tick);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, 134);
            this.label4.Location = new System.Drawing.Point(344, 46);
            this.label4.MaximumSize = new System.Drawing.Size(45, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(41, 12);
            this.label4.TabIndex = 31;
            this.label4.Text = "      ";
            // 
            // timer3
            // 
            this.timer3.Interval = 350;
            this.timer3.Tick += new System.EventHandler(this.timer3_Tick);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(310, 47);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(35, 12);
            this.label5.TabIndex = 32;
            this.label5.Text = "容量:";
            // 
            // label6
            // 
            this.label6.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            this.label6.ForeColor = System.Drawing.Color.Blue;
            this.label6.Location = new System.Drawing.Point(636, 14);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(197, 12);
            this.label6.TabIndex = 33;
            this.label6.Text = "该磁盘已登记!再次授权可更新设置!";
            this.label6.Visible = false;
            this.label6.Click += new System.EventHandler(this.label6_Click);
            // 
            // timer4
            // 
            this.timer4.Tick += new System.EventHandler(this.timer4_Tick);
            // 
            // timer5
            // 
            this.timer5.Interval = 3000;
            this.timer5.Tick += new System.EventHandler(this.timer5_Tick);
            // 
            // timer6
            // 
            this.timer6.Interval = 500;
            this.timer6.Tick += new System.EventHandler(this.timer6_Tick);
            // 
            // timer7
            // 
            this.timer7.Interval = 500;
            this.timer7.Tick += new System.EventHandler(this.timer7_Tick);
            // 
            // EqAddMian
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(850, 423);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.bt_cz);
            this.Controls.Add(this.bt_sq);
            this.Controls.Add(this.bt_sx);
            this.Controls.Add(this.gb_wbsyqx);
            this.Controls.Add(this.gb_nbsyqx);
            this.Controls.Add(this.lb_xlh);
            this.Controls.Add(this.lb_cpdh);
            this.Controls.Add(this.lb_csdh);
            this.Controls.Add(this.xs_lb_5);
            this.Controls.Add(this.xs_lb_4);
            this.Controls.Add(this.xs_lb_3);
            this.Controls.Add(this.cmb_pf);
            this.Controls.Add(this.xs_lb_2);
            this.Controls.Add(this.xs_lb_1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "EqAddMian";
            this.Text = "Form1";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EqAddMian_FormClosing);
            this.Load += new System.EventHandler(this.EqAddMian_Load);
            this.gb_wbsyqx.ResumeLayout(false);
            this.gb_wbsyqx.PerformLayout();
            this.pl_wbsyqx.ResumeLayout(false);
            this.pl_wbsyqx.PerformLayout();
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            this.splitContainer1.ResumeLayout(false);
            this.panel8.ResumeLayout(false);
            this.panel8.PerformLayout();
            this.panel7.ResumeLayout(false);
            this.panel7.PerformLayout();
            this.panel6.ResumeLayout(false);
            this.panel6.PerformLayout();
            this.gb_nbsyqx.ResumeLayout(false);
            this.gb_nbsyqx.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.GroupBox gb_wbsyqx;
        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.RadioButton rb_wb_wbyxsy;
        private System.Windows.Forms.RadioButton rb_wb_wbjzsy;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.RadioButton rb_wb_yjl;
        private System.Windows.Forms.RadioButton rb_wb_wjl;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.RadioButton rb_wb_yaqq;
        private System.Windows.Forms.RadioButton rb_wb_waqq;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label lb_wb_aqqbfb;
        private System.Windows.Forms.Label lb_wb_ptqbfb;
        /// <summary>
        /// Panel1's width stands for the normal area and Panel2's for the secure area. Both minimum
        /// sizes are 1, so the shares are never exactly 0% or 100%.
        /// </summary>
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.GroupBox gb_nbsyqx;
        private System.Windows.Forms.CheckBox cb_nb_qx;
        private System.Windows.Forms.CheckedListBox clb_nb_bm;
        private System.Windows.Forms.Label xs_lb_9;
        /// <summary>
        /// DropDownList combos start with a placeholder item, which the loaders replace when rows
        /// exist.
        /// </summary>
        private System.Windows.Forms.ComboBox cmb_nb_ssr;
        private System.Windows.Forms.ComboBox cmb_nb_bm;
        private System.Windows.Forms.Label xs_lb_8;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.DateTimePicker dt_nb_yxsj;
        private System.Windows.Forms.RadioButton rb_nb_yxqz;
        private System.Windows.Forms.RadioButton rb_nb_wxz;
        private System.Windows.Forms.Label xs_lb_7;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.RadioButton rb_nb_dx;
        private System.Windows.Forms.RadioButton rb_nb_zd;
        private System.Windows.Forms.RadioButton rb_nb_jy;
        private System.Windows.Forms.Label xs_lb_6;
        private System.Windows.Forms.Label lb_xlh;
        private System.Windows.Forms.Label lb_cpdh;
        private System.Windows.Forms.Label lb_csdh;
        private System.Windows.Forms.Label xs_lb_5;
        private System.Windows.Forms.Label xs_lb_4;
        private System.Windows.Forms.Label xs_lb_3;
        /// <summary>
        /// DropDownList, so its text is always one of the drive items or empty.
        /// </summary>
        private System.Windows.Forms.ComboBox cmb_pf;
        private System.Windows.Forms.Label xs_lb_2;
        private System.Windows.Forms.Label xs_lb_1;
        private System.Windows.Forms.Button bt_sx;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Button bt_sq;
        private System.Windows.Forms.Button bt_cz;
        /// <summary>
        /// No interval is set for this timer, so the WinForms default of 100 ms applies.
        /// </summary>
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Timer timer2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Timer timer3;
        private System.Windows.Forms.Label label5;
        /// <summary>
        /// The typed normal-area size in MB, applied by SrDx on Enter or when focus leaves.
        /// </summary>
        private System.Windows.Forms.TextBox textBox1;
        /// <summary>
        /// Visible means the selected drive has a device_tbl row; bt_sq_Click passes this to the
        /// worker as LBDis.
        /// </summary>
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.CheckBox checkBox3;
        private System.Windows.Forms.CheckBox checkBox2;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Timer timer4;
        private System.Windows.Forms.CheckedListBox checkedListBox1;
        private System.Windows.Forms.Timer timer5;
        private System.Windows.Forms.Timer timer6;
        private System.Windows.Forms.Timer timer7;
        /// <summary>
        /// Holds the secure-area permission radios; rb_wb_dx turns policies 0 and 1 into 4 and 5.
        /// </summary>
        private System.Windows.Forms.Panel pl_wbsyqx;
        private System.Windows.Forms.RadioButton rb_wb_zd;
        private System.Windows.Forms.RadioButton rb_wb_dx;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.ToolTip toolTip1;

        #endregion
    }
}
