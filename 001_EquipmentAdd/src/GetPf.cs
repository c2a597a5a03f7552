using System.Collections.Generic;

namespace EquipmentAdd
{
    public static class GetPf
    {
        public static List<string> Pf = new List<string>();

        public static bool GetUsbName()
        {
            Pf.Clear();
            return false;
        }
    }
}
