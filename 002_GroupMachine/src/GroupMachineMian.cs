using System.Windows.Forms;

namespace GroupMachine
{
    public class GroupMachineMian : Form
    {
        public GroupMachineMian(string[] key)
        {
        }
    }
}
