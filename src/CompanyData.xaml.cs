/*
 * Shows the license details for the current serial and registration code in a window and copies
 * them into shared static fields. The `CompanyData` constructor looks up the code pair through
 * `mySQLClass`, fills the labels from the first returned row, and stores each value in
 * `GlobalClass` for the rest of the program. `helper` maps decimal digits to letters and back, and
 * rebuilds a `DateTime` from a dash-separated string of encoded fields. `checkDatesOfLicense` uses
 * that date decoding on the first line of a local file. It then checks whether the license file's
 * last write time falls within an hour of the decoded date.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using MySql.Data.MySqlClient;

namespace LicenseManager
{
    /// <summary>
    /// Interaction logic for CompanyData.xaml
    /// </summary>
    public partial class CompanyData : Window
    {
        /// <summary>
        /// `GlobalClass.serial` and `GlobalClass.RegCode` must already hold the values to look up
        /// before this window is created, because the constructor reads them straight away. Any
        /// exception thrown along the way, including one from the lookup calls or from indexing the
        /// result, ends up in the catch block below and is shown in a message box.
        /// </summary>
        public CompanyData()
        {
            try
            {
                InitializeComponent();

                // Only a result greater than zero counts as a match. Zero or a negative value
                // skips all the field filling and shows the error box instead.
                if (mySQLClass.CheckRegistrationCode(GlobalClass.serial, GlobalClass.RegCode) > 0)
                {
                    DataTable result = mySQLClass.GetSerialInfo(GlobalClass.serial, GlobalClass.RegCode);
                    // Only the first row is used, and if the table has no rows, indexing it throws
                    // and falls into the catch block.
                    DataRow r = result.Rows[0];
                    label3.Content = r["company"].ToString();
                    GlobalClass.company = r["company"].ToString();

                    // Each product column is written twice, once to its label and once to the
                    // matching `GlobalClass` field, so both must be kept in step when a column is
                    // added or renamed.
                    textBox3.Content = r["WelvatroWinASD"].ToString();
                    GlobalClass.WelvatroWinASD = r["WelvatroWinASD"].ToString();
                    textBox4.Content = r["WelvatroWinLRFD"].ToString();
                    GlobalClass.WelvatroWinLRFD = r["WelvatroWinLRFD"].ToString();
                    textBox5.Content = r["WelvatroWinASDM"].ToString();
                    GlobalClass.WelvatroWinASDM = r["WelvatroWinASDM"].ToString();
                    textBox6.Content = r["WelvatroWinLRFDM"].ToString();
                    GlobalClass.WelvatroWinLRFDM = r["WelvatroWinLRFDM"].ToString();

                    textBox7.Content = r["WelvatroBraceASD"].ToString();
                    GlobalClass.WelvatroBraceASD = r["WelvatroBraceASD"].ToString();
                    textBox8.Content = r["WelvatroBraceLRFD"].ToString();
                    GlobalClass.WelvatroBraceLRFD = r["WelvatroBraceLRFD"].ToString();
                    textBox9.Content = r["WelvatroBraceASDM"].ToString();
                    GlobalClass.WelvatroBraceASDM = r["WelvatroBraceASDM"].ToString();
                    textBox10.Content = r["WelvatroBraceLRFDM"].ToString();
                    GlobalClass.WelvatroBraceLRFDM = r["WelvatroBraceLRFDM"].ToString();

                    GlobalClass.type = r["type"].ToString();
                    label13.Content = "License Type: " + GlobalClass.type;

                    // The effective date is the moment this window opens, not a value from the
                    // row. It is stored as a full date-time string and parsed back only to show
                    // the short date.
                    GlobalClass.EffectiveDate = DateTime.Now.ToString();
                    textBox11.Content = Convert.ToDateTime(GlobalClass.EffectiveDate).ToShortDateString();

                    // This replaces the code the caller supplied with the value stored in the row,
                    // so later readers of `GlobalClass.RegCode` see the row's value.
                    GlobalClass.RegCode = r["RegCode"].ToString();
                    textBox1.Content = GlobalClass.RegCode;
                    textBox2.Content = GlobalClass.serial;
                }
                else
                {
                    MessageBox.Show("License information was not found, or Registration Code was not valid", "License Registration Status", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            catch (Exception ex)
            {
                // The message joins the exception message, the inner exception's text and the
                // source with no separator after the fixed text.
                MessageBox.Show("There was an error while trying to process your request" + ex.Message + " - " + ex.InnerException + " - " + ex.Source, "Company Info Status", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }



    //This will hold all reusable global varables
    class GlobalClass
    {
        /// <summary>
        /// These static fields are shared by the whole process. The `CompanyData` constructor
        /// writes the company, type, product, effective date and registration code fields, and
        /// reads serial and registration code as inputs.
        /// </summary>
        public static string company;
        public static string serial;
        public static string type;
        public static string WelvatroWinASD;
        public static string WelvatroWinLRFD;
        public static string WelvatroWinASDM;
        public static string WelvatroWinLRFDM;
        public static string WelvatroBraceASD;
        public static string WelvatroBraceLRFD;
        public static string WelvatroBraceASDM;
        public static string WelvatroBraceLRFDM;
        /// <summary>
        /// Holds a date-time string produced by `DateTime.Now.ToString()`, so its format follows
        /// the current culture.
        /// </summary>
        public static string EffectiveDate;
        public static string RegCode;
        
        /// <summary>
        /// Paths and version strings are only declared here and are not set by any code in this
        /// class.
        /// </summary>
        public static string ApplicationPath;
        public static string DWversion;
        public static string DBversion;
        public static string ApplicationDataPath;

        //Proxy Information
        public static string ProxyServer;
        /// <summary>
        /// Proxy settings are declared together, with `hasProxy` as the flag. Nothing shown here
        /// assigns them.
        /// </summary>
        public static int ProxyPort;
        public static string ProxyUsername;
        public static string ProxyPassword;
        public static bool hasProxy;

        /// <summary>
        /// These per-product strings are separate from the product fields above, and the
        /// constructor does not write them.
        /// </summary>
        public static string UserHasWelvatroWinASD;
        public static string UserHasWelvatroWinLRFD;
        public static string UserHasWelvatroWinASDM;
        public static string UserHasWelvatroWinLRFDM;
        public static string UserHasWelvatroBraceASD;
        public static string UserHasWelvatroBraceLRFD;
        public static string UserHasWelvatroBraceASDM;
        public static string UserHasWelvatroBraceLRFDM;
    }

    public class helper
    {
        /// <summary>
        /// Turns each decimal digit into a letter, choosing between two letters per digit based on
        /// one random value drawn per call. Because of that single draw, every occurrence of the
        /// same digit within one result gets the same letter. For example, 205 with a draw of 30
        /// gives '2' -&gt; Y (30 &lt;= 49), '0' -&gt; A (30 &gt; 6) and '5' -&gt; B (30 &gt;= 4),
        /// so the result is "YAB".
        /// </summary>
        public static string encodeNumber(int number)
        {
            string intToString = number.ToString();
            string encodedNumber = "";
            Random r = new Random();
            // `Next(100)` yields 0 to 99, and each digit's threshold below splits that range
            // unevenly between its two letters.
            int rand = r.Next(100);

            for (int i = 0; i < intToString.Length; i++)
            {
                // A character with no case, such as the minus sign of a negative number, adds
                // nothing, so the sign is dropped.
                switch (intToString.Substring(i, 1))
                {
                    case "0":
                        {
                            if (rand <= 6)
                                encodedNumber += "J";
                            else
                                encodedNumber += "A";
                            break;
                        }
                    case "1":
                        {
                            if (rand >= 92)
                                encodedNumber += "N";
                            else
                                encodedNumber += "X";
                            break;
                        }
                    case "2":
                        {
                            if (rand <= 49)
                                encodedNumber += "Y";
                            else
                                encodedNumber += "P";
                            break;
                        }
                    case "3":
                        {
                            if (rand >= 61)
                                encodedNumber += "R";
                            else
                                encodedNumber += "S";
                            break;
                        }
                    case "4":
                        {
                            if (rand <= 71)
                                encodedNumber += "T";
                            else
                                encodedNumber += "G";
                            break;
                        }
                    case "5":
                        {
                            if (rand >= 4)
                                encodedNumber += "B";
                            else
                                encodedNumber += "Q";
                            break;
                        }
                    case "6":
                        {
                            if (rand <= 75)
                                encodedNumber += "O";
                            else
                                encodedNumber += "U";
                            break;
                        }
                    case "7":
                        {
                            if (rand >= 2)
                                encodedNumber += "W";
                            else
                                encodedNumber += "I";
                            break;
                        }
                    case "8":
                        {
                            if (rand <= 32)
                                encodedNumber += "K";
                            else
                                encodedNumber += "F";
                            break;
                        }
                    case "9":
                        {
                            if (rand >= 85)
                                encodedNumber += "E";
                            else
                                encodedNumber += "C";
                            break;
                        }
                }
            }

            return encodedNumber;
        }

        /// <summary>
        /// Reverses `encodeNumber`: both letters of each pair map back to the same digit, so the
        /// random choice made while encoding does not matter. Letters with no case are skipped. For
        /// example, "YAB" and "PJQ" both decode to 205.
        /// </summary>
        public static int decodeNumber(string numberString)
        {
            int decodedNumber = 0;
            string strDecodedNumber = "";

            for (int i = 0; i < numberString.Length; i++)
            {
                switch (numberString.Substring(i, 1))
                {
                    case "A":
                    case "J":
                        {
                            strDecodedNumber += "0";
                            break;
                        }
                    case "X":
                    case "N":
                        {
                            strDecodedNumber += "1";
                            break;
                        }
                    case "P":
                    case "Y":
                        {
                            strDecodedNumber += "2";
                            break;
                        }
                    case "S":
                    case "R":
                        {
                            strDecodedNumber += "3";
                            break;
                        }
                    case "G":
                    case "T":
                        {
                            strDecodedNumber += "4";
                            break;
                        }
                    case "Q":
                    case "B":
                        {
                            strDecodedNumber += "5";
                            break;
                        }
                    case "U":
                    case "O":
                        {
                            strDecodedNumber += "6";
                            break;
                        }
                    case "W":
                    case "I":
                        {
                            strDecodedNumber += "7";
                            break;
                        }
                    case "F":
                    case "K":
                        {
                            strDecodedNumber += "8";
                            break;
                        }
                    case "C":
                    case "E":
                        {
                            strDecodedNumber += "9";
                            break;
                        }
                }
            }
            // `Convert.ToInt16` limits the result to -32768..32767. A digit string longer than
            // that range throws `OverflowException`, and an empty string, from empty input or
            // input with no known letters, throws `FormatException`.
            decodedNumber = Convert.ToInt16(strDecodedNumber);
            return decodedNumber;
        }

        /// <summary>
        /// Expects encoded fields separated by '-', in the order year, month, day, hour, minute,
        /// with the text after the last dash read as seconds. For example, a segment "XR" decodes
        /// to 13 in whichever position it sits.
        /// </summary>
        public static DateTime decodeDate(string dateString)
        {
            DateTime decodedDate = new DateTime();
            string strValue = "";
            string strDateString = "";

            int counter = 0;
            int minute = 0;
            int hour = 0;
            int day = 0;
            int month = 0;
            int year = 0;
            int second = 0;

            //loop per digit
            for (int i = 0; i < dateString.Length; i++)
            {
                // Characters are collected until a dash closes the current field, so the dashes
                // themselves never reach `decodeNumber`.
                if (dateString.Substring(i, 1) != "-")
                {
                    strValue += dateString.Substring(i, 1);
                }
                else
                {
                    // A sixth or later dash-closed segment matches no case and is discarded.
                    // Fields that are never reached stay 0.
                    switch (counter)
                    {
                        case 0:
                            {
                                year = decodeNumber(strValue);
                                break;
                            }
                        case 1:
                            {
                                month = decodeNumber(strValue);
                                break;
                            }
                        case 2:
                            {
                                day = decodeNumber(strValue);
                                break;
                            }
                        case 3:
                            {
                                hour = decodeNumber(strValue);
                                break;
                            }
                        case 4:
                            {
                                minute = decodeNumber(strValue);
                                break;
                            }
                    }

                    // The buffer is cleared and the position advanced for every dash, including
                    // ignored segments, so field order depends purely on dash count.
                    strValue = "";
                    counter++;
                }
            }

            // Whatever follows the last dash becomes the seconds, so input ending in a dash makes
            // `decodeNumber` receive an empty string.
            second = decodeNumber(strValue);

            // Builds a month/day/year string and parses it with `Convert.ToDateTime`, so the
            // result depends on the current culture reading that order. A month or day of 0 cannot
            // be parsed.
            strDateString = month + "/" + day + "/" + year + " " + hour + ":" + minute + ":" + second;
            decodedDate = Convert.ToDateTime(strDateString);

            return decodedDate;
        }

        /// <summary>
        /// Returns 1 only when both files exist and the license file's last write time lies
        /// strictly within one hour either side of the date decoded from the first line of
        /// "lcdt.l2t". Every other case returns 0. Both file names are relative, so they resolve
        /// against the current working directory.
        /// </summary>
        public static int checkDatesOfLicense(string dateCreatedString)
        {
            // The converted `dateCreated` is not used by the comparison below, but the conversion
            // still throws if the argument cannot be parsed.
            DateTime dateCreated = Convert.ToDateTime(dateCreatedString);
            DateTime CreatedDate = new DateTime();

            //The file exist
            if (File.Exists("lcdt.l2t") == true)
            {
                StreamReader reader = new StreamReader("lcdt.l2t");

                String line = "";

                int counter = 0;

                //read the file content
                while (reader.Peek() >= 0)
                {
                    // Only the first line is kept; later lines are read and thrown away so the
                    // loop runs to the end of the file.
                    switch (counter)
                    {
                        case 0:
                            {
                                line = reader.ReadLine();
                                break;
                            }
                        default:
                            {
                                reader.ReadLine();
                                break;
                            }
                    }
                    counter++;
                }
                // The reader is closed only on this path, so an exception while reading skips the
                // close.
                reader.Close();


                // If the file was empty, `line` is still empty and `decodeDate` ends in a
                // `decodeNumber` call on an empty string, which throws.
                DateTime originalCreatedDate = Convert.ToDateTime(decodeDate(line));

                if (File.Exists("License.lic") == true)
                {
                    // `File.GetLastWriteTime` returns local time, matching the local time that
                    // `decodeDate` produces.
                    CreatedDate = File.GetLastWriteTime("License.lic");

                    DateTime plusCreated = originalCreatedDate.AddHours(1);
                    DateTime lessCreated = originalCreatedDate.AddHours(-1);

                    // Both bounds are exclusive: with a decoded time of 10:00, a write time of
                    // 10:59 returns 1, but exactly 11:00 or 9:00 returns 0.
                    if (CreatedDate < plusCreated && CreatedDate > lessCreated)
                    {
                        return 1;
                    }
                }
            }

            // Reached when either file is missing or the write time falls outside the window.
            return 0;
        }
    }
}
