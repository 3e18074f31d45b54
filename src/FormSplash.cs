using System.Windows.Forms;

namespace ramen
{
    public class FormSplash : Form
    {
        internal static void ShowSplash() { }
        internal static void SetStatus(string status) { }
        internal static void HideSplash() { }
        internal static void ChangeLingerTime(float seconds) { }
    }
}
