/*
 * Entry point that builds the main console form and runs the message loop only if the constructor
 * has not already closed and disposed it.
 */
using System;
using System.Windows.Forms;

namespace Usb_Server
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            UsbServer form = new UsbServer();
            // 试用验证失败时构造函数已关闭窗体
            if (!form.IsDisposed)
            {
                Application.Run(form);
            }
        }
    }
}
