/*
 * Marks whether an account is virtual, and defines a value type naming a pair of matching give and
 * receive transactions to cancel.
 */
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

		public struct TransactionPairToCancel
		{
			public string accountThatReceived;
			public string transactionReceived;
			public string accountThatGave;
			public string transactionGave;

			/// <summary>
			/// Keeps only the account and transaction ID strings from the given objects, so the
			/// pair names entries rather than holding the objects themselves.
			/// </summary>
			public TransactionPairToCancel(Account accountReceived, Transaction transReceived, Account accountGave, Transaction transGave)
			{
				accountThatReceived = accountReceived.OfxAcctID;
				transactionReceived = transReceived.TransID;
				accountThatGave = accountGave.OfxAcctID;
				transactionGave = transGave.TransID;
			}
		}
	}
}
