/*
 * Holds the program's accounts, loads them from XML, saves them to XML, and rebuilds virtual
 * accounts from the physical ones. ReadFromXML appends parsed accounts. WriteToXML writes only
 * physical accounts and clears the dirty flag, so a reload brings back no virtual accounts.
 * UpdateVirtualAccounts pairs each deposit in one physical account with an equal and opposite
 * withdrawal in another physical account within a configured number of days. It then drops both
 * sides of every pair and copies everything else into each virtual account.
 * FindMatchingTransferTransaction finds candidates with a lower-bound binary search and then walks
 * outward by nearest date, and IsPaired keeps one withdrawal from being paired twice.
 */
using System;
using System.Xml;
using System.Collections.Generic;

namespace ramen
{
    /// <summary>
    /// Physical and virtual accounts share one list; a virtual account is marked by
    /// VAInfo.IsVirtualAccount, and its contents are derived rather than stored.
    /// </summary>
    class AccountManager
    {
        /// <summary>
        /// Order matters: the transfer search tries giving accounts in this order and takes the
        /// first account that yields a match.
        /// </summary>
        private List<Account> accounts = new List<Account>();
        /// <summary>
        /// Within this class only DeleteAccount sets the flag, and WriteToXML and Clear clear it,
        /// so other edits must set IsDirty themselves.
        /// </summary>
        private bool isDirty;

        internal List<Account> Accounts
        {
            get { return accounts; }
            // Replaces the list outright; this class no longer touches the old list afterwards.
            set { accounts = value; }
        }
        internal bool IsDirty
        {
            get { return isDirty; }
            set { isDirty = value; }
        }

        internal void ReadFromXML(XmlReader reader)
        {
            // Skips ahead to the first account element; if there is none, the reader reaches end
            // of input, Name is empty and the loop does not run.
            reader.ReadToFollowing("account");

            // Accounts are appended to whatever the list already holds, so a fresh load needs
            // Clear first.
            while (reader.Name == "account")
            {
                // ReadSubtree limits the parser to this one account element and its children.
                XmlReader accountReader = reader.ReadSubtree();
                Account newAccount = (Account)Parser.FillObjectFromXml(typeof(Account), accountReader, 0);
                // No running balances are written to the file, so they are computed here once the
                // account is filled.
                newAccount.CalculateRunningBalances();
                accounts.Add(newAccount);

                reader.ReadToFollowing("account");
            }
            // Closes the caller's reader, so it cannot be used after this returns.
            reader.Close();
        }

