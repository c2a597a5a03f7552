using System.Windows.Forms;

namespace GroupSet
{
    public class GroupSetMian : Form
    {
        public GroupSetMian(string[] key)
        {
        }
    }
}
