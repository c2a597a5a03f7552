/*
 * Builds a database connection string and a server/port pair from encoded values in
 * ServerConfig.ini in the Windows system directory. Getmess reads four fields through IniHelper,
 * decodes each with the native DeString through GetDestring, and stores them in private static
 * properties. Get_connstr and Get_jtconnstr each call Getmess again before reading those
 * properties, so every call re-reads the file.
 */
using System;
using System.Data;
using System.Text;
using System.Runtime.InteropServices;
using Usb_Server;

namespace GroupMachine
{
    public class config
    {

        /// <summary>
        /// Native decoding routine from DcUsbEncodex1.dll; GetDestring is its only caller here.
        /// </summary>
        [DllImport("DcUsbEncodex1.dll", EntryPoint = "DeString")]//解密方法
        public static extern bool DeString(byte[] pDest, int pDestLen, byte[] pSource, byte[] pKey);//调用方法

        /// <summary>
        /// 服务器IP或者是计算机名
        /// </summary>
        private static string LJ_ServName
        {
            get;
            set;
        }
        /// <summary>
        /// 端口
        /// </summary>
        private static string LJ_dk
        {
            get;
            set;
        }
        /// <summary>
        /// MysqlPort
        /// </summary>
        private static string LJ_port
        {
            get;
            set;
        }
        /// <summary>
        /// 用户名
        /// </summary>
        private static string LJ_user
        {
            get;
            set;
        }
        /// <summary>
        /// 密码
        /// </summary>
        private static string LJ_pass
        {
            get;
            set;
        }

        /// <summary>
        /// 返回数据库连接字符串
        /// </summary>
        /// <returns></returns>
        public static string Get_connstr()
        {
            try
            {
                Getmess();
                // The database name is fixed here, and LJ_dk is not part of this string.
                string Connstr = "Server=" + LJ_ServName + ";Port=" + LJ_port + ";Database=dc_usb_control;Uid=" + LJ_user + ";Pwd=" + LJ_pass + "";
                return Connstr;
            }
            catch
            {
                // Any exception from reading or decoding returns an empty string instead of
                // propagating.
                return "";
            }
        }

       
        /// <summary>
        /// 解码
        /// </summary>
        /// <param name="Enstr"></param>
        /// <returns></returns>
        public static string GetDestring(string Enstr) //解密方法
        {
            byte[] Des_Enstr = System.Text.Encoding.Default.GetBytes(Enstr);
            // Fixed 255-byte buffer: unused bytes stay zero, so the returned text carries trailing
            // "\0" characters, which Getmess strips.
            byte[] Deok = new byte[255];
            byte[] Des_key1 = System.Text.Encoding.Default.GetBytes("aaaaaaaaaaaaaaa");
            // The bool result is ignored, so the buffer text is returned even when decoding
            // reports failure.
            DeString(Des_Enstr, Des_Enstr.Length, Deok, Des_key1);
            return System.Text.Encoding.Default.GetString(Deok);
        }
        /// <summary>
        /// 获取ServerConfig信息
        /// </summary>
        public static void Getmess()
        {
            string ServName="";
            string user="";
            string pass = "";
            string port = "";
            IniHelper.ReadIni(Environment.SystemDirectory + @"\ServerConfig.ini", out ServName, out user, out pass, out port); //把数据读取出来

            ServName = config.GetDestring(ServName).Replace("\0", ""); //解密
            user = config.GetDestring(user).Replace("\0", "");
            pass = config.GetDestring(pass).Replace("\0", "");
            port = config.GetDestring(port).Replace("\0", "");
            LJ_ServName = ServName;
            LJ_user = user;
            LJ_pass = pass;
            LJ_port = port;
            // The second port is a constant, not read from the file.
            LJ_dk = "8601";

        }
        /// <summary>
        /// 获取局调需要的各个信息
        /// </summary>
        /// <returns></returns>
        public static string[] Get_jtconnstr()
        {
            string[] jt=new string[2];
            try
            {
                Getmess();
                jt[0] = LJ_ServName;
                jt[1] = LJ_dk;
                return jt;
            }
            catch
            {
                // On failure the two-element array is returned anyway; entries not yet set remain
                // null.
                return jt;
            }


        }

    }
}
