using System.Drawing;
using System.Windows.Forms;

namespace Utility
{
    public class Color2Dialog : Form
    {
        public string Caption { get; set; }
        public bool AdvancedMode { get; set; }
        public Color Color1 { get; set; }
        public Color Color2 { get; set; }
    }
}
