using System;
using System.Configuration;
using System.Data;
using System.Globalization;
using MySql.Data.MySqlClient;

namespace LicenseManager
{
    //This will hold all queries against the license database
    public class mySQLClass
    {
        /// <summary>
        /// Opens a connection with the "LicenseManager" connection string of App.config.
        /// </summary>
        static MySqlConnection openConnection()
        {
            MySqlConnection connection = new MySqlConnection(ConfigurationManager.ConnectionStrings["LicenseManager"].ConnectionString);
            connection.Open();
            return connection;
        }

        /// <summary>
        /// Module and version names are column names, so they are quoted rather than passed as values.
        /// </summary>
        static string column(string name)
        {
            return "`" + name.Replace("`", "``") + "`";
        }

        /// <summary>
        /// Codes are stored without ':' or spaces, so they are removed from the typed code before comparing.
        /// </summary>
        static MySqlCommand serialCommand(MySqlConnection connection, string sql, string serial, string regCode)
        {
            MySqlCommand command = new MySqlCommand(sql, connection);
            command.Parameters.AddWithValue("@serial", serial);
            command.Parameters.AddWithValue("@regCode", regCode.Replace(":", "").Replace(" ", ""));
            return command;
        }

        public static int CheckRegistrationCode(string serial, string regCode)
        {
            using (MySqlConnection connection = openConnection())
            {
                return Convert.ToInt32(serialCommand(connection, "SELECT COUNT(*) FROM licenses WHERE serial = @serial AND RegCode = @regCode", serial, regCode).ExecuteScalar());
            }
        }

        public static DataTable GetSerialInfo(string serial, string regCode)
        {
            using (MySqlConnection connection = openConnection())
            {
                DataTable table = new DataTable();
                new MySqlDataAdapter(serialCommand(connection, "SELECT * FROM licenses WHERE serial = @serial AND RegCode = @regCode", serial, regCode)).Fill(table);
                return table;
            }
        }

        /// <summary>
        /// Seats of the module that this computer holds for the serial: 0 or 1.
        /// </summary>
        public static int checkIfUserHas(string serial, string module)
        {
            using (MySqlConnection connection = openConnection())
            {
                return checkIfUserHas(connection, null, serial, module);
            }
        }

        static int checkIfUserHas(MySqlConnection connection, MySqlTransaction transaction, string serial, string module)
        {
            return Convert.ToInt32(moduleCommand(connection, transaction, "SELECT COUNT(*) FROM checkouts WHERE serial = @serial AND module = @module AND computer = @computer", serial, module).ExecuteScalar());
        }

        /// <summary>
        /// The serial, the module and this computer's name go in as values.
        /// </summary>
        static MySqlCommand moduleCommand(MySqlConnection connection, MySqlTransaction transaction, string sql, string serial, string module)
        {
            MySqlCommand command = new MySqlCommand(sql, connection, transaction);
            command.Parameters.AddWithValue("@serial", serial);
            command.Parameters.AddWithValue("@module", module);
            command.Parameters.AddWithValue("@computer", Environment.MachineName);
            return command;
        }

        /// <summary>
        /// 5: this computer already holds a seat; 1: a free seat was taken for this computer;
        /// 4: no seat is free, or none is licensed.
        /// </summary>
        public static int checkOutNetwork(string serial, string module)
        {
            using (MySqlConnection connection = openConnection())
            using (MySqlTransaction transaction = connection.BeginTransaction())
            {
                // Locking the license row keeps two computers from taking the last seat at once.
                object seats = moduleCommand(connection, transaction, "SELECT " + column(module) + " FROM licenses WHERE serial = @serial FOR UPDATE", serial, module).ExecuteScalar();
                if (checkIfUserHas(connection, transaction, serial, module) > 0)
                {
                    return 5;
                }
                int taken = Convert.ToInt32(moduleCommand(connection, transaction, "SELECT COUNT(*) FROM checkouts WHERE serial = @serial AND module = @module", serial, module).ExecuteScalar());
                if (taken >= Convert.ToInt32(seats))
                {
                    return 4;
                }
                moduleCommand(connection, transaction, "INSERT INTO checkouts (serial, module, computer) VALUES (@serial, @module, @computer)", serial, module).ExecuteNonQuery();
                transaction.Commit();
                return 1;
            }
        }

        /// <summary>
        /// 1: this computer held a seat of the module and it is now released; else 0.
        /// </summary>
        public static int checkInNetwork(string serial, string module)
        {
            using (MySqlConnection connection = openConnection())
            {
                return (moduleCommand(connection, null, "DELETE FROM checkouts WHERE serial = @serial AND module = @module AND computer = @computer", serial, module).ExecuteNonQuery() > 0) ? 1 : 0;
            }
        }

        /// <summary>
        /// The serial's value in the column named by field: "DWversion" or "DBversion".
        /// </summary>
        public static string getCurrentSoftwareVersion(string serial, string field)
        {
            using (MySqlConnection connection = openConnection())
            {
                return Convert.ToString(moduleCommand(connection, null, "SELECT " + column(field) + " FROM licenses WHERE serial = @serial", serial, field).ExecuteScalar());
            }
        }

        /// <summary>
        /// The value in US form whatever the machine's culture: "long" is date and time, "short" the date.
        /// </summary>
        public static string getUSDateTime(DateTime value, string format)
        {
            return value.ToString((format == "short") ? "M/d/yyyy" : "M/d/yyyy h:mm:ss tt", new CultureInfo("en-US"));
        }
    }
}
