namespace EquipmentAdd
{
    public static class UsbSafePd
    {
        public static long GetUsbDx(string root)
        {
            return 0;
        }
    }
}
