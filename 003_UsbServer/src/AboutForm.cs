using System.Windows.Forms;

namespace Usb_Server
{
    public class AboutForm : Form
    {
    }
}
