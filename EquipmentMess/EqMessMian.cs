/*
 * Lists every registered device in a read-only grid with its department, holder, permission,
 * external-use policy and expiry, and hands the selected device on through two static fields. The
 * grid is filled once in the constructor, and the key argument is not used. Choosing a row with
 * the button or a double-click copies four of its cells into the static array and then raises the
 * flag.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Usb_Server;

namespace EquipmentMess
{
    /// <summary>
    /// 已登记设备信息: device_tbl 中的设备及其持有者。修改 (或双击一行) 把所选设备的
    /// dVid、dPid、dSerial、dID 放入 UsbMessCross 并设置 Xg, 控制台 (UsbServer.SetUsbMsg) 随即
    /// 打开该设备的修改页面。
    /// </summary>
    public class EqMessMian : Form
    {
        /// <summary>有设备要修改时为 true, 由 UsbServer.SetUsbMsg 清除</summary>
        public static bool Xg = false;
        /// <summary>要修改的设备: dVid, dPid, dSerial, dID</summary>
        public static string[] UsbMessCross = new string[4];
        Mysql msq = new Mysql();

        public EqMessMian(string[] key)
        {
            InitializeComponent();
            DisSb();
        }

        //显示已登记设备
        private void DisSb()
        {
            DataSet ds;
            // bt_xg_Click reads cells by these same Chinese aliases, so renaming an alias breaks
            // the handoff. The left joins keep devices that have no holder, whose department and
            // holder cells come back empty, and a null dTime shows as 无限制.
            if (!msq.Sql_dataset(out ds, "select a.dID as `编号`,a.dVid as `厂商代号`,a.dPid as `产品代号`,a.dSerial as `序列号`,d.gpName as `部门`,c.pName as `持有者`,"
                + "case a.dPerm when 0 then '禁用' when 1 then '只读' else '读写' end as `读写权限`,"
                + "case a.dPolicy when 0 then '安全区只读,监控记录' when 1 then '安全区只读,不监控记录' when 4 then '安全区读写,监控记录' when 5 then '安全区读写,不监控记录' when 2 then '允许外部使用,无安全区' else '禁止外部使用' end as `外部使用策略`,"
                + "ifnull(date_format(a.dTime,'%Y-%m-%d %H:%i:%s'),'无限制') as `有效期` "
                + "from device_tbl a left join device_person_tbl b on a.dID=b.dpDeviceID left join person_tbl c on b.dpPersonID=c.pID left join group_person_tbl d on c.pGpID=d.gpID order by a.dID") || ds.Tables.Count == 0)
            {
                // If the query fails or returns no table, the grid stays empty and no message is
                // shown.
                return;
            }
            dgv_sb.DataSource = ds.Tables[0];
        }

        private void bt_xg_Click(object sender, EventArgs e)
        {
            if (dgv_sb.SelectedRows.Count == 0)
            {
                MessageBox.Show("请选择要修改的设备!", "提示!");
                return;
            }
            DataRowView dr = (DataRowView)dgv_sb.SelectedRows[0].DataBoundItem;
            // A fresh array replaces the old one before Xg is raised, so the flag is never set
            // while the previous device is still stored.
            UsbMessCross = new string[] { dr["厂商代号"].ToString(), dr["产品代号"].ToString(), dr["序列号"].ToString(), dr["编号"].ToString() };
            Xg = true;
        }

        private void dgv_sb_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Double-clicks on the header report RowIndex -1 and are ignored.
            if (e.RowIndex >= 0)
            {
                bt_xg_Click(sender, e);
            }
        }

        #region Windows 窗体设计器生成的代码

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.dgv_sb = new System.Windows.Forms.DataGridView();
            this.pl_an = new System.Windows.Forms.Panel();
            this.bt_xg = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_sb)).BeginInit();
            this.pl_an.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgv_sb
            // 
            this.dgv_sb.AllowUserToAddRows = false;
            this.dgv_sb.AllowUserToDeleteRows = false;
            this.dgv_sb.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgv_sb.BackgroundColor = System.Drawing.Color.White;
            this.dgv_sb.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_sb.MultiSelect = false;
            this.dgv_sb.Name = "dgv_sb";
            this.dgv_sb.ReadOnly = true;
            this.dgv_sb.RowHeadersVisible = false;
            this.dgv_sb.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgv_sb.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_sb_CellDoubleClick);
            // 
            // pl_an
            // 
            this.pl_an.Controls.Add(this.bt_xg);
            this.pl_an.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pl_an.Name = "pl_an";
            this.pl_an.Size = new System.Drawing.Size(850, 45);
            // 
            // bt_xg
            // 
            this.bt_xg.Location = new System.Drawing.Point(380, 10);
            this.bt_xg.Name = "bt_xg";
            this.bt_xg.Size = new System.Drawing.Size(87, 25);
            this.bt_xg.Text = "修 改";
            this.bt_xg.Click += new System.EventHandler(this.bt_xg_Click);
            // 
            // EqMessMian
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(850, 423);
            this.Controls.Add(this.dgv_sb);
            this.Controls.Add(this.pl_an);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "EqMessMian";
            this.Text = "已登记设备信息";
            ((System.ComponentModel.ISupportInitialize)(this.dgv_sb)).EndInit();
            this.pl_an.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.DataGridView dgv_sb;
        private System.Windows.Forms.Panel pl_an;
        private System.Windows.Forms.Button bt_xg;

        #endregion
    }
}