        internal void WriteToXML(XmlWriter writer)
        {
            Console.WriteLine("AccountManager.SaveToXML");
            // Virtual accounts are skipped below, so the file holds only physical accounts.
            writer.WriteStartElement("accounts");
            for (int i = 0; i < accounts.Count; i++)
            {
                if (!accounts[i].VAInfo.IsVirtualAccount)
                {
                    writer.WriteStartElement("account");
                    writer.WriteElementString("name", accounts[i].AccountName);
                    writer.WriteElementString("color", accounts[i].AccountColor);
                    writer.WriteElementString("zeropointtransid", accounts[i].ZeropointTransID);
                    writer.WriteElementString("zeropointbalance", accounts[i].ZeropointBalanceString);
                    writer.WriteElementString("ledgerdate", accounts[i].LedgerDateString);
                    writer.WriteElementString("ledgerbalance", accounts[i].LedgerBalanceString);
                    writer.WriteElementString("generalaccounttype", Utility.ConvertEnumToStringSemiFriendly(accounts[i].GeneralAccountType));
                    writer.WriteElementString("ofxacctid", accounts[i].OfxAcctID);
                    writer.WriteElementString("ofxbankid", accounts[i].OfxBankID);
                    writer.WriteElementString("ofxaccttype", Utility.ConvertEnumToStringOFX(accounts[i].BankingAccountType));
                    writer.WriteElementString("ofxorg", accounts[i].OfxOrg);
                    writer.WriteElementString("ofxfid", accounts[i].OfxFid);
                    writer.WriteElementString("ofxproviderurl", accounts[i].OfxProviderURL);
                    writer.WriteElementString("ofxusername", accounts[i].OfxUsername);
                    writer.WriteElementString("ofxpasswordhint", accounts[i].OfxPasswordHint);
                    writer.WriteStartElement("segmentsofcoverage");
                    for (int coverageIndex = 0; coverageIndex < accounts[i].SegmentsOfCoverage.Count; coverageIndex++)
                    {
                        writer.WriteStartElement("segmentofcoverage");
                        // Coverage bounds are written as 14 digits (year, month, day, hour,
                        // minute, second) with no separator or time zone.
                        writer.WriteElementString("t0", accounts[i].SegmentsOfCoverage[coverageIndex].t0.ToString("yyyyMMddHHmmss"));
                        writer.WriteElementString("t1", accounts[i].SegmentsOfCoverage[coverageIndex].t1.ToString("yyyyMMddHHmmss"));
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement(); //segmentsofcoverage
                    writer.WriteStartElement("transactions");
                    for (int j = 0; j < accounts[i].Transactions.Count; j++)
                    {
                        writer.WriteStartElement("transaction");
                        Transaction t = accounts[i].Transactions[j];
                        writer.WriteElementString("tdatetimeposted", t.DateTimePostedString);
                        writer.WriteElementString("tname", t.Name);
                        writer.WriteElementString("tamount", t.Amount.ToString());
                        writer.WriteElementString("ttype", t.TransactionType.ToString());
                        writer.WriteElementString("tmemo", t.Memo);
                        writer.WriteElementString("tchecknum", t.CheckNumber);
                        writer.WriteElementString("trefnum", t.RefNumber);
                        writer.WriteElementString("ttransid", t.TransID);
                        writer.WriteEndElement();
                    }
                    // Closes transactions; the next line closes account.
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }
            }
            writer.WriteEndElement();
            // Cleared only after every account is written; if a write throws, the flag stays set.
            isDirty = false;
        }

        internal void Clear()
        {
            Console.WriteLine("AccountManager.Clear");
            // Drops all accounts without saving, and the dirty flag is cleared with them.
            accounts.Clear();
            isDirty = false;
        }

        /// <summary>
        /// The new account has no transactions of its own; UpdateVirtualAccounts fills it and every
        /// other virtual account. Creating one does not set IsDirty.
        /// </summary>
        internal void CreateVirtualAccount(string name)
        {
            Account account = new Account();
            account.AccountName = name;
            account.VAInfo.IsVirtualAccount = true;
            accounts.Add(account);
            UpdateVirtualAccounts();
        }

        internal void UpdateVirtualAccounts()
        {
            // Orders the merged transactions of the rebuilt virtual account before its last
            // transaction is taken.
            IComparer<Transaction> comparerForTransfers = new Transaction.ComparerDateMajorTransIDMinor();
            // Both lists end up holding the same physical accounts: one is scanned for deposits,
            // the other is searched for matching withdrawals.
            List<Account> allAccountsThatCanSend = new List<Account>();
            List<Account> physicalAccounts = new List<Account>();
            
            List<VirtualAccountInfo.TransactionPairToCancel> transactionPairsToCancel = new List<VirtualAccountInfo.TransactionPairToCancel>();

            float totalBalanceTransferredIn = 0;

            // Each virtual account is rebuilt from all physical accounts, so every virtual account
            // gets the same transactions, and the pairing work is repeated once per virtual
            // account.
            for (int i = 0; i < accounts.Count; i++)
            {
                // virtual accounts only look at physical accounts for stuff sent in
                if (accounts[i].VAInfo.IsVirtualAccount)
                {
                    // Clearing first means a second run with unchanged physical accounts gives the
                    // same result instead of duplicated transactions.
                    accounts[i].SegmentsOfCoverage.Clear();
                    accounts[i].Transactions.Clear();
                    physicalAccounts.Clear();
                    allAccountsThatCanSend.Clear();
                    transactionPairsToCancel.Clear();
                    totalBalanceTransferredIn = 0;

                    for (int j = 0; j < accounts.Count; j++)
                    {
                        if (!accounts[j].VAInfo.IsVirtualAccount)
                        {
                            allAccountsThatCanSend.Add(accounts[j]);
                            physicalAccounts.Add(accounts[j]);
                        }
                    }

                    //sort out transfers in the group of physical accounts
                    for (int accountReceivedIndex = 0; accountReceivedIndex < physicalAccounts.Count; accountReceivedIndex++)
                    {
                        for (int transReceivedIndex = 0; transReceivedIndex < physicalAccounts[accountReceivedIndex].Transactions.Count; transReceivedIndex++)
                        {
                            // Only deposits start a search and withdrawals are found from the
                            // deposit side, so each transfer is recorded once.
                            if (physicalAccounts[accountReceivedIndex].Transactions[transReceivedIndex].Amount > 0)
                            {
                                Account accountThatGave = null;
                                int transIndex = -1;
                                // Example: savings has +100 on day 6 and checking has -100 on day
                                // 5, with a window of 3 days. The search in checking finds the
                                // unpaired -100 one day earlier and returns checking and that
                                // index.
                                FindMatchingTransferTransaction(physicalAccounts[accountReceivedIndex], transReceivedIndex, allAccountsThatCanSend, transactionPairsToCancel, out accountThatGave, out transIndex);
                                if (accountThatGave != null) //found a transfer
                                {
                                    // The pair is added before the next deposit is searched, so
                                    // IsPaired sees it and a second +100 cannot claim the same
                                    // withdrawal.
                                    transactionPairsToCancel.Add(new VirtualAccountInfo.TransactionPairToCancel(physicalAccounts[accountReceivedIndex], physicalAccounts[accountReceivedIndex].Transactions[transReceivedIndex],
                                                                            accountThatGave, accountThatGave.Transactions[transIndex]));
                                }
                            }
                        }
                    }
                    
                    // Holds the IDs to drop for the current physical account only; it is cleared
                    // for each account.
                    List<String> transactionsIDsToCancel = new List<String>();

                    //remove all transactions that have matches, and fill in virtual account's transactions with everything else
                    for (int accountIndex = 0; accountIndex < accounts.Count; accountIndex++)
                    {
                        if (!accounts[accountIndex].VAInfo.IsVirtualAccount)
                        {
                            transactionsIDsToCancel.Clear();
                            for (int pairIndex = 0; pairIndex < transactionPairsToCancel.Count; pairIndex++)
                            {
                                // Pairs are matched back to accounts by OfxAcctID and to
                                // transactions by TransID, not by reference.
                                if (transactionPairsToCancel[pairIndex].accountThatGave == accounts[accountIndex].OfxAcctID)
                                {
                                    transactionsIDsToCancel.Add(transactionPairsToCancel[pairIndex].transactionGave);
                                }
                                else if (transactionPairsToCancel[pairIndex].accountThatReceived == accounts[accountIndex].OfxAcctID)
                                {
                                    transactionsIDsToCancel.Add(transactionPairsToCancel[pairIndex].transactionReceived);
                                }
                            }
                            for (int transactionIndex = 0; transactionIndex < accounts[accountIndex].Transactions.Count; transactionIndex++)
                            {
                                // Each listed ID removes one transaction and is then taken off the
                                // list, so an ID listed once cancels only its first occurrence in
                                // the account.
                                if (transactionsIDsToCancel.Contains(accounts[accountIndex].Transactions[transactionIndex].TransID))
                                {
                                    transactionsIDsToCancel.Remove(accounts[accountIndex].Transactions[transactionIndex].TransID);
                                }
                                else
                                {
                                    // Unpaired transactions are copied through the Transaction
                                    // constructor into the virtual account; the physical account's
                                    // list is left unchanged.
                                    accounts[i].Transactions.Add(new Transaction(accounts[accountIndex].Transactions[transactionIndex]));
                                }
                            }

                            // The virtual account's coverage is narrowed to the intersection with
                            // this physical account's segments.
                            accounts[i].IntegrateSegmentOfCoverageViaIntersection(accounts[accountIndex].SegmentsOfCoverage);
                            // Sums the current balances of all physical accounts, including those
                            // with no transfers.
                            totalBalanceTransferredIn += accounts[accountIndex].AccountBalance;
                        }
                    }
                    // Transactions from several accounts have been merged, so sorting is needed
                    // before the last one can be taken.
                    accounts[i].Transactions.Sort(comparerForTransfers);

                    Transaction lastTransactionReceivedInVA = null;
                    if (accounts[i].Transactions.Count > 0)
                    {
                        lastTransactionReceivedInVA = accounts[i].Transactions[accounts[i].Transactions.Count - 1];
                    }
                    // The latest transaction, or null if none survived the canceling, is passed
                    // with the summed physical balance, and running balances are then recomputed.
                    accounts[i].SetZeropoint(lastTransactionReceivedInVA, totalBalanceTransferredIn);
                    accounts[i].CalculateRunningBalances();
                }
            }
        }

        // this will find transactions that occurred on days surrounding a transaction...and that may not actually be the "match",
        // but a match will be found
        private void FindMatchingTransferTransaction(Account accountThatReceived, int transReceivedIndex, List<Account> accountsThatGive, List<VirtualAccountInfo.TransactionPairToCancel> pairsFound, out Account accountThatGave, out int transGaveIndex)
        {
            // The outputs stay null and -1 when no account yields a match.
            accountThatGave = null;
            transGaveIndex = -1;
            // One setting bounds both sides of the window; with a value of 3, a giving transaction
            // 2 days away is in range and one 4 days away is not.
            int numDaysToSearchBefore = ramen.Properties.Settings.Default.NDaysToSearchForVATransfer;
            int numDaysToSearchAfter = ramen.Properties.Settings.Default.NDaysToSearchForVATransfer;
            // Giving accounts are tried in list order, and the first account with a match returns
            // even if a later account has a closer one.
            for (int accountGaveIndex = 0; accountGaveIndex < accountsThatGive.Count; accountGaveIndex++)
            {
                // Reference comparison keeps a deposit from matching a withdrawal in its own
                // account.
                if (accountsThatGive[accountGaveIndex] != accountThatReceived)
                {
                    DateTime receivedDataTimePosted = accountThatReceived.Transactions[transReceivedIndex].DatePosted;
                    // A transfer shows as equal and opposite amounts, so the search looks for the
                    // negated deposit; the floats are compared with exact equality.
                    float receivedAmount = -accountThatReceived.Transactions[transReceivedIndex].Amount;

                    // Gets the first giving transaction posted at or after the deposit. This
                    // relies on the giving account's transactions being sorted by posting date,
                    // ascending.
                    int index = DumbBinarySearch(accountsThatGive[accountGaveIndex].Transactions, (double)new ZedGraph.XDate(receivedDataTimePosted));

                    int near = index;
                    TimeSpan nearTimeSpan;
                    // The index equals Count when every transaction is earlier than the deposit,
                    // so there is nothing at near to check.
                    if (near < accountsThatGive[accountGaveIndex].Transactions.Count)
                    {
                        nearTimeSpan = accountsThatGive[accountGaveIndex].Transactions[near].DatePosted - receivedDataTimePosted;
                        // Near is at or after the deposit, so this difference is zero or positive
                        // and only the upper limit can reject it.
                        if (nearTimeSpan.TotalDays > -numDaysToSearchBefore && nearTimeSpan.TotalDays < numDaysToSearchAfter && 
                            accountsThatGive[accountGaveIndex].Transactions[near].Amount == receivedAmount && !IsPaired(pairsFound, accountsThatGive[accountGaveIndex], near))
                        {
                            accountThatGave = accountsThatGive[accountGaveIndex];
                            transGaveIndex = near;
                            return;
                        }
                    }

                    // Walks outward from near in both directions; near itself was already checked.
                    int lesser = near - 1;
                    int greater = near + 1;

                    // MaxValue marks a side as exhausted, so the other side wins every comparison
                    // below.
                    TimeSpan lesserTimeDiff = TimeSpan.MaxValue;
                    TimeSpan greaterTimeDiff = TimeSpan.MaxValue;

                    if (lesser >= 0)
                    {
                        // Both differences are kept positive, since lesser lies on or before the
                        // deposit and greater on or after it, so the two can be compared directly.
                        lesserTimeDiff = receivedDataTimePosted - accountsThatGive[accountGaveIndex].Transactions[lesser].DatePosted;
                    }
                    if (greater < accountsThatGive[accountGaveIndex].Transactions.Count)
                    {
                        greaterTimeDiff = -(receivedDataTimePosted - accountsThatGive[accountGaveIndex].Transactions[greater].DatePosted);
                    }
                    // The first neighbour on each side is held to the window as well.
                    if (lesserTimeDiff.TotalDays > numDaysToSearchBefore)
                    {
                        lesser = -1;
                        lesserTimeDiff = TimeSpan.MaxValue;
                    }
                    if (greaterTimeDiff.TotalDays > numDaysToSearchAfter)
                    {
                        greater = accountsThatGive[accountGaveIndex].Transactions.Count;
                        greaterTimeDiff = TimeSpan.MaxValue;
                    }

                    // Runs until both sides have left the list or the window.
                    while (lesser >= 0 || greater < accountsThatGive[accountGaveIndex].Transactions.Count)
                    {
                        // On a tie, the earlier transaction is taken.
                        if (lesser >= 0 && lesserTimeDiff <= greaterTimeDiff)
                        {
                            near = lesser;
                            lesser--;
                            if (lesser >= 0)
                            {
                                lesserTimeDiff = receivedDataTimePosted - accountsThatGive[accountGaveIndex].Transactions[lesser].DatePosted;
                            }
                            else
                            {
                                lesserTimeDiff = TimeSpan.MaxValue;
                            }
                            if (lesserTimeDiff.TotalDays > numDaysToSearchBefore)
                            {
                                lesser = -1;
                                lesserTimeDiff = TimeSpan.MaxValue;
                            }
                        }
                        else if (greater < accountsThatGive[accountGaveIndex].Transactions.Count && lesserTimeDiff > greaterTimeDiff)
                        {
                            near = greater;
                            greater++;
                            if (greater < accountsThatGive[accountGaveIndex].Transactions.Count)
                            {
                                greaterTimeDiff = -(receivedDataTimePosted - accountsThatGive[accountGaveIndex].Transactions[greater].DatePosted);
                            }
                            else
                            {
                                greaterTimeDiff = TimeSpan.MaxValue;
                            }
                            if (greaterTimeDiff.TotalDays > numDaysToSearchAfter)
                            {
                                greater = accountsThatGive[accountGaveIndex].Transactions.Count;
                                greaterTimeDiff = TimeSpan.MaxValue;
                            }
                        }
                        else
                        {
                            Console.WriteLine("should never ever get here!");
                        }
                        // Each step takes whichever neighbour is closer in time, so the first
                        // unpaired transaction with the opposite amount found within the window
                        // wins, even if a later-found one is the real match.
                        if (accountsThatGive[accountGaveIndex].Transactions[near].Amount == receivedAmount && !IsPaired(pairsFound, accountsThatGive[accountGaveIndex], near))
                        {
                            accountThatGave = accountsThatGive[accountGaveIndex];
                            transGaveIndex = near;
                            return;
                        }
                    }
                }
            }
        }

        // A giving transaction already paired with one deposit is not matched to another.
        private static bool IsPaired(List<VirtualAccountInfo.TransactionPairToCancel> pairsFound, Account account, int transIndex)
        {
            // Linear scan over the pairs found so far for the current virtual account; the giving
            // side is identified by OfxAcctID and TransID.
            foreach (VirtualAccountInfo.TransactionPairToCancel pair in pairsFound)
            {
                if (pair.accountThatGave == account.OfxAcctID && pair.transactionGave == account.Transactions[transIndex].TransID)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Lower-bound search: returns the index of the first transaction posted at or after date,
        /// Count if there is none, and 0 for an empty list. Example with posting days 1, 3, 3, 7
        /// and a date of 3: middle 2 sets top to 2, middle 1 sets top to 1, middle 0 moves bottom
        /// to 1, and 1 is returned.
        /// </summary>
        private int DumbBinarySearch(List<Transaction> transactions, double date)
        {
            int top = transactions.Count;
            int bottom = 0;
            int middle = bottom;

            while(top > bottom)
            {
                // Never forms top plus bottom, and middle always stays below top.
                middle = (top - bottom) / 2 + bottom;
                // Dates are compared as XDate double values, the same form as the date argument.
                if ((double)new ZedGraph.XDate(transactions[middle].DatePosted) >= date)
                {
                    top = middle;
                }
                else
                {
                    bottom = middle + 1;
                }
            }
            return bottom;
        }

        /// <summary>
        /// Removes by reference and sets the dirty flag even if the account was not in the list.
        /// Virtual accounts are not rebuilt here, so they keep a deleted physical account's
        /// transactions until UpdateVirtualAccounts runs.
        /// </summary>
        internal void DeleteAccount(Account a)
        {
            accounts.Remove(a);
            IsDirty = true;
        }
    }
}
