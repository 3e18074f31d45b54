/*
 * Builds the main window, docks five child windows around a DockManager, and sends menu commands
 * to one shared GuiInterface controller. Report-menu commands go to the controller's plotter
 * instead. The constructor fixes the start-up order: designer layout, cursors, then the child
 * windows, which all receive this form and the same controller. Only after that does the
 * controller link to the form, the report refresh, and docking and splitter sizing run.
 * SetReportToolBarCheckState lets other code copy plotter state into the Report menu's checks and
 * enabled flags. When the form is first shown, the controller reloads the project and the splash
 * screen is hidden, and closing is allowed only if the controller agrees.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using DockDotNET;
using System.IO;
using ramen.Properties;

namespace ramen
{
    public class FormMain : Form
    {
        /// <summary>
        /// Custom cursors loaded from embedded resources in the constructor; they are internal so
        /// other code in the assembly can use them, and they stay null until the constructor has
        /// passed InitializeComponent.
        /// </summary>
        internal Cursor cursor_Hand;
        internal Cursor cursor_HandGrab;
        internal Cursor cursor_ArrowPan;
        internal Cursor cursor_ArrowSelect;

        
        /// <summary>
        /// The one controller instance for the whole window; every child window gets this same
        /// object, so state changed through it is visible to all of them.
        /// </summary>
        internal GuiInterface controller = new GuiInterface();

        /// <summary>
        /// Child windows created once in the constructor and never replaced; the View menu only
        /// toggles their visibility, so these references stay valid for the form's lifetime.
        /// </summary>
        public FormAccountList formAccountList;
        public FormNameTable formNameTable;
        public FormCatTree formCatTree;
        public FormRegister formRegister;
        public FormReport formReport;

        /// <summary>
        /// Passes straight through to the controller's Option, so it shares that object rather than
        /// holding its own copy.
        /// </summary>
        protected Options Option
        {
            get { return controller.Option; }
            set { controller.Option = value; }
        }

        List<ToolStripMenuItem> ReportToolStripMenuItems = new List<ToolStripMenuItem>();

        /// <summary>
        /// Dialogs created on first use and then reused, so whatever state a dialog holds carries
        /// over between openings.
        /// </summary>
        FormOptions formOptions;
        FormRegistration formRegistration;
        FormSplash formSplash;


        public FormMain()
        {
            // The splash status is updated at each stage so start-up progress is shown while this
            // constructor runs.
            FormSplash.SetStatus("Initializing main window...");

            // Must come first: the designer creates dockManager, the menu items and the image
            // lists that the later steps in this constructor use.
            InitializeComponent();
            
            // Finish loading cursors
            cursor_Hand = new Cursor(GetType(), "Resources.Cursor_Hand.cur");
            // Each name is an embedded resource looked up relative to this type's namespace; a
            // missing resource makes the Cursor constructor throw and stops the window from being
            // built.
            cursor_HandGrab = new Cursor(GetType(), "Resources.Cursor_HandGrab.cur");
            cursor_ArrowPan = new Cursor(GetType(), "Resources.Cursor_ArrowHorizontalResizer.cur");
            cursor_ArrowSelect = new Cursor(GetType(), "Resources.Cursor_ArrowIBeam.cur");

            // Initialize forms
            formAccountList = new FormAccountList(this, controller);
            // Each child window receives both this form and the shared controller before
            // controller.Link(this) runs.
            formNameTable = new FormNameTable(this, controller);
            formCatTree = new FormCatTree(this, controller);
            formRegister = new FormRegister(this, controller);
            formReport = new FormReport(this, controller);

            //the form is now initialized, so we can feed the links created over in /controller/ back into it
            controller.Link(this);
            
            //update the visible sections of report
            controller.ViewRefreshReport();

            FormSplash.SetStatus("Docking windows...");
            // Dock windows
            DockManager.FastMoveDraw = false;
            // Set on the DockManager class, so it affects every DockManager instance, not only
            // this form's dockManager.
            DockManager.Style = DockVisualStyle.VisualStudio2005;  // dockstyle =/= dock

            // The account list is docked left first; its HostContainer is then used to stack the
            // category tree and name table below it in the same column.
            dockManager.DockWindow(formAccountList, DockStyle.Left);
            formAccountList.HostContainer.DockWindow(formCatTree, DockStyle.Bottom);
            formAccountList.HostContainer.DockWindow(formNameTable, DockStyle.Bottom);

            // Set initial splitter positions
            formAccountList.HostContainer.Width = (int)(0.35 * Width);
            // Sizes are fractions of the form's outer size at construction time; with a width of
            // 1272, for example, 0.35 gives (int)445.2 = 445 pixels for the left column.
            formCatTree.HostContainer.Height = (int)(0.5 * Height);
            formNameTable.HostContainer.Height = (int)(0.25 * Height);


            // The register is docked along the bottom and the report fills what is left; the
            // register's height is then set to 30% of the form height.
            dockManager.DockWindow(formRegister, DockStyle.Bottom);
            dockManager.DockWindow(formReport, DockStyle.Fill);
            formRegister.HostContainer.Height = (int)(0.3 * Height);

            FormSplash.SetStatus("Registering list views and controllers...");
            formRegister.ChangeListRegisterColumns();

            formAccountList.BeautifyColumnHeaders();
            formRegister.BeautifyColumnHeaders();
            formNameTable.BeautifyColumnHeaders();

            // The purchase item is enabled only while no registration is recorded; the Register
            // handler does not update it afterwards.
            purchaseRamenNowToolStripMenuItem.Enabled = !RegistrationHandler.IsRegistered;
        }

        // Form Events
        #region

        private void MainWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The controller decides whether the window may close; if it returns false, cancelling
            // the event keeps the window and the open project as they are.
            if (controller.ExecCloseMainWindow()) return;

            e.Cancel = true;
        }

        private void dockManager_Paint(object sender, PaintEventArgs e)
        {}


        //File menu
        #region

        private void Menu_File_NewProject_Click(object sender, EventArgs e)
        {            
            controller.ExecNewProject();
        }

        private void Menu_File_OpenProject_Click(object sender, EventArgs e)
        {
            controller.ExecOpenProject();
        }
        private void Menu_File_SaveProject_Click(object sender, EventArgs e)
        {
            controller.ExecSaveProject();
        }

        private void Menu_File_SaveProjectAs_Click(object sender, EventArgs e)
        {
            controller.ExecSaveProjectAs();
        }

        private void Menu_File_CloseProject_Click(object sender, EventArgs e)
        {
            controller.ExecCloseProject();
        }

        private void Menu_File_ImportOFX_Click(object sender, EventArgs e)
        {            
            controller.ExecImportOFX();
        }


        #endregion

        #endregion

        // View menu
        #region
        private void Menu_View_DropDownOpening(object sender, EventArgs e)
        {
            // The checks are reread from each window's IsVisible every time the menu opens, so
            // they stay correct even when a window was shown or hidden some other way.
            reportToolStripMenuItem.Checked = formReport.IsVisible;
            registerToolStripMenuItem.Checked = formRegister.IsVisible;
            nameTableToolStripMenuItem.Checked = formNameTable.IsVisible;
            categoryTreeToolStripMenuItem.Checked = formCatTree.IsVisible;
            accountListToolStripMenuItem.Checked = formAccountList.IsVisible;
        }

        private void Menu_View_AccountList_Click(object sender, EventArgs e)
        {
            // Each View handler flips the window's current visibility and sets the clicked item's
            // check to the new value; all five handlers follow the same pattern.
            bool bSetVisible = !formAccountList.IsVisible;
            formAccountList.IsVisible = bSetVisible;
            (sender as ToolStripMenuItem).Checked = bSetVisible;
        }

        private void Menu_View_NameTable_Click(object sender, EventArgs e)
        {
            bool bSetVisible = !formNameTable.IsVisible;
            formNameTable.IsVisible = bSetVisible;
            (sender as ToolStripMenuItem).Checked = bSetVisible;
        }

        private void Menu_View_CatTree_Click(object sender, EventArgs e)
        {
            bool bSetVisible = !formCatTree.IsVisible;
            formCatTree.IsVisible = bSetVisible;
            (sender as ToolStripMenuItem).Checked = bSetVisible;
        }

        private void Menu_View_Register_Click(object sender, EventArgs e)
        {
            bool bSetVisible = !formRegister.IsVisible;
            formRegister.IsVisible = bSetVisible;
            (sender as ToolStripMenuItem).Checked = bSetVisible;
        }

        private void Menu_View_Report_Click(object sender, EventArgs e)
        {
            bool bSetVisible = !formReport.IsVisible;
            formReport.IsVisible = bSetVisible;
            (sender as ToolStripMenuItem).Checked = bSetVisible;
        }

        #endregion

        // Tools menu
        #region
        private void Menu_Tools_Options_Click(object sender, EventArgs e)
        {
            // FormOptions is created with no arguments and shown modally; anything it changes must
            // go through its own code, since nothing is read back here.
            if (formOptions == null)
                formOptions = new FormOptions();

            formOptions.ShowDialog();
        }

        private void Menu_Tools_Register_Click(object sender, EventArgs e)
        {
            if (formRegistration == null)
                formRegistration = new FormRegistration();

            // Only OK continues; the key is written to the settings and saved before it is
            // checked, so an invalid key is stored too.
            if (formRegistration.ShowDialog() == DialogResult.OK)
            {
                Settings.Default.RegistrationKey = formRegistration.RegistrationKey;
                Settings.Default.Save();

                // The stored key is applied; the returned flag says whether registration info
                // changed, and IsRegistered gives the result. An invalid key always produces the
                // message, even when nothing changed.
                bool bRegInfoChanged = RegistrationHandler.UpdateRegistrationFromKey(Settings.Default.RegistrationKey);
                if (!RegistrationHandler.IsRegistered) MessageBox.Show("Invalid registration key.");
                // The controller is notified only when the registration info changed, so entering
                // the same key again does not trigger it.
                if (bRegInfoChanged)
                {
                    if (RegistrationHandler.IsRegistered) MessageBox.Show("Thank you for registering Ramen.");
                    controller.RegistrationChanged();
                }
            }
        }

        private void Menu_Tools_Purchase_Click(object sender, EventArgs e)
        {
            controller.ExecPurchaseViaKagi();
        }

        private void Menu_Help_About_Click(object sender, EventArgs e)
        {
            // The same splash form type is reused as the About box and kept after its first
            // creation.
            if (formSplash == null)
                formSplash = new FormSplash();

            formSplash.ShowDialog();
        }

        private void Menu_Tools_DebugOFX_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Title = "Debug OFX file";
            // The dialog starts in the saved OFX import folder, or in the user's Personal folder
            // when that setting is empty; RestoreDirectory stops the choice from changing the
            // process's current directory.
            dialog.InitialDirectory = Settings.Default.DirectoryOFXImport != "" ? Settings.Default.DirectoryOFXImport : Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            dialog.Filter = "OFX files (*.ofx)|*.ofx|All files (*.*)|*.*";
            dialog.FilterIndex = 1;
            dialog.RestoreDirectory = true;

            if (dialog.ShowDialog() == DialogResult.OK)
            {

                // The chosen file is loaded and shown twice, as a tree and as readable text, in a
                // modeless debug window; nothing is imported into the project.
                OFXFile file = new OFXFile(dialog.FileName);
                DebugWindow dwindow = new DebugWindow();
                file.DebugPopulateTreeView(dwindow.treeView1);
                dwindow.textBox1.Text = file.DebugConvertToHumanReadable();
                dwindow.Show();
            }

        }
        #endregion

        private void TSMI_PanMode_Click(object sender, EventArgs e)
        {
            // Pan and select are exclusive modes sharing one plotter flag, so each item sets it
            // explicitly rather than toggling.
            controller.plotter.SetOptionPanNotSelect(true);
        }

        private void TSMI_SelectMode_Click(object sender, EventArgs e)
        {
            controller.plotter.SetOptionPanNotSelect(false);
        }

        private void TSMI_PlotAllAccounts_Click(object sender, EventArgs e)
        {
            controller.plotter.ToggleOptionAllAccounts();
        }

        private void TSMI_DifferentialMode_Click(object sender, EventArgs e)
        {
            controller.plotter.ToggleOptionDifferentialMode();
        }

        private void TSMI_KernelSize_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            ToolStripMenuItem parentItem = sender as ToolStripMenuItem;
            // The clicked item's position in the submenu gives the kernel size: the item labelled
            // "3" is at index 2 and sends 3, so the values run from 1 to 14.
            int index = parentItem.DropDownItems.IndexOf(e.ClickedItem);
            controller.plotter.SetOptionKernelSize(index+1);
        }

        private void TSMI_ShowSegmentsOfCoverage_Click(object sender, EventArgs e)
        {
            controller.plotter.ToggleOptionShowSegmentsOfCoverage();
        }

        private void TSMI_ZoomMode_Click(object sender, EventArgs e)
        {
            controller.plotter.ToggleOptionZoomMode();
        }

        private void TSMI_RecenterChart_Click(object sender, EventArgs e)
        {
            controller.plotter.RecenterChart();
        }

        private void TSMI_MoreGeneral_Click(object sender, EventArgs e)
        {
            controller.plotter.MoreGeneral();
        }

        private void TSMI_MoreSpecific_Click(object sender, EventArgs e)
        {
            controller.plotter.MoreSpecific();
        }

        private void TSMI_BarChart_Click(object sender, EventArgs e)
        {
            controller.plotter.SetOptionBarNotPie(true);
        }

        private void TSMI_PieChart_Click(object sender, EventArgs e)
        {
            controller.plotter.SetOptionBarNotPie(false);
        }

        private void TSMI_PlotBlack_Click(object sender, EventArgs e)
        {
            controller.plotter.ToggleOptionPlotBlack();
        }

        private void TSMI_FontSize_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            ToolStripMenuItem parentItem = sender as ToolStripMenuItem;
            // The font-size index is passed unchanged, 0 for Smallest up to 4 for Biggest.
            int index = parentItem.DropDownItems.IndexOf(e.ClickedItem);
            controller.plotter.SetOptionFontSize(index);
        }

        private void TSMI_HideZeroBarsNow_Click(object sender, EventArgs e)
        {
            controller.plotter.HideZeroBarsNow();
        }

        private void TSMI_HideZeroBarsAutomatically_Click(object sender, EventArgs e)
        {
            controller.plotter.ToggleOptionHideZeroBarsAutomatically();
        }

        private void TSMI_ShrinkScaleNow_Click(object sender, EventArgs e)
        {
            controller.plotter.ShrinkScaleNow();
        }

        private void TSMI_ShrinkScaleAutomatically_Click(object sender, EventArgs e)
        {
            controller.plotter.ToggleOptionShrinkScaleAutomatically();
        }
        

        /// <summary>
        /// Copies a plotter setting into the Report menu. SupplementalInt above zero means on for
        /// the boolean buttons, and is a zero-based submenu index for Kernel and FontSize.
        /// </summary>
        internal void SetReportToolBarCheckState(FormReport.ToolBarButtonID button, int SupplementalInt)
        {
            switch(button)
            {
                case FormReport.ToolBarButtonID.AllAccounts:
                    TSMI_PlotAllAccounts.Checked = SupplementalInt > 0 ? true : false;
                break;

                case FormReport.ToolBarButtonID.DifferentialMode:
                    TSMI_DifferentialMode.Checked = SupplementalInt > 0 ? true : false;
                    // Kernel size can be chosen only in differential mode, and plotting all
                    // accounts is disabled while differential mode is on.
                    TSMI_KernelSize.Enabled = TSMI_DifferentialMode.Checked;
                    TSMI_PlotAllAccounts.Enabled = !TSMI_DifferentialMode.Checked;
                break;

                case FormReport.ToolBarButtonID.ShowSegmentsOfCoverage:
                    TSMI_ShowSegmentsOfCoverage.Checked = SupplementalInt > 0 ? true : false;
                break;

                case FormReport.ToolBarButtonID.PanNotSelect:
                    TSMI_PanMode.Checked = SupplementalInt > 0 ? true : false;
                    TSMI_SelectMode.Checked = SupplementalInt > 0 ? false : true;
                break;

                case FormReport.ToolBarButtonID.ZoomMode:
                    // Zoom mode has no check mark; its icon and text swap between the
                    // horizontal/vertical and horizontal-only forms.
                    TSMI_ZoomMode.Image = SupplementalInt > 0 ? Resources.magnifier_hv32 : Resources.magnifier_h32;
                    TSMI_ZoomMode.Text = "Zoom mode currently: " + (SupplementalInt > 0 ? "horizontal/vertical" : "horizontal") + " (click to switch)";
                break;

                case FormReport.ToolBarButtonID.BarNotPie:
                    TSMI_PieChart.Checked = SupplementalInt > 0 ? false : true;
                    TSMI_BarChart.Checked = SupplementalInt > 0 ? true : false;
                    // Plot black applies only to pie charts, and the four zero-bar and scale items
                    // only to bar charts, so their enabled state follows the chart type.
                    TSMI_PlotBlack.Enabled = TSMI_PieChart.Checked;

                    TSMI_ShrinkScaleNow.Enabled = TSMI_BarChart.Checked;
                    TSMI_HideZeroBarsNow.Enabled = TSMI_BarChart.Checked;
                    TSMI_ShrinkScaleAutomatically.Enabled = TSMI_BarChart.Checked;
                    TSMI_HideZeroBarsAutomatically.Enabled = TSMI_BarChart.Checked;
                break;

                case FormReport.ToolBarButtonID.PlotBlack:
                    TSMI_PlotBlack.Checked = SupplementalInt > 0 ? true : false;
                break;

                case FormReport.ToolBarButtonID.HideZerobars:
                    TSMI_HideZeroBarsAutomatically.Checked = SupplementalInt > 0 ? true : false;
                break;

                case FormReport.ToolBarButtonID.ShrinkScale:
                    TSMI_ShrinkScaleAutomatically.Checked = SupplementalInt > 0 ? true : false;
                break;

                case FormReport.ToolBarButtonID.Kernel:
                    // All checks are cleared first so that exactly one item ends up checked; an
                    // index out of range, such as -1 or 14, leaves none checked.
                    for (int i=0;i<TSMI_KernelSize.DropDownItems.Count;i++)
                        ((TSMI_KernelSize.DropDownItems[i]) as ToolStripMenuItem).Checked = false;

                    if (0 <= SupplementalInt && SupplementalInt < TSMI_KernelSize.DropDownItems.Count)
                        ((TSMI_KernelSize.DropDownItems[SupplementalInt]) as ToolStripMenuItem).Checked = true;
                break;

                case FormReport.ToolBarButtonID.FontSize:
                // Same clear-then-check pattern as the kernel submenu, over its five size items.
                for (int i = 0; i < TSMI_FontSize.DropDownItems.Count; i++)
                    ((TSMI_FontSize.DropDownItems[i]) as ToolStripMenuItem).Checked = false;

                if (0 <= SupplementalInt && SupplementalInt < TSMI_FontSize.DropDownItems.Count)
                    ((TSMI_FontSize.DropDownItems[SupplementalInt]) as ToolStripMenuItem).Checked = true;
                break;


                // Button IDs not listed here leave the menu unchanged.
                default:
                    return;
                
            }
        }

        private void Menu_File_Exit_Click(object sender, EventArgs e)
        {
            // Goes through the normal close path, so MainWindow_FormClosing can still cancel the
            // exit.
            Close();
        }

        private void FormMain_Shown(object sender, EventArgs e)
        {
            // Runs on Shown rather than in the constructor, so the project reloads only once the
            // window is on screen; the splash is hidden after the reload returns.
            controller.ExecReloadOnStartup();
            FormSplash.SetStatus("Loaded");
            FormSplash.HideSplash();
        }

        private void Menu_Help_OpenSampleProject_Click(object sender, EventArgs e)
        {
            controller.ExecOpenSampleProject();
        }

        private void Menu_Help_OpenHelpPages_Click(object sender, EventArgs e)
        {
            try
            {
                // The relative path is resolved against the process's current directory; if it
                // cannot be opened, the exception text is shown with a pointer to online help.
                Process.Start(@"./Help/ramen_help.htm");
            }
            catch (Exception exc)
            {
                MessageBox.Show(String.Format("There was a problem opening the local help file. " +
                                "You can visit http://www.vendor.example for online help.\r\n\r\nMore information: {0}", exc.Message));
            }
        }

        private void Menu_Help_GotoWebsite_Click(object sender, EventArgs e)
        {
            // Opens the website through the shell; failures are reported in a message box instead
            // of being thrown.
            try { Process.Start("http://vendor.example"); }
            catch (Exception exc) { MessageBox.Show(String.Format("There was a problem opening the website. You can visit " +
                                    "http://www.vendor.example.\r\n\r\nMore information: {0}", exc.Message) ); }
        }

        private void Menu_Tools_Clean_Click(object sender, EventArgs e)
        {
            controller.ExecCleanNameTableAndCatTree();
        }


        #region Windows Form Designer generated code

        /// <summary>
        /// Owns the image lists and dockManager that the designer code creates, so disposing it in
        /// Dispose releases them along with the form.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem importOFXToolStripMenuItem;
        private ToolStripMenuItem openProjectToolStripMenuItem;
        private ToolStripMenuItem newProjectToolStripMenuItem;
        private ToolStripMenuItem closeProjectToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem saveProjectToolStripMenuItem;
        private ToolStripMenuItem saveProjectAsToolStripMenuItem;
        private StatusStrip statusStrip1;
        private ImageList imageListAccountLarge;
        private ImageList imageListAccountSmall;
        internal ToolStripStatusLabel toolStripStatusLabel1;
        private ToolStripMenuItem viewToolStripMenuItem;
        private DockManager dockManager;
        private Panel panel1;
        private ToolStripMenuItem accountListToolStripMenuItem;
        private ToolStripMenuItem nameTableToolStripMenuItem;
        private ToolStripMenuItem categoryTreeToolStripMenuItem;
        private ToolStripMenuItem registerToolStripMenuItem;
        private ToolStripMenuItem reportToolStripMenuItem;
        internal ImageList imageList16;
        internal ImageList imageListCategorySmall;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem aboutToolStripMenuItem;
        private ToolStripMenuItem toolsToolStripMenuItem;
        private ToolStripMenuItem optionsToolStripMenuItem;
        private ToolStripMenuItem reportToolStripMenuItem1;
        private ToolStripMenuItem TSMI_PanMode;
        private ToolStripMenuItem TSMI_SelectMode;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem TSMI_PlotAllAccounts;
        private ToolStripSeparator toolStripMenuItem3;
        private ToolStripMenuItem TSMI_DifferentialMode;
        /// <summary>
        /// The submenu has fourteen items labelled 1 to 14; their order is what gives the values
        /// used by the kernel-size handler and SetReportToolBarCheckState.
        /// </summary>
        private ToolStripMenuItem TSMI_KernelSize;
        private ToolStripSeparator toolStripMenuItem4;
        private ToolStripMenuItem TSMI_ShowSegmentsOfCoverage;
        private ToolStripMenuItem toolStripMenuItem6;
        private ToolStripMenuItem toolStripMenuItem7;
        private ToolStripMenuItem toolStripMenuItem8;
        private ToolStripMenuItem toolStripMenuItem9;
        private ToolStripMenuItem toolStripMenuItem10;
        private ToolStripMenuItem toolStripMenuItem11;
        private ToolStripMenuItem toolStripMenuItem12;
        private ToolStripMenuItem toolStripMenuItem13;
        private ToolStripMenuItem toolStripMenuItem14;
        private ToolStripMenuItem toolStripMenuItem15;
        private ToolStripMenuItem toolStripMenuItem16;
        private ToolStripMenuItem toolStripMenuItem17;
        private ToolStripMenuItem toolStripMenuItem18;
        private ToolStripMenuItem toolStripMenuItem19;
        private ToolStripSeparator toolStripMenuItem5;
        private ToolStripMenuItem TSMI_MoreGeneral;
        private ToolStripMenuItem TSMI_MoreSpecific;
        private ToolStripSeparator toolStripMenuItem20;
        private ToolStripMenuItem TSMI_BarChart;
        private ToolStripMenuItem TSMI_PieChart;
        private ToolStripMenuItem TSMI_PlotBlack;
        /// <summary>
        /// The submenu has five items, Smallest to Biggest, whose positions 0 to 4 are the
        /// font-size values.
        /// </summary>
        private ToolStripMenuItem TSMI_FontSize;
        private ToolStripMenuItem TSMI_HideZeroBarsNow;
        private ToolStripMenuItem TSMI_HideZeroBarsAutomatically;
        private ToolStripMenuItem TSMI_ShrinkScaleNow;
        private ToolStripMenuItem TSMI_ShrinkScaleAutomatically;
        private ToolStripSeparator toolStripMenuItem21;
        private ToolStripSeparator toolStripMenuItem22;
        private ToolStripSeparator toolStripMenuItem23;
        private ToolStripSeparator toolStripMenuItem24;
        private ToolStripMenuItem smallestToolStripMenuItem;
        private ToolStripMenuItem smallToolStripMenuItem;
        private ToolStripMenuItem mediumToolStripMenuItem;
        private ToolStripMenuItem bigToolStripMenuItem;
        private ToolStripMenuItem biggestToolStripMenuItem;
        private ToolStripMenuItem TSMI_ZoomMode;
        private ToolStripMenuItem TSMI_RecenterChart;
        private ToolStripSeparator toolStripMenuItem25;
        private ToolStripMenuItem exitToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem26;
        private ToolStripMenuItem registerRamenToolStripMenuItem;
        private ToolStripMenuItem openSampleProjectToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem27;
        private ToolStripMenuItem helpPagesToolStripMenuItem;

        private ToolStripSeparator toolStripMenuItem28;
        private ToolStripSeparator toolStripMenuItem29;
        private ToolStripMenuItem cleanNameTableAndCategoryTreeToolStripMenuItem;
        private ToolStripMenuItem debugOFXFileToolStripMenuItem;
        internal ToolStripMenuItem purchaseRamenNowToolStripMenuItem;
        private ToolStripMenuItem httpdralalorcomToolStripMenuItem;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Components are disposed only when Dispose is called explicitly; finalizer calls skip
            // them and go straight to the base class.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-built layout: layout is suspended while menus, submenus, image lists,
        /// dockManager and event handlers are wired, then resumed. The View items start checked
        /// because every child window begins visible.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newProjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openProjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveProjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveProjectAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closeProjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.importOFXToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem25 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.accountListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nameTableToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.categoryTreeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.registerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.reportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.reportToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.TSMI_PanMode = new System.Windows.Forms.ToolStripMenuItem();
            this.TSMI_SelectMode = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.TSMI_PlotAllAccounts = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.TSMI_DifferentialMode = new System.Windows.Forms.ToolStripMenuItem();
            this.TSMI_KernelSize = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem10 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem11 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem12 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem13 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem14 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem15 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem16 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem17 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem18 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem19 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.TSMI_ShowSegmentsOfCoverage = new System.Windows.Forms.ToolStripMenuItem();
            this.TSMI_ZoomMode = new System.Windows.Forms.ToolStripMenuItem();
            this.TSMI_RecenterChart = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.TSMI_MoreGeneral = new System.Windows.Forms.ToolStripMenuItem();
            this.TSMI_MoreSpecific = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem20 = new System.Windows.Forms.ToolStripSeparator();
            this.TSMI_BarChart = new System.Windows.Forms.ToolStripMenuItem();
            this.TSMI_PieChart = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem21 = new System.Windows.Forms.ToolStripSeparator();
            this.TSMI_PlotBlack = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem22 = new System.Windows.Forms.ToolStripSeparator();
            this.TSMI_FontSize = new System.Windows.Forms.ToolStripMenuItem();
            this.smallestToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.smallToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mediumToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bigToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.biggestToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem23 = new System.Windows.Forms.ToolStripSeparator();
            this.TSMI_HideZeroBarsNow = new System.Windows.Forms.ToolStripMenuItem();
            this.TSMI_HideZeroBarsAutomatically = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem24 = new System.Windows.Forms.ToolStripSeparator();
            this.TSMI_ShrinkScaleNow = new System.Windows.Forms.ToolStripMenuItem();
            this.TSMI_ShrinkScaleAutomatically = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem29 = new System.Windows.Forms.ToolStripSeparator();
            this.cleanNameTableAndCategoryTreeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.debugOFXFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem26 = new System.Windows.Forms.ToolStripSeparator();
            this.registerRamenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.purchaseRamenNowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpPagesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.httpdralalorcomToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem28 = new System.Windows.Forms.ToolStripSeparator();
            this.openSampleProjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem27 = new System.Windows.Forms.ToolStripSeparator();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.imageListAccountLarge = new System.Windows.Forms.ImageList(this.components);
            this.imageListAccountSmall = new System.Windows.Forms.ImageList(this.components);
            this.dockManager = new DockDotNET.DockManager(this.components);
            this.imageListCategorySmall = new System.Windows.Forms.ImageList(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.imageList16 = new System.Windows.Forms.ImageList(this.components);
            this.menuStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.reportToolStripMenuItem1,
            this.toolsToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(1272, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newProjectToolStripMenuItem,
            this.openProjectToolStripMenuItem,
            this.saveProjectToolStripMenuItem,
            this.saveProjectAsToolStripMenuItem,
            this.closeProjectToolStripMenuItem,
            this.toolStripMenuItem1,
            this.importOFXToolStripMenuItem,
            this.toolStripMenuItem25,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(35, 20);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // newProjectToolStripMenuItem
            // 
            this.newProjectToolStripMenuItem.Name = "newProjectToolStripMenuItem";
            this.newProjectToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.newProjectToolStripMenuItem.Text = "New project";
            this.newProjectToolStripMenuItem.Click += new System.EventHandler(this.Menu_File_NewProject_Click);
            // 
            // openProjectToolStripMenuItem
            // 
            this.openProjectToolStripMenuItem.Name = "openProjectToolStripMenuItem";
            this.openProjectToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.openProjectToolStripMenuItem.Text = "Open project...";
            this.openProjectToolStripMenuItem.Click += new System.EventHandler(this.Menu_File_OpenProject_Click);
            // 
            // saveProjectToolStripMenuItem
            // 
            this.saveProjectToolStripMenuItem.Name = "saveProjectToolStripMenuItem";
            this.saveProjectToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.saveProjectToolStripMenuItem.Text = "Save project";
            this.saveProjectToolStripMenuItem.Click += new System.EventHandler(this.Menu_File_SaveProject_Click);
            // 
            // saveProjectAsToolStripMenuItem
            // 
            this.saveProjectAsToolStripMenuItem.Name = "saveProjectAsToolStripMenuItem";
            this.saveProjectAsToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.saveProjectAsToolStripMenuItem.Text = "Save project as...";
            this.saveProjectAsToolStripMenuItem.Click += new System.EventHandler(this.Menu_File_SaveProjectAs_Click);
            // 
            // closeProjectToolStripMenuItem
            // 
            this.closeProjectToolStripMenuItem.Name = "closeProjectToolStripMenuItem";
            this.closeProjectToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.closeProjectToolStripMenuItem.Text = "Close project";
            this.closeProjectToolStripMenuItem.Click += new System.EventHandler(this.Menu_File_CloseProject_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(169, 6);
            // 
            // importOFXToolStripMenuItem
            // 
            this.importOFXToolStripMenuItem.Name = "importOFXToolStripMenuItem";
            this.importOFXToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.importOFXToolStripMenuItem.Text = "Import OFX...";
            this.importOFXToolStripMenuItem.Click += new System.EventHandler(this.Menu_File_ImportOFX_Click);
            // 
            // toolStripMenuItem25
            // 
            this.toolStripMenuItem25.Name = "toolStripMenuItem25";
            this.toolStripMenuItem25.Size = new System.Drawing.Size(169, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.Menu_File_Exit_Click);
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.accountListToolStripMenuItem,
            this.nameTableToolStripMenuItem,
            this.categoryTreeToolStripMenuItem,
            this.registerToolStripMenuItem,
            this.reportToolStripMenuItem});
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            this.viewToolStripMenuItem.Size = new System.Drawing.Size(41, 20);
            this.viewToolStripMenuItem.Text = "View";
            this.viewToolStripMenuItem.DropDownOpening += new System.EventHandler(this.Menu_View_DropDownOpening);
            // 
            // accountListToolStripMenuItem
            // 
            this.accountListToolStripMenuItem.Checked = true;
            this.accountListToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.accountListToolStripMenuItem.Name = "accountListToolStripMenuItem";
            this.accountListToolStripMenuItem.Size = new System.Drawing.Size(155, 22);
            this.accountListToolStripMenuItem.Text = "Account List";
            this.accountListToolStripMenuItem.Click += new System.EventHandler(this.Menu_View_AccountList_Click);
            // 
            // nameTableToolStripMenuItem
            // 
            this.nameTableToolStripMenuItem.Checked = true;
            this.nameTableToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.nameTableToolStripMenuItem.Name = "nameTableToolStripMenuItem";
            this.nameTableToolStripMenuItem.Size = new System.Drawing.Size(155, 22);
            this.nameTableToolStripMenuItem.Text = "Name Table";
            this.nameTableToolStripMenuItem.Click += new System.EventHandler(this.Menu_View_NameTable_Click);
            // 
            // categoryTreeToolStripMenuItem
            // 
            this.categoryTreeToolStripMenuItem.Checked = true;
            this.categoryTreeToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.categoryTreeToolStripMenuItem.Name = "categoryTreeToolStripMenuItem";
            this.categoryTreeToolStripMenuItem.Size = new System.Drawing.Size(155, 22);
            this.categoryTreeToolStripMenuItem.Text = "Category Tree";
            this.categoryTreeToolStripMenuItem.Click += new System.EventHandler(this.Menu_View_CatTree_Click);
            // 
            // registerToolStripMenuItem
            // 
            this.registerToolStripMenuItem.Checked = true;
            this.registerToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.registerToolStripMenuItem.Name = "registerToolStripMenuItem";
            this.registerToolStripMenuItem.Size = new System.Drawing.Size(155, 22);
            this.registerToolStripMenuItem.Text = "Register";
            this.registerToolStripMenuItem.Click += new System.EventHandler(this.Menu_View_Register_Click);
            // 
            // reportToolStripMenuItem
            // 
            this.reportToolStripMenuItem.Checked = true;
            this.reportToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.reportToolStripMenuItem.Name = "reportToolStripMenuItem";
            this.reportToolStripMenuItem.Size = new System.Drawing.Size(155, 22);
            this.reportToolStripMenuItem.Text = "Report";
            this.reportToolStripMenuItem.Click += new System.EventHandler(this.Menu_View_Report_Click);
            // 
            // reportToolStripMenuItem1
            // 
            this.reportToolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.TSMI_PanMode,
            this.TSMI_SelectMode,
            this.toolStripMenuItem2,
            this.TSMI_PlotAllAccounts,
            this.toolStripMenuItem3,
            this.TSMI_DifferentialMode,
            this.TSMI_KernelSize,
            this.toolStripMenuItem4,
            this.TSMI_ShowSegmentsOfCoverage,
            this.TSMI_ZoomMode,
            this.TSMI_RecenterChart,
            this.toolStripMenuItem5,
            this.TSMI_MoreGeneral,
            this.TSMI_MoreSpecific,
            this.toolStripMenuItem20,
            this.TSMI_BarChart,
            this.TSMI_PieChart,
            this.toolStripMenuItem21,
            this.TSMI_PlotBlack,
            this.toolStripMenuItem22,
            this.TSMI_FontSize,
            this.toolStripMenuItem23,
            this.TSMI_HideZeroBarsNow,
            this.TSMI_HideZeroBarsAutomatically,
            this.toolStripMenuItem24,
            this.TSMI_ShrinkScaleNow,
            this.TSMI_ShrinkScaleAutomatically});
            this.reportToolStripMenuItem1.Name = "reportToolStripMenuItem1";
            this.reportToolStripMenuItem1.Size = new System.Drawing.Size(52, 20);
            this.reportToolStripMenuItem1.Text = "Report";
            // 
            // TSMI_PanMode
            // 
            this.TSMI_PanMode.Image = global::ramen.Properties.Resources.Icon_Hand16;
            this.TSMI_PanMode.Name = "TSMI_PanMode";
            this.TSMI_PanMode.Size = new System.Drawing.Size(316, 22);
            this.TSMI_PanMode.Text = "Pan mode";
            this.TSMI_PanMode.Click += new System.EventHandler(this.TSMI_PanMode_Click);
            // 
            // TSMI_SelectMode
            // 
            this.TSMI_SelectMode.Image = global::ramen.Properties.Resources.Icon_SelectMode16;
            this.TSMI_SelectMode.Name = "TSMI_SelectMode";
            this.TSMI_SelectMode.Size = new System.Drawing.Size(316, 22);
            this.TSMI_SelectMode.Text = "Select mode";
            this.TSMI_SelectMode.Click += new System.EventHandler(this.TSMI_SelectMode_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(313, 6);
            // 
            // TSMI_PlotAllAccounts
            // 
            this.TSMI_PlotAllAccounts.Image = global::ramen.Properties.Resources.Icon_MultipleAccounts32;
            this.TSMI_PlotAllAccounts.Name = "TSMI_PlotAllAccounts";
            this.TSMI_PlotAllAccounts.Size = new System.Drawing.Size(316, 22);
            this.TSMI_PlotAllAccounts.Text = "Plot all accounts";
            this.TSMI_PlotAllAccounts.Click += new System.EventHandler(this.TSMI_PlotAllAccounts_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(313, 6);
            // 
            // TSMI_DifferentialMode
            // 
            this.TSMI_DifferentialMode.Image = global::ramen.Properties.Resources.Icon_DifferentialMode16;
            this.TSMI_DifferentialMode.Name = "TSMI_DifferentialMode";
            this.TSMI_DifferentialMode.Size = new System.Drawing.Size(316, 22);
            this.TSMI_DifferentialMode.Text = "Differential mode";
            this.TSMI_DifferentialMode.Click += new System.EventHandler(this.TSMI_DifferentialMode_Click);
            // 
            // TSMI_KernelSize
            // 
            this.TSMI_KernelSize.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem6,
            this.toolStripMenuItem7,
            this.toolStripMenuItem8,
            this.toolStripMenuItem9,
            this.toolStripMenuItem10,
            this.toolStripMenuItem11,
            this.toolStripMenuItem12,
            this.toolStripMenuItem13,
            this.toolStripMenuItem14,
            this.toolStripMenuItem15,
            this.toolStripMenuItem16,
            this.toolStripMenuItem17,
            this.toolStripMenuItem18,
            this.toolStripMenuItem19});
            this.TSMI_KernelSize.Image = global::ramen.Properties.Resources.Icon_kernel32;
            this.TSMI_KernelSize.Name = "TSMI_KernelSize";
            this.TSMI_KernelSize.Size = new System.Drawing.Size(316, 22);
            this.TSMI_KernelSize.Text = "Kernel size...";
            this.TSMI_KernelSize.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.TSMI_KernelSize_DropDownItemClicked);
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Size = new System.Drawing.Size(97, 22);
            this.toolStripMenuItem6.Text = "1";
            // 
            // toolStripMenuItem7
            // 
            this.toolStripMenuItem7.Name = "toolStripMenuItem7";
            this.toolStripMenuItem7.Size = new System.Drawing.Size(97, 22);
            this.toolStripMenuItem7.Text = "2";
            // 
            // toolStripMenuItem8
            // 
            this.toolStripMenuItem8.Name = "toolStripMenuItem8";
            this.toolStripMenuItem8.Size = new System.Drawing.Size(97, 22);
            this.toolStripMenuItem8.Text = "3";
            // 
            // toolStripMenuItem9
            // 
            this.toolStripMenuItem9.Name = "toolStripMenuItem9";
            this.toolStripMenuItem9.Size = new System.Drawing.Size(97, 22);
            this.toolStripMenuItem9.Text = "4";
            // 
            // toolStripMenuItem10
            // 
            this.toolStripMenuItem10.Name = "toolStripMenuItem10";
            this.toolStripMenuItem10.Size = new System.Drawing.Size(97, 22);
            this.toolStripMenuItem10.Text = "5";
            // 
            // toolStripMenuItem11
            // 
            this.toolStripMenuItem11.Name = "toolStripMenuItem11";
            this.toolStripMenuItem11.Size = new System.Drawing.Size(97, 22);
            this.toolStripMenuItem11.Text = "6";
            // 
            // toolStripMenuItem12
            // 
            this.toolStripMenuItem12.Name = "toolStripMenuItem12";
            this.toolStripMenuItem12.Size = new System.Drawing.Size(97, 22);
            this.toolStripMenuItem12.Text = "7";
            // 
            // toolStripMenuItem13
            // 
            this.toolStripMenuItem13.Name = "toolStripMenuItem13";
            this.toolStripMenuItem13.Size = new System.Drawing.Size(97, 22);
            this.toolStripMenuItem13.Text = "8";
            // 
            // toolStripMenuItem14
            // 
            this.toolStripMenuItem14.Name = "toolStripMenuItem14";
            this.toolStripMenuItem14.Size = new System.Drawing.Size(97, 22);
            this.toolStripMenuItem14.Text = "9";
            // 
            // toolStripMenuItem15
            // 
            this.toolStripMenuItem15.Name = "toolStripMenuItem15";
            this.toolStripMenuItem15.Size = new System.Drawing.Size(97, 22);
            this.toolStripMenuItem15.Text = "10";
            // 
            // toolStripMenuItem16
            // 
            this.toolStripMenuItem16.Name = "toolStripMenuItem16";
            this.toolStripMenuItem16.Size = new System.Drawing.Size(97, 22);
            this.toolStripMenuItem16.Text = "11";
            // 
            // toolStripMenuItem17
            // 
            this.toolStripMenuItem17.Name = "toolStripMenuItem17";
            this.toolStripMenuItem17.Size = new System.Drawing.Size(97, 22);
            this.toolStripMenuItem17.Text = "12";
            // 
            // toolStripMenuItem18
            // 
            this.toolStripMenuItem18.Name = "toolStripMenuItem18";
            this.toolStripMenuItem18.Size = new System.Drawing.Size(97, 22);
            this.toolStripMenuItem18.Text = "13";
            // 
            // toolStripMenuItem19
            // 
            this.toolStripMenuItem19.Name = "toolStripMenuItem19";
            this.toolStripMenuItem19.Size = new System.Drawing.Size(97, 22);
            this.toolStripMenuItem19.Text = "14";
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(313, 6);
            // 
            // TSMI_ShowSegmentsOfCoverage
            // 
            this.TSMI_ShowSegmentsOfCoverage.Image = global::ramen.Properties.Resources.segmentofcoverage32;
            this.TSMI_ShowSegmentsOfCoverage.Name = "TSMI_ShowSegmentsOfCoverage";
            this.TSMI_ShowSegmentsOfCoverage.Size = new System.Drawing.Size(316, 22);
            this.TSMI_ShowSegmentsOfCoverage.Text = "Show segments of coverage";
            this.TSMI_ShowSegmentsOfCoverage.Click += new System.EventHandler(this.TSMI_ShowSegmentsOfCoverage_Click);
            // 
            // TSMI_ZoomMode
            // 
            this.TSMI_ZoomMode.Image = global::ramen.Properties.Resources.magnifier_h32;
            this.TSMI_ZoomMode.Name = "TSMI_ZoomMode";
            this.TSMI_ZoomMode.Size = new System.Drawing.Size(316, 22);
            this.TSMI_ZoomMode.Text = "Zoom mode currently: horizontal (click to switch)";
            this.TSMI_ZoomMode.Click += new System.EventHandler(this.TSMI_ZoomMode_Click);
            // 
            // TSMI_RecenterChart
            // 
            this.TSMI_RecenterChart.Image = global::ramen.Properties.Resources.recenterchart32;
            this.TSMI_RecenterChart.Name = "TSMI_RecenterChart";
            this.TSMI_RecenterChart.Size = new System.Drawing.Size(316, 22);
            this.TSMI_RecenterChart.Text = "Recenter chart";
            this.TSMI_RecenterChart.Click += new System.EventHandler(this.TSMI_RecenterChart_Click);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(313, 6);
            // 
            // TSMI_MoreGeneral
            // 
            this.TSMI_MoreGeneral.Image = global::ramen.Properties.Resources.general16;
            this.TSMI_MoreGeneral.Name = "TSMI_MoreGeneral";
            this.TSMI_MoreGeneral.Size = new System.Drawing.Size(316, 22);
            this.TSMI_MoreGeneral.Text = "More general";
            this.TSMI_MoreGeneral.Click += new System.EventHandler(this.TSMI_MoreGeneral_Click);
            // 
            // TSMI_MoreSpecific
            // 
            this.TSMI_MoreSpecific.Image = global::ramen.Properties.Resources.specific16;
            this.TSMI_MoreSpecific.Name = "TSMI_MoreSpecific";
            this.TSMI_MoreSpecific.Size = new System.Drawing.Size(316, 22);
            this.TSMI_MoreSpecific.Text = "More specific";
            this.TSMI_MoreSpecific.Click += new System.EventHandler(this.TSMI_MoreSpecific_Click);
            // 
            // toolStripMenuItem20
            // 
            this.toolStripMenuItem20.Name = "toolStripMenuItem20";
            this.toolStripMenuItem20.Size = new System.Drawing.Size(313, 6);
            // 
            // TSMI_BarChart
            // 
            this.TSMI_BarChart.Image = global::ramen.Properties.Resources.Icon_Bar32;
            this.TSMI_BarChart.Name = "TSMI_BarChart";
            this.TSMI_BarChart.Size = new System.Drawing.Size(316, 22);
            this.TSMI_BarChart.Text = "Bar chart";
            this.TSMI_BarChart.Click += new System.EventHandler(this.TSMI_BarChart_Click);
            // 
            // TSMI_PieChart
            // 
            this.TSMI_PieChart.Image = global::ramen.Properties.Resources.Icon_Pie32;
            this.TSMI_PieChart.Name = "TSMI_PieChart";
            this.TSMI_PieChart.Size = new System.Drawing.Size(316, 22);
            this.TSMI_PieChart.Text = "Pie chart";
            this.TSMI_PieChart.Click += new System.EventHandler(this.TSMI_PieChart_Click);
            // 
            // toolStripMenuItem21
            // 
            this.toolStripMenuItem21.Name = "toolStripMenuItem21";
            this.toolStripMenuItem21.Size = new System.Drawing.Size(313, 6);
            // 
            // TSMI_PlotBlack
            // 
            this.TSMI_PlotBlack.Image = global::ramen.Properties.Resources.Icon_RedBlackPie32;
            this.TSMI_PlotBlack.Name = "TSMI_PlotBlack";
            this.TSMI_PlotBlack.Size = new System.Drawing.Size(316, 22);
            this.TSMI_PlotBlack.Text = "Plot black (pie chart only)";
            this.TSMI_PlotBlack.Click += new System.EventHandler(this.TSMI_PlotBlack_Click);
            // 
            // toolStripMenuItem22
            // 
            this.toolStripMenuItem22.Name = "toolStripMenuItem22";
            this.toolStripMenuItem22.Size = new System.Drawing.Size(313, 6);
            // 
            // TSMI_FontSize
            // 
            this.TSMI_FontSize.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.smallestToolStripMenuItem,
            this.smallToolStripMenuItem,
            this.mediumToolStripMenuItem,
            this.bigToolStripMenuItem,
            this.biggestToolStripMenuItem});
            this.TSMI_FontSize.Image = global::ramen.Properties.Resources.Icon_TextSize32;
            this.TSMI_FontSize.Name = "TSMI_FontSize";
            this.TSMI_FontSize.Size = new System.Drawing.Size(316, 22);
            this.TSMI_FontSize.Text = "Font size...";
            this.TSMI_FontSize.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.TSMI_FontSize_DropDownItemClicked);
            // 
            // smallestToolStripMenuItem
            // 
            this.smallestToolStripMenuItem.Name = "smallestToolStripMenuItem";
            this.smallestToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.smallestToolStripMenuItem.Text = "Smallest";
            // 
            // smallToolStripMenuItem
            // 
            this.smallToolStripMenuItem.Name = "smallToolStripMenuItem";
            this.smallToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.smallToolStripMenuItem.Text = "Small";
            // 
            // mediumToolStripMenuItem
            // 
            this.mediumToolStripMenuItem.Name = "mediumToolStripMenuItem";
            this.mediumToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.mediumToolStripMenuItem.Text = "Medium";
            // 
            // bigToolStripMenuItem
            // 
            this.bigToolStripMenuItem.Name = "bigToolStripMenuItem";
            this.bigToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.bigToolStripMenuItem.Text = "Big";
            // 
            // biggestToolStripMenuItem
            // 
            this.biggestToolStripMenuItem.Name = "biggestToolStripMenuItem";
            this.biggestToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.biggestToolStripMenuItem.Text = "Biggest";
            // 
            // toolStripMenuItem23
            // 
            this.toolStripMenuItem23.Name = "toolStripMenuItem23";
            this.toolStripMenuItem23.Size = new System.Drawing.Size(313, 6);
            // 
            // TSMI_HideZeroBarsNow
            // 
            this.TSMI_HideZeroBarsNow.Image = global::ramen.Properties.Resources.Icon_HideZeroBars32;
            this.TSMI_HideZeroBarsNow.Name = "TSMI_HideZeroBarsNow";
            this.TSMI_HideZeroBarsNow.Size = new System.Drawing.Size(316, 22);
            this.TSMI_HideZeroBarsNow.Text = "Hide zero bars now (bar chart only)";
            this.TSMI_HideZeroBarsNow.Click += new System.EventHandler(this.TSMI_HideZeroBarsNow_Click);
            // 
            // TSMI_HideZeroBarsAutomatically
            // 
            this.TSMI_HideZeroBarsAutomatically.Name = "TSMI_HideZeroBarsAutomatically";
            this.TSMI_HideZeroBarsAutomatically.Size = new System.Drawing.Size(316, 22);
            this.TSMI_HideZeroBarsAutomatically.Text = "Hide zero bars automatically (bar chart only)";
            this.TSMI_HideZeroBarsAutomatically.Click += new System.EventHandler(this.TSMI_HideZeroBarsAutomatically_Click);
            // 
            // toolStripMenuItem24
            // 
            this.toolStripMenuItem24.Name = "toolStripMenuItem24";
            this.toolStripMenuItem24.Size = new System.Drawing.Size(313, 6);
            // 
            // TSMI_ShrinkScaleNow
            // 
            this.TSMI_ShrinkScaleNow.Image = global::ramen.Properties.Resources.Icon_ScaleBars32;
            this.TSMI_ShrinkScaleNow.Name = "TSMI_ShrinkScaleNow";
            this.TSMI_ShrinkScaleNow.Size = new System.Drawing.Size(316, 22);
            this.TSMI_ShrinkScaleNow.Text = "Shrink scale now (bar chart only)";
            this.TSMI_ShrinkScaleNow.Click += new System.EventHandler(this.TSMI_ShrinkScaleNow_Click);
            // 
            // TSMI_ShrinkScaleAutomatically
            // 
            this.TSMI_ShrinkScaleAutomatically.Name = "TSMI_ShrinkScaleAutomatically";
            this.TSMI_ShrinkScaleAutomatically.Size = new System.Drawing.Size(316, 22);
            this.TSMI_ShrinkScaleAutomatically.Text = "Reset scale automatically (bar chart only)";
            this.TSMI_ShrinkScaleAutomatically.Click += new System.EventHandler(this.TSMI_ShrinkScaleAutomatically_Click);
            // 
            // toolsToolStripMenuItem
            // 
            this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.optionsToolStripMenuItem,
            this.toolStripMenuItem29,
            this.cleanNameTableAndCategoryTreeToolStripMenuItem,
            this.debugOFXFileToolStripMenuItem,
            this.toolStripMenuItem26,
            this.registerRamenToolStripMenuItem,
            this.purchaseRamenNowToolStripMenuItem});
            this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            this.toolsToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.toolsToolStripMenuItem.Text = "Tools";
            // 
            // optionsToolStripMenuItem
            // 
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            this.optionsToolStripMenuItem.Size = new System.Drawing.Size(270, 22);
            this.optionsToolStripMenuItem.Text = "Options...";
            this.optionsToolStripMenuItem.Click += new System.EventHandler(this.Menu_Tools_Options_Click);
            // 
            // toolStripMenuItem29
            // 
            this.toolStripMenuItem29.Name = "toolStripMenuItem29";
            this.toolStripMenuItem29.Size = new System.Drawing.Size(267, 6);
            // 
            // cleanNameTableAndCategoryTreeToolStripMenuItem
            // 
            this.cleanNameTableAndCategoryTreeToolStripMenuItem.Name = "cleanNameTableAndCategoryTreeToolStripMenuItem";
            this.cleanNameTableAndCategoryTreeToolStripMenuItem.Size = new System.Drawing.Size(270, 22);
            this.cleanNameTableAndCategoryTreeToolStripMenuItem.Text = "Clean name table and category tree...";
            this.cleanNameTableAndCategoryTreeToolStripMenuItem.Click += new System.EventHandler(this.Menu_Tools_Clean_Click);
            // 
            // debugOFXFileToolStripMenuItem
            // 
            this.debugOFXFileToolStripMenuItem.Name = "debugOFXFileToolStripMenuItem";
            this.debugOFXFileToolStripMenuItem.Size = new System.Drawing.Size(270, 22);
            this.debugOFXFileToolStripMenuItem.Text = "Debug OFX file...";
            this.debugOFXFileToolStripMenuItem.Click += new System.EventHandler(this.Menu_Tools_DebugOFX_Click);
            // 
            // toolStripMenuItem26
            // 
            this.toolStripMenuItem26.Name = "toolStripMenuItem26";
            this.toolStripMenuItem26.Size = new System.Drawing.Size(267, 6);
            // 
            // registerRamenToolStripMenuItem
            // 
            this.registerRamenToolStripMenuItem.Name = "registerRamenToolStripMenuItem";
            this.registerRamenToolStripMenuItem.Size = new System.Drawing.Size(270, 22);
            this.registerRamenToolStripMenuItem.Text = "Enter registration key...";
            this.registerRamenToolStripMenuItem.Click += new System.EventHandler(this.Menu_Tools_Register_Click);
            // 
            // purchaseRamenNowToolStripMenuItem
            // 
            this.purchaseRamenNowToolStripMenuItem.Name = "purchaseRamenNowToolStripMenuItem";
            this.purchaseRamenNowToolStripMenuItem.Size = new System.Drawing.Size(270, 22);
            this.purchaseRamenNowToolStripMenuItem.Text = "Purchase Ramen now...";
            this.purchaseRamenNowToolStripMenuItem.Click += new System.EventHandler(this.Menu_Tools_Purchase_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.helpPagesToolStripMenuItem,
            this.httpdralalorcomToolStripMenuItem,
            this.toolStripMenuItem28,
            this.openSampleProjectToolStripMenuItem,
            this.toolStripMenuItem27,
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(40, 20);
            this.helpToolStripMenuItem.Text = "Help";
            // 
            // helpPagesToolStripMenuItem
            // 
            this.helpPagesToolStripMenuItem.Name = "helpPagesToolStripMenuItem";
            this.helpPagesToolStripMenuItem.Size = new System.Drawing.Size(184, 22);
            this.helpPagesToolStripMenuItem.Text = "Help pages";
            this.helpPagesToolStripMenuItem.Click += new System.EventHandler(this.Menu_Help_OpenHelpPages_Click);
            // 
            // httpdralalorcomToolStripMenuItem
            // 
            this.httpdralalorcomToolStripMenuItem.Name = "httpdralalorcomToolStripMenuItem";
            this.httpdralalorcomToolStripMenuItem.Size = new System.Drawing.Size(184, 22);
            this.httpdralalorcomToolStripMenuItem.Text = "Dralalor website";
            this.httpdralalorcomToolStripMenuItem.Click += new System.EventHandler(this.Menu_Help_GotoWebsite_Click);
            // 
            // toolStripMenuItem28
            // 
            this.toolStripMenuItem28.Name = "toolStripMenuItem28";
            this.toolStripMenuItem28.Size = new System.Drawing.Size(181, 6);
            // 
            // openSampleProjectToolStripMenuItem
            // 
            this.openSampleProjectToolStripMenuItem.Name = "openSampleProjectToolStripMenuItem";
            this.openSampleProjectToolStripMenuItem.Size = new System.Drawing.Size(184, 22);
            this.openSampleProjectToolStripMenuItem.Text = "Open sample project";
            this.openSampleProjectToolStripMenuItem.Click += new System.EventHandler(this.Menu_Help_OpenSampleProject_Click);
            // 
            // toolStripMenuItem27
            // 
            this.toolStripMenuItem27.Name = "toolStripMenuItem27";
            this.toolStripMenuItem27.Size = new System.Drawing.Size(181, 6);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(184, 22);
            this.aboutToolStripMenuItem.Text = "About";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.Menu_Help_About_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 712);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(1272, 22);
            this.statusStrip1.TabIndex = 1;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(109, 17);
            this.toolStripStatusLabel1.Text = "toolStripStatusLabel1";
            // 
            // imageListAccountLarge
            // 
            this.imageListAccountLarge.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListAccountLarge.ImageStream")));
            this.imageListAccountLarge.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListAccountLarge.Images.SetKeyName(0, "TVTool.png");
            this.imageListAccountLarge.Images.SetKeyName(1, "Emulator_Nintendo_NES.png");
            // 
            // imageListAccountSmall
            // 
            this.imageListAccountSmall.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListAccountSmall.ImageStream")));
            this.imageListAccountSmall.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListAccountSmall.Images.SetKeyName(0, "TVTool.png");
            this.imageListAccountSmall.Images.SetKeyName(1, "Emulator_Nintendo_NES.png");
            // 
            // dockManager
            // 
            this.dockManager.BackColor = System.Drawing.Color.Transparent;
            this.dockManager.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dockManager.DockBorder = 20;
            this.dockManager.DockType = DockDotNET.DockContainerType.BorderPanel;
            this.dockManager.FastDrawing = true;
            this.dockManager.Location = new System.Drawing.Point(0, 0);
            this.dockManager.Name = "dockManager";
            this.dockManager.Padding = new System.Windows.Forms.Padding(2, 23, 2, 2);
            this.dockManager.ShowIcons = true;
            this.dockManager.Size = new System.Drawing.Size(1272, 688);
            this.dockManager.SplitterWidth = 4;
            this.dockManager.TabIndex = 11;
            this.dockManager.VisualStyle = DockDotNET.DockVisualStyle.VisualStudio2005;
            // 
            // imageListCategorySmall
            // 
            this.imageListCategorySmall.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListCategorySmall.ImageStream")));
            this.imageListCategorySmall.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListCategorySmall.Images.SetKeyName(0, "Shutdown_Quit_Dock.png");
            this.imageListCategorySmall.Images.SetKeyName(1, "Discreet_3ds_max_6.png");
            this.imageListCategorySmall.Images.SetKeyName(2, "Corel_Painter.png");
            this.imageListCategorySmall.Images.SetKeyName(3, "Corel_PhotoPaint.png");
            this.imageListCategorySmall.Images.SetKeyName(4, "Corel_Rave.png");
            this.imageListCategorySmall.Images.SetKeyName(5, "CPU_Usage.png");
            this.imageListCategorySmall.Images.SetKeyName(6, "CPUCool.png");
            this.imageListCategorySmall.Images.SetKeyName(7, "CygWin.png");
            this.imageListCategorySmall.Images.SetKeyName(8, "Daemon_Tools.png");
            this.imageListCategorySmall.Images.SetKeyName(9, "Direct_Connect.png");
            this.imageListCategorySmall.Images.SetKeyName(10, "Disc_Image_Reader (Universal).png");
            this.imageListCategorySmall.Images.SetKeyName(11, "Discreet_3ds_max.png");
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.dockManager);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 24);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1272, 688);
            this.panel1.TabIndex = 12;
            // 
            // imageList16
            // 
            this.imageList16.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList16.ImageStream")));
            this.imageList16.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList16.Images.SetKeyName(0, "handopen");
            this.imageList16.Images.SetKeyName(1, "handgrab");
            // 
            // FormMain
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1272, 734);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "FormMain";
            this.Text = "ramen";
            this.Shown += new System.EventHandler(this.FormMain_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainWindow_FormClosing);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
