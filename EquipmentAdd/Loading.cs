/*
 * Shows a small waiting box during authorisation and closes it once CloseWinBl is set elsewhere. A
 * 100 ms timer polls that static flag, so closing needs no call into the form itself.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EquipmentAdd
{
    /// <summary>
    /// 授权时的等待窗口。工作线程结束时 (Mess) 设置 CloseWinBl, 窗口随即关闭并清除两个标志,
    /// 之后 EqAddMian.timer7 才显示结果。
    /// </summary>
    public class Loading : Form
    {
        /// <summary>
        /// Read only by timer1_Tick, which resets it to false before closing the window.
        /// </summary>
        public static bool CloseWinBl = false;
        /// <summary>等待窗口显示期间为 true</summary>
        public static bool Changed = false;

        public Loading()
        {
            InitializeComponent();
            timer1.Start();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            if (CloseWinBl)
            {
                timer1.Stop();
                // Both flags are reset here so the next Loading window starts clean; a CloseWinBl
                // still true would close that window on its first tick.
                CloseWinBl = false;
                Changed = false;
                Close();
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
            this.components = new System.ComponentModel.Container();
            this.lb_ts = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // lb_ts
            // 
            this.lb_ts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lb_ts.Name = "lb_ts";
            this.lb_ts.Text = "正在授权, 请稍候...";
            this.lb_ts.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // timer1
            // 
            this.timer1.Interval = 100;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // Loading
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(240, 80);
            this.Controls.Add(this.lb_ts);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "Loading";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "提示";
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label lb_ts;
        private System.Windows.Forms.Timer timer1;

        #endregion
    }
}
