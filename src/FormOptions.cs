/*
 * The options dialog copies stored user settings into its checkboxes and day-count trackbar when
 * it loads, and writes them back and saves them when OK is clicked; settings are written only in
 * the OK handler. Loading goes through PopulateOptions, which clamps the stored day count,
 * refreshes the day label, and then applies the rule that ties the rigorous date warning to the
 * lenient one. The same rule runs again whenever the lenient checkbox is toggled.
 */
using System;
using System.Linq;
using System.Windows.Forms;


namespace ramen
{
    public partial class FormOptions : Form
    {
        public FormOptions()
        {
            InitializeComponent();
        }

        ////////////////////////////
        // UI management          //
        ////////////////////////////

        private void FormOptions_Load(object sender, EventArgs e)
        {
            PopulateOptions();
        }

        private void PopulateOptions()
        {
            // Populate the UI with current options from settings file
            checkbox_WarningIntegrationAlreadyExisting.Checked = Properties.Settings.Default.WarningIntegrationAlreadyExisting;
            checkBox_WarningIntegrationUnexpectedDate.Checked = Properties.Settings.Default.WarningIntegrationUnexpectedDate;
            checkBox_WarningIntegrationUnexpectedDateRigorous.Checked = Properties.Settings.Default.WarningIntegrationUnexpectedDateRigorous;
            checkBox_WarningIntegrationNothingNew.Checked = Properties.Settings.Default.WarningIntegrationNothingNew;

            checkBox_OfferStartupChoices.Checked = Properties.Settings.Default.OfferStartupChoices;
            checkBox_ReloadOnStartup.Checked = Properties.Settings.Default.ReloadOnStartup;

            // Assigning a TrackBar value outside Minimum..Maximum throws, so the stored count is
            // clamped first; with the designer range of 1 to 14, a stored 0 becomes 1 and a stored
            // 20 becomes 14.
            int nDays = Properties.Settings.Default.NDaysToSearchForVATransfer;
            // Keep number of days within the trackbar's range
            if (nDays < trackBar_NDays.Minimum)
            {
                nDays = trackBar_NDays.Minimum;
            }
            else if (nDays > trackBar_NDays.Maximum)
            {
                nDays = trackBar_NDays.Maximum;
            }
            trackBar_NDays.Value = nDays;
            // ValueChanged fires only when the value actually changes, so if the stored count
            // equals the designer's initial 3, the label would still read "0 days" without this
            // direct call.
            trackBar_NDays_ValueChanged(trackBar_NDays, EventArgs.Empty);

            // Called explicitly because CheckedChanged does not fire when the lenient checkbox
            // keeps its initial unchecked state, which would leave the rigorous checkbox enabled.
            EnsureUnexpectedDateCheckboxesLegal();
        }

        private void EnsureUnexpectedDateCheckboxesLegal()
        {
            // If warning is turned off, child setting should be off, but unchangable
            if (checkBox_WarningIntegrationUnexpectedDate.Checked)
            {
                checkBox_WarningIntegrationUnexpectedDateRigorous.Enabled = true;
            }
            else
            {
                // Clearing it before disabling it means OK always saves the rigorous warning as
                // false while the lenient warning is off.
                checkBox_WarningIntegrationUnexpectedDateRigorous.Checked = false;
                checkBox_WarningIntegrationUnexpectedDateRigorous.Enabled = false;
            }
        }

        private void checkBox_WarningIntegrationUnexpectedDate_CheckedChanged(object sender, EventArgs e)
        {
            EnsureUnexpectedDateCheckboxesLegal();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Save off options to disk
            Properties.Settings.Default.WarningIntegrationAlreadyExisting = checkbox_WarningIntegrationAlreadyExisting.Checked;
            Properties.Settings.Default.WarningIntegrationUnexpectedDate = checkBox_WarningIntegrationUnexpectedDate.Checked;
            Properties.Settings.Default.WarningIntegrationUnexpectedDateRigorous = checkBox_WarningIntegrationUnexpectedDateRigorous.Checked;
            Properties.Settings.Default.WarningIntegrationNothingNew = checkBox_WarningIntegrationNothingNew.Checked;

            Properties.Settings.Default.OfferStartupChoices = checkBox_OfferStartupChoices.Checked;
            Properties.Settings.Default.ReloadOnStartup = checkBox_ReloadOnStartup.Checked;
            if (Properties.Settings.Default.NDaysToSearchForVATransfer != trackBar_NDays.Value)
            {
                Properties.Settings.Default.NDaysToSearchForVATransfer = trackBar_NDays.Value;
            }
            Properties.Settings.Default.Save();
        }

        private void trackBar_NDays_ValueChanged(object sender, EventArgs e)
        {
            // A value of 1 gives "1 day"; 5 gives "5 days".
            label_NDays.Text = string.Format(trackBar_NDays.Value == 1 ? "{0} day" : "{0} days",
                trackBar_NDays.Value);
        }
    }
}
