// Stand-in for the InputBox dialog library (not served by any registry here).
namespace InputBox
{
    using System.Windows.Forms;

    public class InputBoxDialog : Form
    {
        public static string InputBox(string prompt, string title, string defaultText)
        {
            return InputBox(prompt, title, defaultText, false);
        }

        public static string InputBox(string prompt, string title, string defaultText, bool required)
        {
            return "";
        }
    }
}
