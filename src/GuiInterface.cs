/*
 * Connects the main window to the project model: FormMain forwards each user command to an Exec
 * method here. That method acts on the Project, the CatTreeController or the ReportPlotter, then
 * calls the ViewRefresh methods for just the views it affected. Link must run before anything
 * else, because every other member reaches the form through the view field that it sets. The
 * selected account is cached in selectedAccount and re-read from the account list by
 * UpdateSelectedAccount before the code that depends on it. When the option is on, selection in
 * the register, category trees and name table is mirrored among them by reducing each selection to
 * unfriendly transaction names. Renames, recolors and deletions write to the model first and then
 * patch the open list views in place rather than rebuilding them.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Drawing;
using Utility;

namespace ramen
{
    // Encapsulates all GUI interface actions. It contains the main entry and exit points
    // which the view window (FormMain) initiates in response to events. The actions available
    // from FormMain are derived from the "Exec..." member functions of this class. The
    // Refresh live in this class too, but they only Refresh those parts requested.
    // There are a variety of helper functions too. As much as possible, the idea is
    // to centralize all the operational logic here. Although there are some event handlers
    // in future windows opened by FormMain being sent data as delegates, those
    // are handled by FormMain still.
    public class GuiInterface
    {
        #region Members

        /// <summary>
        /// Main window whose child forms (account list, register, category trees, name table,
        /// report) every method here reads and writes; null until Link is called.
        /// </summary>
        internal FormMain view;
        private Project project = new Project();
        /// <summary>
        /// Cached copy of the account list's first selected item; UpdateSelectedAccount re-reads it
        /// from the list, and it is null when nothing is selected.
        /// </summary>
        private Account selectedAccount;
        /// <summary>
        /// Keeps the GUI category trees in step with the project's category tree, and owns the
        /// color icon image list that is shared by the trees, register and name table.
        /// </summary>
        private CatTreeController treeController = new CatTreeController();
        private Options option = new Options();

        /// <summary>
        /// Report plotter, created as the animated variant; it is told about account changes,
        /// renames and recolors so it can redraw or recompute its specificity level.
        /// </summary>
        internal ReportPlotter plotter = new ReportPlotterAnimated();

        /// <summary>
        /// Last entry that was added to the register context menu by CreatePassiveContextMenu; it
        /// marks where the per-transaction entries at the top of that menu end.
        /// </summary>
        private ToolStripItem lastDynamicItem;

        /// <summary>
        /// Separate image list of colored lines, used only for the account list icons.
        /// </summary>
        private ColorLineIconOrganizer colorLineIconOrganizer = new ColorLineIconOrganizer();

        /// <summary>
        /// Remembers whether the two-color picker was left in advanced mode, so the next
        /// RecolorNode opens it the same way.
        /// </summary>
        private bool Option_ColorPickerAdvancedMode;
        /// <summary>
        /// Created on the first recolor and then reused, so the dialog keeps its state between
        /// openings.
        /// </summary>
        private Color2Dialog color2Dialog;
        /// <summary>
        /// Time the evaluation nag was last shown; starting at MinValue makes the first time gap
        /// huge, so the first nag is never suppressed.
        /// </summary>
        private DateTime LastEvaluationVersionNag = DateTime.MinValue;

        #endregion

        #region Accessors

        internal Account SelectedAccount { get { return selectedAccount; } set { selectedAccount = value; } }
        internal Options Option { get { return option; } set { option = value; } }
        internal Project Project { get { return project; } set { project = value; } }

        #endregion

        #region Initialization

        /// <summary>
        /// Must be called once with the main window before any Exec or ViewRefresh method, because
        /// they all dereference view. It also hands the same form controls to the project, tree
        /// controller and plotter.
        /// </summary>
        internal void Link(FormMain mainWindow)
        {
            view = mainWindow;

            project.LinkGuiInterface(this);
            // The tree controller is given both GUI trees (unknown names and categories) together
            // with the project's category tree, so it can mirror one into the other.
            treeController.LinkGuiInterface(project.PCatTree, view.formCatTree.multiTreeUnknown, view.formCatTree.multiTreeCategories);
            plotter.LinkToZGC(this, view.formReport.graph1, view.formReport.graph2, null, mainWindow);
            // The report form and the plotter are linked in both directions: the plotter draws
            // into the form's two graphs, and the form keeps a reference back to the plotter.
            mainWindow.formReport.LinkToPlotter(plotter);

            // Attach an image list to the two Gui CatTrees so the treeview will display appropriately colored icons.
            view.formCatTree.multiTreeCategories.ImageList = treeController.colorIconOrganizer.ImageList;
            // Both trees use one image list, so an index from colorIconOrganizer.GetIndex means
            // the same icon in each tree.
            view.formCatTree.multiTreeUnknown.ImageList = treeController.colorIconOrganizer.ImageList;

            // The name table and register use the same image list as well, which lets
            // ViewRefreshSTNColor copy one icon index to all of them.
            view.formNameTable.nameTable.SmallImageList = treeController.colorIconOrganizer.ImageList;

            view.formRegister.listRegister.SmallImageList = treeController.colorIconOrganizer.ImageList;

            // Accounts use colored line icons from their own organizer, so their image indices are
            // not interchangeable with the tree icons.
            view.formAccountList.listAccounts.SmallImageList = colorLineIconOrganizer.ImageList;
        }

        #endregion

        #region Execution of Commands Initiated by FormMain (as well as other secondary dialogs)

        /// <summary>
        /// Guards any action that would discard the project. It returns true when the project is
        /// clean or the user chooses No, and false on Cancel. On Yes it returns whatever
        /// ExecSaveProject returns, so cancelling the Save As dialog also stops the caller.
        /// </summary>
        private bool CheckNotDirtyProjectAndProceed()
        {
            // Defaults to true, so a clean project, or a dialog result other than the three
            // handled below, lets the caller go on.
            bool proceed_with_caller_task = true;
            if (project.IsDirty)
            {
                string prompt = "Save current project first?\n\n";
                DialogResult res = MessageBox.Show(prompt, "Save first?", MessageBoxButtons.YesNoCancel);
                if (res == DialogResult.Yes)
                {
                    proceed_with_caller_task = ExecSaveProject();
                }
                else if (res == DialogResult.No)
                {
                    proceed_with_caller_task = true;
                }
                else if (res == DialogResult.Cancel)
                {
                    proceed_with_caller_task = false;
                }
            }
            return proceed_with_caller_task;
        }

        //Put up a message if we're evaluating
        private bool EvaluationVersionNag(string bypass)
        {
            // Returns false only when the user accepts the purchase offer in the nag dialog; in
            // every other case, registered or not, the caller goes on.
            bool continue_despite_nag = true;

            // Registered copies skip the nag completely, and for unregistered ones it is shown at
            // most once in any 10-second window.
            if (!RegistrationHandler.IsRegistered)
            {
                //disable the nag for 10 seconds so we don't end up with more than one instance showing at once.
                if ((DateTime.Now - LastEvaluationVersionNag).TotalSeconds > 10)
                {
                    // The using block disposes the modal form after it closes; BypassText sets the
                    // label of the option that dismisses the nag, such as "Continue" or "Just
                    // exit".
                    using (FormEvaluationNag fen = new FormEvaluationNag())
                    {
                        fen.BypassText = bypass;

                        DialogResult res = fen.ShowDialog();
                        if (res == DialogResult.OK)
                        {
                            continue_despite_nag = false;

                            ExecPurchaseViaKagi();
                        }
                    }

                    // The time stamp is updated whenever the 10-second window allowed the dialog,
                    // whatever the user chose.
                    LastEvaluationVersionNag = DateTime.Now;
                }
            }
            return continue_despite_nag;
        }

        /// <summary>
        /// Starts an empty project. After the dirty check it clears the model, drops the account
        /// selection, tells the plotter that no account is selected, and refreshes every view.
        /// </summary>
        internal void ExecNewProject()
        {
            if (CheckNotDirtyProjectAndProceed())
            {
                //Clear the project
                project.Clear();

                //Dump the selected account.
                view.formAccountList.listAccounts.SelectedItems.Clear();
                // After SelectedItems.Clear this leaves selectedAccount null, so the plotter call
                // below receives null.
                UpdateSelectedAccount();
                plotter.SelectedAccountChanged(selectedAccount); //See DDN: GetSelectedAccountID()

                //Reflect the things we just changed.
                ViewRefreshAll();
            }
        }

        /// <summary>
        /// Prompts for an XML project file and loads it into a freshly cleared project. Nothing
        /// changes if the user cancels either the dirty check or the file dialog.
        /// </summary>
        internal void ExecOpenProject()
        {
            if (CheckNotDirtyProjectAndProceed())
            {
                // show a file open dialog box
                OpenFileDialog fd = new OpenFileDialog();
                // The dialog opens in the directory last used for projects, falling back to the
                // user's personal folder while that setting is still empty.
                fd.Title = "Open XML project file";
                fd.InitialDirectory = (Properties.Settings.Default.DirectoryProject != "") ? Properties.Settings.Default.DirectoryProject : System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                fd.Filter = "XML files (*.xml)|*.xml|All files (*.*)|*.*";
                fd.FilterIndex = 1;
                fd.RestoreDirectory = true;
                if (fd.ShowDialog() == DialogResult.OK)
                {
                    // The chosen directory is saved right away, so it is remembered even if
                    // reading the file later fails.
                    Properties.Settings.Default.DirectoryProject = System.IO.Path.GetDirectoryName(fd.FileName);
                    Properties.Settings.Default.Save();

                    //Clear the project
                    project.Clear();

                    //Dump the selected account.
                    view.formAccountList.listAccounts.SelectedItems.Clear();
                    // The old selection is dropped before the new file is read, so no account from
                    // the previous project is left selected.
                    UpdateSelectedAccount();
                    plotter.SelectedAccountChanged(selectedAccount); //See DDN: GetSelectedAccountID()

                    //Read the new stuff
                    project.XmlFilename = fd.FileName;
                    // ReadFromXML uses the XmlFilename set on the line above, so those two steps
                    // must stay in this order.
                    project.ReadFromXML();

                    //Reflect the things we just changed.
                    ViewRefreshAll();
                }
            }
        }

        /// <summary>
        /// Saves to the current file, or falls back to Save As when the project has never been
        /// saved. It returns false only when the Save As dialog is cancelled.
        /// </summary>
        internal bool ExecSaveProject()
        {
            if (project.XmlFilename == "")
            {
                return ExecSaveProjectAs();
            }
            else
            {
                // The title bar is refreshed after writing so the dirty marker "*" goes away; the
                // nag's return value is not used here, so the save still counts as done.
                project.WriteToXML();
                ViewRefreshTitleBar();
                EvaluationVersionNag("Continue");
                return true;
            }
        }

        /// <summary>
        /// Asks for a file name and saves the project there, and records it as the file to reopen
        /// at startup. It returns false when the dialog is cancelled, and that stops callers such
        /// as CheckNotDirtyProjectAndProceed.
        /// </summary>
        internal bool ExecSaveProjectAs()
        {
            // show a file save as dialog
            SaveFileDialog fd = new SaveFileDialog();
            fd.Title = "Save as XML project file";
            fd.InitialDirectory = (Properties.Settings.Default.DirectoryProject != "") ? Properties.Settings.Default.DirectoryProject : Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            fd.Filter = "XML files (*.xml)|*.xml|All files (*.*)|*.*";
            fd.FilterIndex = 1;
            fd.RestoreDirectory = true;
            if (fd.ShowDialog() == DialogResult.OK)
            {
                // Both the project directory and LastOpenedFile are stored, so the next startup
                // can reopen this file through ExecReloadOnStartup.
                Properties.Settings.Default.DirectoryProject = System.IO.Path.GetDirectoryName(fd.FileName);
                Properties.Settings.Default.Save();

                project.XmlFilename = fd.FileName;
                Properties.Settings.Default.LastOpenedFile = fd.FileName;
                Properties.Settings.Default.Save();
                // WriteToXML uses the XmlFilename assigned just above.
                project.WriteToXML();
                ViewRefreshTitleBar();
                EvaluationVersionNag("Continue");
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Behaves like ExecNewProject, except that it also clears LastOpenedFile, so startup will
        /// not reload the closed file.
        /// </summary>
        internal void ExecCloseProject()
        {
            if (CheckNotDirtyProjectAndProceed())
            {
                //Clear the project
                project.Clear();

                //Dump the selected account.
                view.formAccountList.listAccounts.SelectedItems.Clear();
                UpdateSelectedAccount();
                plotter.SelectedAccountChanged(selectedAccount); //See DDN: GetSelectedAccountID()

                //Don't reopen on next restart
                Properties.Settings.Default.LastOpenedFile = "";
                Properties.Settings.Default.Save();

                //Reflect the things we just changed.
                ViewRefreshAll();
            }
        }

        /// <summary>
        /// Called when the main window is about to close. It returns true only when the dirty check
        /// passes and the user does not take the purchase path in the nag, so the window stays open
        /// after Cancel or after OK in the nag.
        /// </summary>
        internal bool ExecCloseMainWindow()
        {
            bool really_close = false;

            if (CheckNotDirtyProjectAndProceed())
            {
                really_close = EvaluationVersionNag("Just exit");
            }

            return really_close;
        }

        /// <summary>
        /// Imports one or more OFX files. They are sorted by statement date first, so older
        /// statements are merged into the project before newer ones, and the views are refreshed
        /// once after all files are done.
        /// </summary>
        internal void ExecImportOFX()
        {
            // show a file open dialog box
            OpenFileDialog fd = new OpenFileDialog();
            fd.Title = "Import OFX file";
            // A separate remembered directory is kept for OFX imports, independent of the project
            // directory.
            fd.InitialDirectory = (Properties.Settings.Default.DirectoryOFXImport != "") ? Properties.Settings.Default.DirectoryOFXImport : System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            fd.Filter = "OFX files (*.ofx)|*.ofx|All files (*.*)|*.*";
            fd.FilterIndex = 1;
            fd.RestoreDirectory = true;
            // With Multiselect on, FileName is only the first selected file, and its folder
            // becomes the remembered import directory.
            fd.Multiselect = true;
            if (fd.ShowDialog() == DialogResult.OK)
            {
                Properties.Settings.Default.DirectoryOFXImport = System.IO.Path.GetDirectoryName(fd.FileName);
                Properties.Settings.Default.Save();

                // Each file is parsed once here to get its date, and again in ImportSingleOFX;
                // files without a usable date are dropped here and are never imported.
                List<string> sortedNames = SortOFXFilesByDate(fd.FileNames);
                for (int f = 0; f < sortedNames.Count; f++)
                {
                    ImportSingleOFX(sortedNames[f]);
                }

                // These refreshes run once after the loop. ViewRefreshStatusBar replaces the
                // "Reading..." text that the import left in the status bar with the account count.
                ViewRefreshCatTree();
                ViewRefreshNameTable(view.formNameTable.nameTable);
                ViewRefreshReport();
                ViewRefreshAccountList();
                ViewRefreshStatusBar();
                ViewRefreshTitleBar();
            }
        }



        /// <summary>
        /// Overload that imports without a reference account.
        /// </summary>
        private void ImportSingleOFX(string filename)
        {
            ImportSingleOFX(filename, null);
        }

        /// <summary>
        /// Shows the file name in the status bar, forcing a repaint so it appears during the
        /// blocking parse, then merges the parsed file into the project under its bare file name.
        /// </summary>
        private void ImportSingleOFX(string filename, Account referenceAccount)
        {
            view.toolStripStatusLabel1.Text = string.Format("Reading {0}...", filename);
            view.Refresh();

            OFXFile ff = new OFXFile(filename);
            project.IntegrateOfxFile(ff, Path.GetFileName(filename));
        }

        /// <summary>
        /// Returns the file paths ordered by the date of each file's first account: its ledger
        /// date, or the first transaction's posting date when the ledger date is not set. Files
        /// with no accounts, or with neither date, get MinValue and are left out.
        /// </summary>
        private List<string> SortOFXFilesByDate(string[] originals)
        {
            //Determine the order for sorting
            int[] arIndices = new int[originals.Length];
            // The two arrays are filled side by side: arDates[f] is the key for file f, and
            // arIndices[f] starts as f so that the original position travels with the date.
            DateTime[] arDates = new DateTime[originals.Length];
            for (int f = 0; f < originals.Length; f++)
            {
                view.toolStripStatusLabel1.Text = string.Format("Pre-reading {0}...", originals[f]);
                view.Refresh();

                OFXFile ff = new OFXFile(originals[f]);

                DateTime dt = DateTime.MinValue;
                if (ff.Accounts.Count > 0)
                {
                    dt = ff.Accounts[0].LedgerDate;
                    // A ledger date at or below MinValue counts as missing, so the first
                    // transaction's posting date is used instead when there is one.
                    if (dt <= DateTime.MinValue && ff.Accounts[0].Transactions.Count > 0) dt = ff.Accounts[0].Transactions[0].DatePosted;
                }

                arDates[f] = dt;
                arIndices[f] = f;
            }

            //Sort it
            Array.Sort<DateTime, int>(arDates, arIndices);

            //Setup a sorted list of files with valid OFX files
            List<string> outlist = new List<string>();
            // Array.Sort has reordered arIndices in step with arDates. Example: dates [Mar 5, Min,
            // Jan 2] with indices [0,1,2] become [Min, Jan 2, Mar 5] with [1,2,0], so the output
            // is file 2 then file 0, and file 1 is dropped. Files with equal dates may come out in
            // either order.
            for (int f = 0; f < arDates.Length; f++)
            {
                if (arDates[f] > DateTime.MinValue)
                {
                    outlist.Add(originals[arIndices[f]]);
                }
            }

            return outlist;
        }

        /// <summary>
        /// Entry point for a selection change in the register; mirroring only happens when the
        /// SynchronizeSelections option is on.
        /// </summary>
        internal void ExecRegisterSelectionChanged()
        {
            SynchronizeSelectionFromRegister();
        }

        /// <summary>
        /// Entry point for a selection change in either category tree; the tree that changed is
        /// passed on so its selected nodes can be read.
        /// </summary>
        internal void ExecCatTreeSelectionChanged(MultiTree.MultiTree mt)
        {
            SynchronizeSelectionFromCatTree(mt);
        }

        /// <summary>
        /// Entry point for a selection change in the name table.
        /// </summary>
        internal void ExecNameTableSelectionChanged()
        {
            SynchronizeSelectionFromNameTable();
        }

        #endregion

        #region Refreshing of Views

        /// <summary>
        /// Rebuilds every view. The account list goes first and an account is then forced to be
        /// selected, because the register, report and plotter depend on which account is selected.
        /// </summary>
        internal void ViewRefreshAll()
        {
            //Refresh or other functions depend on the selected account.
            ViewRefreshAccountList();
            // Selects the first account row if none is selected; this changes only the list's
            // selection, not the selectedAccount field itself.
            EnsureSelectedAccount();

            ViewRefreshRegister();
            ViewRefreshCatTree();
            ViewRefreshStatusBar();
            ViewRefreshTitleBar();
            ViewRefreshNameTable(view.formNameTable.nameTable);
            ViewRefreshReport();
        }

        /// <summary>
        /// Rebuilds the account list from the project, keeping the current selection when that
        /// account still exists. Each row shows the name, the last-updated text and the balance,
        /// with the Account kept in Tag.
        /// </summary>
        private void ViewRefreshAccountList()
        {
            //Create a new account list based on the new project
            UpdateSelectedAccount();
            // The selection was captured into selectedAccount just before this Clear, because
            // clearing the items also drops their selection.
            view.formAccountList.listAccounts.Items.Clear();
            foreach (Account a in project.PAccountManager.Accounts)
            {
                float fLastUpdated;

                ListViewItem lvi = new ListViewItem(new string[] { a.AccountName, a.GetLastUpdated(out fLastUpdated), a.AccountBalanceString });
                // Must be false, or the per-subitem bold font and red date color set below would
                // be ignored in favor of the row style.
                lvi.UseItemStyleForSubItems = false;
                lvi.Tag = a;

                //Set the icon (in this case a color line)
                lvi.ImageIndex = colorLineIconOrganizer.GetIndex(a.AccountColorColor);

                //Set the font style, using bold for virtual accounts
                if (a.VAInfo.IsVirtualAccount)
                {
                    lvi.SubItems[0].Font = new Font(lvi.Font, FontStyle.Bold);
                }

                //Set the color of the date depending on how many days have passed
                if (fLastUpdated > 30)
                {
                    lvi.SubItems[1].ForeColor = System.Drawing.Color.Red;
                }
                view.formAccountList.listAccounts.Items.Add(lvi);
            }

            //Reselect the previously-selected account if there was one.
            if (selectedAccount != null)
            {
                // The match is by reference on Tag, so only the same Account object is reselected;
                // a deleted account finds no row and the list ends up with no selection.
                ListView lv = view.formAccountList.listAccounts;
                for (int f = 0; f < lv.Items.Count; f++)
                {
                    if (lv.Items[f].Tag == selectedAccount)
                    {
                        lv.SelectedIndices.Clear();
                        lv.SelectedIndices.Add(f);
                        break;
                    }
                }
            }
            // Re-reads the selection after the rebuild, so selectedAccount becomes null when the
            // previous account is gone.
            UpdateSelectedAccount();
        }

        /// <summary>
        /// Fills the register with the selected account's transactions, or leaves it empty when no
        /// account is selected. The cell values are read by reflection: each column's Name is used
        /// as a property name on Transaction.
        /// </summary>
        internal void ViewRefreshRegister()
        {
            // Display register for selected account.
            ListView.ListViewItemCollection c = view.formRegister.listRegister.Items;
            // Cleared before the selectedAccount check, so the register is also emptied when no
            // account is selected.
            c.Clear();

            List<string> dataNames = new List<string>();
            List<PropertyInfo> dataProperties = new List<PropertyInfo>();
            foreach (ColumnHeader columnHeader in view.formRegister.listRegister.Columns)
            {
                dataNames.Add(columnHeader.Name);
                // Every column Name must be a public property of Transaction returning a string;
                // GetProperty returns null for an unknown name, and the GetValue call and string
                // cast below rely on that not happening.
                dataProperties.Add(typeof(Transaction).GetProperty(columnHeader.Name));
            }

            // selectedAccount is used as it stands; callers that change the selection call
            // UpdateSelectedAccount first.
            if (selectedAccount != null)
            {
                //Add all account transactions as ListViewItems
                for (int transaction_index = 0; transaction_index < selectedAccount.Transactions.Count; transaction_index++)
                {
                    // Rows are added in transaction order, so row index and transaction index stay
                    // equal for as long as this loop runs.
                    Transaction t = selectedAccount.Transactions[transaction_index];

                    //Save up the strings
                    string[] statements = new string[dataNames.Count];
                    // One reflective read per column per transaction; the cast means a non-string
                    // property would throw here.
                    for (int i = 0; i < dataNames.Count; i++)
                        statements[i] = (string)dataProperties[i].GetValue(t, null);

                    //Look up the name parameter (replace it with the view name)
                    int name_index = view.formRegister.listRegister.Columns.IndexOfKey("Name");
                    // The "Name" column, when present, shows the display (friendly) name in place
                    // of the raw name, while Tag still holds the Transaction with its raw name.
                    if (name_index >= 0)
                    {
                        statements[name_index] = project.PNameTable.GetDisplayName(statements[name_index]);
                    }

                    //And add to the ListViewItem
                    ListViewItem lvi = new ListViewItem(statements);

                    //Save the transaction info
                    lvi.Tag = t;

                    //Create the sub item names as well
                    for (int i = 0; i < dataNames.Count; i++)
                        lvi.SubItems[i].Name = dataNames[i];

                    //And set the icon           
                    SimpleTreeNode stn = GetSTNFromUnfriendly(t.Name);
                    // The icon is the color of the tree node that currently holds this name, found
                    // through GetSTNFromUnfriendly, so it follows renames and category moves.
                    lvi.ImageIndex = treeController.colorIconOrganizer.GetIndex(stn.ColorInfo);

                    //Finally, add it to the collection of strings associated with the selected item.
                    c.Add(lvi);
                    //synchronize the index...
                    c[transaction_index].UseItemStyleForSubItems = false;
                }
            }
        }

        private void ViewRefreshCatTree()
        {
            // Rebuilds the GUI trees from the project's tree, ordered by the user's
            // alphabetization option.
            treeController.SynchronizeGuiTreeFromSimpleTree(Option.TreeAlphabetizationMode);
        }

        private void ViewRefreshStatusBar()
        {
            string prompt;
            // Only an exact count of 1 uses the singular, so 0 reads "0 accounts".
            if (project.PAccountManager.Accounts.Count == 1) prompt = string.Format("{0} account", project.PAccountManager.Accounts.Count);
            else prompt = string.Format("{0} accounts", project.PAccountManager.Accounts.Count);

            view.toolStripStatusLabel1.Text = prompt;
        }

        private void ViewRefreshTitleBar()
        {
            // A trailing "*" marks unsaved changes; ViewRefreshTitleBar is called after most edits
            // so the marker appears at once.
            string isDirty = project.IsDirty ? "*" : "";
            // Only the file name part is shown: a project at C:\data\home.xml with changes gives a
            // title ending in "home.xml*".
            string projectName = (project.XmlFilename == "") ? "[New project file]" : Path.GetFileName(project.XmlFilename);
            view.Text = string.Format("ramen - {0}{1}", projectName, isDirty);
        }

        /// <summary>
        /// Rebuilds the given list from the name table, one row per entry with its key, its value
        /// and the icon of the tree node holding that name.
        /// </summary>
        internal void ViewRefreshNameTable(ListView listView)
        {
            listView.Items.Clear();
            foreach (KeyValuePair<string, string> kvp in project.PNameTable.GetNameTable())
            {
                ListViewItem lvi = new ListViewItem(new String[] { kvp.Key, kvp.Value });
                // The key of each entry is treated as an unfriendly name and resolved to its
                // current tree node so that the row gets that node's color.
                SimpleTreeNode stn = GetSTNFromUnfriendly(kvp.Key);
                lvi.ImageIndex = treeController.colorIconOrganizer.GetIndex(stn.ColorInfo);
                listView.Items.Add(lvi);
            }
        }

        /// <summary>
        /// The whole report is rebuilt from the current project.
        /// </summary>
        internal void ViewRefreshReport()
        {
            plotter.CreateReport(project);
        }

        /// <summary>
        /// Finds the tree node for a raw transaction name. A name that has a friendly name is
        /// looked up as a friendly-name node under that friendly name; otherwise it is looked up as
        /// an unfriendly-name node under its own text.
        /// </summary>
        internal SimpleTreeNode GetSTNFromUnfriendly(string name)
        {
            STN_NODETYPE ntype = (project.PNameTable.GetFriendliness(name) == FRIENDLINESS.FRIENDLY) ? STN_NODETYPE.STN_NODE_FRIENDLYNAME : STN_NODETYPE.STN_NODE_UNFRIENDLYNAME;
            return treeController.GetSTN(project.PNameTable.GetDisplayName(name), ntype);
        }

        #endregion

        #region General Management

        private void UpdateSelectedAccount()
        {
            // Only the first selected row counts, so with several rows selected the top one in
            // selection order becomes the account.
            if (view.formAccountList.listAccounts.SelectedItems.Count > 0)
            {
                selectedAccount = (Account)view.formAccountList.listAccounts.SelectedItems[0].Tag;
            }
            else
            {
                selectedAccount = null;
            }
        }

        #endregion

        #region CatTree Administration

        //A helper to enforce some of the rules of drag and drop (see FormMain.multiTreeCategories_..
        internal bool GetPendingDropNode(TreeNode dest, List<TreeNode> sources, out TreeNode dropNode)
        {
            // Passes straight to the tree controller, which decides whether the hovered node is a
            // valid drop target and which node should receive the drop.
            return treeController.GetPendingDropNode(dest, sources, out dropNode);
        }

        internal void DoDragAndDrop(MultiTree.MultiTree treeDrop, TreeNode hoveredNode, List<TreeNode> pendingDragNodes)
        {
            // Moving names or categories changes how finely the report can break down spending, so
            // the plotter recomputes its specificity level and the title bar picks up the dirty
            // marker.
            treeController.DoDragAndDrop(treeDrop, hoveredNode, pendingDragNodes);

            //Execute when mutating some info about specificity.
            plotter.RefreshSpecificityLevel();
            ViewRefreshTitleBar();
        }

        #endregion

        #region Register ContextMenu Processing

        /// <summary>
        /// Prepares the register context menu. It returns false with no rows selected; otherwise it
        /// replaces the per-transaction entries at the top of the menu and updates the Delete
        /// entry's label and enabled state.
        /// </summary>
        internal bool OpenContextMenuRegister()
        {
            ListView.SelectedListViewItemCollection selItems = view.formRegister.listRegister.SelectedItems;
            if (selItems.Count == 0)
            {
                return false;
            }
            else
            {
                // Remove the old contextMenu.
                int lastIndex = view.formRegister.contextMenuStripRegister.Items.IndexOf(lastDynamicItem);
                // IndexOf gives -1 when lastDynamicItem is null or no longer in the menu, so the
                // loop then removes nothing; otherwise it removes every item from that index down
                // to 0, assuming the dynamic entries fill the top of the menu.
                for (int i = lastIndex; i >= 0; i--)
                    view.formRegister.contextMenuStripRegister.Items.RemoveAt(i);

                // Construct an active contextMenu.
                for (int i = 0; i < Math.Min(selItems.Count, Option.NItemsToShowInCM); i++)
                {
                    // At most NItemsToShowInCM selected transactions get an entry; with 10
                    // selected and a limit of 3, only the first 3 are listed.
                    Transaction t = (Transaction)selItems[i].Tag;
                    // Each call returns the item it added, so after the loop lastDynamicItem is
                    // the last one, which the next opening uses to find where removal stops.
                    lastDynamicItem = view.formRegister.CreatePassiveContextMenu(i, t);
                }

                // The label counts all selected rows, not just the ones listed above, for example
                // "Delete 10 transactions...".
                string buttonLabel = "Delete transaction...";
                if (selItems.Count > 1)
                    buttonLabel = String.Format("Delete {0} transactions...", selItems.Count);
                view.formRegister.contextMenuStripRegister.Items["RegisterCM_Delete"].Text = buttonLabel;
                // Deleting is allowed only for a real account; virtual accounts cannot have their
                // transactions deleted through the register.
                view.formRegister.contextMenuStripRegister.Items["RegisterCM_Delete"].Enabled = (selectedAccount != null) && !selectedAccount.VAInfo.IsVirtualAccount;

                return true;
            }
        }

        /// <summary>
        /// Runs a register menu command and returns true when the item's Name matched one of the
        /// two commands handled here.
        /// </summary>
        internal bool ExecContextMenuRegisterItem(ToolStripItem toolStripItem)
        {
            if (toolStripItem.Name == "RegisterCM_Rename")
            {
                RenameViaRegister();
                ViewRefreshTitleBar();
                return true;
            }
            else if (toolStripItem.Name == "RegisterCM_Delete")
            {
                DeleteTransactionsViaRegister();
                return true;
            }
            return false;
        }

        private void DeleteTransactionsViaRegister()
        {
            // Repeats the virtual-account check from OpenContextMenuRegister, so the delete is
            // refused even if reached some other way.
            if (selectedAccount != null && !selectedAccount.VAInfo.IsVirtualAccount)
            {
                ListView.SelectedListViewItemCollection selItems = view.formRegister.listRegister.SelectedItems;

                if (selItems.Count > 0)
                {

                    // Prompt user to confirm.
                    string prompt = "";

                    // With one row selected, the prompt shows that transaction's date, name and
                    // amount; with several, only the count.
                    if (selItems.Count > 1)
                    {
                        prompt = String.Format("Are you sure you want to delete {0} transactions?", selItems.Count);
                    }
                    else
                    {
                        Transaction t = (Transaction)selItems[0].Tag;
                        prompt = String.Format("Are you sure you want to delete this transaction?\r\n{0}\r\n{1}\r\n{2}", t.DatePostedString, t.Name, t.AmountString);
                    }

                    DialogResult res = MessageBox.Show(prompt, "Delete transaction?", MessageBoxButtons.OKCancel);
                    if (res == DialogResult.OK)
                    {
                        //Collect the selected transactions
                        List<Transaction> tt = new List<Transaction>();
                        // The Transaction objects are collected from Tag before deleting, because
                        // the rows themselves are rebuilt afterwards.
                        for (int f = 0; f < selItems.Count; f++)
                        {
                            tt.Add((Transaction)selItems[f].Tag);
                        }

                        //Delete them
                        selectedAccount.DeleteTransactions(tt);
                        // The account manager is marked dirty here so the title bar refresh below
                        // shows "*".
                        project.PAccountManager.IsDirty = true;
                        // Virtual accounts are updated after the real account changes so their
                        // contents reflect the deletion.
                        project.PAccountManager.UpdateVirtualAccounts();

                        //Update the views
                        ViewRefreshRegister();
                        // The account list is refreshed as well because its balance column changes
                        // with the deleted amounts.
                        ViewRefreshAccountList();
                        ViewRefreshReport();
                        ViewRefreshTitleBar();
                    }
                }
            }
        }

        #endregion

        #region NameTable ContextMenu Processing

        /// <summary>
        /// Sets the name table's Revert entry from the selection: it is enabled only when at least
        /// one selected name currently has a friendly name, and its label gives that count, for
        /// example 2 of 3 selected names gives "Revert 2 names".
        /// </summary>
        internal void OpenContextMenuNameTable(ContextMenuStrip cm)
        {
            ListView.SelectedListViewItemCollection selItems = view.formNameTable.nameTable.SelectedItems;
            // Despite its name, this list gathers the selected names whose friendliness is
            // FRIENDLY, that is, the ones that can be reverted.
            List<string> unfriendlies = new List<string>();

            //Update the context menu Rename button according to the kind of names selected.
            for (int f = 0; f < selItems.Count; f++)
            {
                string nm = selItems[f].SubItems[0].Text;
                if (project.PNameTable.GetFriendliness(nm) == FRIENDLINESS.FRIENDLY)
                {
                    unfriendlies.Add(selItems[f].SubItems[0].Text);
                }
            }

            // Find returns an empty array when the menu has no such item, in which case nothing is
            // changed.
            ToolStripItem[] tsi = cm.Items.Find("NameTableCM_Reset", false);
            if (tsi.Length > 0)
            {
                if (unfriendlies.Count == 0)
                {
                    tsi[0].Enabled = false;
                    tsi[0].Text = "Revert name";
                }
                else
                {
                    tsi[0].Enabled = true;
                    if (unfriendlies.Count == 1) tsi[0].Text = "Revert name";
                    else tsi[0].Text = String.Format("Revert {0} names", unfriendlies.Count);
                }
            }
        }

        /// <summary>
        /// Rename passes 0 so the user is asked for a new name; Reset passes 1 so the user confirms
        /// a revert to the raw names. The title bar refresh runs for either item.
        /// </summary>
        internal void ExecContextMenuNameTableItem(ToolStripItem toolStripItem)
        {
            if (toolStripItem.Name == "NameTableCM_Rename")
            {
                RenameViaNameTable(0);
            }
            else if (toolStripItem.Name == "NameTableCM_Reset")
            {
                RenameViaNameTable(1);
            }
            ViewRefreshTitleBar();
        }

        /// <summary>
        /// Renames every distinct raw name among the selected register rows to one friendly name
        /// typed by the user. Typing "#reset#" removes the friendly name, and an empty answer
        /// changes nothing.
        /// </summary>
        private void RenameViaRegister()
        {
            //Collect a sorted list of unique unfriendly names.
            ListView.SelectedListViewItemCollection selItems = view.formRegister.listRegister.SelectedItems;
            // SortedList keys remove duplicates and sort the names: rows named "B", "A", "B" give
            // the list ["A", "B"].
            SortedList<string, object> unames = new SortedList<string, object>();
            for (int f = 0; f < selItems.Count; f++)
            {
                unames[((Transaction)selItems[f].Tag).Name] = null;
            }

            List<string> unique_unfriendlies = new List<string>();
            foreach (KeyValuePair<string, object> kvp in unames)
            {
                unique_unfriendlies.Add(kvp.Key);
            }

            //Rename based on the unique collection that we made
            string currentFriendlyName = "";
            {
                // GetRenamePrompt builds the prompt text and suggests the current friendly name as
                // the default answer.
                string sPrompt = Option.GetRenamePrompt(unique_unfriendlies, project.PNameTable, out currentFriendlyName);

                // An empty string from the input box is taken as cancel by the check below.
                string newFriendlyName = InputBox.InputBoxDialog.InputBox(sPrompt, "Change friendly name", currentFriendlyName);
                if (newFriendlyName != "")
                {
                    // "#reset#" is the typed marker that turns into an empty friendly name, which
                    // RenameViaUnfriendly stores as the new value.
                    if (newFriendlyName == "#reset#") newFriendlyName = "";
                    for (int f = 0; f < unique_unfriendlies.Count; f++)
                    {
                        RenameViaUnfriendly(unique_unfriendlies[f], newFriendlyName);
                    }
                }

                // These plot refreshes run even when the user cancelled.
                plotter.RefreshPlot1DataConditional(true);
                plotter.RefreshSpecificityLevel(); //renaming causes a change in specificity
            }
        }

        /// <summary>
        /// Renames from the category tree. A selected friendly-name node stands for every raw name
        /// mapped to it, a selected unfriendly-name node stands for its own text, and category
        /// nodes are ignored.
        /// </summary>
        private void RenameViaCatTree(MultiTree.MultiTree multiTree)
        {
            //Collect a sorted list of unique unfriendly names.
            List<string> unique_unfriendlies = new List<string>();
            for (int f = 0; f < multiTree.SelectedNodes.Count; f++)
            {
                SimpleTreeNode stn = (SimpleTreeNode)multiTree.SelectedNodes[f].Tag;

                if (stn.NodeType == STN_NODETYPE.STN_NODE_FRIENDLYNAME || stn.NodeType == STN_NODETYPE.STN_NODE_UNFRIENDLYNAME)
                {
                    FRIENDLINESS candidate_friendliness = (stn.NodeType == STN_NODETYPE.STN_NODE_FRIENDLYNAME) ? FRIENDLINESS.FRIENDLY : FRIENDLINESS.UNFRIENDLY;

                    // For example, selecting the friendly node "Groceries" that has three raw
                    // names mapped to it adds all three, so the new name applies to each of them.
                    if (candidate_friendliness == FRIENDLINESS.FRIENDLY)
                    {
                        //Collect all the unfriendlies that have this candidate friendly name
                        List<string> subset_of_unfriendlies = project.PNameTable.GetUnfriendlyNames(stn.Text);
                        unique_unfriendlies.AddRange(subset_of_unfriendlies);

                    }
                    else
                    {
                        unique_unfriendlies.Add(stn.Text);
                    }
                }
            }

            //Schedule a rename
            string current_friendly_name = "";
            // The prompt and default answer come from the same helper as the register rename, so
            // the two paths behave alike.
            string sPrompt = Option.GetRenamePrompt(unique_unfriendlies, project.PNameTable, out current_friendly_name);
            string newFriendlyName = InputBox.InputBoxDialog.InputBox(sPrompt, "Change friendly name", current_friendly_name);
            if (newFriendlyName != "")
            {
                // Same "#reset#" marker as in RenameViaRegister.
                if (newFriendlyName == "#reset#") newFriendlyName = "";
                foreach (string unf in unique_unfriendlies) RenameViaUnfriendly(unf, newFriendlyName);
            }

            plotter.RefreshPlot1DataConditional(true);
            plotter.RefreshSpecificityLevel(); //renaming causes a change in specificity
        }

        /// <summary>
        /// reset is 1 for revert and anything else for rename. Both paths end in
        /// RenameViaUnfriendly for every selected name row, using the first column as the raw name.
        /// </summary>
        private void RenameViaNameTable(int reset)
        {
            ListView.SelectedListViewItemCollection selItems = view.formNameTable.nameTable.SelectedItems;
            List<string> unfriendlies = new List<string>();
            for (int f = 0; f < selItems.Count; f++)
            {
                unfriendlies.Add(selItems[f].SubItems[0].Text);
            }

            string currentFriendlyName = "";
            string newFriendlyName = "";
            // The revert path asks for confirmation, then sets the "#reset#" marker, which is
            // turned into "" below; if the user cancels, newFriendlyName stays "" and nothing is
            // renamed.
            if (reset == 1)
            {
                string sPrompt = Option.GetResetNamesPrompt(unfriendlies, project.PNameTable);

                DialogResult res = MessageBox.Show(sPrompt, "Confirm reset of names", MessageBoxButtons.OKCancel);
                if (res == DialogResult.OK)
                {
                    newFriendlyName = "#reset#";
                }
            }
            else
            {
                string sPrompt = Option.GetRenamePrompt(unfriendlies, project.PNameTable, out currentFriendlyName);
                newFriendlyName = InputBox.InputBoxDialog.InputBox(sPrompt, "Rename", currentFriendlyName);
            }
            // An empty answer from either path means cancel, while the reset marker becomes an
            // empty friendly name.
            if (newFriendlyName != "")
            {
                if (newFriendlyName == "#reset#") newFriendlyName = "";
                for (int f = 0; f < unfriendlies.Count; f++)
                {
                    RenameViaUnfriendly(unfriendlies[f], newFriendlyName);
                }
            }

            plotter.RefreshPlot1DataConditional(true);
            plotter.RefreshSpecificityLevel(); //renaming causes a change in specificity
        }

        /// <summary>
        /// Applies one rename everywhere: in the name table model, in the register rows, in the
        /// category tree and in the name table view. The current register and name table rows are
        /// patched in place rather than rebuilt.
        /// </summary>
        private void RenameViaUnfriendly(string unfriendlyName, string newFriendlyName)
        {
            // The old friendly name is read before it is overwritten, because the tree controller
            // needs it to find the node the name is leaving.
            string oldFriendlyName = project.PNameTable[unfriendlyName];

            //Rename in the name table
            project.PNameTable[unfriendlyName] = newFriendlyName;

            //Rename in the register
            ListView.ListViewItemCollection c = view.formRegister.listRegister.Items;
            // Every register row whose transaction has this raw name gets its name cell reset to
            // the new display name, which falls back to the raw name after a reset.
            for (int f = 0; f < c.Count; f++)
            {
                if (((Transaction)c[f].Tag).Name == unfriendlyName)
                {
                    // The lookup uses the subitem names set in ViewRefreshRegister; it returns
                    // null when no subitem has that key, and the null check then skips the row.
                    ListViewItem.ListViewSubItem msi = c[f].SubItems["name"];
                    if (msi != null) msi.Text = project.PNameTable.GetDisplayName(unfriendlyName);
                }
            }

            //Rename in the cat tree
            treeController.RenameViaUnfriendly(unfriendlyName, newFriendlyName, oldFriendlyName, project.PNameTable);

            //Rename in the name table
            ListView.ListViewItemCollection c2 = view.formNameTable.nameTable.Items;
            // Only the first name table row with this raw name is updated, after which the loop
            // stops.
            for (int f = 0; f < c2.Count; f++)
            {
                if (c2[f].SubItems[0].Text == unfriendlyName)
                {
                    // The second column shows the stored friendly name, so after a reset it
                    // becomes empty.
                    c2[f].SubItems[1].Text = newFriendlyName;
                    break;
                }
            }
        }

        #endregion

        #region Selection Synchronisation

        /// <summary>
        /// Selects, in the category tree and name table, the entries for every raw name among the
        /// selected register rows.
        /// </summary>
        private void SynchronizeSelectionFromRegister()
        {
            // With synchronization off, none of the other views is touched.
            if (Option.SynchronizeSelections)
            {
                ListView.SelectedListViewItemCollection selItems = view.formRegister.listRegister.SelectedItems;
                List<string> unfriendlyNames = new List<string>();
                for (int f = 0; f < selItems.Count; f++)
                {
                    unfriendlyNames.Add(((Transaction)selItems[f].Tag).Name);
                }
                SynchronizeSelectionToCatTree(unfriendlyNames);
                // The name table gets an empty second list, because all these names come from one
                // source and have the same priority for scrolling.
                SynchronizeSelectionToNameTable(unfriendlyNames, new List<string>());
            }
        }

        /// <summary>
        /// Turns the category tree selection into two lists of raw names, one from the
        /// unknown-names tree and one from the categories tree, and selects matching rows in the
        /// register and name table, giving the first list priority when scrolling.
        /// </summary>
        private void SynchronizeSelectionFromCatTree(MultiTree.MultiTree mt)
        {
            if (Option.SynchronizeSelections)
            {
                //Determine which tree was used for selection and consolidate that all to the right side
                List<TreeNode> friendlyTreeNodes = new List<TreeNode>();
                // Returns the selected nodes of the unknown-names tree and fills friendlyTreeNodes
                // with those of the categories tree through the ref parameter.
                List<TreeNode> unfriendlyTreeNodes = treeController.GetSelectedGuiNodes(mt, ref friendlyTreeNodes);
                List<List<TreeNode>> arTreeNodesLists = new List<List<TreeNode>>();
                List<List<string>> arUnamesLists = new List<List<string>>();

                //Collect the spawning unfriendly names
                arTreeNodesLists.Add(unfriendlyTreeNodes);
                arTreeNodesLists.Add(friendlyTreeNodes);
                arUnamesLists.Add(new List<string>());
                arUnamesLists.Add(new List<string>());
                // Index 0 handles the unknown-names tree and index 1 the categories tree; in both,
                // a friendly node is expanded into its raw names and category nodes add nothing.
                for (int indexLists = 0; indexLists < 2; indexLists++)
                {
                    foreach (TreeNode tn in arTreeNodesLists[indexLists])
                    {
                        SimpleTreeNode stn = (SimpleTreeNode)tn.Tag;
                        if (stn.NodeType == STN_NODETYPE.STN_NODE_FRIENDLYNAME)
                        {
                            List<string> subunfriendlies = project.PNameTable.GetUnfriendlyNames(stn.Text);
                            foreach (string s in subunfriendlies) arUnamesLists[indexLists].Add(s);
                        }
                        else if (stn.NodeType == STN_NODETYPE.STN_NODE_UNFRIENDLYNAME)
                        {
                            arUnamesLists[indexLists].Add(stn.Text);
                        }
                    }
                }

                // The register and name table receive the lists in the same order, so both scroll
                // to a match from the first list when there is one.
                SynchronizeSelectionToRegister(arUnamesLists[0], arUnamesLists[1]);

                SynchronizeSelectionToNameTable(arUnamesLists[0], arUnamesLists[1]);
            }
        }

        /// <summary>
        /// Mirrors the name table selection into the register and category tree, using the first
        /// column of each selected row as the raw name.
        /// </summary>
        private void SynchronizeSelectionFromNameTable()
        {
            if (Option.SynchronizeSelections)
            {
                List<string> unfriendlyNames = new List<string>();
                for (int f = 0; f < view.formNameTable.nameTable.SelectedItems.Count; f++)
                {
                    unfriendlyNames.Add(view.formNameTable.nameTable.SelectedItems[f].SubItems[0].Text);
                }

                // All names go into the first list, so the register scrolls to its first matching
                // row.
                SynchronizeSelectionToRegister(unfriendlyNames, new List<string>());

                SynchronizeSelectionToCatTree(unfriendlyNames);
            }
        }

        /// <summary>
        /// Selects every register row whose raw name appears in either list and, if the option asks
        /// for it, scrolls to the first row matching list 1, or else to the first matching list 2.
        /// </summary>
        private void SynchronizeSelectionToRegister(List<string> unfriendlies1, List<string> unfriendlies2)
        {
            // The flag stays set for the whole update and is cleared at the end; the register form
            // reads it while these programmatic selection changes happen.
            view.formRegister.AvoidSelectedIndexChangedInfiniteRecursionHack = true;
            view.formRegister.listRegister.SelectedIndices.Clear();

            // First matching row per list, -1 while there is none yet.
            int[] minIndices = new int[2] { -1, -1 };

            List<string>[] arAllUnames = new List<string>[2];
            arAllUnames[0] = unfriendlies1;
            arAllUnames[1] = unfriendlies2;

            // Each row is checked against both lists with a linear Contains, so the work grows
            // with rows times names.
            for (int f = 0; f < view.formRegister.listRegister.Items.Count; f++)
            {
                for (int index_list = 0; index_list < 2; index_list++)
                {
                    if (arAllUnames[index_list].Contains(((Transaction)view.formRegister.listRegister.Items[f].Tag).Name))
                    {
                        view.formRegister.listRegister.SelectedIndices.Add(f);
                        // Example: list 1 matches rows 7 and 12 and list 2 matches row 3;
                        // minIndices becomes {7, 3}, and row 7 is the one made visible.
                        if (minIndices[index_list] < 0) minIndices[index_list] = f;
                    }
                }
            }

            //Find the first one to display
            int min_index = -1;
            // A match in the first list is preferred even when a row from the second list comes
            // earlier.
            if (minIndices[0] > -1) min_index = minIndices[0];
            else if (minIndices[1] > -1) min_index = minIndices[1];

            if (Option.SynchronizeSelectionsEnsureVisibility)
            {
                if (min_index >= 0) view.formRegister.listRegister.EnsureVisible(min_index);
            }

            view.formRegister.AvoidSelectedIndexChangedInfiniteRecursionHack = false;
        }

        /// <summary>
        /// Selects the tree nodes for the given raw names. Names are first reduced to distinct
        /// display-name and friendliness pairs, so several raw names sharing one friendly name
        /// select a single node.
        /// </summary>
        private void SynchronizeSelectionToCatTree(List<string> unfriendlies)
        {
            //Collect the set of uniqueified categories and unfriendly credentials
            SortedList<NameFriendlinessPair, object> gatheredNames = new SortedList<NameFriendlinessPair, object>();
            // SortedList requires the keys to be comparable; NameFriendlinessPair must support
            // that, or inserting the second pair throws.
            for (int f = 0; f < unfriendlies.Count; f++)
            {
                string uname = unfriendlies[f];
                NameFriendlinessPair pair = new NameFriendlinessPair();
                pair.name = project.PNameTable.GetDisplayName(uname);
                pair.friendliness = project.PNameTable.GetFriendliness(uname);
                // Assigning through the indexer replaces a duplicate instead of throwing, which is
                // how the pairs are deduplicated.
                gatheredNames[pair] = null;
            }

            List<SimpleTreeNode> selectedSTNs = new List<SimpleTreeNode>();
            foreach (KeyValuePair<NameFriendlinessPair, object> kvp in gatheredNames)
            {
                string dname = kvp.Key.name;
                STN_NODETYPE ntype = (kvp.Key.friendliness == FRIENDLINESS.FRIENDLY) ? STN_NODETYPE.STN_NODE_FRIENDLYNAME : STN_NODETYPE.STN_NODE_UNFRIENDLYNAME;
                // Friendliness decides whether the display name is looked up as a friendly-name
                // node or as an unfriendly-name node.
                SimpleTreeNode selectedSTN = treeController.GetSTN(dname, ntype);
                selectedSTNs.Add(selectedSTN);

            }

            view.formCatTree.AvoidSelectedIndexChangedInfiniteRecursionHack = true;

            // The tree controller selects all those nodes at once and scrolls to them when
            // visibility is requested.
            treeController.SelectGuiNodes(selectedSTNs, Option.SynchronizeSelectionsEnsureVisibility);

            view.formCatTree.AvoidSelectedIndexChangedInfiniteRecursionHack = false;
        }

        /// <summary>
        /// Same scheme as SynchronizeSelectionToRegister, but rows are matched by the name table's
        /// first column and the name table form's flag is used.
        /// </summary>
        private void SynchronizeSelectionToNameTable(List<string> unfriendlies1, List<string> unfriendlies2)
        {
            // Held true until the end of the method, like the register's flag.
            view.formNameTable.AvoidSelectedIndexChangedInfiniteRecursionHack = true;
            view.formNameTable.nameTable.SelectedIndices.Clear();

            int[] minIndices = new int[2] { -1, -1 };

            List<string>[] arAllUnames = new List<string>[2];
            arAllUnames[0] = unfriendlies1;
            arAllUnames[1] = unfriendlies2;

            for (int f = 0; f < view.formNameTable.nameTable.Items.Count; f++)
            {
                for (int index_list = 0; index_list < 2; index_list++)
                {
                    // A row matching both lists is simply selected twice, which does not change
                    // anything.
                    if (arAllUnames[index_list].Contains(view.formNameTable.nameTable.Items[f].SubItems[0].Text))
                    {
                        view.formNameTable.nameTable.SelectedIndices.Add(f);
                        if (minIndices[index_list] < 0) minIndices[index_list] = f;
                    }
                }
            }

            //Find the first one to display
            int min_index = -1;
            // Match from list 1 first, then list 2, as in the register version.
            if (minIndices[0] > -1) min_index = minIndices[0];
            else if (minIndices[1] > -1) min_index = minIndices[1];

            if (Option.SynchronizeSelectionsEnsureVisibility)
            {
                if (min_index >= 0) view.formNameTable.nameTable.EnsureVisible(min_index);
            }

            view.formNameTable.AvoidSelectedIndexChangedInfiniteRecursionHack = false;
        }

        #endregion

        #region CatTree ContextMenu Processing

        /// <summary>
        /// Sets the category tree menu for the current selection. Every item is first reset to
        /// enabled with its default label, because the same menu is reused and the previous opening
        /// may have changed it.
        /// </summary>
        internal void OpenContextMenuCatTree(MultiTree.MultiTree multiTree, ContextMenuStrip cm)
        {
            //Just in case.
            cm.Items["CMItem_New"].Enabled = true;
            // The defaults apply as they stand when nothing below overrides them, for example "New
            // category..." with no selection.
            cm.Items["CMItem_New"].Text = "New category...";
            cm.Items["CMItem_Rename"].Enabled = true;
            cm.Items["CMItem_Rename"].Text = "Rename...";
            cm.Items["CMItem_Delete"].Enabled = true;
            cm.Items["CMItem_Delete"].Text = "Delete...";
            cm.Items["CMItem_Recolor"].Enabled = true;
            cm.Items["CMItem_Recolor"].Text = "Edit color...";

            // With no selection, only New stays enabled, and it then creates a top-level category.
            if (multiTree.SelectedNodes.Count == 0)
            {
                cm.Items["CMItem_Rename"].Enabled = false;
                cm.Items["CMItem_Delete"].Enabled = false;
                cm.Items["CMItem_Recolor"].Enabled = false;
            }
            else if (multiTree.SelectedNodes.Count == 1)
            {
                // A single category allows a new subcategory beneath it; the Unknown category can
                // also take subcategories but cannot be renamed or deleted.
                if (((SimpleTreeNode)multiTree.SelectedNodes[0].Tag).NodeType == STN_NODETYPE.STN_NODE_CATEGORY)
                {
                    cm.Items["CMItem_New"].Text = "New subcategory...";
                    // Comparison by reference against the project's Unknown node.
                    if ((SimpleTreeNode)multiTree.SelectedNodes[0].Tag == project.PCatTree.UnknownNode)
                    {
                        cm.Items["CMItem_Rename"].Enabled = false;
                        cm.Items["CMItem_Delete"].Enabled = false;
                    }
                    else
                    {
                        cm.Items["CMItem_Rename"].Text = "Rename this category...";
                        cm.Items["CMItem_Delete"].Text = "Delete this category (send names back to Unknown)...";
                    }
                }
                else
                {
                    // A single name node offers only renaming its friendly name, plus the default
                    // Recolor.
                    cm.Items["CMItem_New"].Enabled = false;
                    cm.Items["CMItem_Rename"].Text = "Change friendly name...";
                    cm.Items["CMItem_Delete"].Enabled = false;
                }
            }
            else //there is more than one selected items
            {
                // New is never offered with several nodes selected.
                cm.Items["CMItem_New"].Enabled = false;
                // Several nodes can only be coalesced, deleted or recolored together when they are
                // all categories or all names and do not include Unknown; otherwise those three
                // items are disabled.
                if (CatTreeRenameDeleteRecolorAllowed(multiTree))
                {

                    int count = multiTree.SelectedNodes.Count;
                    if (((SimpleTreeNode)multiTree.SelectedNodes[0].Tag).NodeType == STN_NODETYPE.STN_NODE_CATEGORY)
                    {
                        cm.Items["CMItem_Rename"].Text = String.Format("Coalesce {0} categories by renaming...", count);
                        cm.Items["CMItem_Delete"].Text = String.Format("Delete {0} categories (send names back to Unknown)...", count);
                        cm.Items["CMItem_Recolor"].Text = String.Format("Edit color of {0} categories...", count);
                    }
                    else
                    {
                        cm.Items["CMItem_Rename"].Text = String.Format("Coalesce {0} entries by unifying friendly name...", count);
                        cm.Items["CMItem_Delete"].Enabled = false;
                        cm.Items["CMItem_Recolor"].Text = String.Format("Edit color of {0} entries...", count);
                    }
                }
                else //Deliberately overwrite the stuff set above
                {
                    cm.Items["CMItem_Rename"].Enabled = false;
                    cm.Items["CMItem_Delete"].Enabled = false;
                    cm.Items["CMItem_Recolor"].Enabled = false;
                }
            }

            return;
        }

        /// <summary>
        /// True when at least one node is selected, all selected nodes are of the same kind as the
        /// first one (names or categories), and none of them is the Unknown node.
        /// </summary>
        private bool CatTreeRenameDeleteRecolorAllowed(MultiTree.MultiTree multiTree)
        {
            //Make sure that we don't have a mix of names and categories. Just categories only or names only.
            bool allowed = false;
            // An empty selection stays false.
            if (multiTree.SelectedNodes.Count > 0)
            {
                allowed = true;

                //Use whatever is boss to define whether we are looking for selected one node type or selected node categories
                bool name = CatTreeController.STNIsName((SimpleTreeNode)multiTree.SelectedNodes[0].Tag);

                foreach (TreeNode tnd in multiTree.SelectedNodes)
                {
                    // Every node, the first included, is checked against the Unknown node as well
                    // as against the kind set by the first node.
                    if (CatTreeController.STNIsName((SimpleTreeNode)tnd.Tag) != name || (SimpleTreeNode)tnd.Tag == project.PCatTree.UnknownNode)
                    {
                        allowed = false;
                        break;
                    }
                }
            }
            return allowed;
        }

        /// <summary>
        /// Runs a category tree menu command on the current selection, then refreshes the title bar
        /// so the dirty marker shows.
        /// </summary>
        internal void ExecContextMenuCatTreeItem(MultiTree.MultiTree multiTree, ToolStripItem toolStripItem)
        {
            //Protect against some rare flow-through in this function...
            if (toolStripItem.Name == "CMItem_Rename" && !CatTreeRenameDeleteRecolorAllowed(multiTree)) return;

            // tn stays null with an empty selection, which CreateNewSubcategory takes as a request
            // for a top-level category.
            TreeNode tn = null;
            // The first selected node decides whether Rename acts on names or on categories.
            if (multiTree.SelectedNodes.Count > 0) tn = multiTree.SelectedNodes[0];
            if (toolStripItem.Name == "CMItem_New")
            {
                CreateNewSubcategory(multiTree, tn);
            }
            else if (toolStripItem.Name == "CMItem_Rename")
            {
                // The guard at the top has already rejected an empty or mixed selection for
                // Rename, so tn is set here.
                STN_NODETYPE ntype = ((SimpleTreeNode)tn.Tag).NodeType;
                if (ntype == STN_NODETYPE.STN_NODE_UNFRIENDLYNAME || ntype == STN_NODETYPE.STN_NODE_FRIENDLYNAME) RenameViaCatTree(multiTree);
                else RenameCategory(multiTree);
            }
            else if (toolStripItem.Name == "CMItem_Delete")
            {
                DeleteSubcategory(multiTree);
            }
            else if (toolStripItem.Name == "CMItem_Recolor")
            {
                RecolorNode(multiTree);
            }
            // Runs for every item, including New when the user cancelled.
            ViewRefreshTitleBar();
        }

        //Delete subcategory that was right clicked.
        private void DeleteSubcategory(MultiTree.MultiTree mt)
        {
            //Collect the STNs to delete
            List<SimpleTreeNode> catsToDelete = new List<SimpleTreeNode>();
            // Categories and names returned by each selected node's FindAll are split by the two
            // predicates; the categories are deleted and the names go back to Unknown.
            List<SimpleTreeNode> namesToOrphanize = new List<SimpleTreeNode>();
            // The counts below include everything FindAll returns, not only the selected nodes.
            for (int f = 0; f < mt.SelectedNodes.Count; f++)
            {
                SimpleTreeNode stn = (SimpleTreeNode)mt.SelectedNodes[f].Tag;
                // Predicate chooses category nodes; the names are gathered on the next line with
                // the name predicate.
                catsToDelete.AddRange(stn.FindAll(new Predicate<SimpleTreeNode>(CatTreeController.STNIsCategory)));
                namesToOrphanize.AddRange(stn.FindAll(new Predicate<SimpleTreeNode>(CatTreeController.STNIsName)));
            }

            bool really_delete = false;
            string prompt = "";

            // Prompt only when more than one category is affected, or when one category would send
            // names back to Unknown.
            if (catsToDelete.Count > 1)
            {
                if (namesToOrphanize.Count == 0)
                {
                    prompt = string.Format("Delete {0} categories?", catsToDelete.Count);
                }
                else
                {
                    prompt = string.Format("Delete {0} categories and send {1} names back to the unknown list?", catsToDelete.Count, namesToOrphanize.Count);
                }
            }
            else if (catsToDelete.Count == 1)
            {
                if (namesToOrphanize.Count > 0)
                {
                    prompt = string.Format("Delete category {0} and send {1} names back to the unknown list?", catsToDelete[0].Text, namesToOrphanize.Count);
                }
                else
                {
                    // A single empty category is deleted at once; with no categories at all,
                    // prompt stays "" and really_delete stays false, so nothing is deleted.
                    really_delete = true; //no need to prompt
                }
            }

            // An empty prompt means no confirmation is needed or nothing is to be done.
            if (prompt != "")
            {
                DialogResult res = MessageBox.Show(prompt, "Confirm delete", MessageBoxButtons.OKCancel);
                if (res == DialogResult.OK)
                {
                    really_delete = true;
                }
            }

            if (really_delete)
            {
                // The controller deletes the nodes still selected in the GUI tree, not the lists
                // gathered above, which only fed the prompt.
                treeController.DeleteSelectedNodesOfGuiTree(mt);

                plotter.RefreshSpecificityLevel(); //categories deleted, could amount to a coarser specificity
            }
        }

        //Create a nested subcategory off of the indicated parent
        private void CreateNewSubcategory(MultiTree.MultiTree tree_gui, TreeNode parent_gui)
        {
            // A null parent means a top-level category, which changes the prompt text.
            string prompt;
            if (parent_gui == null) prompt = "Create new category";
            else prompt = string.Format("Create new subcategory off of {0}", parent_gui.ToString());

            string name = InputBox.InputBoxDialog.InputBox(prompt, "New category", "");
            // An empty answer means cancel; nothing is created and the specificity level is not
            // recomputed.
            if (name != "")
            {
                treeController.CreateNewSubcategory(tree_gui, parent_gui, name);

                //Executed because adding categories might cause a change in specificity
                plotter.RefreshSpecificityLevel();
            }
        }

        //Rename the selected category
        private void RenameCategory(MultiTree.MultiTree mt)
        {
            // The prompt lists every selected category on its own line, since the one new name
            // applies to all of them.
            string prompt = "Rename category";
            for (int f = 0; f < mt.SelectedNodes.Count; f++)
                prompt += string.Format("\n{0}", mt.SelectedNodes[f].Text);
            // The first selected category's name is offered as the default answer.
            string proposedName = mt.SelectedNodes[0].Text;
            string name = InputBox.InputBoxDialog.InputBox(prompt, "Change category name", proposedName);
            if (name != "")
            {
                // The controller renames or coalesces the categories selected in the given tree;
                // an empty answer skips this, but the specificity refresh below still runs.
                treeController.RenameCategory(mt, name);
            }

            //Executed because renaming categories might cause a change in specificity
            plotter.RefreshSpecificityLevel();
        }

        //Recolor a node and all subnodes or names in a category
        private void RecolorNode(MultiTree.MultiTree mt)
        {
            // The dialog caption lists every selected node, one indented line each.
            string prompt = "Edit color";
            for (int f = 0; f < mt.SelectedNodes.Count; f++)
            {
                prompt += String.Format("\r\n    {0}", mt.SelectedNodes[f].Text);
            }

            string currentName = mt.SelectedNodes[0].Text; //initial display should show the category that we clicked on.
            // With more than one node, " &al..." is appended to the first node's name in the
            // dialog title.
            if (mt.SelectedNodes.Count > 1) currentName += " &al...";

            //Show the dialog and let the user choose any color in the manner she wants
            if (color2Dialog == null) color2Dialog = new Color2Dialog();
            // The dialog is created on first use and reused afterwards, so every field is set
            // again here on each call.
            color2Dialog.Caption = prompt;
            // Opens in the mode the user last left it in, but only modes confirmed with OK are
            // remembered, on the line that follows the recolor.
            color2Dialog.AdvancedMode = Option_ColorPickerAdvancedMode;
            SimpleTreeNode stnAtZero = (SimpleTreeNode)mt.SelectedNodes[0].Tag;
            color2Dialog.Color1 = stnAtZero.ColorInfo.color1;
            color2Dialog.Color2 = stnAtZero.ColorInfo.color2;
            color2Dialog.Text = currentName;
            if (color2Dialog.ShowDialog(view) == DialogResult.OK)
            {
                for (int f = 0; f < mt.SelectedNodes.Count; f++)
                {
                    SimpleTreeNode stn = (SimpleTreeNode)mt.SelectedNodes[f].Tag;
                    // Each node gets its own ColorPair built from the dialog's two colors,
                    // starting from the first node's colors as shown.
                    stn.ColorInfo = new ColorPair(color2Dialog.Color1, color2Dialog.Color2);
                    ViewRefreshSTNColor(stn, mt.SelectedNodes[f]);
                }
                // The category tree model is marked dirty so the title bar shows "*" and the
                // colors are saved.
                project.PCatTree.IsDirty = true;
                // Advanced mode is only remembered when the user confirms with OK.
                Option_ColorPickerAdvancedMode = color2Dialog.AdvancedMode;

                plotter.RefreshPlot1DataConditional(false); //changing colors could affect charts
                plotter.RefreshSpecificityLevel();
            }
        }

        /// <summary>
        /// Sets the node's icon to the index for its new color; for name nodes it also updates the
        /// icon on matching register and name table rows. For category nodes only the node's own
        /// icon changes here.
        /// </summary>
        private void ViewRefreshSTNColor(SimpleTreeNode stn, TreeNode guiNode)
        {
            int iconIndex = treeController.colorIconOrganizer.GetIndex(stn.ColorInfo);
            guiNode.ImageIndex = iconIndex;

            //Update the register and name table as well, if any name(s) affected
            if (stn.NodeType == STN_NODETYPE.STN_NODE_FRIENDLYNAME || stn.NodeType == STN_NODETYPE.STN_NODE_UNFRIENDLYNAME)
            {
                // Holds the raw names to update: all raw names mapped to a friendly node, or just
                // the node's own text for an unfriendly node.
                List<string> affectedUnfriendlies = new List<string>();
                // The raw names come from the name table model, so register rows whose
                // transactions share a friendly name all get the new icon.
                if (stn.NodeType == STN_NODETYPE.STN_NODE_FRIENDLYNAME) affectedUnfriendlies = project.PNameTable.GetUnfriendlyNames(stn.Text);
                else affectedUnfriendlies.Add(stn.Text);

                ListView.ListViewItemCollection c = view.formRegister.listRegister.Items;
                ListView.ListViewItemCollection c2 = view.formNameTable.nameTable.Items;
                foreach (string name in affectedUnfriendlies)
                {
                    //Update the register
                    for (int f = 0; f < c.Count; f++)
                    {
                        // Every register row with this raw name is updated, since many
                        // transactions can share one name.
                        if (((Transaction)c[f].Tag).Name == name)
                        {
                            c[f].ImageIndex = iconIndex;
                        }
                    }

                    //Update the name table
                    for (int f = 0; f < c2.Count; f++)
                    {
                        // In the name table only the first row with this name is updated before
                        // moving on.
                        if (c2[f].SubItems[0].Text == name)
                        {
                            c2[f].ImageIndex = iconIndex;
                            break;
                        }
                    }
                }

            }
        }

        #endregion

        #region AccountList ContextMenu Processing

        /// <summary>
        /// Called when the account list selection changes. It re-reads the selection, then tells
        /// the plotter before the register is rebuilt for the new account, or emptied when there is
        /// none.
        /// </summary>
        internal void ExecSelectedAccountChanged()
        {
            // selectedAccount becomes null if the list now has no selection.
            UpdateSelectedAccount();

            //e.g. if we change accounts unselect charting in all cat tree nodes
            //e.g. if we unselect accounts altogether, all charts associated with no account should not be selected.
            plotter.SelectedAccountChanged(selectedAccount); // See DDN: GetSelectedAccountID()

            ViewRefreshRegister();
        }

        /// <summary>
        /// Runs once at startup with the splash screen still showing. It chooses which project, if
        /// any, to load, loads it, refreshes every view and finally makes sure the splash is
        /// hidden.
        /// </summary>
        internal void ExecReloadOnStartup()
        {
            // Dump the existing project
            //Clear the project
            project.Clear();

            // Tracks whether the splash was already hidden for the startup dialog, so it is not
            // hidden twice at the end.
            bool already_showed_splash = false;
            string to_load = "";
            // The startup choice dialog takes precedence over the plain reload setting; when it is
            // enabled, ReloadOnStartup is not consulted.
            if (Properties.Settings.Default.OfferStartupChoices)
            {
                // The splash is hidden before the modal startup dialog so the two do not overlap
                // on screen.
                FormSplash.ChangeLingerTime(0.25f);
                FormSplash.HideSplash();
                already_showed_splash = true;
                using (FormStartup fst = new FormStartup())
                {
                    fst.ShowDialog();
                    if (fst.DesireOpenSampleProject)
                    {
                        to_load = Properties.Settings.Default.SampleProjectPath;
                    }
                    else if (fst.DesireOpenLastProject)
                    {
                        to_load = Properties.Settings.Default.LastOpenedFile;
                    }
                }
            }
            else if (Properties.Settings.Default.ReloadOnStartup)
            {
                // Without the startup dialog, the last project is reloaded only when
                // ReloadOnStartup is set; LastOpenedFile is empty after ExecCloseProject.
                to_load = Properties.Settings.Default.LastOpenedFile;
            }
            // With nothing chosen, the project stays empty from the Clear above and only the views
            // are refreshed.
            if (to_load != "")
            {
                FormSplash.SetStatus(string.Format("Loading last opened project file... {0}", Path.GetFileName(to_load)));
                project.XmlFilename = to_load;
                project.ReadFromXML();
            }

            //Make sure the view is up to date
            ViewRefreshAll();

            // If the startup dialog was never shown, the splash is hidden only now, after loading
            // and refreshing.
            if (!already_showed_splash) FormSplash.HideSplash();
        }

        /// <summary>
        /// Same steps as ExecOpenProject, but the file is the configured sample project instead of
        /// one chosen in a dialog.
        /// </summary>
        internal void ExecOpenSampleProject()
        {
            if (CheckNotDirtyProjectAndProceed())
            {
                //Clear the project
                project.Clear();

                //Dump the selected account.
                view.formAccountList.listAccounts.SelectedItems.Clear();
                UpdateSelectedAccount();
                plotter.SelectedAccountChanged(selectedAccount); //See DDN: GetSelectedAccountID()

                //Read the new stuff
                project.XmlFilename = Properties.Settings.Default.SampleProjectPath; //IMPORTANT!!! THIS WILL WRITE OUTSIDE PROJECT
                project.ReadFromXML();

                //Reflect the things we just changed.
                ViewRefreshAll();
            }
        }

        /// <summary>
        /// Makes sure some account is selected when the list has any rows, picking the first one
        /// when nothing is selected.
        /// </summary>
        internal void EnsureSelectedAccount()
        {
            UpdateSelectedAccount();
            // The first row is picked only when nothing was selected; an existing selection is
            // kept.
            if (selectedAccount == null)
            {
                if (view.formAccountList.listAccounts.Items.Count > 0)
                {
                    view.formAccountList.listAccounts.SelectedIndices.Clear();
                    view.formAccountList.listAccounts.SelectedIndices.Add(0);
                }
            }
        }

        /// <summary>
        /// Starts with Rename, Change color and Delete disabled, and enables them only when exactly
        /// one account is selected; Delete also requires that the account is not virtual.
        /// </summary>
        internal void OpenContextMenuAccountList(Object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Disable all ToolStripMenuItems.
            view.formAccountList.contextMenuStrip1.Items["AccountListCM_Rename"].Enabled = false;
            view.formAccountList.contextMenuStrip1.Items["AccountListCM_ChangeColor"].Enabled = false;
            view.formAccountList.contextMenuStrip1.Items["AccountListCM_Delete"].Enabled = false;
            // The selection is re-read here because a right-click may have changed it.
            UpdateSelectedAccount();
            // Requiring exactly one selected index keeps these commands from looking as if they
            // apply to a multiple selection.
            if (selectedAccount != null && view.formAccountList.listAccounts.SelectedIndices.Count == 1)
            {
                view.formAccountList.contextMenuStrip1.Items["AccountListCM_Rename"].Enabled = true;
                view.formAccountList.contextMenuStrip1.Items["AccountListCM_ChangeColor"].Enabled = true;
                if (!selectedAccount.VAInfo.IsVirtualAccount) view.formAccountList.contextMenuStrip1.Items["AccountListCM_Delete"].Enabled = true;
            }
        }

        /// <summary>
        /// Runs an account list menu command on the selected account; nothing happens when no
        /// account is selected.
        /// </summary>
        internal void ExecContextMenuAccountListItem(ToolStripItem toolStripItem)
        {
            // Re-reads the selection so the command acts on the row that is selected now.
            UpdateSelectedAccount();

            if (selectedAccount != null)
            {
                if (toolStripItem.Name == "AccountListCM_Rename")
                {
                    // The project supplies the name prompt; an empty answer leaves the account
                    // unchanged.
                    string new_name = project.PromptForAccountName(selectedAccount, "Rename account", selectedAccount.AccountName);
                    if (new_name != "")
                    {
                        selectedAccount.AccountName = new_name;
                        project.PAccountManager.IsDirty = true; //eventually set via Account property setter.
                        ViewRefreshAccountList();
                        ViewRefreshReport();
                        ViewRefreshTitleBar();
                        // The virtual-account warning is shown at most once, because the setting
                        // is switched off right after it is displayed.
                        if (selectedAccount.VAInfo.IsVirtualAccount && Properties.Settings.Default.WarningChangeVirtualAccountNameOrColor)
                        {
                            MessageBox.Show("You have changed the name or color of the virtual account. Note that this information will not be saved to disk when you save the project.");
                            Properties.Settings.Default.WarningChangeVirtualAccountNameOrColor = false;
                        }
                    }
                }
                else if (toolStripItem.Name == "AccountListCM_ChangeColor")
                {
                    //Use a simple color picker dialog here...
                    ColorDialog cp = new ColorDialog();
                    // The full custom-color part of the dialog is open, starting from the
                    // account's current color.
                    cp.FullOpen = true;
                    cp.AnyColor = true;
                    cp.Color = selectedAccount.AccountColorColor;
                    if (cp.ShowDialog() == DialogResult.OK)
                    {
                        //Use the color information to colorize the line and icon
                        selectedAccount.AccountColorColor = cp.Color;

                        project.PAccountManager.IsDirty = true; //eventually set via Account property setter.
                        ViewRefreshAccountList();
                        ViewRefreshReport();
                        ViewRefreshTitleBar();
                        if (selectedAccount.VAInfo.IsVirtualAccount && Properties.Settings.Default.WarningChangeVirtualAccountNameOrColor)
                        {
                            MessageBox.Show("You have changed the name or color of the virtual account. Note that this information will not be saved to disk when you save the project.");
                            Properties.Settings.Default.WarningChangeVirtualAccountNameOrColor = false;
                        }
                    }
                }
                else if (toolStripItem.Name == "AccountListCM_Delete")
                {
                    // Checked again here, even though the menu only enables Delete for real
                    // accounts.
                    if (!selectedAccount.VAInfo.IsVirtualAccount)
                    {
                        string prompt = string.Format("Are you sure you want to delete account {0}?", selectedAccount.AccountName);
                        DialogResult res = MessageBox.Show(prompt, "Confirm delete", MessageBoxButtons.OKCancel);
                        if (res == DialogResult.OK)
                        {
                            // Virtual accounts are updated after the deletion so they no longer
                            // include the removed account.
                            project.PAccountManager.DeleteAccount(selectedAccount);
                            project.PAccountManager.UpdateVirtualAccounts();
                            // The deleted account is no longer in the list, so the rebuild leaves
                            // no row selected and UpdateSelectedAccount sets selectedAccount to
                            // null.
                            ViewRefreshAccountList();
                            UpdateSelectedAccount();
                            // Mono raises no selection change when the list is cleared, so the
                            // register of the deleted account is cleared here.
                            ViewRefreshRegister();
                            ViewRefreshReport();
                            ViewRefreshTitleBar();
                            ViewRefreshStatusBar();
                        }
                    }
                }
            }
        }

        #endregion

        #region Other and Utility

        // Returns a filename which does not exist.
        private string GetNonexistingFilename(string filename)
        {
            // The extension is kept separately, and the next line removes both the directory and
            // the extension from filename.
            string ext = System.IO.Path.GetExtension(filename);
            filename = System.IO.Path.GetFileNameWithoutExtension(filename);
            // Tries the letters A to Z, appended before the extension: "C:\x\report.pdf" gives
            // "reportA.pdf", then "reportB.pdf", and so on. With no directory part left, these
            // paths are checked relative to the current directory.
            for (int i = 0; i < 26; i++)
            {
                char c = Convert.ToChar(65 + i);
                if (!System.IO.File.Exists(filename + c + ext))
                {
                    return filename + c + ext;
                }
            }
            // If all 26 exist, "aa" is appended and returned without checking whether that file
            // exists.
            return filename + "aa" + ext;
        }

        #endregion

        /// <summary>
        /// The fixed set of colors that GetRandomColor chooses from.
        /// </summary>
        private Color[] randomColors = new Color[] { Color.Red, Color.Green, Color.Blue, Color.Chartreuse, Color.Indigo };
        /// <summary>
        /// Returns an entry chosen by RandomHelper.Next, called with 0 and the array length as its
        /// bounds.
        /// </summary>
        internal Color GetRandomColor()
        {
            return randomColors[RandomHelper.Next(0, randomColors.Length)];
        }

        /// <summary>
        /// Updates the interface after the registration state changes: the plotter gets to adjust
        /// its features, and the purchase menu item is enabled only while unregistered.
        /// </summary>
        internal void RegistrationChanged()
        {
            //The functionality has changed relative to the current license key, remove proscriptions from the interface as necessary.
            plotter.RegistrationChanged();

            view.purchaseRamenNowToolStripMenuItem.Enabled = !RegistrationHandler.IsRegistered;
        }

        /// <summary>
        /// Removes unused names and tree nodes in two steps. The project first works out what would
        /// be deleted, the user sees a summary, and only after OK is the same list passed back for
        /// the actual deletion.
        /// </summary>
        internal void ExecCleanNameTableAndCatTree()
        {
            //Collect the prospective deletees
            List<string> deletableNames;
            List<SimpleTreeNode> deletableSTNs;
            // Only computes the candidates; nothing is deleted until
            // ReallyCleanNameTableAndCatTree is called with these two lists.
            project.PendingCleanNameTableAndCatTree(out deletableNames, out deletableSTNs);

            //Construct a descriptive dialog for these prospective deletees.
            bool simply_display = false;
            string prompt = "This function can be used to delete unused names from the name table and category tree. It may be useful if you have deleted transactions or accounts and want to clean old entries.\r\n\r\n";
            // With nothing to remove, the dialog offers only OK and is purely informative.
            if (deletableNames.Count == 0 && deletableSTNs.Count == 0)
            {
                prompt += "However, all names are currently in use, so this function will NOT do anything now.";
                simply_display = true;
            }
            else
            {
                prompt += "If you proceed, the following will be purged:\r\n";
                string nameTablePrompt = (deletableNames.Count == 1) ? string.Format("{0} entry", deletableNames.Count) : string.Format("{0} entries", deletableNames.Count);
                prompt += nameTablePrompt + " in the name table, including the following...\r\n";
                // At most three examples are listed per kind: with 5 names, 3 are listed followed
                // by "(... and 2 others)".
                for (int f = 0; f < Math.Min(deletableNames.Count, 3); f++)
                {
                    prompt += "\t" + deletableNames[f] + "\r\n";
                }
                // The remainder count is shown only when there are more than three.
                if (deletableNames.Count > 3) prompt += string.Format("\t(... and {0} others)\r\n", deletableNames.Count - 3);

                string catTreePrompt = (deletableSTNs.Count == 1) ? string.Format("{0} node", deletableSTNs.Count) : string.Format("{0} nodes", deletableSTNs.Count);
                prompt += catTreePrompt + " in the category tree, including the following...\r\n";
                for (int f = 0; f < Math.Min(deletableSTNs.Count, 3); f++)
                {
                    prompt += "\t" + deletableSTNs[f].Text + "\r\n";
                }
                if (deletableSTNs.Count > 3) prompt += string.Format("\t(... and {0} others)\r\n", deletableSTNs.Count - 3);

                prompt += "\r\nProceed with purge?";
                simply_display = false;
            }

            if (simply_display)
            {
                MessageBox.Show(prompt, "Clean name table and category tree", MessageBoxButtons.OK);
            }
            else
            {
                DialogResult res = MessageBox.Show(prompt, "Clean name table and category tree", MessageBoxButtons.OKCancel);
                if (res == DialogResult.OK)
                {
                    // The lists deleted are exactly the ones shown in the prompt, not recomputed.
                    project.ReallyCleanNameTableAndCatTree(deletableNames, deletableSTNs);

                    //Update the views
                    ViewRefreshNameTable(view.formNameTable.nameTable);
                    ViewRefreshCatTree();
                    ViewRefreshTitleBar();
                }
            }
        }

        /// <summary>
        /// Starts the external purchase, with the main window as parent. On success the returned
        /// key is stored and saved, then checked; the user is told whether registration worked and
        /// the interface is updated.
        /// </summary>
        internal void ExecPurchaseViaKagi()
        {
            KagiInterface ki = new KagiInterface(view.Handle);
            if (ki.RequestPurchase())
            {
                // The key is saved to settings before it is validated, so even a key that fails
                // validation stays stored.
                Properties.Settings.Default.RegistrationKey = ki.KagiRegKey;
                Properties.Settings.Default.Save();

                // success is what UpdateRegistrationFromKey returns, while IsRegistered is checked
                // separately for the messages below.
                bool success = RegistrationHandler.UpdateRegistrationFromKey(Properties.Settings.Default.RegistrationKey);
                // The invalid-key message depends only on IsRegistered, so it can appear even when
                // success is true.
                if (!RegistrationHandler.IsRegistered)
                {
                    MessageBox.Show("Invalid registration key. Please try manually entering the 32-character registration key that was emailed to you by selecting Tools > Enter Registration Key.");
                }

                // RegistrationChanged runs whenever the update call succeeded, whether or not the
                // thank-you message was shown.
                if (success)
                {
                    if (RegistrationHandler.IsRegistered)
                    {
                        MessageBox.Show("Thank you for registering Ramen.");
                    }

                    RegistrationChanged();
                }
            }
        }
    }
}
