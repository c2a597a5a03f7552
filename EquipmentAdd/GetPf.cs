/*
 * Scans drive letters C through Z with the Win32 GetDriveType call and rebuilds the shared Pf list
 * with every removable or fixed drive found, each labelled by type. GetUsbName reports whether
 * anything was found.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace EquipmentAdd
{
    /// <summary>
    /// 获取插入的USB磁盘: 每项以盘符根目录开头 (如 "E:\ (U盘)"), 移动硬盘标为 "硬盘"。
    /// </summary>
    public static class GetPf
    {
        [DllImport("Kernel32", EntryPoint = "GetDriveType")]
        public extern static uint GetDriveType(string rootPath);

        private const uint DRIVE_REMOVABLE = 2;
        private const uint DRIVE_FIXED = 3;

        /// <summary>盘符列表</summary>
        public static List<string> Pf = new List<string>();

        //重新读取盘符, 没有USB磁盘时返回 false
        public static bool GetUsbName()
        {
            // Pf is cleared first, so each scan replaces the previous result instead of appending
            // to it.
            Pf.Clear();
            for (char c = 'C'; c <= 'Z'; c++)
            {
                string root = c + ":\\";
                // Only codes 2 and 3 are kept, so every other drive type is left out of Pf.
                uint type = GetDriveType(root);
                if (type == DRIVE_REMOVABLE)
                {
                    Pf.Add(root + " (U盘)");
                }
                else if (type == DRIVE_FIXED)
                {
                    Pf.Add(root + " (硬盘)");
                }
            }
            return Pf.Count > 0;
        }
    }
}
