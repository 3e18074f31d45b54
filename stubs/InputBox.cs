// Stand-in for the InputBox library (a modal dialog that asks for one line of text); not served by
// any registry here. Only the members that the program calls.
namespace InputBox
{
    using System.Drawing;
    using System.Windows.Forms;

    public class InputBoxDialog : Form
    {
        private Label labelPrompt = new Label();
        private TextBox textBox = new TextBox();
        private Button buttonOK = new Button();
        private Button buttonCancel = new Button();

        private InputBoxDialog(string prompt, string title, string defaultText, bool answerRequired)
        {
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;

            labelPrompt.Text = prompt;
            labelPrompt.Location = new Point(12, 12);
            labelPrompt.Size = TextRenderer.MeasureText(prompt, Font, new Size(456, 0), TextFormatFlags.WordBreak) + new Size(4, 4);
            labelPrompt.Width = 456;

            textBox.Text = defaultText;
            textBox.Location = new Point(12, labelPrompt.Bottom + 8);
            textBox.Width = 456;

            buttonOK.Text = "OK";
            buttonOK.DialogResult = DialogResult.OK;
            buttonOK.Location = new Point(312, textBox.Bottom + 12);
            buttonCancel.Text = "Cancel";
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new Point(393, buttonOK.Top);
            if (answerRequired)
            {
                // OK takes only a non-empty answer; Cancel still answers "", and the caller
                // asks again where it needs a name.
                buttonOK.Enabled = defaultText.Trim() != "";
                textBox.TextChanged += delegate { buttonOK.Enabled = textBox.Text.Trim() != ""; };
            }

            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            ClientSize = new Size(480, buttonOK.Bottom + 12);
            Controls.AddRange(new Control[] { labelPrompt, textBox, buttonOK, buttonCancel });
        }

        /// <summary>
        /// Returns the text typed on OK, and "" on Cancel.
        /// </summary>
        public static string InputBox(string prompt, string title, string defaultText)
        {
            return InputBox(prompt, title, defaultText, false);
        }

        /// <summary>
        /// With answerRequired, OK is only offered while the text is not blank.
        /// </summary>
        public static string InputBox(string prompt, string title, string defaultText, bool answerRequired)
        {
            using (InputBoxDialog dialog = new InputBoxDialog(prompt, title, defaultText, answerRequired))
            {
                return dialog.ShowDialog() == DialogResult.OK ? dialog.textBox.Text : "";
            }
        }
    }
}
