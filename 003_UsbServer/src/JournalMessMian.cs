using System.Windows.Forms;

namespace JournalMess
{
    public class JournalMessMian : Form
    {
        public JournalMessMian(string[] key)
        {
        }
    }
}
