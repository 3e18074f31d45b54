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
            buttonOK.Location = new Point(answerRequired ? 393 : 312, textBox.Bottom + 12);
            buttonCancel.Text = "Cancel";
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new Point(393, buttonOK.Top);
            // When an answer is required there is nothing to cancel: the caller asks again
            // until it gets a non-empty answer.
            buttonCancel.Visible = !answerRequired;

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
        /// With answerRequired the dialog offers no Cancel; closing it still answers "".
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
