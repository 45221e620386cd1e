using System.Windows.Forms;
using WMPLib;
using System.Timers;

namespace com.streamchecker
{
    public partial class WmpForm : Form
    {

    }
}
