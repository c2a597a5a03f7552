/*
 * Shows the usage log as a read-only grid. The constructor builds the grid and then runs one query
 * that joins each log row to its device, the device's holder and the machine. The first result
 * table is bound to the grid, newest first. Every join is a left join, so rows whose device,
 * holder or machine is gone still show, with those columns empty. A device with several holders
 * repeats the log row once per holder.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Usb_Server;

namespace JournalMess
{
    /// <summary>
    /// 使用记录: 客户端写入 journal_tbl 的外存设备使用记录, 最新的在前。
    /// </summary>
    public class JournalMessMian : Form
    {
        Mysql msq = new Mysql();

        public JournalMessMian(string[] key)
        {
            InitializeComponent();
            // DisRz must come after InitializeComponent, because it binds to dgv_rz, which only
            // exists once that method has run.
            DisRz();
        }

        //显示使用记录, 设备或机器已删除的记录也显示
        private void DisRz()
        {
            DataSet ds;
            if (!msq.Sql_dataset(out ds, "select date_format(a.jTime,'%Y-%m-%d %H:%i:%s') as `时间`,b.dSerial as `设备序列号`,d.pName as `持有者`,e.mName as `机器名称`,a.jContent as `内容` from journal_tbl a left join device_tbl b on a.jDeviceID=b.dID left join device_person_tbl c on b.dID=c.dpDeviceID left join person_tbl d on c.dpPersonID=d.pID left join machine_tbl e on a.jMachineID=e.mID order by a.jTime desc,a.jID desc") || ds.Tables.Count == 0)
            {
                // On a failed query the grid is left empty and no message is shown.
                return;
            }
            dgv_rz.DataSource = ds.Tables[0];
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
            this.dgv_rz = new System.Windows.Forms.DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_rz)).BeginInit();
            this.SuspendLayout();
            // 
            // dgv_rz
            // 
            this.dgv_rz.AllowUserToAddRows = false;
            this.dgv_rz.AllowUserToDeleteRows = false;
            this.dgv_rz.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgv_rz.BackgroundColor = System.Drawing.Color.White;
            this.dgv_rz.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_rz.Name = "dgv_rz";
            this.dgv_rz.ReadOnly = true;
            this.dgv_rz.RowHeadersVisible = false;
            this.dgv_rz.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // JournalMessMian
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(850, 423);
            this.Controls.Add(this.dgv_rz);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "JournalMessMian";
            this.Text = "使用记录";
            ((System.ComponentModel.ISupportInitialize)(this.dgv_rz)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.DataGridView dgv_rz;

        #endregion
    }
}
