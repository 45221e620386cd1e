using System.Net.Sockets;
using System.Windows.Forms;
using System.Timers;

namespace com.streamchecker
{
    public partial class MainForm : Form
    {

    }
}
