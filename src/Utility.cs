/*
 * Static helpers that parse OFX-style dates and hex strings and map account-type enums to and from
 * the strings used in OFX data and elsewhere in the program.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ramen
{
    public static class Utility
    {
        /// <summary>
        /// Parses an OFX date-time string; null or unparsable input yields DateTime.MinValue.
        /// </summary>
        public static DateTime ConvertStringToDateTime(String value)
        {
            DateTime result = DateTime.MinValue;

            if (value != null)
            {
                // Text from the first dot on is dropped and anything past 14 characters is cut; an
                // exact match is then tried against a 14-digit timestamp or an 8-digit date, and
                // only if both fail is the whole original string parsed generally.
                string dateString = value.Split('.')[0];

                string[] formats = { "yyyyMMddHHmmss", "yyyyMMdd" };    // future RT: yyyyMMddHHmmss[.XXX][gmt offset[:tz name]]

                if (dateString.Length > formats[0].Length)
                {
                    dateString = dateString.Remove(formats[0].Length, dateString.Length - formats[0].Length);
                }

                if (!DateTime.TryParseExact(dateString, formats, null, System.Globalization.DateTimeStyles.AllowWhiteSpaces, out result) &&
                    !DateTime.TryParse(value, out result))
                {
                    // TryParse leaves result at DateTime.MinValue on failure, and that is what the
                    // caller receives.
                    Console.WriteLine("Date unsuccessfully parsed!");
                }
            }

            return result;
        }

        /// <summary>
        /// Reads two characters per byte; an odd trailing character is ignored, and a pair that is
        /// not valid hex becomes 0 instead of failing, so "0AZZ1F" gives 0x0A, 0x00, 0x1F.
        /// </summary>
        public static byte[] HexStringToByteArray(String HexString)
        {
            int NumberChars = HexString.Length;
            byte[] bytes = new byte[NumberChars / 2];
            for (int i = 0; i + 1 < NumberChars; i += 2)
            {
                byte b = 0;
                try
                {
                    b = Convert.ToByte(HexString.Substring(i, 2), 16);
                }
                catch
                {
                }
                bytes[i / 2] = b;
            }
            return bytes;
        }


        public static string Enum2String( Enum en )
        {
            return en.ToString();
        }

        /// <summary>
        /// Any string not listed, including lowercase names or null, maps to Unknown.
        /// </summary>
        internal static BankingAccountType ConvertStringOFXToEnumBankingAccountType(string p)
        {
            switch (p)
            {
                case "CHECKING":
                    return BankingAccountType.Checking;
                case "SAVINGS":
                    return BankingAccountType.Savings;
                case "MONEYMRKT":
                    return BankingAccountType.MoneyMarket;
                case "CREDITLINE":
                    return BankingAccountType.CreditLine;
                case "NA":
                    return BankingAccountType.NA;
                default:
                    // "Unknown"
                    return BankingAccountType.Unknown;
            }
        }

        internal static string ConvertEnumToStringOFX(BankingAccountType bankingAccountType)
        {
            switch (bankingAccountType)
            {
                case BankingAccountType.Checking:
                    return "CHECKING";
                case BankingAccountType.Savings:
                    return "SAVINGS";
                case BankingAccountType.MoneyMarket:
                    return "MONEYMRKT";
                case BankingAccountType.CreditLine:
                    return "CREDITLINE";
                case BankingAccountType.NA:
                    return "NA";
                // Unknown and any unlisted value give lowercase "unknown", which
                // ConvertStringOFXToEnumBankingAccountType maps back to Unknown through its
                // default case.
                default:
                    return "unknown";
            }
        }

        internal static string ConvertEnumToStringSemiFriendly(GeneralAccountType gat)
        {
            switch (gat)
            {
                case GeneralAccountType.Banking:
                    return "Banking";
                case GeneralAccountType.CreditCard:
                    return "CreditCard";
                case GeneralAccountType.Brokerage:
                    return "Brokerage";
                case GeneralAccountType.Unknown:
                default:
                    return "unknown";
            }
        }

        /// <summary>
        /// Inverse of ConvertEnumToStringSemiFriendly; unmatched strings, including null, give
        /// Unknown.
        /// </summary>
        internal static GeneralAccountType ConvertStringSemiFriendlyToEnumGeneralAccountType(String value)
        {
            switch (value)
            {
                case "Banking":
                    return GeneralAccountType.Banking;
                case "CreditCard":
                    return GeneralAccountType.CreditCard;
                case "Brokerage":
                    return GeneralAccountType.Brokerage;
                default:
                case "unknown":
                    return GeneralAccountType.Unknown;
            }
        }
    }
}
