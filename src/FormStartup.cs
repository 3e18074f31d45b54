using System.Windows.Forms;

namespace ramen
{
    public class FormStartup : Form
    {
        internal bool DesireOpenSampleProject { get; private set; }
        internal bool DesireOpenLastProject { get; private set; }
    }
}
