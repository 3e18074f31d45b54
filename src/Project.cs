/*
 * Holds one project of accounts, a name table and a category tree; loads and saves them as one XML
 * document; merges imported OFX account data into them; and finds, then removes, names and
 * category nodes that no real transaction uses. ReadFromXML and WriteToXML keep the sections in
 * the fixed order accounts, names, categories. After a load or an import, name-table entries are
 * mirrored as unknown nodes in the category tree and virtual accounts are recomputed. Cleanup
 * takes two calls: PendingCleanNameTableAndCatTree computes what to delete and
 * ReallyCleanNameTableAndCatTree applies it. Alongside sit a purchase wrapper around kagi.KRM, a
 * cache of gradient color icons, and comparable value pairs used as sorted-list keys.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using InputBox;

namespace ramen
{
    /// <summary>
    /// Owns the three project parts and the file name; other code reaches the parts through the
    /// P-prefixed properties.
    /// </summary>
    class Project
    {
        AccountManager accountManager = new AccountManager();
        internal AccountManager PAccountManager
        {
            get { return accountManager; }
            set { accountManager = value; }
        }
        NameTable nameTable = new NameTable();
        /// <summary>
        /// Set only through LinkGuiInterface; IntegrateOfxFile calls it for a new account's color,
        /// so it must be linked before a file with unknown accounts is imported.
        /// </summary>
        GuiInterface controller;

        internal NameTable PNameTable
        {
            get { return nameTable; }
            set { nameTable = value; }
        }
        CatTree catTree = new CatTree();
        internal CatTree PCatTree
        {
            get { return catTree; }
            set { catTree = value; }
        }

        /// <summary>
        /// An empty string means no file; ReadFromXML and WriteToXML then only log and return, and
        /// Clear resets it to empty.
        /// </summary>
        string xmlFilename = "";
        public string XmlFilename {
            get { return xmlFilename; }
            set { xmlFilename = value; }
        }

        /// <summary>
        /// Reads true if any one of the three parts is dirty; setting writes the same value into
        /// all three, so assigning false marks the whole project clean.
        /// </summary>
        public bool IsDirty {
            get { return accountManager.IsDirty || nameTable.IsDirty || catTree.IsDirty; }
            set { accountManager.IsDirty = value; nameTable.IsDirty = value; catTree.IsDirty = value; }
        }

        internal void LinkGuiInterface(GuiInterface guiInterface) {
            controller = guiInterface;
        }
        
        /// <summary>
        /// Reads xmlFilename into the three parts; on an empty name or a missing file it logs and
        /// returns, leaving the current contents untouched.
        /// </summary>
        internal void ReadFromXML()
        {
            #region Verify xmlFilename
            if (xmlFilename == "")
            {
                System.Console.WriteLine("Project.ReadFromXML - invalid filename: {0}", xmlFilename);
                return;
            }
            if (!File.Exists(xmlFilename))
            {
                System.Console.WriteLine("CatMap.ReadFromXML - nonexisting file: {0}", xmlFilename);
                return;
            }
            System.Console.WriteLine("Project.ReadFromXML: {0}", xmlFilename);
            #endregion

            XmlReaderSettings xmlReaderSettings = new XmlReaderSettings();
            // Fragment conformance lets the reader accept the document without checking it as a
            // single well-formed document.
            xmlReaderSettings.ConformanceLevel = ConformanceLevel.Fragment;
            xmlReaderSettings.IgnoreWhitespace = true;
            xmlReaderSettings.IgnoreComments = true;
            
            XmlReader xmlReader = null;
            try
            {
                xmlReader = XmlReader.Create(xmlFilename, xmlReaderSettings);
                // Positions on the first accounts element anywhere in the file; the two sibling
                // reads below then need names and categories to follow it as siblings in that
                // order, which is the order WriteToXML produces.
                xmlReader.ReadToFollowing("accounts");
                // Each part receives a subtree reader, so it cannot read past the end of its own
                // element and the outer reader stays where the next sibling search expects it.
                accountManager.ReadFromXML(xmlReader.ReadSubtree());

                xmlReader.ReadToNextSibling("names");
                nameTable.ReadFromXML(xmlReader.ReadSubtree());

                xmlReader.ReadToNextSibling("categories");
                catTree.ReadFromXML(xmlReader.ReadSubtree());
                xmlReader.Close();

                // The bundled sample project is never remembered as the last opened file.
                if (xmlFilename != Properties.Settings.Default.SampleProjectPath) {
                    Properties.Settings.Default.LastOpenedFile = xmlFilename;
                    Properties.Settings.Default.Save();
                }
                // Default trees are set up before unknown nodes are added, so the added nodes
                // always have trees to go into.
                catTree.SetupDefaultTreesIfNotAlready();
                foreach (KeyValuePair<string, string> kvp in nameTable.GetNameTable())
                {
                    // An empty value means the key has no friendly name: key "ABC 123" with value
                    // "" becomes node "ABC 123" marked UNFRIENDLY, while value "Food" becomes node
                    // "Food" marked FRIENDLY.
                    FRIENDLINESS friendliness = kvp.Value == "" ? FRIENDLINESS.UNFRIENDLY : FRIENDLINESS.FRIENDLY;
                    string displayName = kvp.Value == "" ? kvp.Key : kvp.Value;
                    catTree.AddUnknownNodeIfUnique(displayName, friendliness);
                }

                accountManager.UpdateVirtualAccounts();
            }
            catch (Exception e)
            {
                // The reader may still be null if XmlReader.Create itself threw.
                if (xmlReader != null) xmlReader.Close();
                string s = String.Format("Unable to read project file:\n{0}\n\n", xmlFilename);
                s += e.ToString();
                MessageBox.Show(s, "Ramen");
                // Any failure part way through discards everything read so far and leaves an empty
                // project whose file name is blank.
                Clear();
            }
        }

        /// <summary>
        /// Overwrites xmlFilename with a project root holding the three sections in the order
        /// ReadFromXML expects; failures are shown in a message box rather than thrown, and IsDirty
        /// is not changed here.
        /// </summary>
        internal void WriteToXML()
        {
            if (xmlFilename == "")
            {
                System.Console.WriteLine("Project.SaveToXML: invalid filename: {0}", xmlFilename);
                return;
            }
            System.Console.WriteLine("Project.SaveToXML: {0}", xmlFilename);

            XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
            xmlWriterSettings.Indent = true;
            xmlWriterSettings.IndentChars = "    ";

            try
            {
                // The using block disposes the writer even when a part throws while writing.
                using (XmlWriter xmlWriter = XmlWriter.Create(xmlFilename, xmlWriterSettings))
                {
                    xmlWriter.WriteStartElement("project");

                    accountManager.WriteToXML(xmlWriter);
                    nameTable.WriteToXML(xmlWriter);
                    catTree.WriteToXML(xmlWriter);

                    xmlWriter.WriteEndElement();
                    xmlWriter.Flush();
                    xmlWriter.Close();
                }
            }
            catch (Exception e)
            {
                string s = String.Format("Couldn't write to file:\n{0}\n\n", xmlFilename);
                s += e.ToString();
                MessageBox.Show(s, "Ramen");
            }
        }

        /// <summary>
        /// Resets to a new empty project: no file name, not dirty, and exactly one virtual account
        /// named "Virtual account".
        /// </summary>
        internal void Clear()
        {
            xmlFilename = "";
            IsDirty = false;
            accountManager.Clear();
            nameTable.Clear();
            catTree.Clear();
            accountManager.CreateVirtualAccount("Virtual account");
        }

        /// <summary>
        /// For each account in the parsed OFX file, finds or creates the matching project account,
        /// merges the imported data into it, and registers the transaction names it brings in.
        /// </summary>
        internal void IntegrateOfxFile(OFXFile f, string filename)
        {
            Console.WriteLine("Project.IntegrateOfxFile");

            foreach (Account a in f.Accounts)
            {
                int i;
                for (i = 0; i < accountManager.Accounts.Count; i++)
                {
                    // An existing account matches on OFX account ID and general type; the banking
                    // subtype is compared only for banking accounts, so checking and savings
                    // accounts with the same ID stay separate.
                    if (accountManager.Accounts[i].OfxAcctID == a.OfxAcctID &&
                        accountManager.Accounts[i].GeneralAccountType == a.GeneralAccountType &&
                        (a.GeneralAccountType != GeneralAccountType.Banking ||
                        accountManager.Accounts[i].BankingAccountType == a.BankingAccountType)) {
                        break;
                    }
                }
                // When the loop finds no match, i equals Count; the new Account appended below
                // then lands at index i, so Accounts[i] names the same account in both cases.
                if (i >= accountManager.Accounts.Count) {
                    // Repeats the prompt until a non-empty name comes back, so a new account
                    // always has a name.
                    while (a.AccountName == "") {
                        // The suggestion starts from the organization, or from the account ID when
                        // there is none, plus a type suffix: organization "First" on a savings
                        // account gives "First (Savings)".
                        string suggestedAccountName = a.OfxAcctID;
                        if (a.OfxOrg != "") {
                            suggestedAccountName = a.OfxOrg;
                        }
                        switch (a.GeneralAccountType) {
                            case GeneralAccountType.Banking:
                                switch (a.BankingAccountType) {
                                    case BankingAccountType.Checking:
                                        suggestedAccountName += " (Checking)";
                                        break;
                                    case BankingAccountType.CreditLine:
                                        suggestedAccountName += " (Line of credit)";
                                        break;
                                    case BankingAccountType.MoneyMarket:
                                        suggestedAccountName += " (Money market)";
                                        break;
                                    case BankingAccountType.Savings:
                                        suggestedAccountName += " (Savings)";
                                        break;
                                }
                                break;
                            case GeneralAccountType.Brokerage:
                                suggestedAccountName += " (Brokerage)";
                                break;
                            case GeneralAccountType.CreditCard:
                                suggestedAccountName += " (Credit card)";
                                break;
                        }
                        a.AccountName = PromptForAccountName(a, String.Format("Account import: {0}", filename), suggestedAccountName);
                        // Each prompt round assigns a fresh color from the linked interface.
                        a.AccountColorColor = controller.GetRandomColor();
                    }
                    accountManager.Accounts.Add(new Account());
                    // The new entry is initialized from the imported account before any
                    // transactions are merged in.
                    accountManager.Accounts[i].Initialize(a);
                    accountManager.IsDirty = true;
                }

                // now a corresponds to accountManager.Accounts[i]
                bool b = accountManager.Accounts[i].Integrate(a, filename);
                // Only when Integrate reports a change are running balances recomputed, the
                // project marked dirty and transaction names registered.
                if (b) {
                    accountManager.Accounts[i].CalculateRunningBalances();
                    accountManager.IsDirty = true;

                    catTree.SetupDefaultTreesIfNotAlready();

                    // Every imported transaction name is added to the name table if new, and the
                    // category tree gets a node under its display name and friendliness, as
                    // ReadFromXML does on load.
                    for (int j = 0; j < a.Transactions.Count; j++) {
                        string key = a.Transactions[j].Name;
                        nameTable.AddEntryIfUnique(key);
                        FRIENDLINESS friendliness = nameTable.GetFriendliness(key);
                        catTree.AddUnknownNodeIfUnique(nameTable.GetDisplayName(key), friendliness);
                    }
                    accountManager.UpdateVirtualAccounts();
                }
            }
        }

        /// <summary>
        /// Builds a multi-line prompt showing the organization line only when OfxOrg is non-empty
        /// and appending the banking subtype in parentheses only when it is not NA, then returns
        /// what the user types in the input box.
        /// </summary>
        internal string PromptForAccountName(Account a, string title, string suggestedAccountName)
        {
            string bank = "";
            if (a.OfxOrg != "")
            {
                bank = "\n  Bank (org): " + a.OfxOrg;
            }
            string type = Utility.Enum2String(a.GeneralAccountType);
            if (a.BankingAccountType != BankingAccountType.NA)
            {
                type = type + " (" + Utility.Enum2String(a.BankingAccountType) + ")";
            }

            string prompt = String.Format("Choose a friendly name for this account.{0}\n  Type: {1}\n  AccountID: {2}",
                bank, type, a.OfxAcctID);
            return InputBoxDialog.InputBox(prompt, title, suggestedAccountName, true);
        }

        /// <summary>
        /// Computes, without changing anything, which name-table keys no transaction in a
        /// non-virtual account uses and which category-tree nodes belong to them; the caller can
        /// show both lists and pass them unchanged to ReallyCleanNameTableAndCatTree.
        /// </summary>
        internal void PendingCleanNameTableAndCatTree(out List<string> unfriendliesToDelete, out List<SimpleTreeNode> treenodesToDelete)
        {
            // reinitialize the lists
            unfriendliesToDelete = new List<string>();
            treenodesToDelete = new List<SimpleTreeNode>();

            #region Find unfriendlies to delete
            // this is an array parallel to the existing unfriendlies (same size, same order, etc)
            // that lets us know which unfriendlies should be deleted because they have no other friendlies tied to them
            SortedList<string, string> existingNameTable = nameTable.GetNameTable();
            // flagsToDelete[i] stands for existingNameTable.Keys[i]; 0 means no transaction has
            // been seen using that key yet, 1 means it is in use.
            int[] flagsToDelete = new int[existingNameTable.Count];
            for (int i = 0; i < existingNameTable.Count; i++) {
                flagsToDelete[i] = 0;
            }

            // go through all accounts and transactions
            for (int i = 0; i < PAccountManager.Accounts.Count; i++)
            {
                Account account = PAccountManager.Accounts[i];
                // Transactions of virtual accounts do not keep a name alive.
                if (account.VAInfo.IsVirtualAccount) {
                    continue;   // don't integrate newly cleaned categories
                }
                for (int j = 0; j < account.Transactions.Count; j++)
                {
                    string name = account.Transactions[j].Name;
                    // Each transaction name is expected to be a key in the name table; the import
                    // path adds every transaction name, which keeps this true.
                    int ind = existingNameTable.Keys.IndexOf(name);
                    flagsToDelete[ind] = 1;
                }
            }

            // cleaning
            for (int i = 0; i < flagsToDelete.Length; i++)
            {
                // Keys never flagged by any transaction become the unused names to delete.
                if (flagsToDelete[i] == 0)
                {
                    unfriendliesToDelete.Add(existingNameTable.Keys[i]);
                }
            }
            #endregion

            #region Find CatTree Nodes to delete
            // reformat unfriendliesToDelete to categories to delete
            // first, create newUnfriendlies to delete - this translation collapses multiple unfriendlies that
            // are really the same unfriendlies - this translation from unfriends (to friends) is NOT 1:1
            SortedList<NameFriendlinessPair, object> newUnfriendlies = new SortedList<NameFriendlinessPair,object>();
            for (int i = 0; i < unfriendliesToDelete.Count; i++)
            {
                string unfriendToDelete = unfriendliesToDelete[i];
                NameFriendlinessPair unfriendToAdd = new NameFriendlinessPair();
                unfriendToAdd.name = nameTable.GetDisplayName(unfriendToDelete);
                unfriendToAdd.friendliness = nameTable.GetFriendliness(unfriendToDelete);
                newUnfriendlies[unfriendToAdd] = null;
            }
            // then, find the actualy treenodes to delete
            foreach (KeyValuePair<NameFriendlinessPair, object> kvp in newUnfriendlies)
            {
                string categoryName = kvp.Key.name;
                // Friendliness picks the node type, since the tree may hold a friendly and an
                // unfriendly node with the same text.
                STN_NODETYPE nodeType = (kvp.Key.friendliness == FRIENDLINESS.FRIENDLY) ? STN_NODETYPE.STN_NODE_FRIENDLYNAME : STN_NODETYPE.STN_NODE_UNFRIENDLYNAME;
                // Whatever Find returns is added as is, one entry per distinct pair.
                SimpleTreeNode stn = catTree.Find(categoryName, nodeType);
                treenodesToDelete.Add(stn);
            }
            #endregion
        }

        /// <summary>
        /// Applies the lists produced by PendingCleanNameTableAndCatTree, deleting the tree nodes
        /// first and then the name-table entries; they should come from that call with no project
        /// changes in between.
        /// </summary>
        internal void ReallyCleanNameTableAndCatTree(List<string> unfriendliesToDelete, List<SimpleTreeNode> treenodesToDelete)
        {
            for (int i = 0; i < treenodesToDelete.Count; i++)
            {
                catTree.DeleteNode(treenodesToDelete[i]);
            }
            for (int i = 0; i < unfriendliesToDelete.Count; i++)
            {
                nameTable.DeleteEntry(unfriendliesToDelete[i]);
            }
        }
    }

    /// <summary>
    /// Marks a member or type with an OFX tag string; AllowMultiple lets one target carry several
    /// tags.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.All, AllowMultiple = true)]
    public class OFXAttribute : Attribute
    {
        private string ofxTag;
        public string OFXTag
        {
            get { return ofxTag; }
        }
        public OFXAttribute(string tag)
        {
            this.ofxTag = tag;
        }
    }

    /// <summary>
    /// Runs the kagi.KRM purchase dialog owned by the window handle given to the constructor and
    /// keeps the license key from a successful purchase in KagiRegKey.
    /// </summary>
    class KagiInterface
    {
        private kagi.KRM krm;
        IntPtr Handle;
        string kagiRegKey;
        public string KagiRegKey {
            get { return kagiRegKey; }
        }

        public KagiInterface(IntPtr h) {
            Handle = h;
        }

        void AddLine(string sText)
        {
            Console.WriteLine(sText);
        }

        /// <summary>
        /// Maps a transaction result code to text for the event log; code 4500 is matched by number
        /// in the default branch because the switch has no enum case for it.
        /// </summary>
        string GetTransactionText(int nStatusCode)
        {
            switch ((kagi.krmOrderResults)nStatusCode)
            {
                case kagi.krmOrderResults.PLCE_REG_SUCCESS: return "Order successful";

                case kagi.krmOrderResults.PLCS_ERR_INVALID: return "Order invalid";
                case kagi.krmOrderResults.PLCS_ERR_DUPLICATE: return "Duplicate order";
                case kagi.krmOrderResults.PLCS_ERR_FAILED_NO_CHG: return "Failure, no charge";
                case kagi.krmOrderResults.PLCS_ERR_FAILED_CHG: return "Failure with charge";
                case kagi.krmOrderResults.PLCS_ERR_FAILED_UNK: return "Failure, charge status unknown";
                case kagi.krmOrderResults.PLCS_ERR_INVALID_RESPONSE: return "Invalid response from server";
                case kagi.krmOrderResults.PLCS_ERR_NETWORK_ERROR: return "Network error - could not connect to server";
                default:
                    if (nStatusCode == 4500) return "Order approval needed";
                    return "Unknown order status code: " + nStatusCode;
            }
        }

        /// <summary>
        /// Returns true only when the module initializes and its modal dialog completes, in which
        /// case RegistrationKey holds the module's license key; otherwise ErrorMessage explains the
        /// failure.
        /// </summary>
        bool PurchaseNow(out string RegistrationKey, out string ErrorMessage, out bool BenignError)
        {
            bool ret = false;

            RegistrationKey = "";
            ErrorMessage = "";
            BenignError = false;

            // A new module is created on every call, and the event handler is attached before Init
            // so initialization events are logged too.
            krm = new kagi.KRM();

            krm.ConnectFailureURL = "http://www.kagi.com/response/index.php?page=ConnectFail";
            krm.ProductDbName = "DralaLor";
            krm.ProductName.AddRange(new string[] { "en=Ramen" });
            krm.ProductPartNo = "PRODUCT_PART_NO";
            krm.ProductSupplierSKU = "N/A";
            krm.ProductVersion = "1.0";
            krm.SupplierEMail = "sales@vendor.example";
            krm.SupplierID = "SUPPLIER_ID";
            krm.SupplierName = "Dralalor";
            krm.SupplierURL = "http://www.vendor.example";
            krm.TransactFailureURL = "http://www.kagi.com/response/index.php?page=TransactFail";

            krm.OnKRMEvent += new kagi.KRM.krmEventHandler(krm_OnKRMEvent);

            if (krm.Init())
            {
                // A single price of 25.00 in USD is offered.
                krm.AddPrice("USD", 25.00, "");
  
                if (krm.ExecuteModal(Handle))
                {
                    AddLine("Execute successful");
                    AddLine("Test order: " + krm.TestOrder);
                    AddLine("TransactionID: " + krm.TransactionID);
                    AddLine("TransactionKey: " + krm.TransactionKey);
                    AddLine("Username: " + krm.UserName);
                    AddLine("License Key: " + krm.LicenseKey);
                    Console.WriteLine("OrderXML: " + krm.OrderXML);
                    RegistrationKey = krm.LicenseKey;
                    ret = true;
                }
                else
                {
                    ErrorMessage = "Unable to execute Kagi registration module!\r\n";
                    ErrorMessage += "Errorcode: " + krm.LastError + "\r\n";
                }

                // BenignError is true whenever Init succeeded, whether or not the dialog then
                // succeeded; it stays false only for an initialization failure, and only that case
                // makes RequestPurchase show a message box.
                BenignError = true;     // we found an error, but we might benignly ignore it (keep moving)
            }
            else
            {
                ErrorMessage = "Unable to initialize Kagi registration module!\r\n";
                ErrorMessage += "Errorcode: " + krm.LastError.ToString() + "\r\n";

                // Appends a specific reason for a missing DLL or a version mismatch; the expected
                // build is padded to three digits, so major 1, minor 2, build 5 prints as
                // "1.2.005".
                switch (krm.LastError)
                {
                    case kagi.krmError.KRM_ERR_KRMDLL_NOT_FOUND:
                        ErrorMessage += "Could not find krm.dll";
                        break;
                    case kagi.krmError.KRM_ERR_KRMDLL_WRONG_VERSION:
                        ErrorMessage += "Wrong version of krm.dll\r\n";
                        ErrorMessage += "Expected " +
                            string.Format("{0}.{1}.{2:000}, found {3}\r\n", kagi.krmVersion.VERSION_MAJOR,
                            kagi.krmVersion.VERSION_MINOR, kagi.krmVersion.VERSION_BUILD, krm.Version);
                        break;
                    default:
                        ErrorMessage += "Could not load krm.dll, error code: " + (int)krm.LastError;
                         break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Logs each status callback from the module to the console, translating transaction
        /// results through GetTransactionText.
        /// </summary>
        void krm_OnKRMEvent(object KRM, kagi.krmEventArgs krmInfo)
        {
            string sMessage = "";
            switch (krmInfo.enStatus)
            {
                case kagi.krmStatusCodes.KRM_STAT_ERROR: sMessage = "Error: " + krmInfo.nValue; break;
                case kagi.krmStatusCodes.KRM_STAT_INITED: sMessage = "KRM initialized"; break;
                case kagi.krmStatusCodes.KRM_STAT_USER_CANCELED: sMessage = "User cancel"; break;
                case kagi.krmStatusCodes.KRM_STAT_BEGIN_DOWNLOAD_DOC: sMessage = "Downloading initialization document"; break;
                case kagi.krmStatusCodes.KRM_STAT_DOWNLOAD_DOC_OK: sMessage = "Initialization document downloaded"; break;
                case kagi.krmStatusCodes.KRM_STAT_BEGIN_ORDER_WIZARD: sMessage = "Displaying order wizard"; break;
                case kagi.krmStatusCodes.KRM_STAT_BEGIN_TRANSACTION: sMessage = "Starting transaction"; break;
                case kagi.krmStatusCodes.KRM_STAT_TRANSACTION_RESULT: sMessage = "Transaction complete: " + GetTransactionText(krmInfo.nValue); break;
                case kagi.krmStatusCodes.KRM_STAT_TEST_ORDER: sMessage = "Test order: " + krmInfo.nValue; break;
                case kagi.krmStatusCodes.KRM_STAT_TRANSACTION_KEY: sMessage = "Transaction Key: " + krmInfo.sValue; break;
                case kagi.krmStatusCodes.KRM_STAT_TRANSACTION_ID: sMessage = "Transaction ID: " + krmInfo.sValue; break;
                case kagi.krmStatusCodes.KRM_STAT_USER_NAME: sMessage = "User name: " + krmInfo.sValue; break;
                case kagi.krmStatusCodes.KRM_STAT_LICENSE_KEY: sMessage = "License Key: " + krmInfo.sValue; break;
                case kagi.krmStatusCodes.KRM_STAT_ORDER_XML: sMessage = "Order XML received"; break;
                default: sMessage = "Unknown status code: " + krmInfo.enStatus; break;
            }
            AddLine("Callback: " + sMessage);
        }

        /// <summary>
        /// Returns true only when PurchaseNow succeeds and yields a non-empty key; the key is left
        /// in KagiRegKey for the caller to store.
        /// </summary>
        internal bool RequestPurchase()
        {
            bool registered = false;

            kagiRegKey = "";
            string error;
            bool benignError;
            // KagiRegKey is reset to empty first and then receives the key from PurchaseNow.
            if (!PurchaseNow(out kagiRegKey, out error, out benignError)) {
                if (!benignError) {
                    MessageBox.Show(error + "\r\n\r\n" + "Please visit the ramen website (http://www.vendor.example) instead!");
                }
            }
            else
            {
                if (kagiRegKey != "") {
                    Console.WriteLine("Update the registration key with the Kagi one now (performed by calling routine): {0}", kagiRegKey);
                    registered = true;
                }
                else {
                    Console.WriteLine("PurchaseNow returned true, but the reg key is still blank. This happens when I enter invalid CC information and complete the transaction...");
                }
            }

            return registered;
        }

    }

    /// <summary>
    /// Caches one 16x16 gradient icon per distinct ColorPair in an ImageList; colors and the image
    /// list are appended together, so a pair's position in colors is also its image index.
    /// </summary>
    class ColorIconOrganizer
    {
        List<ColorPair> colors = new List<ColorPair>();
        SortedList<ColorPair, int> sortedColors = new SortedList<ColorPair, int>();
        int xsize = 16, ysize = 16;

        ImageList imageList = new ImageList();
        public ColorIconOrganizer()
        {
            imageList.ColorDepth = ColorDepth.Depth32Bit;
        }
        public ImageList ImageList {
            get { return imageList; }
            set { imageList = value; }
        }

        
        /// <summary>
        /// Returns the cached index for a known pair; an unknown pair gets a new bitmap, so the
        /// first pair gets 0, and asking for it again returns 0 without drawing.
        /// </summary>
        internal int GetIndex(ColorPair colorPair) {
            if (sortedColors.ContainsKey(colorPair))
            {
                return sortedColors[colorPair];
            }
            else {
                colors.Add(colorPair);

                System.Drawing.Bitmap b = new System.Drawing.Bitmap(xsize, ysize, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(b))
                using (System.Drawing.Drawing2D.LinearGradientBrush brush = new System.Drawing.Drawing2D.LinearGradientBrush(
                    new System.Drawing.Rectangle(1, 1, xsize - 3, ysize - 3), colorPair.color1, colorPair.color2, 45f, false))
                using (System.Drawing.Pen pen = new System.Drawing.Pen(System.Drawing.Color.Black))
                {
                    // The gradient, running at 45 degrees from color1 to color2, fills the 13x13
                    // area starting at (1,1); the black border spans pixels 0 to 14, leaving the
                    // last row and column of the 16x16 bitmap unpainted.
                    g.FillRectangle(brush, 1, 1, xsize - 3, ysize - 3);
                    g.DrawRectangle(pen, 0, 0, xsize - 2, ysize - 2);
                }
                this.imageList.Images.Add(b);

                sortedColors.Add(colorPair, colors.Count - 1);
                return (colors.Count - 1);
            }
        }
    }


    /// <summary>
    /// Sorts by name with string.CompareTo, then by friendliness; equal name and friendliness
    /// compare as 0, which lets a SortedList treat them as one key.
    /// </summary>
    public struct NameFriendlinessPair : IComparable
    {
        public NameFriendlinessPair(string n, FRIENDLINESS f)
        {
            this.name = n;
            this.friendliness = f;
        }
        public string name;
        public FRIENDLINESS friendliness;
        #region IComparable Members
        
        public int CompareTo(object obj)
        {
            // The cast throws if obj is not a NameFriendlinessPair.
            NameFriendlinessPair op = (NameFriendlinessPair)obj;
            int ret = this.name.CompareTo(op.name);
            if (ret != 0) {
                return ret;
            }

            return this.friendliness.CompareTo(op.friendliness);
        }
        #endregion
    }

    /// <summary>
    /// One shared Random instance serves all callers, so quick successive calls do not repeat the
    /// same sequence; the upper bound is exclusive, so Next(0, 256) gives 0 to 255.
    /// </summary>
    public class RandomHelper
    {
        static Random rand = new Random();
        public static int Next(int a, int b)
        {
            return rand.Next(a, b);
        }
    }

    /// <summary>
    /// The two ends of an icon gradient; orders by color1's ARGB value, then color2's, so it can
    /// key the sorted lists in ColorIconOrganizer.
    /// </summary>
    public struct ColorPair : IComparable
    {
        public Color color1;
        public Color color2;
        /// <summary>
        /// A one-color pair starts its gradient from white.
        /// </summary>
        public ColorPair(Color c2)
        {
            this.color1 = Color.White;
            this.color2 = c2;
        }
        public ColorPair(Color c1, Color c2)
        {
            this.color1 = c1;
            this.color2 = c2;
        }
        public int CompareTo(object obj)
        {
            ColorPair op = (ColorPair)obj;
            int ret = this.color1.ToArgb().CompareTo(op.color1.ToArgb());
            if (ret == 0) {
                ret = this.color2.ToArgb().CompareTo(op.color2.ToArgb());
            }
            return ret;
        }

        internal static ColorPair GenerateRandom()
        {
            int red   = RandomHelper.Next(0, 256);
            int green = RandomHelper.Next(0, 256);
            int blue  = RandomHelper.Next(0, 256);
            // Alpha 255 makes the random color opaque.
            Color c = Color.FromArgb(255, red, green, blue);

            return new ColorPair(c);
        }
        
        /// <summary>
        /// Exactly 16 hex characters are read as two 8-digit ARGB values: "ffffffffff0000ff" gives
        /// white then opaque blue; any other length gives white to black, and non-hex characters
        /// make Int32.Parse throw.
        /// </summary>
        internal static ColorPair FromString(string p)
        {
            if (p.Length == 16) {
                int first_color = Int32.Parse(p.Substring(0, 8), System.Globalization.NumberStyles.AllowHexSpecifier);
                int second_color = Int32.Parse(p.Substring(8, 8), System.Globalization.NumberStyles.AllowHexSpecifier);
                return new ColorPair(Color.FromArgb(first_color), Color.FromArgb(second_color));
            }
            else {
                return new ColorPair(Color.Black);
            }
        }

        /// <summary>
        /// Writes both ARGB values as lowercase hex with no separator; the opaque white-to-blue
        /// pair gives "ffffffffff0000ff", which FromString reads back.
        /// </summary>
        public override string ToString()
        {
            return String.Format("{0:x}{1:x}", color1.ToArgb(), color2.ToArgb());
        }
    }
}
