using System.Windows.Forms;

namespace ramen
{
    public class DebugWindow : Form
    {
        public TreeView treeView1 = new TreeView();
        public TextBox textBox1 = new TextBox();
    }
}
