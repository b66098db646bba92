/*
 * Manages the license files of two product folders under the shared application-data directory,
 * keeping each folder's License.lic and lcdt.l2t in step with results from mySQLClass. At start-up
 * the constructor reads the WelvatroWin License.lic line by line into GlobalClass fields and
 * window controls, then enables either the check-in or the check-out button from the eight module
 * flags. The register handler validates the serial and registration code, loads the license row,
 * and rewrites both folders' files. The check-out and check-in handlers validate again, call a
 * network method once per module, and rewrite both files from the updated GlobalClass flags. The
 * handlers for buttons 1 to 3 share state only through GlobalClass static fields and the text in
 * label3, textBox1 and textBox2, so what they write depends on whichever of the start-up read or
 * an earlier click last set those values.
 */
namespace LicenseManager
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Security.AccessControl;
    using System.Security.Principal;
    using System.Windows;

    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Builds the window and restores the last saved license state. An exception here,
        /// including one from InitializeComponent or from reading the file, is shown in a message
        /// box and the constructor still returns, so fields and controls keep whatever values were
        /// set before the failure.
        /// </summary>
        public MainWindow()
        {
            try
            {
                // ApplicationDataPath is the machine-wide common application-data folder plus
                // "/WelvatroPlus". Every license and lcdt.l2t path in this window is built by
                // appending to it, so it must be set before the file check below and before any
                // click handler runs.
                GlobalClass.ApplicationPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                GlobalClass.ApplicationDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "/WelvatroPlus";

                InitializeComponent();

                // Clear values for Licensed Modules
                GlobalClass.WelvatroWinASD = "0";
                // The eight flags start as "0" so that a missing License.lic, or one that ends
                // before a module's line, leaves that module counted as unlicensed in the button
                // check after the read loop.
                GlobalClass.WelvatroWinLRFD = "0";
                GlobalClass.WelvatroWinASDM = "0";
                GlobalClass.WelvatroWinLRFDM = "0";

                GlobalClass.WelvatroBraceASD = "0";
                GlobalClass.WelvatroBraceLRFD = "0";
                GlobalClass.WelvatroBraceASDM = "0";
                GlobalClass.WelvatroBraceLRFDM = "0";

                // Stays "" unless the file has a twelfth line. An empty value later disables both
                // check-in and check-out, so a missing or short file leaves both buttons off.
                string expirationDate = "";
                // Read license.lic and fill in deatils.
                if (File.Exists(GlobalClass.ApplicationDataPath + "/WelvatroWin/License.lic"))
                {
                    // Peek returns -1 at the end of the stream, so the loop reads exactly one line
                    // per pass until the file ends, and i counts lines from zero. A file with
                    // fewer than twelve lines fills only the leading fields, and the rest keep
                    // their earlier values.
                    StreamReader sr = new StreamReader(GlobalClass.ApplicationDataPath + "/WelvatroWin/License.lic");

                    // Read Lines to populate UI
                    int i = 0;
                    while (sr.Peek() >= 0)
                    {
                        // The case numbers follow the layout the click handlers write: 0 company,
                        // 1 serial, 2 type, 3 to 10 the module flags, 11 the effective date, 12
                        // the registration code. Each case calls ReadLine exactly once, which
                        // keeps i aligned with the line number.
                        switch (i)
                        {
                            case 0: // 1st Line
                                // label3 holds the company name. The check-out and check-in
                                // handlers read it back from label3.Content into
                                // GlobalClass.company, so this is the source of the company line
                                // they write.
                                label3.Content = sr.ReadLine();
                                break;
                            case 1: // 2nd Line
                                // textBox2 holds the serial. Each click handler copies it into
                                // GlobalClass.serial, so an edit here changes which license the
                                // database calls use.
                                textBox2.Text = sr.ReadLine();
                                break;
                            case 2: // 3rd Line
                                // The type goes only into GlobalClass, not into a control. It is
                                // compared with "Network" below, and the check-out and check-in
                                // handlers write it back unchanged.
                                GlobalClass.type = sr.ReadLine();
                                break;
                            case 3: // 4th Line
                                // Each module line is kept as the exact text read and is not
                                // parsed. The check below compares it only with "0", so a blank
                                // line or "00" counts as licensed. For example, a fourth line of
                                // "1" sets WelvatroWinASD to "1" and shows "1" in textBox3.
                                GlobalClass.WelvatroWinASD = sr.ReadLine();
                                textBox3.Content = GlobalClass.WelvatroWinASD;
                                break;
                            case 4:
                                GlobalClass.WelvatroWinLRFD = sr.ReadLine();
                                textBox4.Content = GlobalClass.WelvatroWinLRFD;
                                break;
                            case 5:
                                GlobalClass.WelvatroWinASDM = sr.ReadLine();
                                textBox5.Content = GlobalClass.WelvatroWinASDM;
                                break;
                            case 6:
                                GlobalClass.WelvatroWinLRFDM = sr.ReadLine();
                                textBox6.Content = GlobalClass.WelvatroWinLRFDM;
                                break;
                            case 7:
                                GlobalClass.WelvatroBraceASD = sr.ReadLine();
                                textBox7.Content = GlobalClass.WelvatroBraceASD;
                                break;
                            case 8:
                                GlobalClass.WelvatroBraceLRFD = sr.ReadLine();
                                textBox8.Content = GlobalClass.WelvatroBraceLRFD;
                                break;
                            case 9:
                                GlobalClass.WelvatroBraceASDM = sr.ReadLine();
                                textBox9.Content = GlobalClass.WelvatroBraceASDM;
                                break;
                            case 10:
                                GlobalClass.WelvatroBraceLRFDM = sr.ReadLine();
                                textBox10.Content = GlobalClass.WelvatroBraceLRFDM;
                                break;
                            case 11:
                                expirationDate = sr.ReadLine();
                                // The stored line is the long-form effective date. When it has at
                                // least 11 characters, the last 11 are removed and the rest is
                                // trimmed, so a 22-character line keeps its first 11 characters.
                                // Exactly 11 characters leaves "", which disables both buttons
                                // below. A line shorter than 11 characters is shown unchanged.
                                if (expirationDate.Length >= 11)
                                {
                                    expirationDate = expirationDate.Remove(expirationDate.Length - 11);
                                    expirationDate = expirationDate.Trim();
                                }
                                textBox11.Content = expirationDate;
                                break;
                            case 12:
                                // The thirteenth line is the registration code. It is copied into
                                // GlobalClass.RegCode at the end of the constructor, together with
                                // the serial.
                                textBox1.Text = sr.ReadLine();
                                break;
                            default:
                                // Lines from the fourteenth on, which hold the two version values,
                                // are read and discarded so that Peek moves on and the loop ends
                                // at the end of the file.
                                sr.ReadLine();
                                break;
                        }
                        i++;
                    }

                    // The reader is closed before any button state is set, so the file is no
                    // longer open by the time a click handler deletes and recreates it.
                    sr.Close();

                }
                // Check if company has any licensed modules. Set check-in / check-out button accordingly.
                if ((GlobalClass.WelvatroWinASD == "0") &
                    (GlobalClass.WelvatroWinLRFD == "0") &
                    (GlobalClass.WelvatroWinASDM == "0") &
                    (GlobalClass.WelvatroWinLRFDM == "0") &
                    (GlobalClass.WelvatroBraceASD == "0") &
                    (GlobalClass.WelvatroBraceLRFD == "0") &
                    (GlobalClass.WelvatroBraceASDM == "0") &
                    (GlobalClass.WelvatroBraceLRFDM == "0"))
                {

                    // Reached only when every flag is exactly "0". The single & on bools evaluates
                    // all eight comparisons but gives the same result as &&. In this case only
                    // check-out stays possible.
                    button2.IsEnabled = false; // Check-in button disabled
                }
                else
                {
                    // Any flag other than "0" lands here. For example, seven "0" values and one
                    // "1" leave check-in enabled and check-out disabled.
                    button3.IsEnabled = false; // Check-out button disabled
                }

                if (expirationDate == "")
                {
                    // This check runs after the flag test, so an empty or missing effective date
                    // overrides that result and leaves neither action available.
                    button2.IsEnabled = false;
                    button3.IsEnabled = false;
                }
                // Disable Check-in / Check-out buttons for network licenses
                if (GlobalClass.type == "Network")
                {
                    // Runs last, so a Network type disables both buttons whatever the flags and
                    // date were.
                    button3.IsEnabled = false;
                    button2.IsEnabled = false;
                }

                // These copy the restored serial and code into GlobalClass so that the values
                // shown match the shared fields. The click handlers refresh both values again from
                // the text boxes anyway.
                GlobalClass.serial = textBox2.Text;
                GlobalClass.RegCode = textBox1.Text;
                textBox2.Focus();
            }
            catch (Exception ex)
            {
                // String concatenation turns a null InnerException into an empty string, so the
                // message still shows when there is no inner exception.
                MessageBox.Show("An error was encountered while processing your request: " + ex.Message + " - " + ex.InnerException + " - " + ex.Source, 
                    "License Manager Start-up", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Registers the license entered in textBox2 and textBox1. It validates the pair, reads the
        /// license row and the per-module results, updates the UI, rewrites both lcdt.l2t and both
        /// License.lic files, and then sets the check-in and check-out buttons from the results.
        /// </summary>
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // All three bars are reset so progress from an earlier action doesn't remain. Only
                // progressBar1 advances in this handler.
                progressBar1.Value = 0;
                progressBar2.Value = 0;
                progressBar3.Value = 0;
                // The serial and code are taken from the text boxes at click time, so edits made
                // since start-up are used.
                GlobalClass.serial = textBox2.Text;
                GlobalClass.RegCode = textBox1.Text;

                // Checking if input license and registration code are valid
                if (mySQLClass.CheckRegistrationCode(GlobalClass.serial, GlobalClass.RegCode.Replace(":", "").Replace(" ", "")) > 0)
                {
                    // Load license information
                    DataTable licensedata = mySQLClass.GetSerialInfo(GlobalClass.serial, GlobalClass.RegCode);
                    // The validity check strips ":" and spaces from the code, while GetSerialInfo
                    // receives the code as typed. Rows[0] needs at least one row: an empty table
                    // throws, the catch shows the error, and no file has been touched yet because
                    // all writes come later.
                    DataRow row = licensedata.Rows[0];

                    // Updating license information in UI
                    label3.Content = row["company"].ToString();
                    // Kept in GlobalClass because it becomes the first line of both License.lic
                    // files written below.
                    GlobalClass.company = row["company"].ToString();
                    progressBar1.Value = progressBar1.Value + 0.1;
                    progressBar1.Refresh();
                    // Check to see what software the user has.
                    GlobalClass.UserHasWelvatroWinASD = mySQLClass.checkIfUserHas(GlobalClass.serial, "WelvatroWinASD").ToString();
                    // Each checkIfUserHas result is stored as a string in a GlobalClass.UserHas
                    // field. The bar grows by 0.1 per query, reaching about 0.8 after the eight
                    // queries, and is set to 1 at the end.
                    progressBar1.Value = progressBar1.Value + 0.1;
                    progressBar1.Refresh();
                    GlobalClass.UserHasWelvatroWinLRFD = mySQLClass.checkIfUserHas(GlobalClass.serial, "WelvatroWinLRFD").ToString();
                    progressBar1.Value = progressBar1.Value + 0.1;
                    progressBar1.Refresh();
                    GlobalClass.UserHasWelvatroWinASDM = mySQLClass.checkIfUserHas(GlobalClass.serial, "WelvatroWinASDM").ToString();
                    progressBar1.Value = progressBar1.Value + 0.1;
                    progressBar1.Refresh();
                    GlobalClass.UserHasWelvatroWinLRFDM = mySQLClass.checkIfUserHas(GlobalClass.serial, "WelvatroWinLRFDM").ToString();
                    progressBar1.Value = progressBar1.Value + 0.1;
                    progressBar1.Refresh();

                    GlobalClass.UserHasWelvatroBraceASD = mySQLClass.checkIfUserHas(GlobalClass.serial, "WelvatroBraceASD").ToString();
                    progressBar1.Value = progressBar1.Value + 0.1;
                    progressBar1.Refresh();
                    GlobalClass.UserHasWelvatroBraceLRFD = mySQLClass.checkIfUserHas(GlobalClass.serial, "WelvatroBraceLRFD").ToString();
                    progressBar1.Value = progressBar1.Value + 0.1;
                    progressBar1.Refresh();
                    GlobalClass.UserHasWelvatroBraceASDM = mySQLClass.checkIfUserHas(GlobalClass.serial, "WelvatroBraceASDM").ToString();
                    progressBar1.Value = progressBar1.Value + 0.1;
                    progressBar1.Refresh();
                    GlobalClass.UserHasWelvatroBraceLRFDM = mySQLClass.checkIfUserHas(GlobalClass.serial, "WelvatroBraceLRFDM").ToString();
                    progressBar1.Value = progressBar1.Value + 0.1;
                    progressBar1.Refresh();

                    // Shows "1" when checkIfUserHas gave anything other than 0, and otherwise the
                    // row's own column for that module. For example, a result of 0 with a row
                    // value of 3 shows "3", while a result of 2 shows "1". The same rule applies
                    // to the seven lines below.
                    textBox3.Content = (GlobalClass.UserHasWelvatroWinASD != "0") ? "1" : row["WelvatroWinASD"].ToString();
                    textBox4.Content = (GlobalClass.UserHasWelvatroWinLRFD != "0") ? "1" : row["WelvatroWinLRFD"].ToString();
                    textBox5.Content = (GlobalClass.UserHasWelvatroWinASDM != "0") ? "1" : row["WelvatroWinASDM"].ToString();
                    textBox6.Content = (GlobalClass.UserHasWelvatroWinLRFDM != "0") ? "1" : row["WelvatroWinLRFDM"].ToString();

                    textBox7.Content = (GlobalClass.UserHasWelvatroBraceASD != "0") ? "1" : row["WelvatroBraceASD"].ToString();
                    textBox8.Content = (GlobalClass.UserHasWelvatroBraceLRFD != "0") ? "1" : row["WelvatroBraceLRFD"].ToString();
                    textBox9.Content = (GlobalClass.UserHasWelvatroBraceASDM != "0") ? "1" : row["WelvatroBraceASDM"].ToString();
                    textBox10.Content = (GlobalClass.UserHasWelvatroBraceLRFDM != "0") ? "1" : row["WelvatroBraceLRFDM"].ToString();

                    // The type from the row decides which branch writes the module lines and
                    // whether the Network override at the end disables both buttons.
                    GlobalClass.type = row["type"].ToString();
                    label13.Content = "License Type: " + GlobalClass.type;
                    DateTime currentdatetime = DateTime.Now;
                    // One timestamp is used three ways: its long form becomes the effective-date
                    // line of the file, its short form is shown in textBox11, and its fields are
                    // encoded into ct below. All three therefore agree to the second.
                    GlobalClass.EffectiveDate = mySQLClass.getUSDateTime(currentdatetime, "long");
                    textBox11.Content = mySQLClass.getUSDateTime(currentdatetime, "short");
                    // The database's registration code replaces the typed one, so the files record
                    // the stored code rather than the user's spacing or colons.
                    GlobalClass.RegCode = row["RegCode"].ToString();


                    //== Creating WelvatroWin lcdt.l2t File
                    if (!Directory.Exists(GlobalClass.ApplicationDataPath + "/WelvatroWin"))
                    {
                        // Both product folders are created before any file is written.
                        // CreateDirectory also creates the WelvatroPlus parent when it is missing.
                        Directory.CreateDirectory(GlobalClass.ApplicationDataPath + "/WelvatroWin");
                    }
                    if (!Directory.Exists(GlobalClass.ApplicationDataPath + "/WelvatroBrace"))
                    {
                        Directory.CreateDirectory(GlobalClass.ApplicationDataPath + "/WelvatroBrace");
                    }


                    if (File.Exists(GlobalClass.ApplicationDataPath + "/WelvatroWin/lcdt.l2t"))
                    {
                        // The old lcdt.l2t is removed and a new one is created on the next step,
                        // so the file never holds a previous timestamp.
                        File.Delete(GlobalClass.ApplicationDataPath + "/WelvatroWin/lcdt.l2t");
                    }
                    //Save Key in a file for using between forms
                    string ct = helper.encodeNumber(currentdatetime.Year) + "-" +
                        helper.encodeNumber(currentdatetime.Month) + "-" +
                        helper.encodeNumber(currentdatetime.Day) + "-" +
                        helper.encodeNumber(currentdatetime.Hour) + "-" +
                        helper.encodeNumber(currentdatetime.Minute) + "-" +
                        helper.encodeNumber(currentdatetime.Second);
                    // ct joins six helper.encodeNumber results, for year, month, day, hour, minute
                    // and second, with "-". The identical string is written to both folders'
                    // lcdt.l2t.
                    StreamWriter sw = File.CreateText(GlobalClass.ApplicationDataPath + "/WelvatroWin/lcdt.l2t");
                    sw.WriteLine(ct);
                    sw.Close();
                    // Setting sw to null clears the variable before it is reused for the next
                    // file.
                    sw = null;

                    //== Creating WelvatroBrace lcdt.l2t File
                    if (File.Exists(GlobalClass.ApplicationDataPath + "/WelvatroBrace/lcdt.l2t"))
                    {
                        File.Delete(GlobalClass.ApplicationDataPath + "/WelvatroBrace/lcdt.l2t");
                    }
                    //Save Key in a file for using between forms
                    sw = File.CreateText(GlobalClass.ApplicationDataPath + "/WelvatroBrace/lcdt.l2t");
                    sw.WriteLine(ct);
                    sw.Close();
                    sw = null;

                    // Update Latest query and save
                    GlobalClass.DWversion = mySQLClass.getCurrentSoftwareVersion(GlobalClass.serial, "DWversion");
                    // Both version values are fetched for this serial before either License.lic is
                    // written, because they form the last two lines of each file.
                    GlobalClass.DBversion = mySQLClass.getCurrentSoftwareVersion(GlobalClass.serial, "DBversion");


                    //== Creating WelvatroWin License.lic
                    if (File.Exists(GlobalClass.ApplicationDataPath + "/WelvatroWin/License.lic"))
                    {
                        File.Delete(GlobalClass.ApplicationDataPath + "/WelvatroWin/License.lic");
                    }

                    // CreateText opens the new file and keeps it open. The file therefore exists
                    // on disk when its access control list is read and changed below, while
                    // writing continues through sw.
                    sw = File.CreateText(GlobalClass.ApplicationDataPath + "/WelvatroWin/License.lic");

                    FileInfo objfile = new FileInfo(GlobalClass.ApplicationDataPath + "/WelvatroWin/License.lic");

                    // Reads the file's current ACL, adds an Allow rule giving Write to the world
                    // SID, and writes the list back to the file. The rule is added on top of the
                    // inherited entries and does not replace them.
                    FileSecurity fsec = File.GetAccessControl(GlobalClass.ApplicationDataPath + "/WelvatroWin/License.lic");
                    SecurityIdentifier everyone = new SecurityIdentifier(WellKnownSidType.WorldSid,null);
                    fsec.AddAccessRule(new FileSystemAccessRule(everyone, FileSystemRights.Write, AccessControlType.Allow));
                    File.SetAccessControl(GlobalClass.ApplicationDataPath + "/WelvatroWin/License.lic", fsec);

                    // objfile was built for this path only so that the read-only attribute could
                    // be cleared after the ACL change.
                    objfile.IsReadOnly = false;

                    sw.WriteLine(GlobalClass.company);
                    sw.WriteLine(GlobalClass.serial);
                    // The first three lines are company, serial and type, matching constructor
                    // cases 0 to 2.
                    sw.WriteLine(GlobalClass.type);

                    // For network licenses, write the licensed modules as stored in the database.
                    if (GlobalClass.type != "Network")
                    {
                        // For a type other than Network, each module line is 1 when its UserHas
                        // value isn't "0" and 0 otherwise, so the file holds only 0 or 1. The
                        // order must match constructor cases 3 to 10.
                        sw.WriteLine((GlobalClass.UserHasWelvatroWinASD != "0") ? 1 : 0);
                        sw.WriteLine((GlobalClass.UserHasWelvatroWinLRFD != "0") ? 1 : 0);
                        sw.WriteLine((GlobalClass.UserHasWelvatroWinASDM != "0") ? 1 : 0);
                        sw.WriteLine((GlobalClass.UserHasWelvatroWinLRFDM != "0") ? 1 : 0);
                        sw.WriteLine((GlobalClass.UserHasWelvatroBraceASD != "0") ? 1 : 0);
                        sw.WriteLine((GlobalClass.UserHasWelvatroBraceLRFD != "0") ? 1 : 0);
                        sw.WriteLine((GlobalClass.UserHasWelvatroBraceASDM != "0") ? 1 : 0);
                        sw.WriteLine((GlobalClass.UserHasWelvatroBraceLRFDM != "0") ? 1 : 0);
                    }
                    else
                    {
                        // Row values are written as stored and may be other than 0 or 1. The
                        // constructor treats any value except "0" as licensed.
                        sw.WriteLine(row["WelvatroWinASD"].ToString());
                        sw.WriteLine(row["WelvatroWinLRFD"].ToString());
                        sw.WriteLine(row["WelvatroWinASDM"].ToString());
                        sw.WriteLine(row["WelvatroWinLRFDM"].ToString());
                        sw.WriteLine(row["WelvatroBraceASD"].ToString());
                        sw.WriteLine(row["WelvatroBraceLRFD"].ToString());
                        sw.WriteLine(row["WelvatroBraceASDM"].ToString());
                        sw.WriteLine(row["WelvatroBraceLRFDM"].ToString());
                    }

                    // This long-form date is the line the constructor shortens by 11 characters.
                    // Next come the registration code, read back into textBox1, and then the two
                    // versions, which the constructor skips.
                    sw.WriteLine(GlobalClass.EffectiveDate);
                    sw.WriteLine(GlobalClass.RegCode);
                    sw.WriteLine(GlobalClass.DWversion);
                    sw.WriteLine(GlobalClass.DBversion);
                    // Closing flushes the buffered lines. Until then the file on disk may be
                    // incomplete.
                    sw.Close();
                    sw = null;

                    //== Creating WelvatroBrace License.lic
                    if (File.Exists(GlobalClass.ApplicationDataPath + "/WelvatroBrace/License.lic"))
                    {
                        File.Delete(GlobalClass.ApplicationDataPath + "/WelvatroBrace/License.lic");
                    }

                    // The WelvatroBrace copy receives exactly the same lines, with the same ACL
                    // and read-only handling. Only the path differs, and the constructor reads
                    // only the WelvatroWin copy.
                    sw = File.CreateText(GlobalClass.ApplicationDataPath + "/WelvatroBrace/License.lic");

                    objfile = new FileInfo(GlobalClass.ApplicationDataPath + "/WelvatroBrace/License.lic");

                    fsec = File.GetAccessControl(GlobalClass.ApplicationDataPath + "/WelvatroBrace/License.lic");
                    everyone = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
                    fsec.AddAccessRule(new FileSystemAccessRule(everyone, FileSystemRights.Write, AccessControlType.Allow));
                    File.SetAccessControl(GlobalClass.ApplicationDataPath + "/WelvatroBrace/License.lic", fsec);

                    objfile.IsReadOnly = false;

                    sw.WriteLine(GlobalClass.company);
                    sw.WriteLine(GlobalClass.serial);
                    sw.WriteLine(GlobalClass.type);

                    // Same branch rule as the WelvatroWin file, so both copies agree line for
                    // line.
                    if (GlobalClass.type != "Network")
                    {
                        sw.WriteLine((GlobalClass.UserHasWelvatroWinASD != "0") ? 1 : 0);
                        sw.WriteLine((GlobalClass.UserHasWelvatroWinLRFD != "0") ? 1 : 0);
                        sw.WriteLine((GlobalClass.UserHasWelvatroWinASDM != "0") ? 1 : 0);
                        sw.WriteLine((GlobalClass.UserHasWelvatroWinLRFDM != "0") ? 1 : 0);
                        sw.WriteLine((GlobalClass.UserHasWelvatroBraceASD != "0") ? 1 : 0);
                        sw.WriteLine((GlobalClass.UserHasWelvatroBraceLRFD != "0") ? 1 : 0);
                        sw.WriteLine((GlobalClass.UserHasWelvatroBraceASDM != "0") ? 1 : 0);
                        sw.WriteLine((GlobalClass.UserHasWelvatroBraceLRFDM != "0") ? 1 : 0);
                    }
                    else
                    {
                        sw.WriteLine(row["WelvatroWinASD"].ToString());
                        sw.WriteLine(row["WelvatroWinLRFD"].ToString());
                        sw.WriteLine(row["WelvatroWinASDM"].ToString());
                        sw.WriteLine(row["WelvatroWinLRFDM"].ToString());
                        sw.WriteLine(row["WelvatroBraceASD"].ToString());
                        sw.WriteLine(row["WelvatroBraceLRFD"].ToString());
                        sw.WriteLine(row["WelvatroBraceASDM"].ToString());
                        sw.WriteLine(row["WelvatroBraceLRFDM"].ToString());
                    }

                    sw.WriteLine(GlobalClass.EffectiveDate);
                    sw.WriteLine(GlobalClass.RegCode);
                    sw.WriteLine(GlobalClass.DWversion);
                    sw.WriteLine(GlobalClass.DBversion);
                    sw.Close();
                    sw = null;

                    // Check if company has any licensed modules. Set check-in / check-out button accordingly.
                    if ((GlobalClass.UserHasWelvatroWinASD == "0") &
                        (GlobalClass.UserHasWelvatroWinLRFD == "0") &
                        (GlobalClass.UserHasWelvatroWinASDM == "0") &
                        (GlobalClass.UserHasWelvatroWinLRFDM == "0") &
                        (GlobalClass.UserHasWelvatroBraceASD == "0") &
                        (GlobalClass.UserHasWelvatroBraceLRFD == "0") &
                        (GlobalClass.UserHasWelvatroBraceASDM == "0") &
                        (GlobalClass.UserHasWelvatroBraceLRFDM == "0"))
                    {
                        // Both buttons are set explicitly because the constructor may have
                        // disabled either one. When no module is held, only check-out is offered.
                        button2.IsEnabled = false;// Check-in button disabled
                        button3.IsEnabled = true;
                    }
                    else
                    {
                        button3.IsEnabled = false;// Check-out button disabled
                        // At least one module is held, so check-in becomes available and check-out
                        // is disabled.
                        button2.IsEnabled = true;
                    }

                    // Disable Check-in / Check-out buttons for network licenses
                    if (GlobalClass.type == "Network")
                    {
                        // Applied after the module check, so a Network type always ends with both
                        // buttons disabled.
                        button3.IsEnabled = false;
                        button2.IsEnabled = false;
                    }

                    // The bar is set to 1 only after both License.lic files have been closed, just
                    // before the success message.
                    progressBar1.Value = 1;
                    progressBar1.Refresh();
                    MessageBox.Show("License was Registered Successfully", "License Registration Status", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    // A result of 0 or less writes no file and leaves the UI and GlobalClass
                    // module fields unchanged, apart from the reset bars and the copied serial and
                    // code.
                    MessageBox.Show("License information was not found, or Registration Code was not valid", 
                        "License Registration Status", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            catch (Exception ex)
            {
                // Files written before an exception stay as they are. A failure between the two
                // License.lic writes can leave the folders with different content.
                MessageBox.Show("An error was encountered while processing your request: " + ex.Message + " : " + ex.InnerException);
            }
}

        /// <summary>
        /// Checks out network licenses. It validates the typed serial and code, asks the database
        /// to check out each of the eight modules, turns each result code into a "1" or "0" flag,
        /// and rewrites both lcdt.l2t and both License.lic files from those flags.
        /// </summary>
        private void button3_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The bars are reset, and only progressBar3 advances here.
                progressBar1.Value = 0;
                progressBar2.Value = 0;
                progressBar3.Value = 0;
                GlobalClass.serial = textBox2.Text;
                GlobalClass.RegCode = textBox1.Text;
                // The company comes from label3 rather than the database, so it is whatever the
                // constructor or the last registration displayed.
                GlobalClass.company = label3.Content.ToString();
                // Checking if input license and registration code are valid
                if (mySQLClass.CheckRegistrationCode(GlobalClass.serial, GlobalClass.RegCode) > 0)
                {

                    // Unlike registration, the code is validated as typed, with colons and spaces
                    // kept. A result of 0 or less skips the whole block without a message.
                    DateTime currentdatetime = DateTime.Now;
                    // The check-out time becomes the effective-date line that the constructor
                    // later shortens for textBox11.
                    GlobalClass.EffectiveDate = mySQLClass.getUSDateTime(currentdatetime, "long");


                    //== Creating WelvatroWin lcdt.l2t File
                    if (!Directory.Exists(GlobalClass.ApplicationDataPath + "/WelvatroWin"))
                    {
                        // Folder creation and the lcdt.l2t rewrite below follow the same steps as
                        // registration, with a fresh timestamp.
                        Directory.CreateDirectory(GlobalClass.ApplicationDataPath + "/WelvatroWin");
                    }
                    if (!Directory.Exists(GlobalClass.ApplicationDataPath + "/WelvatroBrace"))
                    {
                        Directory.CreateDirectory(GlobalClass.ApplicationDataPath + "/WelvatroBrace");
                    }


                    if (File.Exists(GlobalClass.ApplicationDataPath + "/WelvatroWin/lcdt.l2t"))
                    {
                        File.Delete(GlobalClass.ApplicationDataPath + "/WelvatroWin/lcdt.l2t");
                    }
                    //Save Key in a file for using between forms
                    string ct = helper.encodeNumber(currentdatetime.Year) + "-" +
                        helper.encodeNumber(currentdatetime.Month) + "-" +
                        helper.encodeNumber(currentdatetime.Day) + "-" +
                        helper.encodeNumber(currentdatetime.Hour) + "-" +
                        helper.encodeNumber(currentdatetime.Minute) + "-" +
                        helper.encodeNumber(currentdatetime.Second);
                    // ct encodes this handler's own timestamp, so lcdt.l2t records the moment of
                    // the check-out.
                    StreamWriter sw = File.CreateText(GlobalClass.ApplicationDataPath + "/WelvatroWin/lcdt.l2t");
                    sw.WriteLine(ct);
                    sw.Close();
                    sw = null;

                    //== Creating WelvatroBrace lcdt.l2t File
                    if (File.Exists(GlobalClass.ApplicationDataPath + "/WelvatroBrace/lcdt.l2t"))
                    {
                        File.Delete(GlobalClass.ApplicationDataPath + "/WelvatroBrace/lcdt.l2t");
                    }
                    //Save Key in a file for using between forms
                    sw = File.CreateText(GlobalClass.ApplicationDataPath + "/WelvatroBrace/lcdt.l2t");
                    sw.WriteLine(ct);
                    sw.Close();
                    sw = null;

                    if (File.Exists(GlobalClass.ApplicationDataPath + "/WelvatroWin/License.lic"))
                    {
                        // The WelvatroWin License.lic is removed before the eight network calls
                        // and recreated only after they return. An exception in between leaves it
                        // absent, while the WelvatroBrace copy keeps its old content.
                        File.Delete(GlobalClass.ApplicationDataPath + "/WelvatroWin/License.lic");
                    }


                    // All eight calls are made before any result is handled. Each integer is used
                    // twice: once in its switch to set the flag, and again in the final all-4 test
                    // that picks the message.
                    int coWelvatroWinASD = mySQLClass.checkOutNetwork(GlobalClass.serial, "WelvatroWinASD");
                    int coWelvatroWinLRFD = mySQLClass.checkOutNetwork(GlobalClass.serial, "WelvatroWinLRFD");
                    int coWelvatroWinASDM = mySQLClass.checkOutNetwork(GlobalClass.serial, "WelvatroWinASDM");
                    int coWelvatroWinLRFDM = mySQLClass.checkOutNetwork(GlobalClass.serial, "WelvatroWinLRFDM");
                    int coWelvatroBraceASD = mySQLClass.checkOutNetwork(GlobalClass.serial, "WelvatroBraceASD");
                    int coWelvatroBraceLRFD = mySQLClass.checkOutNetwork(GlobalClass.serial, "WelvatroBraceLRFD");
                    int coWelvatroBraceASDM = mySQLClass.checkOutNetwork(GlobalClass.serial, "WelvatroBraceASDM");
                    int coWelvatroBraceLRFDM = mySQLClass.checkOutNetwork(GlobalClass.serial, "WelvatroBraceLRFDM");

                    //== Creating WelvatroWin License.lic

                    // Check out network licenses
                    progressBar3.Value = progressBar3.Value + 0.1;
                    // The bar grows by 0.1 before each of the eight switches and once after the
                    // last, reaching about 0.9, and is set to 1 after the files are written.
                    progressBar3.Refresh();
                    // Codes 1 and 5 set the flag to "1", and any other code sets "0", replacing
                    // what the constructor read. For example, 5 gives "1" and 4 gives "0". The
                    // seven switches below apply the same mapping.
                    switch (coWelvatroWinASD)
                    {
                        case 1:
                        case 5:
                            GlobalClass.WelvatroWinASD = "1";
                            break;
                        default:
                            GlobalClass.WelvatroWinASD = "0";
                            break;
                    }
                    progressBar3.Value = progressBar3.Value + 0.1;
                    progressBar3.Refresh();
                    switch (coWelvatroWinLRFD)
                    {
                        case 1:
                        case 5:
                            GlobalClass.WelvatroWinLRFD = "1";
                            break;
                        default:
                            GlobalClass.WelvatroWinLRFD = "0";
                            break;
                    }
                    progressBar3.Value = progressBar3.Value + 0.1;
                    progressBar3.Refresh();
                    switch (coWelvatroWinASDM)
                    {
                        case 1:
                        case 5:
                            GlobalClass.WelvatroWinASDM = "1";
                            break;
                        default:
                            GlobalClass.WelvatroWinASDM = "0";
                            break;
                    }
                    progressBar3.Value = progressBar3.Value + 0.1;
                    progressBar3.Refresh();
                    switch (coWelvatroWinLRFDM)
                    {
                        case 1:
                        case 5:
                            GlobalClass.WelvatroWinLRFDM = "1";
                            break;
                        default:
                            GlobalClass.WelvatroWinLRFDM = "0";
                            break;
                    }
                    progressBar3.Value = progressBar3.Value + 0.1;
                    progressBar3.Refresh();
                    switch (coWelvatroBraceASD)
                    {
                        case 1:
                        case 5:
                            GlobalClass.WelvatroBraceASD = "1";
                            break;
                        default:
                            GlobalClass.WelvatroBraceASD = "0";
                            break;
                    }
                    progressBar3.Value = progressBar3.Value + 0.1;
                    progressBar3.Refresh();
                    switch (coWelvatroBraceLRFD)
                    {
                        case 1:
                        case 5:
                            GlobalClass.WelvatroBraceLRFD = "1";
                            break;
                        default:
                            GlobalClass.WelvatroBraceLRFD = "0";
                            break;
                    }
                    progressBar3.Value = progressBar3.Value + 0.1;
                    progressBar3.Refresh();
                    switch (coWelvatroBraceASDM)
                    {
                        case 1:
                        case 5:
                            GlobalClass.WelvatroBraceASDM = "1";
                            break;
                        default:
                            GlobalClass.WelvatroBraceASDM = "0";
                            break;
                    }
                    progressBar3.Value = progressBar3.Value + 0.1;
                    progressBar3.Refresh();
                    switch (coWelvatroBraceLRFDM)
                    {
                        case 1:
                        case 5:
                            GlobalClass.WelvatroBraceLRFDM = "1";
                            break;
                        default:
                            GlobalClass.WelvatroBraceLRFDM = "0";
                            break;
                    }
                    progressBar3.Value = progressBar3.Value + 0.1;
                    progressBar3.Refresh();
                    // The versions are fetched after the check-out calls, so the files carry the
                    // values current at this point.
                    GlobalClass.DWversion = mySQLClass.getCurrentSoftwareVersion(GlobalClass.serial, "DWversion");
                    GlobalClass.DBversion = mySQLClass.getCurrentSoftwareVersion(GlobalClass.serial, "DBversion");


                    // Written in the line order the constructor parses. The module lines are now
                    // strictly "1" or "0" from the switches, and type is whatever GlobalClass
                    // already held.
                    sw = File.CreateText(GlobalClass.ApplicationDataPath + "/WelvatroWin/License.lic");
                    sw.WriteLine(GlobalClass.company);
                    sw.WriteLine(GlobalClass.serial);
                    sw.WriteLine(GlobalClass.type);

                    sw.WriteLine(GlobalClass.WelvatroWinASD);
                    sw.WriteLine(GlobalClass.WelvatroWinLRFD);
                    sw.WriteLine(GlobalClass.WelvatroWinASDM);
                    sw.WriteLine(GlobalClass.WelvatroWinLRFDM);
                    sw.WriteLine(GlobalClass.WelvatroBraceASD);
                    sw.WriteLine(GlobalClass.WelvatroBraceLRFD);
                    sw.WriteLine(GlobalClass.WelvatroBraceASDM);
                    sw.WriteLine(GlobalClass.WelvatroBraceLRFDM);

                    sw.WriteLine(GlobalClass.EffectiveDate);
                    sw.WriteLine(GlobalClass.RegCode);
                    sw.WriteLine(GlobalClass.DWversion);
                    sw.WriteLine(GlobalClass.DBversion);
                    sw.Close();
                    sw = null;

                    //== Creating WelvatroBrace License.lic

                    if (File.Exists(GlobalClass.ApplicationDataPath + "/WelvatroBrace/License.lic"))
                    {
                        File.Delete(GlobalClass.ApplicationDataPath + "/WelvatroBrace/License.lic");
                    }

                    // The WelvatroBrace copy is deleted and rewritten with lines identical to the
                    // WelvatroWin copy.
                    sw = File.CreateText(GlobalClass.ApplicationDataPath + "/WelvatroBrace/License.lic");
                    sw.WriteLine(GlobalClass.company);
                    sw.WriteLine(GlobalClass.serial);
                    sw.WriteLine(GlobalClass.type);

                    sw.WriteLine(GlobalClass.WelvatroWinASD);
                    sw.WriteLine(GlobalClass.WelvatroWinLRFD);
                    sw.WriteLine(GlobalClass.WelvatroWinASDM);
                    sw.WriteLine(GlobalClass.WelvatroWinLRFDM);
                    sw.WriteLine(GlobalClass.WelvatroBraceASD);
                    sw.WriteLine(GlobalClass.WelvatroBraceLRFD);
                    sw.WriteLine(GlobalClass.WelvatroBraceASDM);
                    sw.WriteLine(GlobalClass.WelvatroBraceLRFDM);

                    sw.WriteLine(GlobalClass.EffectiveDate); 
                    sw.WriteLine(GlobalClass.RegCode);
                    sw.WriteLine(GlobalClass.DWversion);
                    sw.WriteLine(GlobalClass.DBversion);
                    sw.Close();
                    sw = null;


                    // The labels show the new flags, so they match both files.
                    textBox3.Content = GlobalClass.WelvatroWinASD;
                    textBox4.Content = GlobalClass.WelvatroWinLRFD;
                    textBox5.Content = GlobalClass.WelvatroWinASDM;
                    textBox6.Content = GlobalClass.WelvatroWinLRFDM;
                    textBox7.Content = GlobalClass.WelvatroBraceASD;
                    textBox8.Content = GlobalClass.WelvatroBraceLRFD;
                    textBox9.Content = GlobalClass.WelvatroBraceASDM;
                    textBox10.Content = GlobalClass.WelvatroBraceLRFDM;
                    progressBar3.Value = 1;
                    progressBar3.Refresh();
                    if ((coWelvatroWinASD == 4) &
                        (coWelvatroWinLRFD == 4) &
                        (coWelvatroWinASDM == 4) &
                        (coWelvatroWinLRFDM == 4) &
                        (coWelvatroBraceASD == 4) &
                        (coWelvatroBraceLRFD == 4) &
                        (coWelvatroBraceASDM == 4) &
                        (coWelvatroBraceLRFDM == 4))
                    {
                        // Only when all eight calls return 4 is the check-out reported as not
                        // done, with check-out left enabled. Any other mix, for example seven 4s
                        // and one 0, takes the success branch even if every flag ended as "0".
                        button3.IsEnabled = true;
                        button2.IsEnabled = false;
                        MessageBox.Show("License was not Checked-Out. No Licenses are available.","Check-Out Status",MessageBoxButton.OK,MessageBoxImage.Information);
                    }
                    else
                    {
                        // Success enables check-in and disables check-out, which is the reverse of
                        // the start-up state when no module is held.
                        button3.IsEnabled = false;
                        button2.IsEnabled = true;
                        MessageBox.Show("License was Checked-Out Successfully","Check-Out Status",MessageBoxButton.OK,MessageBoxImage.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception after the first delete leaves the files in whatever state the
                // handler had reached.
                MessageBox.Show("An error was encountered while processing your request: " + ex.Message + " : " + ex.InnerException);
            }
        }

        /// <summary>
        /// Checks in network licenses. It validates the typed serial and code, asks the database to
        /// check in each of the eight modules, clears the flags it reports as returned, and
        /// rewrites both lcdt.l2t and both License.lic files.
        /// </summary>
        private void button2_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                progressBar1.Value = 0;
                progressBar2.Value = 0;
                progressBar3.Value = 0;
                GlobalClass.serial = textBox2.Text;
                GlobalClass.RegCode = textBox1.Text;
                // As in check-out, the company and type come from the current UI and GlobalClass,
                // not from the database.
                GlobalClass.company = label3.Content.ToString();
                // Checking if input license and registration code are valid
                if (mySQLClass.CheckRegistrationCode(GlobalClass.serial, GlobalClass.RegCode) > 0)
                {


                    DateTime currentdatetime = DateTime.Now;
                    // The check-in time becomes the effective-date line of both rewritten files.
                    GlobalClass.EffectiveDate = mySQLClass.getUSDateTime(currentdatetime, "long");

                    //== Creating WelvatroWin lcdt.l2t File
                    if (!Directory.Exists(GlobalClass.ApplicationDataPath + "/WelvatroWin"))
                    {
                        Directory.CreateDirectory(GlobalClass.ApplicationDataPath + "/WelvatroWin");
                    }
                    if (!Directory.Exists(GlobalClass.ApplicationDataPath + "/WelvatroBrace"))
                    {
                        Directory.CreateDirectory(GlobalClass.ApplicationDataPath + "/WelvatroBrace");
                    }


                    if (File.Exists(GlobalClass.ApplicationDataPath + "/WelvatroWin/lcdt.l2t"))
                    {
                        File.Delete(GlobalClass.ApplicationDataPath + "/WelvatroWin/lcdt.l2t");
                    }
                    //Save Key in a file for using between forms
                    string ct = helper.encodeNumber(currentdatetime.Year) + "-" +
                        helper.encodeNumber(currentdatetime.Month) + "-" +
                        helper.encodeNumber(currentdatetime.Day) + "-" +
                        helper.encodeNumber(currentdatetime.Hour) + "-" +
                        helper.encodeNumber(currentdatetime.Minute) + "-" +
                        helper.encodeNumber(currentdatetime.Second);
                    // Same lcdt.l2t rewrite as in the other handlers, using this click's
                    // timestamp.
                    StreamWriter sw = File.CreateText(GlobalClass.ApplicationDataPath + "/WelvatroWin/lcdt.l2t");
                    sw.WriteLine(ct);
                    sw.Close();
                    sw = null;

                    //== Creating WelvatroBrace lcdt.l2t File
                    if (File.Exists(GlobalClass.ApplicationDataPath + "/WelvatroBrace/lcdt.l2t"))
                    {
                        File.Delete(GlobalClass.ApplicationDataPath + "/WelvatroBrace/lcdt.l2t");
                    }
                    //Save Key in a file for using between forms
                    sw = File.CreateText(GlobalClass.ApplicationDataPath + "/WelvatroBrace/lcdt.l2t");
                    sw.WriteLine(ct);
                    sw.Close();
                    sw = null;


                    //== Creating WelvatroWin License.lic
                    if (File.Exists(GlobalClass.ApplicationDataPath + "/WelvatroWin/License.lic"))
                    {
                        // The WelvatroWin License.lic is removed before the eight check-in calls
                        // and rewritten after them.
                        File.Delete(GlobalClass.ApplicationDataPath + "/WelvatroWin/License.lic");
                    }

                    // Check-in network licenses
                    progressBar2.Value = progressBar2.Value + 0.1;
                    progressBar2.Refresh();
                    // A flag becomes "0" only when checkInNetwork returns 1. Any other result
                    // keeps the current GlobalClass value. For example, a flag of "1" with a
                    // result of 1 becomes "0", while a result of 0 leaves it "1".
                    GlobalClass.WelvatroWinASD = (mySQLClass.checkInNetwork(GlobalClass.serial, "WelvatroWinASD") == 1) ? "0" : GlobalClass.WelvatroWinASD;
                    progressBar2.Value = progressBar2.Value + 0.1;
                    progressBar2.Refresh();
                    GlobalClass.WelvatroWinLRFD = (mySQLClass.checkInNetwork(GlobalClass.serial, "WelvatroWinLRFD") == 1) ? "0" : GlobalClass.WelvatroWinLRFD;
                    progressBar2.Value = progressBar2.Value + 0.1;
                    progressBar2.Refresh();
                    GlobalClass.WelvatroWinASDM = (mySQLClass.checkInNetwork(GlobalClass.serial, "WelvatroWinASDM") == 1) ? "0" : GlobalClass.WelvatroWinASDM;
                    progressBar2.Value = progressBar2.Value + 0.1;
                    progressBar2.Refresh();
                    GlobalClass.WelvatroWinLRFDM = (mySQLClass.checkInNetwork(GlobalClass.serial, "WelvatroWinLRFDM") == 1) ? "0" : GlobalClass.WelvatroWinLRFDM;
                    progressBar2.Value = progressBar2.Value + 0.1;
                    progressBar2.Refresh();
                    GlobalClass.WelvatroBraceASD = (mySQLClass.checkInNetwork(GlobalClass.serial, "WelvatroBraceASD") == 1) ? "0" : GlobalClass.WelvatroBraceASD;
                    progressBar2.Value = progressBar2.Value + 0.1;
                    progressBar2.Refresh();
                    GlobalClass.WelvatroBraceLRFD = (mySQLClass.checkInNetwork(GlobalClass.serial, "WelvatroBraceLRFD") == 1) ? "0" : GlobalClass.WelvatroBraceLRFD;
                    progressBar2.Value = progressBar2.Value + 0.1;
                    progressBar2.Refresh();
                    GlobalClass.WelvatroBraceASDM = (mySQLClass.checkInNetwork(GlobalClass.serial, "WelvatroBraceASDM") == 1) ? "0" : GlobalClass.WelvatroBraceASDM;
                    progressBar2.Value = progressBar2.Value + 0.1;
                    progressBar2.Refresh();
                    GlobalClass.WelvatroBraceLRFDM = (mySQLClass.checkInNetwork(GlobalClass.serial, "WelvatroBraceLRFDM") == 1) ? "0" : GlobalClass.WelvatroBraceLRFDM;
                    // After eight steps of 0.1 and one more here, the bar stands at about 0.9
                    // until it is set to 1 below.
                    progressBar2.Value = progressBar2.Value + 0.1;
                    progressBar2.Refresh();
                    GlobalClass.DWversion = mySQLClass.getCurrentSoftwareVersion(GlobalClass.serial, "DWversion");
                    GlobalClass.DBversion = mySQLClass.getCurrentSoftwareVersion(GlobalClass.serial, "DBversion");

                    // The module lines written here are the post-check-in flags, so a module whose
                    // check-in didn't return 1 stays recorded as held.
                    sw = File.CreateText(GlobalClass.ApplicationDataPath + "/WelvatroWin/License.lic");
                    sw.WriteLine(GlobalClass.company);
                    sw.WriteLine(GlobalClass.serial);
                    sw.WriteLine(GlobalClass.type);

                    sw.WriteLine(GlobalClass.WelvatroWinASD);
                    sw.WriteLine(GlobalClass.WelvatroWinLRFD);
                    sw.WriteLine(GlobalClass.WelvatroWinASDM);
                    sw.WriteLine(GlobalClass.WelvatroWinLRFDM);
                    sw.WriteLine(GlobalClass.WelvatroBraceASD);
                    sw.WriteLine(GlobalClass.WelvatroBraceLRFD);
                    sw.WriteLine(GlobalClass.WelvatroBraceASDM);
                    sw.WriteLine(GlobalClass.WelvatroBraceLRFDM);

                    sw.WriteLine(GlobalClass.EffectiveDate);
                    sw.WriteLine(GlobalClass.RegCode);
                    sw.WriteLine(GlobalClass.DWversion);
                    sw.WriteLine(GlobalClass.DBversion);
                    sw.Close();
                    sw = null;

                    //== Creating WelvatroBrace License.lic

                    if (File.Exists(GlobalClass.ApplicationDataPath + "/WelvatroBrace/License.lic"))
                    {
                        File.Delete(GlobalClass.ApplicationDataPath + "/WelvatroBrace/License.lic");
                    }

                    // The WelvatroBrace copy receives the same lines as the WelvatroWin file.
                    sw = File.CreateText(GlobalClass.ApplicationDataPath + "/WelvatroBrace/License.lic");
                    sw.WriteLine(GlobalClass.company);
                    sw.WriteLine(GlobalClass.serial);
                    sw.WriteLine(GlobalClass.type);

                    sw.WriteLine(GlobalClass.WelvatroWinASD);
                    sw.WriteLine(GlobalClass.WelvatroWinLRFD);
                    sw.WriteLine(GlobalClass.WelvatroWinASDM);
                    sw.WriteLine(GlobalClass.WelvatroWinLRFDM);
                    sw.WriteLine(GlobalClass.WelvatroBraceASD);
                    sw.WriteLine(GlobalClass.WelvatroBraceLRFD);
                    sw.WriteLine(GlobalClass.WelvatroBraceASDM);
                    sw.WriteLine(GlobalClass.WelvatroBraceLRFDM);

                    sw.WriteLine(GlobalClass.EffectiveDate);
                    sw.WriteLine(GlobalClass.RegCode);
                    sw.WriteLine(GlobalClass.DWversion);
                    sw.WriteLine(GlobalClass.DBversion);
                    sw.Close();
                    sw = null;

                    // After any check-in, the buttons flip to offer only check-out, whatever the
                    // eight results were.
                    button2.IsEnabled = false;
                    button3.IsEnabled = true;

                    textBox3.Content = GlobalClass.WelvatroWinASD;
                    textBox4.Content = GlobalClass.WelvatroWinLRFD;
                    textBox5.Content = GlobalClass.WelvatroWinASDM;
                    textBox6.Content = GlobalClass.WelvatroWinLRFDM;
                    textBox7.Content = GlobalClass.WelvatroBraceASD;
                    textBox8.Content = GlobalClass.WelvatroBraceLRFD;
                    textBox9.Content = GlobalClass.WelvatroBraceASDM;
                    textBox10.Content = GlobalClass.WelvatroBraceLRFDM;
                    progressBar2.Value = 1;
                    progressBar2.Refresh();
                    // The bar is set to 1 only after both files have been closed, just before the
                    // message.
                    MessageBox.Show("License was Checked-In Successfully","Check-In Status",MessageBoxButton.OK,MessageBoxImage.Information);
                }
            }
            catch (Exception ex)
            {
                // The catch reports the error only; files already deleted or rewritten stay in
                // that state.
                MessageBox.Show("An error was encountered while processing your request: " + ex.Message + " : " + ex.InnerException);
            }
        }

        /// <summary>
        /// Creates a new CompanyData window on each click and opens it with Show, so it is modeless
        /// and this window remains usable.
        /// </summary>
        private void button4_Click(object sender, RoutedEventArgs e)
        {
            CompanyData panelData = new CompanyData();
            panelData.Show();
        }
    }
}
