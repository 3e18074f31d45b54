/*
 * Holds the application's user preferences and builds the text of the rename and revert prompts.
 * The constructor sets up a default split-panel layout as a tree of PanelLayoutTreeNode, plus
 * relative widths for named list columns, which GetColumnWidth hands out with a fallback.
 * GetRenamePrompt and GetResetNamesPrompt each put a heading on a body built by
 * GetRenamePromptKernel. The kernel groups names by their current friendly name in a name table
 * and trims each part of the list to the counts set in the public fields.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

namespace ramen
{
    public class Options
    {
        private PanelLayoutTreeNode panelLayout;
        public PanelLayoutTreeNode PanelLayout
        {
            get { return panelLayout; }
            set { panelLayout = value; }
        }
        private string dockFile = "DockOption.xml";
        public string DockFile
        {
            get { return dockFile; }
            set { dockFile = value; }
        }

        public int NItemsToShowInCM = 5;
        /// <summary>
        /// Cap on the lines of a rename prompt, counting friendly groups and ungrouped names
        /// together. When the cap is exceeded, one slot becomes a summary line.
        /// </summary>
        public int NItemsToShowInRenameDialog = 5;
        /// <summary>
        /// Cap on the original names listed under one friendly name. When the cap is exceeded, the
        /// last slot becomes an "... and n more" line.
        /// </summary>
        public int NMaxDisplayUnfriendlyNamesPerFriendly = 3;

        public bool SynchronizeSelections = true;
        public bool SynchronizeSelectionsEnsureVisibility = true;
        public TREE_ALPHABETIZATION_MODE TreeAlphabetizationMode;

        /// <summary>
        /// Relative widths keyed by column Name. They need not add up to 1, because
        /// BeautifyColumnHeaders divides by their sum. Example: with all nine register columns
        /// shown they total 1.40, so Name gets 0.40/1.40, about 29% of the width.
        /// </summary>
        private SortedList<string, float> columnWidths = new SortedList<string, float>();

        /// <summary>
        /// The same nine names that are register keys in columnWidths.
        /// </summary>
        public static string[] RegisterColumnsAll = 
            { 
                "TransID",
                "TransactionTypeString",
                "DatePostedString",
                "CheckNumber",
                "Name",
                "AmountString",
                "RunningBalanceString",
                "Memo",
                "RefNumber"
            };

        public Options()
        {
            // Default layout: splitContainer1 splits vertically at 300 pixels, putting
            // splitContainer2 (listAccounts above splitContainer4, which holds nameTable and
            // categoryTree) beside splitContainer3 (report above listRegister).
            panelLayout = new PanelLayoutTreeNode("splitContainer1", (int)(Orientation.Vertical), 300);
            panelLayout.Pane1 = new PanelLayoutTreeNode("splitContainer2", (int)(Orientation.Horizontal), 100);
            panelLayout.Pane2 = new PanelLayoutTreeNode("splitContainer3", (int)(Orientation.Horizontal), 400);
            panelLayout.Pane1.Pane1 = new PanelLayoutTreeNode("listAccounts");
            panelLayout.Pane1.Pane2 = new PanelLayoutTreeNode("splitContainer4", (int)(Orientation.Horizontal), 150);
            panelLayout.Pane1.Pane2.Pane1 = new PanelLayoutTreeNode("nameTable");
            panelLayout.Pane1.Pane2.Pane2 = new PanelLayoutTreeNode("categoryTree");
            panelLayout.Pane2.Pane1 = new PanelLayoutTreeNode("report");
            panelLayout.Pane2.Pane2 = new PanelLayoutTreeNode("listRegister");

            columnWidths["TransID"] = 0.15f;
            columnWidths["TransactionTypeString"] = 0.10f;
            columnWidths["DatePostedString"] = 0.15f;
            columnWidths["CheckNumber"] = 0.10f;
            columnWidths["Name"] = 0.40f;
            columnWidths["AmountString"] = 0.15f;
            columnWidths["RunningBalanceString"] = 0.15f;
            columnWidths["Memo"] = 0.10f;
            columnWidths["RefNumber"] = 0.10f;
            columnWidths["AccountName"] = 0.60f;
            columnWidths["AccountLastUpdated"] = 0.20f;
            columnWidths["AccountBalance"] = 0.20f;
            columnWidths["unfriendly"] = 0.50f;
            columnWidths["friendly"] = 0.50f;
        }

        // Node PLUS its two children (if any) make a form. For every node, node.Pane1 pairs with control node.ControlName, whatever that is.
        // *If* node.Pane2 exists, node.OrientationIfSplitter determines whether node.ControlName is a vertical splitter with node.SplitterDistance
        // pixels separating, or horizontal splitter with node.SplitterDistance pixels separating, node.Pane1 and node.Pane2.
        public class PanelLayoutTreeNode
        {
            public string ControlName;
            public int OrientationIfSplitter;
            public PanelLayoutTreeNode Pane1;
            public PanelLayoutTreeNode Pane2;
            public int SplitterDistance;

            /// <summary>
            /// Leaf defaults: no name, no children, horizontal orientation and a 25-pixel distance.
            /// The orientation and distance matter only if children are added later.
            /// </summary>
            public PanelLayoutTreeNode()
            {
                ControlName = "";
                OrientationIfSplitter = (int)(Orientation.Horizontal);
                Pane1 = null;
                Pane2 = null;
                SplitterDistance = 25;
            }

            public PanelLayoutTreeNode(string n)
            {
                ControlName = n;
                OrientationIfSplitter = (int)(Orientation.Horizontal);
                Pane1 = null;
                Pane2 = null;
                SplitterDistance = 25;
            }

            /// <summary>
            /// s is an Orientation value cast to int, and d is the splitter distance in pixels.
            /// </summary>
            public PanelLayoutTreeNode(string n, int s, int d)
            {
                ControlName = n;
                OrientationIfSplitter = s;
                Pane1 = null;
                Pane2 = null;
                SplitterDistance = d;
            }
        }

        /// <summary>
        /// Colours only objects whose exact runtime type is TreeNode; subclasses, other node kinds
        /// and null are left unchanged. Any scheme other than the two named ones gets black text on
        /// white.
        /// </summary>
        internal void SetItemColor(object node, ITEMCOLORSCHEME colorscheme)
        {
            if (node != null)
            {
                System.Drawing.Color bkcolor;
                System.Drawing.Color fgcolor;
                switch (colorscheme)
                {
                    case ITEMCOLORSCHEME.ITEMCOLORSCHEME_MULTISELECTED:
                        bkcolor = System.Drawing.Color.Blue;
                        fgcolor = System.Drawing.Color.White;
                        break;

                    case ITEMCOLORSCHEME.ITEMCOLORSCHEME_PENDINGDROP:
                        bkcolor = System.Drawing.Color.Fuchsia;
                        fgcolor = System.Drawing.Color.Black;
                        break;

                    default:
                        bkcolor = System.Drawing.Color.White;
                        fgcolor = System.Drawing.Color.Black;
                        break;
                }

                if (node.GetType() == typeof(System.Windows.Forms.TreeNode))
                {
                    ((System.Windows.Forms.TreeNode)node).BackColor = bkcolor;
                    ((System.Windows.Forms.TreeNode)node).ForeColor = fgcolor;
                }
            }
            return;
        }

        internal List<string> GetRegisterColumns()
        {
            List<string> returnvalue = new List<string>();
            // Copies the saved setting into a new list, so callers can change the result without
            // touching the setting.
            for (int i = 0; i < ramen.Properties.Settings.Default.RegisterColumns.Count; i++)
            {
                returnvalue.Add(ramen.Properties.Settings.Default.RegisterColumns[i]);
            }
            return returnvalue;
        }

        internal string GetRenamePrompt(List<string> unfriendlies, NameTable nameTable, out string defaultAnswer)
        {
            string returnvalue;
            // The heading follows the number of names passed in, not how many the kernel ends up
            // listing.
            if (unfriendlies.Count == 1)
            {
                returnvalue = "Change the name of \n";
            }
            else
            {
                returnvalue = "Change the names of the following...\n";
            }
            returnvalue += GetRenamePromptKernel(unfriendlies, nameTable, out defaultAnswer);

            return returnvalue;
        }

        internal string GetResetNamesPrompt(List<string> unfriendlies, NameTable nameTable)
        {
            string retval;

            // Only names that currently have a friendly name can be reverted, so the others are
            // dropped before counting and listing.
            List<string> unfriendliesToRevert = new List<string>();
            int i;
            for (i = 0; i < unfriendlies.Count; i++)
            {
                if (nameTable.GetFriendliness(unfriendlies[i]) == FRIENDLINESS.FRIENDLY)
                {
                    unfriendliesToRevert.Add(unfriendlies[i]);
                }
            }
            if (unfriendliesToRevert.Count == 0)
            {
                retval = "No names to revert. Also, shouldn't get here.";
            }
            else
            {

                if (unfriendliesToRevert.Count == 1)
                {
                    retval = "Revert this name?...\n";
                }
                else
                {
                    retval = "Revert the names of the following?...\n";
                }
                // The default answer is used only for renaming, so it is discarded here.
                string dummy;
                retval += GetRenamePromptKernel(unfriendliesToRevert, nameTable, out dummy);
            }
            return retval;
        }

        /// <summary>
        /// Builds an indented list for a prompt. Names that have a friendly name are grouped under
        /// it, with groups in friendly-name order, and are listed first; names without one follow.
        /// defaultAnswer becomes the first friendly name listed, else the first ungrouped name
        /// listed, else it stays empty.
        /// </summary>
        private string GetRenamePromptKernel(List<string> unfriendlies, NameTable nameTable, out string defaultAnswer)
        {
            defaultAnswer = "";

            string retval = "";
            SortedList<string, List<string>> listsPerFriendly = new SortedList<string, List<string>>();
            List<string> unfriendliesWithoutLists = new List<string>();
            int cNicknames = 0;
            int i;
            for (i = 0; i < unfriendlies.Count; i++)
            {
                if (nameTable.GetFriendliness(unfriendlies[i]) == FRIENDLINESS.FRIENDLY)
                {
                    string friendly = nameTable.GetFriendlyName(unfriendlies[i]);
                    if (!listsPerFriendly.ContainsKey(friendly))
                    {
                        listsPerFriendly[friendly] = new List<string>();
                    }
                    listsPerFriendly[friendly].Add(unfriendlies[i]);
                    // Counts the grouped names so the summary line can report how many originals
                    // belong to groups that are not shown.
                    cNicknames++;
                }
                else
                {
                    unfriendliesWithoutLists.Add(unfriendlies[i]);
                }
            }

            List<string> keysByIndex = new List<string>();
            int j = 0;
            foreach (KeyValuePair<string, List<string>> p in listsPerFriendly)
            {
                keysByIndex.Add(p.Key);
            }
            // Up to NItemsToShowInRenameDialog groups fit. Beyond that, one fewer group is shown
            // so the summary line takes the last slot. Example: a limit of 5 with 7 groups shows 4
            // groups plus "... and 3 more friendly names".
            int iFriendlyMax = listsPerFriendly.Keys.Count <= NItemsToShowInRenameDialog ? listsPerFriendly.Keys.Count : NItemsToShowInRenameDialog - 1;
            int cNicknamesNotShown = cNicknames;
            for (i = 0; i < iFriendlyMax; i++)
            {
                string friendly = keysByIndex[i];
                if (defaultAnswer == "") { defaultAnswer = friendly; }

                List<string> list = listsPerFriendly[friendly];
                // The same rule applies within a group. Example: a limit of 3 with five originals
                // lists two, then "... and 3 more unfriendly names"; exactly three originals are
                // all listed.
                int maxNames = list.Count <= NMaxDisplayUnfriendlyNamesPerFriendly ? list.Count : NMaxDisplayUnfriendlyNamesPerFriendly - 1;
                string s = string.Format("{0} (originally {1}", friendly, list[0]);
                for (j = 1; j < maxNames; j++)
                {
                    s += string.Format("\n        and {0}", list[j]);
                }
                if (list.Count > NMaxDisplayUnfriendlyNamesPerFriendly)
                {
                    s += string.Format("\n        ... and {0} more unfriendly names", list.Count - maxNames);
                }
                s += ")";
                retval += string.Format("    {0}\n", s);
                cNicknamesNotShown -= list.Count;    // The ones we've actually shown.
            }
            if (listsPerFriendly.Keys.Count > NItemsToShowInRenameDialog)
            {
                // Counts the groups past those listed, along with the originals they hold.
                retval += string.Format("... and {0} more friendly names (originally {1} additional unfriendly names)\n", listsPerFriendly.Keys.Count - iFriendlyMax, cNicknamesNotShown);
            }

            // Ungrouped names get the slots the groups leave free. When they don't fit, one slot
            // again goes to a summary line, and the count never drops below zero. Example: a limit
            // of 5 with 4 groups shown leaves one slot, so one ungrouped name is listed, but two
            // ungrouped names give none listed and "... and 2 more".
            int iMax = unfriendliesWithoutLists.Count <= NItemsToShowInRenameDialog - iFriendlyMax ? unfriendliesWithoutLists.Count : System.Math.Max(NItemsToShowInRenameDialog - iFriendlyMax - 1, 0);
            for (i = 0; i < iMax; i++)
            {
                string unfriendly = unfriendliesWithoutLists[i];
                if (defaultAnswer == "") { defaultAnswer = unfriendly; }
                retval += string.Format("    {0}\n", unfriendly);
            }
            if (unfriendliesWithoutLists.Count > NItemsToShowInRenameDialog - iFriendlyMax)
            {
                retval += string.Format("... and {0} more unfriendly names", unfriendliesWithoutLists.Count - iMax);
            }

            return retval;
        }

        internal float GetColumnWidth(string name)
        {
            // Any column without a saved width falls back to 0.10.
            if (columnWidths.ContainsKey(name))
            {
                return columnWidths[name];
            }
            return 0.10f;
        }
    }
}
