/*
 * Holds one account transaction and exposes several of its fields both as typed values and as
 * strings, with the string forms tagged by OFX attributes. Posted date, amount and running balance
 * are each stored once and reached through paired string and typed properties, so either view
 * changes the same field. The user-initiated and funds-available dates are kept only as strings,
 * turned into invariant short dates when they can be parsed. A nested comparer orders transactions
 * by posted date and then by ID.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace ramen
{
    [OFX("transaction")]
    public class Transaction
    {
        public Transaction()
        {
        }

        /// <summary>
        /// Copies every field one by one; a field added to the class must also be added here or
        /// copies will lose it.
        /// </summary>
        public Transaction(Transaction t)
        {
            transactionType = t.transactionType;
            datePosted = t.datePosted;
            dateUserInit = t.dateUserInit;
            dateFundsAvailable = t.dateFundsAvailable;
            amount = t.amount;
            transID = t.transID;
            serverID = t.serverID;
            checkNumber = t.checkNumber;
            refNumber = t.refNumber;
            sic = t.sic;
            name = t.name;
            memo = t.memo;
            currency = t.currency;
            runningBalance = t.runningBalance;
        }

        /// <summary>
        /// The enum member's name, as the project file stores it.
        /// </summary>
        [OFX("ttype")]
        public string TransactionTypeString
        {
            get { return this.transactionType.ToString(); }
            // Enum.Parse is case-sensitive here and throws on a null or unknown name; it also
            // accepts a numeric string.
            set { this.transactionType = (TransactionType)Enum.Parse(typeof(TransactionType), value); }
        }

        // for external code access. Marshalling OFX types is awkward!
        public TransactionType TransactionType
        {
            get { return this.transactionType; }
            set { this.transactionType = value; }
        }

        public string DatePostedString
        {
            // The invariant "d" format gives month/day/year with a four-digit year and drops the
            // time of day.
            get { return datePosted.ToString("d", DateTimeFormatInfo.InvariantInfo); }
            set { datePosted = Utility.ConvertStringToDateTime(value); }
        }

        [OFX("tdatetimeposted")]
        public string DateTimePostedString
        {
            // Fourteen digits with no separators, the first shape ConvertStringToDateTime tries,
            // so this value parses back to the same second.
            get { return datePosted.ToString("yyyyMMddHHmmss"); }
            set { datePosted = Utility.ConvertStringToDateTime(value); }
        }

        public DateTime DatePosted
        {
            get { return datePosted; }
            set { this.datePosted = value; }
        }

        [OFX("tname")]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        [OFX("tmemo")]
        public string Memo
        {
            get { return memo; }
            set { memo = value; }
        }

        [OFX("tamount")]
        public string AmountString
        {
            // Uses the current culture's currency pattern, so the symbol and separators depend on
            // the machine's settings.
            get { return String.Format("{0:c}", this.amount); }
            // Convert.ToSingle parses with the current culture and throws FormatException on text
            // it cannot read.
            set { amount = System.Convert.ToSingle(value); }
        }

        public float Amount
        {
            get { return amount; }
            set { amount = value; }
        }

        public string RunningBalanceString
        {
            get { return String.Format("{0:c}", this.runningBalance); }
            set { runningBalance = System.Convert.ToSingle(value); }
        }

        public float RunningBalance
        {
            get { return runningBalance; }
            set { this.runningBalance = value; }
        }


        [OFX("tchecknum")]
        public string CheckNumber
        {
            get { return checkNumber; }
            set { checkNumber = value; }
        }

        [OFX("trefnum")]
        public string RefNumber
        {
            get { return refNumber; }
            set { refNumber = value; }
        }

        [OFX("ttransid")]
        public string TransID
        {
            get { return transID; }
            set { transID = value; }
        }

        public string ServerID
        {
            get { return serverID; }
            set { serverID = value; }
        }

        public string SIC
        {
            get { return sic; }
            set { sic = value; }
        }

        public string Currency
        {
            get { return currency; }
            set  {  currency = value; }
        }

        public string DateUserInitString
        {
            get { return this.dateUserInit; }
            set
            {
                // Only the part before the first dot is used, cut to 14 characters, for an exact
                // yyyyMMddHHmmss match; if that fails, the whole original string gets a general
                // parse. A parsed value is stored as an invariant month/day/year string, and an
                // unparsable or null value is stored as given.
                DateTime result = System.DateTime.MinValue;

                if (value != null)
                {
                    string dateString = value.Split('.')[0];

                    // future RT: yyyyMMddHHmmss[.XXX][gmt offset[:tz name]]
                    string formats = "yyyyMMddHHmmss";

                    if (dateString.Length > formats.Length)
                    {
                        // Cuts trailing content such as a time-zone suffix, so a 14-digit prefix
                        // followed by a bracketed offset still matches exactly.
                        dateString = dateString.Remove(formats.Length, dateString.Length - formats.Length);
                    }

                    if (   DateTime.TryParseExact(dateString, formats, null,
                                                 System.Globalization.DateTimeStyles.AllowWhiteSpaces, out result)
                        || DateTime.TryParse(value, out result))
                    {
                        dateUserInit = result.ToString("d", DateTimeFormatInfo.InvariantInfo);
                    }
                    else
                    {
                        dateUserInit = value;
                    }

                }
                else
                {
                    dateUserInit = value;
                }
            }
        }

        public string DateFundsAvailable
        {
            get { return this.dateFundsAvailable; }
            set
            {
                // Same normalization as DateUserInitString: 14-digit timestamps and strings that
                // parse in general become invariant short dates, and anything else is kept
                // unchanged.
                DateTime result = System.DateTime.MinValue;

                if (value != null)
                {
                    string dateString = value.Split('.')[0];

                    // future RT: yyyyMMddHHmmss[.XXX][gmt offset[:tz name]]
                    string formats = "yyyyMMddHHmmss";

                    if (dateString.Length > formats.Length)
                    {
                        dateString = dateString.Remove(formats.Length, dateString.Length - formats.Length);
                    }

                    if (DateTime.TryParseExact(dateString,
                                               formats,
                                               null,
                                               System.Globalization.DateTimeStyles.AllowWhiteSpaces,
                                               out result)
                        || DateTime.TryParse(value, out result))
                    {
                        dateFundsAvailable = result.ToString("d", DateTimeFormatInfo.InvariantInfo);
                    }
                    else
                    {
                        dateFundsAvailable = value;
                    }
                }
                else
                {
                    dateFundsAvailable = value;
                }
            }
        }

        /// <summary>
        /// Orders by posted date, then by transaction ID using culture-aware String.Compare, where
        /// a null ID sorts before any other; it reads fields directly, so a null transaction
        /// throws.
        /// </summary>
        public class ComparerDateMajorTransIDMinor : System.Collections.Generic.IComparer<Transaction>
        {
            public int Compare(Transaction c1, Transaction c2)
            {
                int result = c1.datePosted.CompareTo(c2.datePosted);
                if (result == 0)
                    return String.Compare(c1.transID, c2.transID);
                else
                    return result;
            }
        }

        protected DateTime datePosted;
        protected String dateUserInit;
        protected String dateFundsAvailable;

        protected float amount;
        protected String transID;
        protected String serverID;

        protected String checkNumber;
        protected String refNumber;
        protected String sic;

        protected String name;
        protected String memo;
        protected String currency;

        protected float runningBalance;

        /// <summary>
        /// Stays TYPE_Unknown until a type is set or parsed.
        /// </summary>
        protected TransactionType transactionType = TransactionType.TYPE_Unknown;
    }
}
