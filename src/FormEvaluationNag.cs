using System.Windows.Forms;

namespace ramen
{
    public class FormEvaluationNag : Form
    {
        internal string BypassText { get; set; }
    }
}
