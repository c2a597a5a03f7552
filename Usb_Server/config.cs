/*
 * Builds a database connection string and a socket endpoint from encrypted settings in
 * ServerConfig.ini in the Windows system directory. Getmess reads four values, decrypts each
 * through the native DeString routine and stores them in static properties. Get_connstr and
 * Get_jtconnstr both call Getmess first, so each call rereads and decrypts the file.
 */
using System;
using System.Text;

namespace Usb_Server
{
    public static class config
    {
        /// <summary>
        /// Native routine from DcUsbEncodex1.dll; its Boolean result is never checked by callers
        /// here.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("DcUsbEncodex1.dll", EntryPoint = "DeString")]
        public static extern bool DeString(byte[] pDest, int pDestLen, byte[] pSource, byte[] pKey);
        /// <summary>服务器IP</summary>
        public static string LJ_ServName { get; set; }
        /// <summary>服务器端口号</summary>
        static string LJ_dk { get; set; }
        /// <summary>服务器端口</summary>
        static string LJ_port { get; set; }
        /// <summary>用户名</summary>
        static string LJ_user { get; set; }
        /// <summary>密码</summary>
        static string LJ_pass { get; set; }
        /// <summary>
        /// 获得链接字符串
        /// </summary>
        /// <returns></returns>
        public static string Get_connstr()
        {
            try
            {
                Getmess();
                return "Server=" + LJ_ServName
                    + ";Port=" + LJ_port
                    + ";Database=dc_usb_control;Uid=" + LJ_user
                    + ";Pwd=" + LJ_pass + ";";
            }
            catch
            {
                // Any read or decrypt exception yields an empty string instead of propagating.
                return "";
            }
        }

        /// <summary>
        /// 获得Socket终端信息
        /// </summary>
        /// <returns></returns>
        public static string[] Get_jtconnstr()
        {
            // Allocated before the try, so a failure in Getmess returns this array with both
            // entries still null.
            string[] str_jt = new string[2];
            try
            {
                Getmess();
                str_jt[0] = LJ_ServName;
                str_jt[1] = LJ_dk;
                return str_jt;
            }
            catch
            {
                return str_jt;
            }
        }
        //解密
        public static string GetDestring(string Enstr)
        {
            byte[] test = Encoding.Default.GetBytes(Enstr);
            // Decrypted text is read back from this fixed 255-byte buffer; unused bytes stay zero.
            byte[] pDestTest = new byte[255];
            byte[] key = Encoding.Default.GetBytes("aaaaaaaaaaaaaaa");
            config.DeString(test, test.Length, pDestTest, key);
            return Encoding.Default.GetString(pDestTest);
        }
        public static void Getmess()
        {
            string str_server;
            string str_user;
            string str_pass;
            string str_port;
            IniHelper.ReadIni(Environment.SystemDirectory + "\\ServerConfig.ini", out str_server, out str_user, out str_pass, out str_port);
            // Removing NUL characters trims the zero padding left in the 255-byte buffer.
            str_server = GetDestring(str_server).Replace("\0", "");
            str_user = GetDestring(str_user).Replace("\0", "");
            str_pass = GetDestring(str_pass).Replace("\0", "");
            str_port = GetDestring(str_port).Replace("\0", "");
            LJ_ServName = str_server;
            LJ_user = str_user;
            LJ_pass = str_pass;
            LJ_port = str_port;
            // The socket port is a fixed value, not one read from the INI file.
            LJ_dk = "8601";

        }
    }
}
