/*
 * Integration tests that run mySQLClass against the database named by the "LicenseManager"
 * connection string, plus date and file checks on helper. xUnit builds a new instance for each
 * test, so the constructor inserts a fresh license row and Dispose deletes it and its check-outs
 * afterwards. The static execute method runs the setup and cleanup SQL outside the class under
 * test.
 */
using System;
using System.Configuration;
using System.Data;
using System.IO;
using MySql.Data.MySqlClient;
using Xunit;

namespace LicenseManager.Tests
{
    /// <summary>
    /// Each test works on a license row of its own, removed again with its check-outs.
    /// </summary>
    public class JobsTests : IDisposable
    {
        /// <summary>
        /// Format "N" gives 32 hex digits without hyphens. A unique serial keeps tests apart and
        /// lets cleanup delete only this test's rows.
        /// </summary>
        readonly string serial = "TEST-" + Guid.NewGuid().ToString("N");

        public JobsTests()
        {
            // The row gives WelvatroWinASD one seat, WelvatroBraceLRFDM three and WelvatroBraceASD
            // one. It does not set WelvatroWinLRFD.
            execute("INSERT INTO licenses (serial, RegCode, company, type, WelvatroWinASD, WelvatroBraceLRFDM, WelvatroBraceASD, DWversion, DBversion)" +
                " VALUES (@p0, 'AB12CD34', 'Acme Steel', 'Network', 1, 3, 1, '5.2', '3.1')", serial);
        }

        public void Dispose()
        {
            execute("DELETE FROM checkouts WHERE serial = @p0", serial);
            execute("DELETE FROM licenses WHERE serial = @p0", serial);
        }

        static void execute(string sql, params object[] values)
        {
            using (MySqlConnection connection = new MySqlConnection(ConfigurationManager.ConnectionStrings["LicenseManager"].ConnectionString))
            {
                connection.Open();
                MySqlCommand command = new MySqlCommand(sql, connection);
                for (int i = 0; i < values.Length; i++)
                {
                    command.Parameters.AddWithValue("@p" + i, values[i]);
                }
                command.ExecuteNonQuery();
            }
        }

        [Fact]
        public void RegisterAndCompanyInfoReadTheLicense()
        {
            // The ':' and trailing space are stripped, so "AB12:CD34 " matches the stored
            // "AB12CD34".
            Assert.Equal(1, mySQLClass.CheckRegistrationCode(serial, "AB12:CD34 "));
            Assert.Equal(0, mySQLClass.CheckRegistrationCode(serial, "AB12:CD35"));

            DataRow row = mySQLClass.GetSerialInfo(serial, "AB12:CD34").Rows[0];
            Assert.Equal("Acme Steel", row["company"].ToString());
            Assert.Equal("Network", row["type"].ToString());
            Assert.Equal("AB12CD34", row["RegCode"].ToString());
            Assert.Equal("3", row["WelvatroBraceLRFDM"].ToString());
            // The insert never set this column, so the test expects it to read "0".
            Assert.Equal("0", row["WelvatroWinLRFD"].ToString());

            Assert.Equal("5.2", mySQLClass.getCurrentSoftwareVersion(serial, "DWversion"));
            Assert.Equal("3.1", mySQLClass.getCurrentSoftwareVersion(serial, "DBversion"));
        }

        [Fact]
        public void CheckOutTakesOnlyFreeSeats()
        {
            Assert.Equal(1, mySQLClass.checkOutNetwork(serial, "WelvatroWinASD"));
            // The second call finds this computer's seat and returns 5 without adding another.
            Assert.Equal(5, mySQLClass.checkOutNetwork(serial, "WelvatroWinASD"));
            Assert.Equal(1, mySQLClass.checkIfUserHas(serial, "WelvatroWinASD"));

            // Zero seats means taken 0 >= 0, so the result is 4.
            Assert.Equal(4, mySQLClass.checkOutNetwork(serial, "WelvatroWinLRFD"));

            execute("INSERT INTO checkouts (serial, module, computer) VALUES (@p0, 'WelvatroBraceASD', 'ANOTHER-PC')", serial);
            // The one seat is held by ANOTHER-PC, so 1 >= 1 gives 4 and nothing is inserted for
            // this computer.
            Assert.Equal(4, mySQLClass.checkOutNetwork(serial, "WelvatroBraceASD"));
            Assert.Equal(0, mySQLClass.checkIfUserHas(serial, "WelvatroBraceASD"));
        }

        [Fact]
        public void CheckInReleasesTheSeatOnce()
        {
            mySQLClass.checkOutNetwork(serial, "WelvatroWinASD");

            Assert.Equal(1, mySQLClass.checkInNetwork(serial, "WelvatroWinASD"));
            Assert.Equal(0, mySQLClass.checkIfUserHas(serial, "WelvatroWinASD"));
            Assert.Equal(0, mySQLClass.checkInNetwork(serial, "WelvatroWinASD"));
        }

        [Fact]
        public void StartReadsTheShortDateBackFromTheLongOne()
        {
            // As MainWindow reads the effective date from License.lic.
            DateTime afternoon = new DateTime(2026, 3, 7, 14, 5, 9);
            string expirationDate = mySQLClass.getUSDateTime(afternoon, "long");

            // For 14:05:09 the long form is "3/7/2026 2:05:09 PM". Removing the last 11 characters
            // leaves "3/7/2026". With a two-digit hour a space is left, which Trim removes.
            Assert.Equal(mySQLClass.getUSDateTime(afternoon, "short"), expirationDate.Remove(expirationDate.Length - 11).Trim());
        }

        [Fact]
        public void LicensedProgramsCheckTheDatesOfLicense()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string previous = Environment.CurrentDirectory;
            Directory.CreateDirectory(folder);
            try
            {
                // The current directory is process-wide, so the relative files go into the temp
                // folder and the finally block restores the previous directory.
                Environment.CurrentDirectory = folder;
                DateTime now = DateTime.Now;
                string effectiveDate = mySQLClass.getUSDateTime(now, "long");
                File.WriteAllText("License.lic", effectiveDate);

                writeLcdt(now);
                Assert.Equal(1, helper.checkDatesOfLicense(effectiveDate));

                writeLcdt(now.AddHours(-2));
                Assert.Equal(0, helper.checkDatesOfLicense(effectiveDate));

                File.Delete("lcdt.l2t");
                Assert.Equal(0, helper.checkDatesOfLicense(effectiveDate));
            }
            finally
            {
                Environment.CurrentDirectory = previous;
                Directory.Delete(folder, true);
            }
        }

        // As the Register, Check-In and Check-Out handlers write it.
        static void writeLcdt(DateTime t)
        {
            // Six encoded fields are written, from year down to second, joined by '-' and ending
            // with a newline.
            File.WriteAllText("lcdt.l2t", helper.encodeNumber(t.Year) + "-" + helper.encodeNumber(t.Month) + "-" + helper.encodeNumber(t.Day) + "-" +
                helper.encodeNumber(t.Hour) + "-" + helper.encodeNumber(t.Minute) + "-" + helper.encodeNumber(t.Second) + Environment.NewLine);
        }
    }
}
