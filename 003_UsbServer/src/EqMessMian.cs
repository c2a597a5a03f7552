using System.Windows.Forms;

namespace EquipmentMess
{
    public class EqMessMian : Form
    {
        public static bool Xg = false;
        public static string[] UsbMessCross = new string[4];

        public EqMessMian(string[] key)
        {
        }
    }
}
