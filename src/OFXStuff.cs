using System;
using System.Collections;

namespace ramen
{
	/// <summary>
	/// Fields default to "" so an omitted BANKID reaches Account as an empty string rather than
	/// null.
	/// </summary>
	class OFXAcctFrom {

		// Routing number for bank or financial institution; part of unique identifier for
		// bank account or routing channel. OPTIONAL aggregate
		private string bankID = "";
		[OFX("BANKID")]
		public string BankID
		{
			get { return this.bankID; }
			set { this.bankID = value; }
		}

		// Account number; part of unique identifier for bank account or routing channel
		// REQUIRED aggregate
		private string acctID = "";
		[OFX("ACCTID")]
		public string AcctID
		{
			get { return this.acctID; }
			set { this.acctID = value; }
		}

		// Account type. REQUIRED aggregate
		private string acctType = "";
		[OFX("ACCTTYPE")]
		public string AcctType
		{
			get { return this.acctType; }
			set { this.acctType = value; }
		}
	}

	class OFXTransaction {

		// Transaction type
		// DEBIT (A debit memo)
		// CREDIT (A credit memo)
		// INT (Interest earned or paid)
		// DIV (Dividend)
		// FEE (FI fee)
		// SRVCHG (Service charge)
		// DEP (Deposit)
		// ATM (ATM debit or credit)
		// POS (Point of sale debit or credit)
		// XFER (Transfer)
		// CHECK (Check)
		// PAYMENT (Electronic payment)
		// CASH (Cash withdrawal)
		// DIRECTDEP (Direct deposit)
		// DIRECTDEBIT (Merchant initiated debit)
		// REPEATPMT (Repeating payment/standing order)
		// HOLD (Post authorization hold)
		// OTHER (Some other type of transaction)
		// REQUIRED field
		private string trnType;
		[OFX("TRNTYPE")]
		public string TrnType
		{
			get { return this.trnType; }
			set { this.trnType = value; }
		}
		
		// Date transaction was posted to account. For many transactions, the date the
		// money was actually withdrawn from the account. Sometimes this will be an estimate
		// and the FI will adjust the value after the transaction clears. For some
		// branchless banking transactions, it may be the date a transaction is initiated
		// typed in DTUSER format.
		// REQUIRED field
		private string dtPosted;
		[OFX("DTPOSTED")]
		public string DtPosted
		{
			get { return this.dtPosted; }
			set { this.dtPosted = value; }
		}

		// Amount of transaction. Negative amounts indicate money was paid from the account.
		// Positive indicates money was received into the account. Cannot be 0.
		// REQUIRED field
		private string trnAmt;
		[OFX("TRNAMT")]
		public string TrnAmt
		{
			get { return this.trnAmt; }
			set { this.trnAmt = value; }
		}

		// Financial institution's transaction ID. Must be unique within a given account
		// (together with ACCTID) and persistent over time. In cases where the FI assigns
		// the same FITID for two or more transactions, OFX applications will utilize the
		// additional CHECKNUM, REFNUM, SIC, PAYEEID and NAME elements (in that order) to
		// make that determination. For those transactions that occur on the same day, and
		// for which absolutely no other identification would be present, the time of day
		// element (DTPOSTED) may be used. And finally, the amount (TRNAMT) is used to
		// complete the identifying process. OFX applications therefore distiguish between
		// transactions that have the same FITID based on a unique combination of at least
		// 2 elements of this logicial identification group (for example: FITID and SIC,
		// SIC and PAYEEID, PAYEEID and amount, etc...). The client may re-use old FITIDs
		// after 90 days. Typed as OFXSTRING but restricted to a length of 80.
		// REQUIRED field
		private string fitID;
		[OFX("FITID")]
		public string FitID
		{
			get { return this.fitID; }
			set { this.fitID = value; }
		}

		// Name of payee or description of transaction. Up to 32 characters must be
		// returned by the server. If server returns more than 32 characters the server
		// must log the event including the value that was too long and client applications
		// must flag the validation discrepancy in an appropriate fashion. Typically for
		// paper checks, this element may be encoded in the MICR code line.
		// REQUIRED field in this case, although actually just optional if a payeeID is
		// present.
		private string name;
		[OFX("NAME")]
		public string Name
		{
			get { return this.name; }
			set { this.name = value; }
		}

		// Extra information about the transaction such as a message printed on a check or
		// deposit slip, such as "Happy Birthday, Grandma!"
		// OPTIONAL field
		private string memo;
		[OFX("MEMO")]
		public string Memo
		{
			get { return this.memo; }
			set { this.memo = value; }
		}

		// Reference number that uniquely identifies the transaction.
		// OPTIONAL
		private string refNum;
		[OFX("REFNUM")]
		public string RefNum
		{
			get { return this.refNum; }
			set { this.refNum = value; }
		}

		// Check number.
		// OPTIONAL
		private string checkNum;
		[OFX("CHECKNUM")]
		public string CheckNum
		{
			get { return this.checkNum; }
			set { this.checkNum = value; }
		}

