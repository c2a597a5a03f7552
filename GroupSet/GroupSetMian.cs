/*
 * Edits departments and the people in each, using group_person_tbl and person_tbl. BmMsg and RyMsg
 * mirror the two list boxes index for index with [id, name] pairs from Rows, so a selected index
 * maps directly to a database id. Choosing a department raises SelectedIndexChanged, which reloads
 * that department's people. Every add or delete writes to the database and then reloads the
 * affected list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using Usb_Server;

namespace GroupSet
{
    /// <summary>
    /// 人员分组: 部门 (group_person_tbl) 及部门中的人员 (person_tbl)。
    /// </summary>
    public class GroupSetMian : Form
    {
        Mysql msq = new Mysql();
        private List<string[]> BmMsg = new List<string[]>();      //部门 [gpID, gpName]
        private List<string[]> RyMsg = new List<string[]>();      //人员 [pID, pName]

        public GroupSetMian(string[] key)
        {
            InitializeComponent();
            // DisBm selects the first department, and through the selection event this also fills
            // the person list.
            DisBm();
        }

        //显示部门列表
        private void DisBm()
        {
            BmMsg = Rows("select gpID,gpName from group_person_tbl order by gpID");
            lsb_bm.Items.Clear();
            foreach (string[] bm in BmMsg)
            {
                lsb_bm.Items.Add(bm[1]);
            }
            // Setting SelectedIndex raises SelectedIndexChanged, which calls DisRy. With no
            // departments no event fires, so DisRy is called directly to empty the person list.
            if (lsb_bm.Items.Count > 0)
                lsb_bm.SelectedIndex = 0;
            else
                DisRy();
        }

        //显示所选部门的人员
        private void DisRy()
        {
            lsb_ry.Items.Clear();
            // RyMsg is reset before the early return, so an old person list cannot be indexed
            // while no department is selected.
            RyMsg = new List<string[]>();
            if (lsb_bm.SelectedIndex < 0)
                return;
            // The gpID is read from BmMsg at the same index as the selected department.
            RyMsg = Rows("select pID,pName from person_tbl where pGpID=@gp order by pID", new MySqlParameter("@gp", BmMsg[lsb_bm.SelectedIndex][0]));
            foreach (string[] ry in RyMsg)
            {
                lsb_ry.Items.Add(ry[1]);
            }
        }

        /// <summary>
        /// Keeps only the first two columns of each row as strings, so every caller must select the
        /// id first and the name second. A failed query or missing table gives an empty list, never
        /// null.
        /// </summary>
        private List<string[]> Rows(string sql, params MySqlParameter[] args)
        {
            List<string[]> rows = new List<string[]>();
            DataSet ds;
            if (!msq.Sql_dataset(out ds, sql, args) || ds.Tables.Count == 0)
                return rows;
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                rows.Add(new string[] { dr[0].ToString(), dr[1].ToString() });
            }
            return rows;
        }

        private void lsb_bm_SelectedIndexChanged(object sender, EventArgs e)
        {
            DisRy();
        }

        private void bt_bm_tj_Click(object sender, EventArgs e)
        {
            string name = txt_bm.Text.Trim();
            if (name == "")
            {
                MessageBox.Show("部门名称不能为空!", "提示!");
                return;
            }
            if (!msq.Sql_execute("insert into group_person_tbl (gpName) values (@name)", new MySqlParameter("@name", name)))
            {
                MessageBox.Show("添加失败!", "提示!");
                return;
            }
            txt_bm.Text = "";
            DisBm();
            // The new department is taken to sort last by gpID; selecting it also loads its empty
            // person list through the selection event.
            lsb_bm.SelectedIndex = lsb_bm.Items.Count - 1;
        }

        private void bt_bm_sc_Click(object sender, EventArgs e)
        {
            if (lsb_bm.SelectedIndex < 0)
            {
                MessageBox.Show("请选择部门!", "提示!");
                return;
            }
            string[] bm = BmMsg[lsb_bm.SelectedIndex];
            if (MessageBox.Show("确定删除部门\"" + bm[1] + "\"及其人员?", "提示!", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            // People are deleted before their department, and || stops at the first failed
            // statement, so the department row is removed only after its people. DisBm then
            // reselects the first department.
            if (!msq.Sql_execute("delete from person_tbl where pGpID=@gp", new MySqlParameter("@gp", bm[0]))
                || !msq.Sql_execute("delete from group_person_tbl where gpID=@gp", new MySqlParameter("@gp", bm[0])))
            {
                MessageBox.Show("删除失败!", "提示!");
            }
            DisBm();
        }

        private void bt_ry_tj_Click(object sender, EventArgs e)
        {
            // A person must belong to a department; the selected gpID is stored as pGpID.
            if (lsb_bm.SelectedIndex < 0)
            {
                MessageBox.Show("请先选择部门!", "提示!");
                return;
            }
            string name = txt_ry.Text.Trim();
            if (name == "")
            {
                MessageBox.Show("人员姓名不能为空!", "提示!");
                return;
            }
            if (!msq.Sql_execute("insert into person_tbl (pName,pGpID) values (@name,@gp)", new MySqlParameter("@name", name), new MySqlParameter("@gp", BmMsg[lsb_bm.SelectedIndex][0])))
            {
                MessageBox.Show("添加失败!", "提示!");
                return;
            }
            txt_ry.Text = "";
            // Only the person list is reloaded, so the current department stays selected.
            DisRy();
        }

        private void bt_ry_sc_Click(object sender, EventArgs e)
        {
            if (lsb_ry.SelectedIndex < 0)
            {
                MessageBox.Show("请选择人员!", "提示!");
                return;
            }
            string[] ry = RyMsg[lsb_ry.SelectedIndex];
            if (MessageBox.Show("确定删除人员\"" + ry[1] + "\"?", "提示!", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            if (!msq.Sql_execute("delete from person_tbl where pID=@id", new MySqlParameter("@id", ry[0])))
            {
                MessageBox.Show("删除失败!", "提示!");
            }
            // Reloads the selected department's people whether or not the delete succeeded.
            DisRy();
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
            this.gb_bm = new System.Windows.Forms.GroupBox();
            this.lsb_bm = new System.Windows.Forms.ListBox();
            this.txt_bm = new System.Windows.Forms.TextBox();
            this.bt_bm_tj = new System.Windows.Forms.Button();
            this.bt_bm_sc = new System.Windows.Forms.Button();
            this.gb_ry = new System.Windows.Forms.GroupBox();
            this.lsb_ry = new System.Windows.Forms.ListBox();
            this.txt_ry = new System.Windows.Forms.TextBox();
            this.bt_ry_tj = new System.Windows.Forms.Button();
            this.bt_ry_sc = new System.Windows.Forms.Button();
            this.gb_bm.SuspendLayout();
            this.gb_ry.SuspendLayout();
            this.SuspendLayout();
            // 
            // gb_bm
            // 
            this.gb_bm.Controls.Add(this.lsb_bm);
            this.gb_bm.Controls.Add(this.txt_bm);
            this.gb_bm.Controls.Add(this.bt_bm_tj);
            this.gb_bm.Controls.Add(this.bt_bm_sc);
            this.gb_bm.Location = new System.Drawing.Point(30, 20);
            this.gb_bm.Name = "gb_bm";
            this.gb_bm.Size = new System.Drawing.Size(370, 380);
            this.gb_bm.Text = "部门";
            // 
            // lsb_bm
            // 
            this.lsb_bm.ItemHeight = 12;
            this.lsb_bm.Location = new System.Drawing.Point(15, 25);
            this.lsb_bm.Name = "lsb_bm";
            this.lsb_bm.Size = new System.Drawing.Size(340, 292);
            this.lsb_bm.SelectedIndexChanged += new System.EventHandler(this.lsb_bm_SelectedIndexChanged);
            // 
            // txt_bm
            // 
            this.txt_bm.Location = new System.Drawing.Point(15, 335);
            this.txt_bm.Name = "txt_bm";
            this.txt_bm.Size = new System.Drawing.Size(160, 21);
            // 
            // bt_bm_tj
            // 
            this.bt_bm_tj.Location = new System.Drawing.Point(190, 333);
            this.bt_bm_tj.Name = "bt_bm_tj";
            this.bt_bm_tj.Size = new System.Drawing.Size(75, 25);
            this.bt_bm_tj.Text = "添 加";
            this.bt_bm_tj.Click += new System.EventHandler(this.bt_bm_tj_Click);
            // 
            // bt_bm_sc
            // 
            this.bt_bm_sc.Location = new System.Drawing.Point(280, 333);
            this.bt_bm_sc.Name = "bt_bm_sc";
            this.bt_bm_sc.Size = new System.Drawing.Size(75, 25);
            this.bt_bm_sc.Text = "删 除";
            this.bt_bm_sc.Click += new System.EventHandler(this.bt_bm_sc_Click);
            // 
            // gb_ry
            // 
            this.gb_ry.Controls.Add(this.lsb_ry);
            this.gb_ry.Controls.Add(this.txt_ry);
            this.gb_ry.Controls.Add(this.bt_ry_tj);
            this.gb_ry.Controls.Add(this.bt_ry_sc);
            this.gb_ry.Location = new System.Drawing.Point(440, 20);
            this.gb_ry.Name = "gb_ry";
            this.gb_ry.Size = new System.Drawing.Size(370, 380);
            this.gb_ry.Text = "人员";
            // 
            // lsb_ry
            // 
            this.lsb_ry.ItemHeight = 12;
            this.lsb_ry.Location = new System.Drawing.Point(15, 25);
            this.lsb_ry.Name = "lsb_ry";
            this.lsb_ry.Size = new System.Drawing.Size(340, 292);
            // 
            // txt_ry
            // 
            this.txt_ry.Location = new System.Drawing.Point(15, 335);
            this.txt_ry.Name = "txt_ry";
            this.txt_ry.Size = new System.Drawing.Size(160, 21);
            // 
            // bt_ry_tj
            // 
            this.bt_ry_tj.Location = new System.Drawing.Point(190, 333);
            this.bt_ry_tj.Name = "bt_ry_tj";
            this.bt_ry_tj.Size = new System.Drawing.Size(75, 25);
            this.bt_ry_tj.Text = "添 加";
            this.bt_ry_tj.Click += new System.EventHandler(this.bt_ry_tj_Click);
            // 
            // bt_ry_sc
            // 
            this.bt_ry_sc.Location = new System.Drawing.Point(280, 333);
            this.bt_ry_sc.Name = "bt_ry_sc";
            this.bt_ry_sc.Size = new System.Drawing.Size(75, 25);
            this.bt_ry_sc.Text = "删 除";
            this.bt_ry_sc.Click += new System.EventHandler(this.bt_ry_sc_Click);
            // 
            // GroupSetMian
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(850, 423);
            this.Controls.Add(this.gb_bm);
            this.Controls.Add(this.gb_ry);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "GroupSetMian";
            this.Text = "人员分组";
            this.gb_bm.ResumeLayout(false);
            this.gb_bm.PerformLayout();
            this.gb_ry.ResumeLayout(false);
            this.gb_ry.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox gb_bm;
        private System.Windows.Forms.ListBox lsb_bm;
        private System.Windows.Forms.TextBox txt_bm;
        private System.Windows.Forms.Button bt_bm_tj;
        private System.Windows.Forms.Button bt_bm_sc;
        private System.Windows.Forms.GroupBox gb_ry;
        private System.Windows.Forms.ListBox lsb_ry;
        private System.Windows.Forms.TextBox txt_ry;
        private System.Windows.Forms.Button bt_ry_tj;
        private System.Windows.Forms.Button bt_ry_sc;

        #endregion
    }
}
