/*
 * Manages machine groups and each client machine's group, using group_machine_tbl and machine_tbl.
 * ZdMsg mirrors the group list box index for index, so a selected index maps to a gmID, and each
 * machine item carries [mID, mGmID] in its Tag. Every add, delete, join or leave writes straight
 * to the database and then reloads the affected lists. In trial mode, joining is limited by a
 * count of machines that are already grouped.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using Usb_Server;

namespace GroupMachine
{
    /// <summary>
    /// 机器分组: 机器分组 (group_machine_tbl) 和客户端机器 (machine_tbl, mGmID 为 0 表示未分组)。
    /// 试用版中已分组的机器不能超过试用客户端数 (Trial_Nums, 由 UsbServer.DelMySqlDataTrialMsg 写入)。
    /// </summary>
    public class GroupMachineMian : Form
    {
        Mysql msq = new Mysql();
        private List<string[]> ZdMsg = new List<string[]>();      //机器分组 [gmID, gmName]

        public GroupMachineMian(string[] key)
        {
            InitializeComponent();
            DisZd();
            DisJq();
        }

        //显示机器分组
        private void DisZd()
        {
            // The list is renewed and the box cleared together, so ZdMsg and lsb_zd keep matching
            // indexes; if the query fails, both stay empty.
            ZdMsg = new List<string[]>();
            lsb_zd.Items.Clear();
            DataSet ds;
            if (!msq.Sql_dataset(out ds, "select gmID,gmName from group_machine_tbl order by gmID") || ds.Tables.Count == 0)
                return;
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                ZdMsg.Add(new string[] { dr["gmID"].ToString(), dr["gmName"].ToString() });
                lsb_zd.Items.Add(dr["gmName"].ToString());
            }
            // Selecting the first group gives 加入分组 a target without a click; with no groups the
            // index stays -1.
            if (lsb_zd.Items.Count > 0)
                lsb_zd.SelectedIndex = 0;
        }

        //显示机器及其分组
        private void DisJq()
        {
            lv_jq.Items.Clear();
            DataSet ds;
            if (!msq.Sql_dataset(out ds, "select a.mID,a.mGmID,a.mName,b.gmName from machine_tbl a left join group_machine_tbl b on a.mGmID=b.gmID order by a.mID") || ds.Tables.Count == 0)
                return;
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // A machine whose mGmID matches no group, 0 included, gets DBNull for gmName from
                // the left join, which ToString turns into an empty string, so it shows as 未分组.
                ListViewItem item = new ListViewItem(new string[] { dr["mName"].ToString(), dr["gmName"].ToString() == "" ? "未分组" : dr["gmName"].ToString() });
                // mGmID is kept as text, and bt_jr_Click compares it with "0" to detect an
                // ungrouped machine.
                item.Tag = new string[] { dr["mID"].ToString(), dr["mGmID"].ToString() };
                lv_jq.Items.Add(item);
            }
        }

        private void bt_zd_tj_Click(object sender, EventArgs e)
        {
            string name = txt_zd.Text.Trim();
            if (name == "")
            {
                MessageBox.Show("分组名称不能为空!", "提示!");
                return;
            }
            if (!msq.Sql_execute("insert into group_machine_tbl (gmName) values (@name)", new MySqlParameter("@name", name)))
            {
                MessageBox.Show("添加失败!", "提示!");
                return;
            }
            txt_zd.Text = "";
            DisZd();
            // The last entry is selected as the new group, which holds when the new gmID sorts
            // last.
            lsb_zd.SelectedIndex = lsb_zd.Items.Count - 1;
        }

        private void bt_zd_sc_Click(object sender, EventArgs e)
        {
            if (lsb_zd.SelectedIndex < 0)
            {
                MessageBox.Show("请选择机器分组!", "提示!");
                return;
            }
            string[] zd = ZdMsg[lsb_zd.SelectedIndex];
            if (MessageBox.Show("确定删除机器分组\"" + zd[1] + "\"? 其中的机器将变为未分组。", "提示!", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            // Machines are moved to group 0 before the group row is deleted, so none points at a
            // removed gmID. The || stops at the first failure, so a failed update leaves the group
            // in place, and both lists reload either way.
            if (!msq.Sql_execute("update machine_tbl set mGmID=0 where mGmID=@gm", new MySqlParameter("@gm", zd[0]))
                || !msq.Sql_execute("delete from group_machine_tbl where gmID=@gm", new MySqlParameter("@gm", zd[0])))
            {
                MessageBox.Show("删除失败!", "提示!");
            }
            DisZd();
            DisJq();
        }

        //所选机器的 [mID, mGmID], 没有选中时为 null
        private string[] SelectedJq()
        {
            if (lv_jq.SelectedItems.Count == 0)
            {
                MessageBox.Show("请选择机器!", "提示!");
                return null;
            }
            return (string[])lv_jq.SelectedItems[0].Tag;
        }

        private void bt_jr_Click(object sender, EventArgs e)
        {
            string[] jq = SelectedJq();
            if (jq == null)
                return;
            if (lsb_zd.SelectedIndex < 0)
            {
                MessageBox.Show("请选择机器分组!", "提示!");
                return;
            }
            global::Usb_Server.Properties.Settings settings = global::Usb_Server.Properties.Settings.Default;
            if (settings.On_trial)
            {
                //试用版: 未分组的机器只在已分组机器数小于试用客户端数时才能加入
                string grouped;
                msq.Sql_str(out grouped, "select count(mID) from machine_tbl where mGmID<>0");
                // Only a machine with mGmID "0" is checked, because moving a grouped machine does
                // not change the count. Example: with Trial_Nums 5 and 5 grouped machines, an
                // ungrouped one is refused, but a grouped one may still switch groups.
                if (jq[1] == "0" && Convert.ToInt32(grouped) >= settings.Trial_Nums)
                {
                    MessageBox.Show("试用版最多只能为" + settings.Trial_Nums + "台机器分组!", "提示!");
                    return;
                }
            }
            // The target gmID comes from ZdMsg at the list box's selected position.
            if (!msq.Sql_execute("update machine_tbl set mGmID=@gm where mID=@id", new MySqlParameter("@gm", ZdMsg[lsb_zd.SelectedIndex][0]), new MySqlParameter("@id", jq[0])))
            {
                MessageBox.Show("加入分组失败!", "提示!");
            }
            DisJq();
        }

        private void bt_yc_Click(object sender, EventArgs e)
        {
            string[] jq = SelectedJq();
            if (jq == null)
                return;
            // Setting mGmID to 0 is the value DisJq shows as 未分组; no trial check is needed because
            // this lowers the grouped count.
            if (!msq.Sql_execute("update machine_tbl set mGmID=0 where mID=@id", new MySqlParameter("@id", jq[0])))
            {
                MessageBox.Show("移出分组失败!", "提示!");
            }
            DisJq();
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
            this.gb_zd = new System.Windows.Forms.GroupBox();
            this.lsb_zd = new System.Windows.Forms.ListBox();
            this.txt_zd = new System.Windows.Forms.TextBox();
            this.bt_zd_tj = new System.Windows.Forms.Button();
            this.bt_zd_sc = new System.Windows.Forms.Button();
            this.gb_jq = new System.Windows.Forms.GroupBox();
            this.lv_jq = new System.Windows.Forms.ListView();
            this.ch_jqmc = new System.Windows.Forms.ColumnHeader();
            this.ch_fz = new System.Windows.Forms.ColumnHeader();
            this.bt_jr = new System.Windows.Forms.Button();
            this.bt_yc = new System.Windows.Forms.Button();
            this.gb_zd.SuspendLayout();
            this.gb_jq.SuspendLayout();
            this.SuspendLayout();
            // 
            // gb_zd
            // 
            this.gb_zd.Controls.Add(this.lsb_zd);
            this.gb_zd.Controls.Add(this.txt_zd);
            this.gb_zd.Controls.Add(this.bt_zd_tj);
            this.gb_zd.Controls.Add(this.bt_zd_sc);
            this.gb_zd.Location = new System.Drawing.Point(30, 20);
            this.gb_zd.Name = "gb_zd";
            this.gb_zd.Size = new System.Drawing.Size(330, 380);
            this.gb_zd.Text = "机器分组";
            // 
            // lsb_zd
            // 
            this.lsb_zd.ItemHeight = 12;
            this.lsb_zd.Location = new System.Drawing.Point(15, 25);
            this.lsb_zd.Name = "lsb_zd";
            this.lsb_zd.Size = new System.Drawing.Size(300, 292);
            // 
            // txt_zd
            // 
            this.txt_zd.Location = new System.Drawing.Point(15, 335);
            this.txt_zd.Name = "txt_zd";
            this.txt_zd.Size = new System.Drawing.Size(130, 21);
            // 
            // bt_zd_tj
            // 
            this.bt_zd_tj.Location = new System.Drawing.Point(155, 333);
            this.bt_zd_tj.Name = "bt_zd_tj";
            this.bt_zd_tj.Size = new System.Drawing.Size(75, 25);
            this.bt_zd_tj.Text = "添 加";
            this.bt_zd_tj.Click += new System.EventHandler(this.bt_zd_tj_Click);
            // 
            // bt_zd_sc
            // 
            this.bt_zd_sc.Location = new System.Drawing.Point(240, 333);
            this.bt_zd_sc.Name = "bt_zd_sc";
            this.bt_zd_sc.Size = new System.Drawing.Size(75, 25);
            this.bt_zd_sc.Text = "删 除";
            this.bt_zd_sc.Click += new System.EventHandler(this.bt_zd_sc_Click);
            // 
            // gb_jq
            // 
            this.gb_jq.Controls.Add(this.lv_jq);
            this.gb_jq.Controls.Add(this.bt_jr);
            this.gb_jq.Controls.Add(this.bt_yc);
            this.gb_jq.Location = new System.Drawing.Point(390, 20);
            this.gb_jq.Name = "gb_jq";
            this.gb_jq.Size = new System.Drawing.Size(430, 380);
            this.gb_jq.Text = "机器";
            // 
            // lv_jq
            // 
            this.lv_jq.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.ch_jqmc,
            this.ch_fz});
            this.lv_jq.FullRowSelect = true;
            this.lv_jq.HideSelection = false;
            this.lv_jq.Location = new System.Drawing.Point(15, 25);
            this.lv_jq.MultiSelect = false;
            this.lv_jq.Name = "lv_jq";
            this.lv_jq.Size = new System.Drawing.Size(400, 292);
            this.lv_jq.View = System.Windows.Forms.View.Details;
            this.ch_jqmc.Text = "机器名称";
            this.ch_jqmc.Width = 220;
            this.ch_fz.Text = "所属分组";
            this.ch_fz.Width = 160;
            // 
            // bt_jr
            // 
            this.bt_jr.Location = new System.Drawing.Point(220, 333);
            this.bt_jr.Name = "bt_jr";
            this.bt_jr.Size = new System.Drawing.Size(90, 25);
            this.bt_jr.Text = "加入分组";
            this.bt_jr.Click += new System.EventHandler(this.bt_jr_Click);
            // 
            // bt_yc
            // 
            this.bt_yc.Location = new System.Drawing.Point(325, 333);
            this.bt_yc.Name = "bt_yc";
            this.bt_yc.Size = new System.Drawing.Size(90, 25);
            this.bt_yc.Text = "移出分组";
            this.bt_yc.Click += new System.EventHandler(this.bt_yc_Click);
            // 
            // GroupMachineMian
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(850, 423);
            this.Controls.Add(this.gb_zd);
            this.Controls.Add(this.gb_jq);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "GroupMachineMian";
            this.Text = "机器分组";
            this.gb_zd.ResumeLayout(false);
            this.gb_zd.PerformLayout();
            this.gb_jq.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox gb_zd;
        private System.Windows.Forms.ListBox lsb_zd;
        private System.Windows.Forms.TextBox txt_zd;
        private System.Windows.Forms.Button bt_zd_tj;
        private System.Windows.Forms.Button bt_zd_sc;
        private System.Windows.Forms.GroupBox gb_jq;
        private System.Windows.Forms.ListView lv_jq;
        private System.Windows.Forms.ColumnHeader ch_jqmc;
        private System.Windows.Forms.ColumnHeader ch_fz;
        private System.Windows.Forms.Button bt_jr;
        private System.Windows.Forms.Button bt_yc;

        #endregion
    }
}
