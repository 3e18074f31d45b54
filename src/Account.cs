/*
 * Holds one account's identifying parameters, ledger figures, date-sorted transactions and sorted,
 * non-overlapping segments of coverage (date ranges the data is known to span), and merges a newly
 * read Account into itself. Integrate copies or confirms the identifying parameters, splits the
 * incoming transactions into duplicates and new ones, lets AnalyzeIntegration warn or refuse, and
 * only then extends coverage, appends and re-sorts transactions and takes the newer ledger. The
 * ledger balance is pinned to one transaction ID (the zeropoint), from which
 * CalculateRunningBalances rebuilds every running balance. The transactions list must be in date
 * order before the zeropoint or running balances are computed. The ArrayList-typed properties fill
 * the real lists only when they are assigned.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace ramen
{
    /// <summary>
    /// One boundary event for the coverage sweep: a date plus +1 for a segment start or -1 for a
    /// segment end. Sorting a list of these orders them by date only.
    /// </summary>
    public class DateStackMember : IComparable
    {
        public DateTime t;
        public int push;
        public DateStackMember(DateTime tx, int px)
        {
            t = tx;
            push = px;
        }
        /// <summary>
        /// Compares dates only, so a start and an end on the same date compare equal. Passing
        /// anything other than a DateStackMember throws InvalidCastException from the cast.
        /// </summary>
        public int CompareTo(object obj)
        {
            return t.CompareTo(((DateStackMember)obj).t);
        }
    }

    class Account
    {
        private GeneralAccountType generalAccountType;
        [OFX("generalaccounttype")]
        public string GeneralAccountTypeString
        {
            // Write-only. The text is turned into the enum by the conversion helper, and
            // GeneralAccountType is the property to read it back.
            set { generalAccountType = Utility.ConvertStringSemiFriendlyToEnumGeneralAccountType(value); }
        }

        public GeneralAccountType GeneralAccountType
        {
            get { return generalAccountType; }
            set { generalAccountType = value; }
        }

        private BankingAccountType bankingAccountType;
        [OFX("ofxaccttype")]
        public string OfxAcctType
        {
            // Write-only as well. It is paired with BankingAccountType in the same way.
            set { bankingAccountType = Utility.ConvertStringOFXToEnumBankingAccountType(value); }
        }
        public BankingAccountType BankingAccountType
        {
            get { return bankingAccountType; }
            set { bankingAccountType = value; }
        }

        private string ofxBankID = "";
        [OFX("ofxbankid")]
        public string OfxBankID
        {
            get { return ofxBankID; }
            set { ofxBankID = value; }
        }
        private string ofxAcctID = "";
        [OFX("ofxacctid")]
        public string OfxAcctID
        {
            get { return ofxAcctID; }
            set { ofxAcctID = value; }
        }
        private string ofxOrg = "";
        [OFX("ofxorg")]
        public string OfxOrg
        {
            get { return ofxOrg; }
            set { ofxOrg = value; }
        }
        private string ofxFid = "";
        [OFX("ofxfid")]
        public string OfxFid
        {
            get { return ofxFid; }
            set { ofxFid = value; }
        }
        private string ofxProviderURL = "";
        [OFX("ofxproviderurl")]
        public string OfxProviderURL
        {
            get { return ofxProviderURL; }
            set { ofxProviderURL = value; }
        }

        private string ofxUsername = "";
        [OFX("ofxusername")]
        public string OfxUsername
        {
            get { return ofxUsername; }
            set { ofxUsername = value; }
        }

        private string ofxPasswordHint = "";
        [OFX("ofxpasswordhint")]
        public string OfxPasswordHint
        {
            get { return ofxPasswordHint; }
            set { ofxPasswordHint = value; }
        }

        public bool IsSetupForOnlineAccess
        {
            // Both the provider URL and the user name must be non-empty. The bank or account IDs
            // are not checked.
            get { return ofxProviderURL != "" && ofxUsername != ""; }
        }

        public string IdentifierName
        {
            // Tries each candidate in turn and returns the first whose filename form is not the
            // fallback "a". For example, an empty account name with ofxOrg "First Bank" gives
            // "First_Bank". A name whose filename form really is "a" is treated as a failure and
            // skipped.
            get
            {
                // see if we can come up with a good, compact identifier name to represent the account,
                // using successively more general matches all the way down to "Account_"
                string[] names = { accountName, ofxOrg, ofxFid, ofxAcctID, ofxUsername };
                foreach (string name in names)
                {
                    // All candidates start as "" and are never null in this class. A null assigned
                    // from outside would fail at Trim.
                    string acceptableFilename = ConvertStringToAcceptableFilename(name);
                    if (acceptableFilename != "a")
                    { 
                        return acceptableFilename; 
                    }
                }
                // this loop should never really fall through... but just in case...
                return "a";
            }
        }

        /// <summary>
        /// Example: "  My  Bank! " trims to "My  Bank!", becomes "My__Bank!", then "My-Bank!", and
        /// the character filter leaves "My-Bank". An input made only of disallowed characters ends
        /// as "a".
        /// </summary>
        public static string ConvertStringToAcceptableFilename(string name)
        {
            // remove extraneous space
            string nameX = name.Trim();

            // switch spaces to underscores (careful to avoid turning spaces to multiple underscores in sequence)
            nameX = nameX.Replace(" ", "_");
            while (nameX.IndexOf("__") > -1) nameX = nameX.Replace("__", "-");

            // strip everything but good characters
            nameX = System.Text.RegularExpressions.Regex.Replace(nameX, "[^-_A-Za-z0-9]", "");

            // max of 16 characters
            if (nameX.Length > 16)
            {
                // Truncation happens before underscores are trimmed, so the result can be shorter
                // than 16 once a trailing underscore is removed.
                nameX = nameX.Substring(0, 16);
            }

            // trim off underscores front and back
            nameX = nameX.TrimStart('_');
            nameX = nameX.TrimEnd('_');

            // check for failure to exist
            if (nameX.Length < 1)
            {
                nameX = "a";
            }

            return nameX;
        }

        private DateTime ledgerDate = System.DateTime.MinValue;
        [OFX("ledgerdate")]
        public string LedgerDateString
        {
            // Stored as a DateTime and written as a compact 14-digit timestamp. DateTime.MinValue
            // means no ledger date has been read, and GetLastUpdated relies on that.
            get { return ledgerDate.ToString("yyyyMMddHHmmss"); }
            set { ledgerDate = Utility.ConvertStringToDateTime(value); }
        }

        private float ledgerBalance = 0.0F;
        [OFX("ledgerbalance")]
        public string LedgerBalanceString
        {
            get { return ledgerBalance.ToString(); }
            // float.Parse uses the current culture, so the decimal separator in the text must
            // match it.
            set { ledgerBalance = float.Parse(value); }
        }

        public DateTime LedgerDate
        {
            get { return ledgerDate; }
        }

        private string zeropointTransID = "";
        [OFX("zeropointtransid")] 
        public string ZeropointTransID
        {
            get { return zeropointTransID; }
            set { zeropointTransID = value; }
        }

        private float zeropointBalance = 0.0F;
        [OFX("zeropointbalance")]
        public string ZeropointBalanceString
        {
            get { return zeropointBalance.ToString(); }
            // Together with ZeropointTransID, this is the balance right after that transaction.
            // Both are persisted so running balances can be rebuilt without the ledger.
            set { zeropointBalance = float.Parse(value); }
        }

        private string accountName = "";
        [OFX("name")]
        public string AccountName
        {
            get { return accountName; }
            set { accountName = value; }
        }

        Color accountColor = Color.Black;
        [OFX("color")]
        public string AccountColor
        {
            get 
            {
                // Writes the ARGB value in lowercase hex. An opaque colour has alpha FF and gives
                // 8 digits, for example Black gives "ff000000", which the setter accepts.
                return String.Format("{0:x}", accountColor.ToArgb());
            }
            set 
            {
                // Only exactly 8 hex digits are parsed. A leading "ff" gives a negative int, which
                // FromArgb accepts. Null or any other length falls back to DarkGray rather than
                // throwing.
                if (value != null && value.Length == 8)
                {
                    accountColor = Color.FromArgb(int.Parse(value, System.Globalization.NumberStyles.AllowHexSpecifier));
                }
                else
                {
                    accountColor = Color.DarkGray;
                }
            }
        }

        public Color AccountColorColor
        {
            get
            {
                return accountColor;
            }
            set
            {
                accountColor = value;
            }
        }


        /// <summary>
        /// Copies the zeropoint, ledger, name and colour as given. Identifying parameters go
        /// through CopyOverOFXParameters with force set, so no dialog appears. The provider URL,
        /// user name and password hint are taken only where the source's are non-empty.
        /// </summary>
        public void Initialize(Account a)
        {
            zeropointTransID = a.zeropointTransID;
            zeropointBalance = a.zeropointBalance;

            ledgerDate = a.ledgerDate;
            ledgerBalance = a.ledgerBalance;
            accountName = a.accountName;
            AccountColorColor = a.AccountColorColor;

            CopyOverOFXParameters(a, true);
        }

        /// <summary>
        /// Returns true if any field was assigned, even to the same value it already had. Without
        /// force, a difference in the six identifying fields opens a Yes/No dialog listing old vs.
        /// new.
        /// </summary>
        bool CopyOverOFXParameters(Account a, bool force)
        {
            bool somethingDone = false;

            string difference = "";
            if (this.GeneralAccountType != a.GeneralAccountType)
            {
                difference += String.Format("General account type: {0} vs. {1}\r\n", this.GeneralAccountType.ToString(), a.GeneralAccountType.ToString());
            }

            if (this.BankingAccountType != a.BankingAccountType)
            {
                difference += String.Format("Banking account type: {0} vs. {1}\r\n", this.BankingAccountType.ToString(), a.BankingAccountType.ToString());
            }
            if (ofxBankID != a.ofxBankID)
            {
                difference += String.Format("Bank ID: {0} vs. {1}\r\n", this.ofxBankID, a.ofxBankID);
            }
            if (ofxAcctID != a.ofxAcctID)
            {
                difference += String.Format("Account ID: {0} vs. {1}\r\n", this.ofxAcctID, a.ofxAcctID);
            }
            if (ofxOrg != a.ofxOrg)
            {
                difference += String.Format("OFX Org: {0} vs. {1}\r\n", this.ofxOrg, a.ofxOrg);
            }
            if (ofxFid != a.ofxFid)
            {
                difference += String.Format("OFX FID: {0} vs. {1}\r\n", this.ofxFid, a.ofxFid);
            }
            // The six identifying fields are replaced as one group or not at all. Answering No
            // keeps every old value, even for fields that did not differ.
            if (difference != "")
            {
                bool changeOK = force;
                if (!force)
                {
                    difference = "The new OFX file has different parameters. Update with the new ones? (old vs. new)\r\n" + difference;
                    DialogResult result = MessageBox.Show(difference, "Update OFX parameters?", MessageBoxButtons.YesNo);
                    changeOK = (result == DialogResult.Yes);
                }

                if (changeOK)
                {
                    this.GeneralAccountType = a.GeneralAccountType;
                    this.BankingAccountType = a.BankingAccountType;
                    ofxAcctID = a.ofxAcctID;
                    ofxBankID = a.ofxBankID;
                    ofxOrg = a.ofxOrg;
                    ofxFid = a.ofxFid;
                    somethingDone = true;
                }
            }
            // Connection settings never trigger the dialog. Any non-empty incoming value
            // overwrites the old one and counts as a change, so re-importing the same file still
            // returns true.
            if (a.ofxProviderURL != "")
            {
                // this one doesn't count as different ever, just should be changed if the new is present
                ofxProviderURL = a.ofxProviderURL;
                somethingDone = true;
            }
            if (a.ofxUsername != "")
            {
                // ditto the last comment
                ofxUsername = a.ofxUsername;
                somethingDone = true;
            }
            if (a.ofxPasswordHint != "")
            {
                // ditto
                ofxPasswordHint = a.ofxPasswordHint;
                somethingDone = true;
            }

            return somethingDone;
        }

        /// <summary>
        /// Returns true if anything changed. That includes parameter updates made before the user
        /// refuses the import in AnalyzeIntegration, in which case no transactions or coverage are
        /// added.
        /// </summary>
        public bool Integrate(Account a, string filename)
        {
            bool somethingchanged = false;

            // copy over OFX parameters if nonexistent here;
            // if there's a disparity, ask if we should change or not
            somethingchanged = CopyOverOFXParameters(a, false);            

            // The range is read from the first and last elements before any sort. It is only the
            // true date span because every successful integration leaves the list sorted by date.
            // With no transactions, both bounds stay MinValue.
            DateTime[] existingsRange = new DateTime[] { DateTime.MinValue, DateTime.MinValue };
            int nExistingOriginal = transactions.Count;
            if (nExistingOriginal > 0)
            {
                existingsRange[0] = transactions[0].DatePosted;
                existingsRange[1] = transactions[nExistingOriginal - 1].DatePosted;
            }

            int[] histogram = { 0, 0, 0, 0, 0 };        
            int alreadyExisting = 0;            
            // BinarySearch below needs the list sorted with the same comparer it is given. A
            // negative result means no transaction with an equal date and ID exists.
            transactions.Sort(new Transaction.ComparerDateMajorTransIDMinor());
            List<Transaction> newTrans = new List<Transaction>();            
            for (int i = 0; i < a.Transactions.Count; i++)
            {
                // Duplicates are judged only against the transactions present before this call.
                // Two equal transactions inside the incoming file are therefore both added.
                int j = transactions.BinarySearch(a.Transactions[i], new Transaction.ComparerDateMajorTransIDMinor());
                if (j < 0)
                {
                    DateTime t = a.Transactions[i].DatePosted;
                    // Buckets by full DateTime, time included: 0 is before the first existing
                    // date, 1 is on it, 2 is strictly between, 3 is on the last date and 4 is
                    // after it. Example: with an existing range of 1 Jan–31 Jan, a new transaction
                    // on 31 Jan goes to bucket 3 and one on 3 Feb to bucket 4. With no existing
                    // transactions, everything after MinValue goes to bucket 4.
                    if (t > existingsRange[1])
                    {
                        histogram[4]++;
                    }
                    else if (t == existingsRange[1])
                    {
                        histogram[3]++;
                    }
                    else if (t > existingsRange[0])
                    {
                        histogram[2]++;
                    }
                    else if (t == existingsRange[0])
                    {
                        histogram[1]++;
                    }
                    else
                    {
                        histogram[0]++;
                    }
                    newTrans.Add(a.transactions[i]);
                }
                else
                {
                    alreadyExisting++;
                }                
            }

            // Only the incoming account's first segment of coverage is considered. MinValue for
            // both bounds tells AnalyzeIntegration that the file had none.
            DateTime t0SOC = DateTime.MinValue, t1SOC = DateTime.MinValue;
            if (a.SegmentsOfCoverage.Count > 0)
            {
                t0SOC = a.SegmentsOfCoverage[0].t0;
                t1SOC = a.SegmentsOfCoverage[0].t1;
            }

            if (AnalyzeIntegration(existingsRange, histogram, nExistingOriginal, 
                a.Transactions.Count, alreadyExisting, t0SOC, t1SOC, filename))
            {
                // integrate segment of coverage (if applicable)
                if (a.SegmentsOfCoverage.Count > 0)
                {
                    // Coverage is widened before transactions are added. It only happens once the
                    // import has been accepted.
                    IntegrateSegmentOfCoverage(a.SegmentsOfCoverage[0].t0, a.SegmentsOfCoverage[0].t1);
                }


                foreach (Transaction t in newTrans)
                {
                    transactions.Add(t);                    
                }

                // Sorting again keeps the date order that the next Integrate and the zeropoint
                // lookup rely on.
                transactions.Sort(new Transaction.ComparerDateMajorTransIDMinor());


                // deal with ledger stuff
                if (a.ledgerDate >= ledgerDate)
                {
                    // the newer file has a later ledger date, so update all
                    ledgerDate = a.ledgerDate;
                    ledgerBalance = a.ledgerBalance;
                    // Must run after the new transactions are in and sorted, because it looks for
                    // the last transaction on or before the ledger date.
                    ConvertLedgerInfoToZeropointInfo();  // set up the zeropoints
                }
                // else: the older file has a later ledger date, so don't care

                somethingchanged = true;
            }
            return somethingchanged;
        }

        /// <summary>
        /// Logs the counts to the console. It returns false when the user is told nothing is new or
        /// answers No to the warning, and true otherwise.
        /// </summary>
        bool AnalyzeIntegration(DateTime[] existingRange, int[] histogram, int nExistingOriginal, int nOriginal, int alreadyExisting,
            DateTime t0, DateTime t1, string filename)
        {
            string basemsg = string.Format("Account import: {0}", filename);

            int nIntegrated = 0;
            for (int i = 0; i < 5; i++)
            {
                nIntegrated += histogram[i];
            }

            System.Console.WriteLine("Integration results ---");
            System.Console.WriteLine("Previously existing range min: {0}", existingRange[0].ToString());
            System.Console.WriteLine("Previously existing range max: {0}", existingRange[1].ToString());
            System.Console.WriteLine("Number of previously existing transactions: {0}", nExistingOriginal);
            System.Console.WriteLine("Number of transactions considered for integration: {0}", nOriginal);
            // Each incoming transaction lands either in a histogram bucket or in alreadyExisting,
            // so this difference equals alreadyExisting.
            System.Console.WriteLine("Number of transactions ignored: {0}", nOriginal - nIntegrated);
            System.Console.WriteLine("Number of unique transactions integrated: {0}", nIntegrated);
            System.Console.WriteLine("    before PER min: {0}", histogram[0]);
            System.Console.WriteLine("    on PER min:     {0}", histogram[1]);
            System.Console.WriteLine("    within PER:     {0}", histogram[2]);
            System.Console.WriteLine("    on PER max:     {0}", histogram[3]);
            System.Console.WriteLine("    after PER max:  {0}", histogram[4]);
            System.Console.WriteLine("Number of transactions in project now: {0}", nExistingOriginal + nIntegrated);


            // if nothing was there new, show a message, unless this is not wanted
            if (nIntegrated == 0 && Properties.Settings.Default.WarningIntegrationNothingNew)
            {
                // ok true means show the "no effect" message and refuse. With no segment in the
                // file and an empty project it becomes false, so an empty file still gets
                // integrated.
                bool ok = true;
                // also unless we are in a case that actually makes perfect sense,
                // where SOC was inserted by the user as a placeholder to indicate that the PROJECT is all up to date
                if (t0 != System.DateTime.MinValue &&
                    t1 != System.DateTime.MinValue)
                {
                    // Margin in days: 1.01 lets a boundary one day past a segment end, or one day
                    // before a segment start, count as inside.
                    float eps = 1.01f; // margin that counts as "the same"

                    bool inside0 = false;
                    // The start is tested with the segment end stretched by eps and the end with
                    // the segment start pulled back by eps. The import is refused only if both
                    // land inside the same existing segment. Coverage that reaches beyond existing
                    // segments is let through, so it can still widen coverage even with no new
                    // transactions.
                    int i0 = FindSegmentOfCoverageContainingTime(t0, 0.0f, eps, out inside0);
                    bool inside1 = false;
                    int i1 = FindSegmentOfCoverageContainingTime(t1, -eps, 0.0f, out inside1);
                    ok = (i0 == i1) && inside0 && inside1;
                }
                else if (nExistingOriginal == 0)
                {
                    ok = false;
                }
                if (ok)
                {
                    MessageBox.Show("There were no transactions in this OFX file that weren't already in the project, so integrating this OFX file had no effect.", basemsg);
                    return false;
                }
            }

            // if anything was already likely to be there, show a message, unless this is not wanted
            if ((alreadyExisting > 0 && Properties.Settings.Default.WarningIntegrationAlreadyExisting) || 
                ((histogram[0] > 0 || histogram[1] > 0 || histogram[2] > 0) && Properties.Settings.Default.WarningIntegrationUnexpectedDate) || 
                (histogram[3] > 0 && Properties.Settings.Default.WarningIntegrationUnexpectedDateRigorous))
            {
                string msg = "Warning: something was not perfectly immaculate with this import. Proceed? (If you click No, the account in the OFX file will not be integrated.)\n";
                msg += string.Format("Number of already existing transactions: {0}\n", alreadyExisting);
                msg += string.Format("Number of transactions that would be added: {0}, of which...\n", nIntegrated);
                msg += string.Format("\tNumber of transactions before first existing date: {0}\n", histogram[0]);
                msg += string.Format("\tNumber of transactions on first existing date:     {0}\n", histogram[1]);
                msg += string.Format("\tNumber of transactions within existing date range: {0}\n", histogram[2]);
                msg += string.Format("\tNumber of transactions on last existing date:      {0}\n", histogram[3]);
                msg += string.Format("\tNumber of transactions after last existing date:   {0}\n", histogram[4]);

                DialogResult result =
                    MessageBox.Show(msg, basemsg, MessageBoxButtons.YesNo);

                return result == DialogResult.Yes;
            }
            return true;
        }

        internal void SetZeropoint(Transaction t, float p)
        {
            // A null transaction is stored as "", which GetBalanceBeforeFirstTransaction reads as
            // a balance that applies before all transactions.
            zeropointTransID = (t == null) ? "" : t.TransID;
            zeropointBalance = p;
        }
        /// <summary>
        /// The zeropoint balance is the balance after transaction i0. Subtracting amounts from i0
        /// down to 0 gives the opening balance. Example: amounts 10, 20, 30, with the zeropoint on
        /// the second transaction at 100, give 100 − 20 − 10 = 70.
        /// </summary>
        float GetBalanceBeforeFirstTransaction()
        {
            int i0 = -1;
            if (zeropointTransID != "")
            {
                for (int i = 0; i < transactions.Count; i++)
                {
                    // The first transaction with a matching ID wins. If the ID is not found, i0
                    // stays −1 and the zeropoint balance is used unchanged as the opening balance.
                    if (transactions[i].TransID == zeropointTransID)
                    {
                        i0 = i;
                        break;
                    }
                }
            }
            else
            {
                // No zero point transaction: the ledger date is before every transaction, so the
                // balance is the one before the first.
                i0 = -1;
            }
            // sum downward; dates and trans ids are in ascending order 
            float f = zeropointBalance;
            for (int i = i0; i >= 0; i--)
            {
                f -= transactions[i].Amount;
            }
            return f;
        }

        /// <summary>
        /// Continuing the example, opening balance 70 gives running balances 80, 100 and 130, and
        /// AccountBalance becomes 130. With no transactions, AccountBalance equals the zeropoint
        /// balance.
        /// </summary>
        internal void CalculateRunningBalances()
        {
            float f = GetBalanceBeforeFirstTransaction();
            for (int i = 0; i < transactions.Count; i++)
            {
                f += transactions[i].Amount;
                transactions[i].RunningBalance = f;
            }
            accountBalance = f;
        }

        /// <summary>
        /// Returns the last transaction dated on or before ledgerTime (equal dates count). It
        /// returns null if the first transaction is already later or the list is empty. It depends
        /// on the list being in ascending date order, since it stops at the first later date.
        /// </summary>
        internal Transaction GetLastTransactionBeforeDateTime(DateTime ledgerTime)
        {
            for (int i = 0; i < transactions.Count; i++)
            {
                if (transactions[i].DatePosted > ledgerTime)
                {
                    if (i == 0)
                    {
                        return null;
                    }
                    else
                    {
                        return transactions[i - 1];
                    }
                }
            }
            // if we've manage to come through that loop, all the transactions are before or equal to the ledger date
            // so then the ledger balance should apply to the last transaction or the new placeholder tran for today
            if (transactions.Count > 0)
            {
                return transactions[transactions.Count - 1];
            }
            return null;  // this can happen if the project has no transactions
        }

        private float accountBalance = 0.0F;

        public string AccountBalanceString
        {
            // The getter formats as currency in the current culture. Code that needs the number
            // uses AccountBalance.
            get { return String.Format("{0:c}", accountBalance); }
            set { accountBalance = System.Convert.ToSingle(value); }
        }

        public float AccountBalance
        {
            get { return accountBalance; }
            set { accountBalance = value; }
        }

        private ArrayListOfTransactions transactionsTemp = new ArrayListOfTransactions();

        /// <summary>
        /// Setting transaction appends to the list instead of replacing anything, so repeated
        /// assignments build the collection one item at a time. The getter returns the last item
        /// added and throws ArgumentOutOfRangeException when the list is empty.
        /// </summary>
        public class ArrayListOfTransactions : ArrayList
        {
            [OFX("transaction")]
            public Transaction transaction
            {
                get { return (Transaction)this[Count - 1]; }
                set { Add(value); }
            }
        }


        [OFX("transactions")]
        public ArrayListOfTransactions TransactionsTemp
        {
            get { return transactionsTemp; }
            set
            {
                // The contents are copied into Transactions only at assignment. Later changes to
                // Transactions do not flow back into this list.
                transactionsTemp = value;
                transactions.Clear();
                foreach (Transaction t in transactionsTemp)
                {
                    transactions.Add(t);
                }
            }
        }

        private List<Transaction> transactions = new List<Transaction>();

        public List<Transaction> Transactions
        {
            get { return transactions; }
            set { transactions = value; }
        }


        private ArrayListOfSegmentsOfCoverage segmentsofcoverageTemp = new ArrayListOfSegmentsOfCoverage();

        /// <summary>
        /// Works the same way as ArrayListOfTransactions, with each set appending one coverage
        /// pair.
        /// </summary>
        public class ArrayListOfSegmentsOfCoverage : ArrayList
        {
            [OFX("segmentofcoverage")]
            public DateTimePair segmentofcoverage
            {
                get { return (DateTimePair)this[Count - 1]; }
                set { Add(value); }
            }
        }

        [OFX("segmentsofcoverage")]
        public ArrayListOfSegmentsOfCoverage SegmentsofcoverageTemp
        {
            get { return segmentsofcoverageTemp; }
            set
            {
                segmentsofcoverageTemp = value;
                segmentsOfCoverage.Clear();
                foreach (DateTimePair t in segmentsofcoverageTemp)
                {
                    segmentsOfCoverage.Add(t);
                }
            }
        }

        private List<DateTimePair> segmentsOfCoverage = new List<DateTimePair>();

        public List<DateTimePair> SegmentsOfCoverage
        {
            get { return segmentsOfCoverage; }
            set { segmentsOfCoverage = value; }
        }

        /// <summary>
        /// Expects segments sorted and non-overlapping. Adjustments are in days and may be
        /// fractional. Both tests are strict "&lt;", so a time exactly at an adjusted end is not
        /// inside and the search moves on. Example: for segment 1–10 Jan with adjustment1 1.01, a
        /// start of 11 Jan 00:00 counts as inside segment 0.
        /// </summary>
        int FindSegmentOfCoverageContainingTime(DateTime t, float adjustment0, float adjustment1, out bool within)
        {
            // if less than all intervals, return 0, indicating that an interval might be inserted at that position
            // if more than all intervals, return segmentsOfCoverage.Count, indicating the same
            // otherwise, index of an interval containing t, and within = true
            // otherwise, index of where an interval containing t could be inserted, and within = false
            within = false;
            int i = 0;
            for (; i < segmentsOfCoverage.Count; i++)
            {
                if (t < segmentsOfCoverage[i].t0.AddDays(adjustment0))
                {
                    break;
                }
                if (t < segmentsOfCoverage[i].t1.AddDays(adjustment1))
                {
                    within = true;
                    break;
                }
            }
            return i;
        }

        /// <summary>
        /// Only ever widens segment i0. It never shrinks it.
        /// </summary>
        void PossiblyAdjustSegment(int i0, DateTime t0, DateTime t1)
        {
            if (segmentsOfCoverage[i0].t0 > t0) { segmentsOfCoverage[i0].t0 = t0; }
            if (segmentsOfCoverage[i0].t1 < t1) { segmentsOfCoverage[i0].t1 = t1; }
        }

        /// <summary>
        /// Merges [t0, t1] into the sorted coverage list by editing or removing existing pairs in
        /// place. Example: with 1–10 Jan and 1–10 Feb, adding 5 Jan–5 Feb finds both ends inside.
        /// The first segment's end becomes 10 Feb and the second is removed, leaving 1 Jan–10 Feb.
        /// </summary>
        internal void IntegrateSegmentOfCoverage(DateTime t0, DateTime t1)
        {
            // here assume that the new segment *is already identified as "coverage"* by the merge process.

            float eps = 1.01f; // can't let the two defns overlap, or integers get crazy
            // find intervals bounded by t0 and t1, or determine that they don't exist
            bool in0 = false, in1 = false;
            // The start uses a lenient end and the end uses a lenient start, so a new range
            // touching an existing one within about a day joins it instead of leaving a one-day
            // gap.
            int i0 = FindSegmentOfCoverageContainingTime(t0, 0.0f, eps, out in0);
            int i1 = FindSegmentOfCoverageContainingTime(t1, -eps, 0.0f, out in1);

            if (in0) // inside an interval bounded on the left
            {
                if (in1) // also bounded on the right
                {
                    if (i1 != i0) // spans multiple intervals
                    {
                        segmentsOfCoverage[i0].t1 = segmentsOfCoverage[i1].t1;
                        segmentsOfCoverage.RemoveRange(i0 + 1, i1 - i0);
                    }
                    // else insides of (inclusively) same interval, don't have to do anything
                }
                else // not bounded on the right
                {
                    // Here t1 lies in the gap after segment i1 − 1. That segment and every one
                    // after i0 up to it are fully covered, so they are dropped.
                    if (i1 == i0 + 1)
                        segmentsOfCoverage[i0].t1 = t1; // if t1 is before the next start, all good
                    else
                    {
                        // t1 is in the gap before interval i1, so remove the intervals in between
                        // and insert t1 as the right bound
                        segmentsOfCoverage.RemoveRange(i0 + 1, i1 - i0 - 1);
                        segmentsOfCoverage[i0].t1 = t1;
                    }
                }
                // either way, we should adjust the segmentOfCoverage, possibly by expansion on either side
                PossiblyAdjustSegment(i0, t0, t1);
            }
            else if (in1) // inside on the right only
            {
                // t0 is in the gap just before segment i0. When i1 is further on, every segment
                // from i0 + 1 to i1 is swallowed into i0.
                if (i0 == i1)
                {
                    // t0 is before the existing range, but t1 is inside the range
                    // so just push i0 forward
                    segmentsOfCoverage[i0].t0 = t0;
                }
                else
                {
                    // t1 was in an interval, which is after a span of intervals that are all greater than t0
                    // so stretch i0 till the end of interval i1
                    segmentsOfCoverage[i0].t0 = t0;
                    segmentsOfCoverage[i0].t1 = segmentsOfCoverage[i1].t1;
                    segmentsOfCoverage.RemoveRange(i0 + 1, i1 - i0);
                }
                // either way, we should adjust the segmentOfCoverage, possibly by expansion on either side
                PossiblyAdjustSegment(i0, t0, t1);
            }
            else // inside no intervals
            {                
                // Equal indices mean both ends fall in the same gap, so a new pair is inserted at
                // that position and the order is kept.
                if (i0 == i1)
                {
                    segmentsOfCoverage.Insert(i0, new DateTimePair(t0, t1));
                }
                else
                {
                    // t0 and t1 both outside of any interval, and i0 < i1, which means that they bound something
                    // i0's interval will be expanded to fill that space completely
                    if (i1 == i0 + 1)
                    {
                        // t0 and t1 fill a gap between two intervals, just stuff them in (end-points thus eliminated as intervals)
                        segmentsOfCoverage[i0].t0 = t0;
                        segmentsOfCoverage[i0].t1 = t1;
                    }
                    else
                    {
                        // i1 >= i0 + 2, t0 and t1 bount at least one interval fully
                        segmentsOfCoverage[i0].t0 = t0;
                        segmentsOfCoverage[i0].t1 = t1;
                        segmentsOfCoverage.RemoveRange(i0 + 1, i1 - i0 - 1);
                        // this leaves i0 through i0 + 1 (which ends up being the last which is deleted) as representing t0 to t1
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the coverage with the intersection of the current segments and other, meaning
        /// only time covered by both survives. If there is no current coverage, other is copied
        /// pair by pair, so later edits do not touch other's objects.
        /// </summary>
        internal void IntegrateSegmentOfCoverageViaIntersection(List<DateTimePair> other)
        {
            // this analysis is used when performing a MERGE, and the +/- 1 day adjustment of 
            // SOC has already occurred to the file (read) side
            if (segmentsOfCoverage.Count == 0) // if there's nothing here prior to the merge, then easier...
            {
                // ...just copy all the other stuff, nothing prior to worry about
                for (int i = 0; i < other.Count; i++)
                {
                    segmentsOfCoverage.Add(new DateTimePair(other[i].t0, other[i].t1));
                }
                return;
            }

            // so it's not easy...

            // make a list of all start and end times; T0s get a +1 value; T1s get a -1
            // tag dates with +1 for start, -1 for end
            // sort the dates; start at 0
            // sum in order, remember the time (singular moment) where transition to 2 and transition back to 1 occur
            // --> these are intersections boundaries, and so they can make a new set of SOC

            ArrayList allST = new ArrayList();
            for (int i = 0; i < segmentsOfCoverage.Count; i++)
            {
                allST.Add(new DateStackMember(segmentsOfCoverage[i].t0, +1));
                allST.Add(new DateStackMember(segmentsOfCoverage[i].t1, -1));
            }
            for (int i = 0; i < other.Count; i++)
            {
                allST.Add(new DateStackMember(other[i].t0, +1));
                allST.Add(new DateStackMember(other[i].t1, -1));
            }
            // After sorting, a running depth of 2 means both lists cover that moment, given that
            // each list has no overlaps of its own. Example: 1–20 Jan and 10–30 Jan go 1, 2 (at 10
            // Jan), 1 (at 20 Jan), 0, which yields 10–20 Jan. Equal dates compare equal, so their
            // order after Sort is not fixed.
            allST.Sort();

            // Clearing happens after all boundaries are copied into allST, so the old segments are
            // still read before they are dropped.
            segmentsOfCoverage.Clear();

            int value = 0;
            DateTime lastTime = DateTime.MinValue;
            for (int i = 0; i < allST.Count; i++)
            {
                DateStackMember dsm = (DateStackMember)allST[i];
                int oldVal = value;
                value += dsm.push;
                if (oldVal == 1 && value == 2)
                {
                    lastTime = dsm.t;
                }
                else if (oldVal == 2 && value == 1)
                {
                    segmentsOfCoverage.Add(new DateTimePair(lastTime, dsm.t));
                    System.Console.WriteLine("Adding new DTP {0} {1}", lastTime, dsm.t);
                }
            }           
        }
       

        VirtualAccountInfo vaInfo = new VirtualAccountInfo();
        public VirtualAccountInfo VAInfo
        {
            get { return vaInfo; }
            set { vaInfo = value; }
        }

        /// <summary>
        /// List.Remove deletes the first element equal to each entry. Entries not present are
        /// ignored.
        /// </summary>
        internal void DeleteTransactions(List<Transaction> deltrans)
        {
            for (int i = 0; i < deltrans.Count; i++)
            {
                transactions.Remove(deltrans[i]);
            }

            // fix the zeropoint
            ConvertLedgerInfoToZeropointInfo();

            CalculateRunningBalances();
        }

        /// <summary>
        /// Treats the ledger balance as the balance right after the last transaction dated on or
        /// before the ledger date. With none, the balance applies before the first transaction.
        /// </summary>
        internal void ConvertLedgerInfoToZeropointInfo()
        {
            Transaction lastBefore = GetLastTransactionBeforeDateTime(ledgerDate);
            SetZeropoint(lastBefore, ledgerBalance);
        }

        /// <summary>
        /// Prefers the end of the last coverage segment, which is the latest because the list is
        /// kept sorted. It falls back to the ledger date, then to "N/A", in which case daysago
        /// stays 0.
        /// </summary>
        internal string GetLastUpdated(out float daysago)
        {
            daysago = 0.0F;
            if (segmentsOfCoverage.Count > 0)
            {
                DateTime t = segmentsOfCoverage[segmentsOfCoverage.Count - 1].t1;
                daysago = (float)(System.DateTime.Now - t).TotalDays;
                return t.ToShortDateString();
            }
            if (ledgerDate > DateTime.MinValue)
            {
                daysago = (float)(System.DateTime.Now - ledgerDate).TotalDays;
                return ledgerDate.ToShortDateString();
            }
            return "N/A";
        }
    }
}
