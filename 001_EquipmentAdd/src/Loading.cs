using System.Windows.Forms;

namespace EquipmentAdd
{
    public class Loading : Form
    {
        public static bool CloseWinBl = false;
        public static bool Chancged = false;
    }
}
