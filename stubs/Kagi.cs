// Stand-in for the kagi purchase module (KRM), a billing service that is not served by any
// registry here. It takes no order and issues no licence key: every purchase ends unpaid. Only
// the members that the program calls.
namespace kagi
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    public enum krmOrderResults
    {
        PLCE_REG_SUCCESS, PLCS_ERR_INVALID, PLCS_ERR_DUPLICATE, PLCS_ERR_FAILED_NO_CHG, PLCS_ERR_FAILED_CHG,
        PLCS_ERR_FAILED_UNK, PLCS_ERR_INVALID_RESPONSE, PLCS_ERR_NETWORK_ERROR
    }

    public enum krmStatusCodes
    {
        KRM_STAT_ERROR, KRM_STAT_INITED, KRM_STAT_USER_CANCELED, KRM_STAT_BEGIN_DOWNLOAD_DOC, KRM_STAT_DOWNLOAD_DOC_OK,
        KRM_STAT_BEGIN_ORDER_WIZARD, KRM_STAT_BEGIN_TRANSACTION, KRM_STAT_TRANSACTION_RESULT, KRM_STAT_TEST_ORDER,
        KRM_STAT_TRANSACTION_KEY, KRM_STAT_TRANSACTION_ID, KRM_STAT_USER_NAME, KRM_STAT_LICENSE_KEY, KRM_STAT_ORDER_XML
    }

    public enum krmError { KRM_ERR_NONE, KRM_ERR_KRMDLL_NOT_FOUND, KRM_ERR_KRMDLL_WRONG_VERSION, KRM_ERR_USER_CANCELED }

    public static class krmVersion
    {
        public const int VERSION_MAJOR = 1;
        public const int VERSION_MINOR = 0;
        public const int VERSION_BUILD = 0;
    }

    public class krmEventArgs : EventArgs
    {
        public krmStatusCodes enStatus;
        public int nValue;
        public string sValue;

        public krmEventArgs(krmStatusCodes status, int value, string text)
        {
            enStatus = status;
            nValue = value;
            sValue = text;
        }
    }

    public class KRM
    {
        public delegate void krmEventHandler(object sender, krmEventArgs e);
        public event krmEventHandler OnKRMEvent;

        public string ConnectFailureURL, ProductDbName, ProductPartNo, ProductSupplierSKU, ProductVersion;
        public string SupplierEMail, SupplierID, SupplierName, SupplierURL, TransactFailureURL;
        public List<string> ProductName = new List<string>();

        // What an order would hand back; no order is ever taken here, so they stay empty.
        public string TestOrder = "", TransactionID = "", TransactionKey = "", UserName = "", LicenseKey = "", OrderXML = "";
        public string Version = string.Format("{0}.{1}.{2:000}", krmVersion.VERSION_MAJOR, krmVersion.VERSION_MINOR, krmVersion.VERSION_BUILD);
        public krmError LastError = krmError.KRM_ERR_NONE;

        public bool Init()
        {
            Raise(krmStatusCodes.KRM_STAT_INITED, 0, "");
            return true;
        }

        public void AddPrice(string currency, double price, string text)
        {
        }

        /// <summary>
        /// Shows the order step and ends it unpaid: the user is told that no order can be placed
        /// from this build, and the module reports a cancelled order.
        /// </summary>
        public bool ExecuteModal(IntPtr owner)
        {
            Raise(krmStatusCodes.KRM_STAT_BEGIN_ORDER_WIZARD, 0, "");
            MessageBox.Show("Ordering is not available from this build: no order was placed and nothing was charged.", "Purchase");
            Raise(krmStatusCodes.KRM_STAT_USER_CANCELED, 0, "");
            LastError = krmError.KRM_ERR_USER_CANCELED;
            return false;
        }

        private void Raise(krmStatusCodes status, int value, string text)
        {
            if (OnKRMEvent != null) OnKRMEvent(this, new krmEventArgs(status, value, text));
        }
    }
}