		public Transaction TranslateToTransaction()
		{
			Transaction tran = new Transaction();
			tran.TransactionType = Parser.ConvertOFXAttributeToTransactionType(this.trnType);
			// OFX amounts use '.' as the decimal separator whatever the culture; a null or empty
			// TRNAMT gives 0 or throws rather than being rejected.
			tran.Amount = Convert.ToSingle(this.trnAmt, System.Globalization.CultureInfo.InvariantCulture);
			tran.Memo = this.memo;
			tran.Name = this.name;
			tran.DateTimePostedString = this.dtPosted;
			tran.TransID = this.fitID;
			tran.RefNumber = this.refNum;
			tran.CheckNumber = this.checkNum;
			return tran;
		}
	}

	class OFXBankTranList {

		// Start of transaction list
		// REQUIRED field
		private string dtStart;
		[OFX("DTSTART")]
		public string DtStart
		{
			get { return this.dtStart; }
			set { this.dtStart = value; }
		}
		
		// End of transaction list
		// REQUIRED field
		private string dtEnd;
		[OFX("DTEND")]
		public string DtEnd
		{
			get { return this.dtEnd; }
			set { this.dtEnd = value; }
		}
		
		// Transaction data. Contains the same attributes regardless of the
		// type of account Zero to many.
		// OPTIONAL aggregate

		[OFX("STMTTRN")]
		public OFXTransaction Transactions
		{
			// The getter always returns null; each assignment appends one STMTTRN to the list, so
			// a parser setting this once per element collects zero to many transactions. Read them
			// through GetNTransactions and GetTransaction.
			get { return null; }
			set { this.transactions.Add(value); }
		}

		ArrayList transactions = new ArrayList();

		public int GetNTransactions()
		{
			return this.transactions.Count;
		}

		public OFXTransaction GetTransaction(int i)
		{
			return (OFXTransaction)this.transactions[i];
		}
	}

	class OFXLedgerBal {
		// Ledger balance for the account. Ledger balance is calculated by the FI for
		// several purposes including Reg DD disclosures. The calculation algorithm is up
		// to the discretion of the FI. Money in transit may be included in the ledger
		// balance.
		// REQUIRED field
		private string balamt;
		[OFX("BALAMT")]
		public string Balamt
		{
			get { return this.balamt; }
			set { this.balamt = value; }
		}

		// As of date and time for ledger balance. If the client requested a date range that
		// extends before the avail balance inception, then this element will be set to the
		// avail inception date. If the client requested a date range that extends after the
		// end date of the response, then DTASOF field will be set to the end date of the
		// response. Processing of DTASOF by the client is optional.
		// REQUIRED field
		private string dtasof;
		[OFX("DTASOF")]
		public string Dtasof
		{
			get { return this.dtasof; }
			set { this.dtasof = value; }
		}
	}

	class OFXAccount {
		private OFXBankTranList bankTranList;
		private OFXAcctFrom acctFrom;
		private OFXLedgerBal ledgerBal;

		// Statement transaction aggregate
		// OPTIONAL aggregate
		[OFX("BANKTRANLIST")]
		public OFXBankTranList BankTranList
		{
			get { return this.bankTranList; }
			set { this.bankTranList = value; }
		}

		// Bank statement account
		// REQUIRED aggregate
		[OFX("CCACCTFROM")]
		[OFX("BANKACCTFROM")]
		public OFXAcctFrom AcctFrom
		{
			get { return this.acctFrom; }
			set { this.acctFrom = value; }
		}

		// Ledger Balance
		// OPTIONAL aggregate
		[OFX("LEDGERBAL")]
		public OFXLedgerBal LedgerBal
		{
			get { return this.ledgerBal; }
			set { this.ledgerBal = value; }
		}

		/// <summary>
		/// gat is decided by the caller, not read from the file; ledger data is converted to
		/// zeropoint data only after transactions are added.
		/// </summary>
		public Account TranslateToAccount(GeneralAccountType gat)
		{
			Account account = new Account();
			account.GeneralAccountType = gat;
			account.OfxBankID = this.acctFrom.BankID;
			account.OfxAcctID = this.acctFrom.AcctID;
			// BankingAccountType is set only for Banking accounts; for other types ACCTTYPE is
			// ignored and the property keeps its default.
			if (account.GeneralAccountType == GeneralAccountType.Banking)
				account.BankingAccountType = Utility.ConvertStringOFXToEnumBankingAccountType(this.acctFrom.AcctType);

			if (this.bankTranList != null)
			{
				for (int i = 0; i < this.bankTranList.GetNTransactions(); i++)
				{
					OFXTransaction tran = this.bankTranList.GetTransaction(i);
					account.Transactions.Add(tran.TranslateToTransaction());
				}
				// Coverage is merged only when a transaction list exists, using its DTSTART and
				// DTEND as the covered span.
				account.IntegrateSegmentOfCoverage(Utility.ConvertStringToDateTime(this.bankTranList.DtStart),
					Utility.ConvertStringToDateTime(this.bankTranList.DtEnd));
			}

			// LEDGERBAL is optional; without it the account keeps no ledger date and a zero balance.
			if (this.ledgerBal != null)
			{
				account.LedgerDateString = this.ledgerBal.Dtasof;
				account.LedgerBalanceString = Convert.ToSingle(this.ledgerBal.Balamt, System.Globalization.CultureInfo.InvariantCulture).ToString("R");
			}
			account.ConvertLedgerInfoToZeropointInfo();

			return account;
		}
	}
}
