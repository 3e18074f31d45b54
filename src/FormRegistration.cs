using System;
using System.Windows.Forms;

namespace ramen
{
    public partial class FormRegistration : Form
    {
        public FormRegistration()
        {
            InitializeComponent();
        }

        internal string RegistrationKey
        {
            get { return textBoxRegistrationKey.Text; }
        }

        private void FormRegistration_Load(object sender, EventArgs e)
        {
            this.ActiveControl = textBoxRegistrationKey;
            // Assigning Text raises TextChanged, which fills in the character count shown on load.
            this.textBoxRegistrationKey.Text = Properties.Settings.Default.RegistrationKey;
            if (RegistrationHandler.IsRegistered)
            {
                // This is only visible if they are registered
                checkBoxAllowEdit.Visible = true;
                // User must check this box to modify their key
                checkBoxAllowEdit.Checked = false;
                // Checked already starts false, so the line above raises no CheckedChanged; the
                // key box has to be disabled here directly.
                textBoxRegistrationKey.Enabled = false;
            }
            else
            {
                checkBoxAllowEdit.Visible = false;
                checkBoxAllowEdit.Checked = true; // because they can change it anytime in this case
                textBoxRegistrationKey.Enabled = true;
            }
        }

        private void checkBoxAllowEdit_CheckedChanged(object sender, EventArgs e)
        {
            // They can edit their registration key if the checkbox is checked
            textBoxRegistrationKey.Enabled = checkBoxAllowEdit.Checked;
        }

        private void textBoxRegistrationKey_TextChanged(object sender, EventArgs e)
        {
            // Spaces are not counted, so "ABCD EFGH" shows 8, while RegistrationKey still returns
            // the text with its spaces.
            labelNChars.Text = string.Format("Character count: {0}",
                RegistrationKey.Replace(" ", "").Length);
        }
    }
}
