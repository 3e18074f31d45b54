/*
 * Enumerations shared by the rest of the program: account kinds, transaction kinds, tree ordering
 * and highlight modes, and the node kinds of the categorization tree. Description attributes
 * attach display text to each member, and OFX attributes pair members with OFX tag strings.
 */
using System.ComponentModel;



namespace ramen
{
    #region enumerations

    /*
     * These enumerations follow the OFX specification for financial data interchange.
     */
    public enum GeneralAccountType
    {
        /// <summary>
        /// Unknown is 0, so a field of this type that was never assigned reads as Unknown.
        /// </summary>
        [Description("Unknown")]Unknown = 0,
        [Description("Bank Account")][OFX("BANK")]Banking = 1,
        [Description("Credit Card Account")][OFX("CC")]CreditCard = 2,
        [Description("Brokerage Account - not yet implemented - here because of microsoft's third file")]Brokerage = 3,
    }

    public enum BankingAccountType
    {
        /// <summary>
        /// NA is 0 and Unknown is 1, so an unassigned value reads as N/A rather than Unknown.
        /// </summary>
        [Description("N/A")]NA = 0,
        [Description("Unknown")]Unknown = 1,
        [Description("Checking Account")][OFX("CHECKING")]Checking = 2,
        [Description("Savings Account")][OFX("SAVINGS")]Savings = 3,
        [Description("Money Market Account")][OFX("MONEYMRKT")]MoneyMarket = 4,
        [Description("Line of Credit")][OFX("CREDITLINE")]CreditLine = 5,

    }

    public enum TransactionType
    {
        [Description("Basic Credit")][OFX("CREDIT")]TYPE_Credit = 0,
        [Description("Basic Debit")][OFX("DEBIT")]TYPE_Debit = 1,
        [Description("Interest")][OFX("INT")]TYPE_Interest = 2,
        [Description("Dividend")][OFX("DIV")]TYPE_Dividend = 3,
        [Description("Fee")][OFX("FEE")]TYPE_Fee = 4,
        [Description("Service Charge")][OFX("SRVCHG")]TYPE_ServiceCharge = 5,
        [Description("Deposit")][OFX("DEP")]TYPE_Deposit = 6,
        [Description("ATM transfer")][OFX("ATM")]TYPE_ATMTransfer = 7,
        [Description("Point of Sale transfer")][OFX("POS")]TYPE_Pos = 8,
        [Description("Transfer")][OFX("XFER")]TYPE_Transfer = 9,
        [Description("Check")][OFX("CHECK")]TYPE_Check = 10,
        [Description("Payment")][OFX("PAYMENT")]TYPE_Payment = 11,
        [Description("Cash Withdrawl")][OFX("CASH")]TYPE_Cash = 12,
        [Description("Direct Deposit")][OFX("DIRECTDEP")]TYPE_DirectDeposit = 13,
        [Description("Merchant Initiated Debit")][OFX("DIRECTDEBIT")]TYPE_DirectDebit = 14,
        [Description("Repeating Payment")][OFX("REPEATPMT")]TYPE_RepeatPayment = 15,
        /// <summary>
        /// The only member here without an OFX tag.
        /// </summary>
        [Description("Unknown transaction type")]TYPE_Unknown = 16,
    }

    public enum TREE_ALPHABETIZATION_MODE { CategoriesBeforeNames, StrictlyAphabetical, CategoriesAfterNames };

    public enum ITEMCOLORSCHEME { ITEMCOLORSCHEME_NORMAL, ITEMCOLORSCHEME_MULTISELECTED, ITEMCOLORSCHEME_PENDINGDROP };

    /// <summary>
    /// SimpleTreeNode.CompareTo sorts first by this declaration order: supercategories, then
    /// categories, unfriendly names, friendly names. WriteSubTreeToXML stores the integer value in
    /// the nodetype attribute, so reordering members changes how saved files read back.
    /// </summary>
    public enum STN_NODETYPE {STN_NODE_SUPERCATEGORY,STN_NODE_CATEGORY, STN_NODE_UNFRIENDLYNAME, STN_NODE_FRIENDLYNAME };
    /// <summary>
    /// AddUnknownNodeIfUnique maps FRIENDLY to STN_NODE_FRIENDLYNAME and any other value to
    /// STN_NODE_UNFRIENDLYNAME.
    /// </summary>
    public enum FRIENDLINESS { UNFRIENDLY, FRIENDLY };

    #endregion

}
