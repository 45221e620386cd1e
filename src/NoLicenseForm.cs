using System.Windows.Forms;

namespace com.streamchecker
{
    public partial class NoLicenseForm : Form
    {

    }
}
