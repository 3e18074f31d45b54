/*
 * Reads an OFX file into Account objects. The text before "<OFX>" is kept as a header, and the
 * rest is converted to XML and loaded into this object's tree. The sign-on status and the
 * institution's ORG and FID values are read next. Each bank or credit-card statement response then
 * becomes an Account stamped with those two values, so GetFIInfo has to run before ParseAccounts.
 * On any failure, a message box reports the error and Accounts is left empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace ramen
{
    class OFXFile : EXMLObject
    {
        private string header;
        private string SignOnStatus = "";
        private string FIOrg = "";
        private string FIFid = "";
        public List<Account> Accounts { get { return accounts; } set { accounts = value; } }
        private List<Account> accounts = new List<Account>();

        public OFXFile(string filename)
        {
            try
            {
                string filestring = File.ReadAllText(filename);

                // A file without "<OFX>" gives -1 here, so Substring throws and control moves to
                // the catch block.
                int istart = filestring.IndexOf("<OFX>");
                this.header = filestring.Substring(0, istart);
                filestring = filestring.Substring(istart);

                filestring = Parser.ConvertToXML(filestring);
                filestring = filestring.Trim();

                // The sub-object lookups in the methods below run against what this call loads.
                Constructor(filestring, true);

                GetSignOnInfo();
                GetFIInfo();
                ParseAccounts();
            }
            catch (Exception e)
            {
                string s = string.Format("Couldn't read OFX file:\n{0}\n\n", filename);
                s += e.ToString();
                MessageBox.Show(s, "Ramen");
                // Clears any accounts added before the failure, so callers see all of the file's
                // accounts or none.
                accounts.Clear();
            }
        }
        void GetSignOnInfo()
        {
            EXMLObject on_status = GetDeepSubObject(new string[] { "SIGNONMSGSRSV1", "SONRS", "STATUS" });
            // This is an empty string when sign-on succeeded; see GetHumanReadableStatus.
            SignOnStatus = GetHumanReadableStatus(on_status);
        }
        void GetFIInfo()
        {
            EXMLObject on_fi = GetDeepSubObject(new string[] { "SIGNONMSGSRSV1", "SONRS", "FI" });
            // The FI block is optional; when it is missing, FIOrg and FIFid stay empty strings.
            if (on_fi != null)
            {
                FIOrg = on_fi.GetSubValue("ORG");
                FIFid = on_fi.GetSubValue("FID");
            }
        }

        void ParseAccounts()
        {
            EXMLObject bank = GetSubObject("BANKMSGSRSV1");

            if (bank != null)
            {
                // There is one STMTTRNRS per bank account, and each holds a STMTRS statement.
                List<EXMLObject> stmttrnrss = bank.GetSubObjects("STMTTRNRS");

                for (int i = 0; i < stmttrnrss.Count; i++)
                {
                    string status = GetHumanReadableStatus(stmttrnrss[i].GetSubObject("STATUS"));

                    EXMLObject stmtrs = stmttrnrss[i].GetSubObject("STMTRS");

                    OFXAccount ofxAccount = (OFXAccount)Parser.FillObjectFromEXml(typeof(OFXAccount), stmtrs, 0);

                    Account account = ofxAccount.TranslateToAccount(GeneralAccountType.Banking);
                    account.OfxOrg = FIOrg;
                    account.OfxFid = FIFid;
                    account.GeneralAccountType = GeneralAccountType.Banking;
                    accounts.Add(account);
                }
            }

            EXMLObject creditCard = GetSubObject("CREDITCARDMSGSRSV1");

            if (creditCard != null)
            {
                // Credit-card responses use their own tag names (CCSTMTTRNRS and CCSTMTRS) but are
                // read into the same OFXAccount type.
                List<EXMLObject> ccstmttrnrss = creditCard.GetSubObjects("CCSTMTTRNRS");

                for (int i = 0; i < ccstmttrnrss.Count; i++)
                {
                    string status = GetHumanReadableStatus(ccstmttrnrss[i].GetSubObject("STATUS"));

                    EXMLObject stmtrs = ccstmttrnrss[i].GetSubObject("CCSTMTRS");

                    OFXAccount ofxAccount = (OFXAccount)Parser.FillObjectFromEXml(typeof(OFXAccount), stmtrs, 0);

                    Account account = ofxAccount.TranslateToAccount(GeneralAccountType.CreditCard);
                    account.OfxOrg = FIOrg;
                    account.OfxFid = FIFid;
                    account.GeneralAccountType = GeneralAccountType.CreditCard;
                    accounts.Add(account);
                }
            }
        }
        string GetHumanReadableStatus(EXMLObject nodeStatus)
        {
            string result = "";

            if (nodeStatus != null)
            {
                string code = nodeStatus.GetSubValue("CODE");
                string severity = nodeStatus.GetSubValue("SEVERITY");
                string message = nodeStatus.GetSubValue("MESSAGE");

                // Only code "0" together with severity "INFO" counts as success and returns "".
                // For example, code "0" with severity "WARN" still produces the three-line text.
                if ((code != "0") || (severity != "INFO"))
                {
                    result = string.Format("Code: {0}\r\nSeverity: {1}\r\nMessage: {2}", code, severity, message);
                }
            }
            else
            {
                // A missing STATUS node gets its own message, which is distinct from the empty
                // success result.
                result = "Couldn't parse Status";
            }
            return result;
        }
        public override string DebugConvertToHumanReadable()
        {
            string tmpsOFX = "";

            for (int i = 0; i < this.subobjects.Count; i++)
            {
                DebugAppendXMLNodeToString(ref tmpsOFX, this.subobjects[i], "");
            }

            // Prints the raw header, a blank line, and then every top-level node appended with an
            // empty prefix.
            return this.header + "\r\n\r\n" + tmpsOFX;
        }
    }
}
