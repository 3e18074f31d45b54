// Stand-in for the kagi purchase module (a billing service): it takes no order and issues no key.
namespace kagi
{
    using System;
    using System.Collections.Generic;

    public enum krmOrderResults { PLCE_REG_SUCCESS, PLCS_ERR_INVALID, PLCS_ERR_DUPLICATE, PLCS_ERR_FAILED_NO_CHG, PLCS_ERR_FAILED_CHG, PLCS_ERR_FAILED_UNK, PLCS_ERR_INVALID_RESPONSE, PLCS_ERR_NETWORK_ERROR }
    public enum krmStatusCodes { KRM_STAT_ERROR, KRM_STAT_INITED, KRM_STAT_USER_CANCELED, KRM_STAT_BEGIN_DOWNLOAD_DOC, KRM_STAT_DOWNLOAD_DOC_OK, KRM_STAT_BEGIN_ORDER_WIZARD, KRM_STAT_BEGIN_TRANSACTION, KRM_STAT_TRANSACTION_RESULT, KRM_STAT_TEST_ORDER, KRM_STAT_TRANSACTION_KEY, KRM_STAT_TRANSACTION_ID, KRM_STAT_USER_NAME, KRM_STAT_LICENSE_KEY, KRM_STAT_ORDER_XML }
    public enum krmError { KRM_ERR_NONE, KRM_ERR_KRMDLL_NOT_FOUND, KRM_ERR_KRMDLL_WRONG_VERSION }
    public static class krmVersion { public const int VERSION_MAJOR = 1; public const int VERSION_MINOR = 0; public const int VERSION_BUILD = 0; }

    public class krmEventArgs : EventArgs
    {
        public krmStatusCodes enStatus;
        public int nValue;
        public string sValue;
    }

    public class KRM
    {
        public delegate void krmEventHandler(object sender, krmEventArgs e);
        public event krmEventHandler OnKRMEvent;
        public string ConnectFailureURL, ProductDbName, ProductPartNo, ProductSupplierSKU, ProductVersion, SupplierEMail, SupplierID, SupplierName, SupplierURL, TransactFailureURL;
        public List<string> ProductName = new List<string>();
        public string TestOrder = "", TransactionID = "", TransactionKey = "", UserName = "", LicenseKey = "", OrderXML = "", Version = "";
        public krmError LastError;
        public bool Init() { return false; }
        public void AddPrice(string currency, double price, string text) { }
        public bool ExecuteModal(IntPtr owner) { return false; }
    }
}
