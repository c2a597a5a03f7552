/*
 * A modal about box. It fills its two labels from the assembly's product name and version when it
 * is built, and closes from its one button. That button is also the accept button, so Enter closes
 * the box too.
 */
using System;
using System.Windows.Forms;

namespace Usb_Server
{
    /// <summary>
    /// 关于我们: 标志、程序名称和版本。
    /// </summary>
    public class AboutForm : Form
    {
        public AboutForm()
        {
            InitializeComponent();
            // The labels are filled after InitializeComponent, which creates them. Application
            // reads both values from the entry assembly.
            lb_mc.Text = Application.ProductName;
            lb_bb.Text = "版本: " + Application.ProductVersion;
        }

        private void bt_gb_Click(object sender, EventArgs e)
        {
            this.Close();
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
            this.pb_logo = new System.Windows.Forms.PictureBox();
            this.lb_mc = new System.Windows.Forms.Label();
            this.lb_bb = new System.Windows.Forms.Label();
            this.bt_gb = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pb_logo)).BeginInit();
            this.SuspendLayout();
            // 
            // pb_logo
            // 
            this.pb_logo.Image = Properties.Resources.Dclogo;
            this.pb_logo.Location = new System.Drawing.Point(20, 20);
            this.pb_logo.Name = "pb_logo";
            this.pb_logo.Size = new System.Drawing.Size(64, 64);
            this.pb_logo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            // 
            // lb_mc
            // 
            this.lb_mc.AutoSize = true;
            this.lb_mc.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            this.lb_mc.Location = new System.Drawing.Point(100, 30);
            this.lb_mc.Name = "lb_mc";
            // 
            // lb_bb
            // 
            this.lb_bb.AutoSize = true;
            this.lb_bb.Location = new System.Drawing.Point(100, 60);
            this.lb_bb.Name = "lb_bb";
            // 
            // bt_gb
            // 
            this.bt_gb.Location = new System.Drawing.Point(200, 105);
            this.bt_gb.Name = "bt_gb";
            this.bt_gb.Size = new System.Drawing.Size(75, 25);
            this.bt_gb.Text = "关 闭";
            this.bt_gb.Click += new System.EventHandler(this.bt_gb_Click);
            // 
            // AboutForm
            // 
            this.AcceptButton = this.bt_gb;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(300, 145);
            this.Controls.Add(this.pb_logo);
            this.Controls.Add(this.lb_mc);
            this.Controls.Add(this.lb_bb);
            this.Controls.Add(this.bt_gb);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "关于我们";
            ((System.ComponentModel.ISupportInitialize)(this.pb_logo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.PictureBox pb_logo;
        private System.Windows.Forms.Label lb_mc;
        private System.Windows.Forms.Label lb_bb;
        private System.Windows.Forms.Button bt_gb;

        #endregion
    }
}
