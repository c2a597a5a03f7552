/*
 * Reads a volume's total size in bytes through the Win32 GetDiskFreeSpaceEx call and returns it as
 * a signed 64-bit value.
 */
using System;
using System.Runtime.InteropServices;

namespace EquipmentAdd
{
    public static class UsbSafePd
    {
        [DllImport("Kernel32", EntryPoint = "GetDiskFreeSpaceEx")]
        public extern static bool GetDiskFreeSpaceEx(string rootPath, out ulong freeBytesAvailable, out ulong totalBytes, out ulong totalFreeBytes);

        //磁盘卷 (普通区) 总容量, 单位字节; 读取失败时为 0
        public static Int64 GetUsbDx(string root)
        {
            ulong free, total, totalFree;
            if (!GetDiskFreeSpaceEx(root, out free, out total, out totalFree))
            {
                return 0;
            }
            // Only total is used; the two free-space outputs are discarded.
            return (Int64)total;
        }
    }
}
