using System.Collections.Generic;
using System.Windows.Forms;

namespace ramen
{
    public class FormListViewColumnEditor : Form
    {
        internal void PopulateCurrentColumns(List<string> notShown, List<string> shown) { }
        internal List<string> GetDesiredHeaders() { return new List<string>(); }
    }
}
