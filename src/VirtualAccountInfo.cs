namespace ramen
{
	class VirtualAccountInfo
	{
		private bool isVirtualAccount;

		public bool IsVirtualAccount
		{
			get
			{
				return isVirtualAccount;
			}
			set
			{
				isVirtualAccount = value;
			}
		}

		public VirtualAccountInfo()
		{

		}

		/// <summary>
		/// Holds only ids, not object references, so a pair can be kept after the Account and
		/// Transaction objects are gone.
		/// </summary>
		public struct TransactionPairToCancel
		{
			public string accountThatReceived;
			public string transactionReceived;
			public string accountThatGave;
			public string transactionGave;

			public TransactionPairToCancel(Account a, Transaction b, Account c, Transaction d)
			{
				accountThatReceived = a.OfxAcctID;
				transactionReceived = b.TransID;
				accountThatGave = c.OfxAcctID;
				transactionGave = d.TransID;
			}
		}
	}
}
