using System;
using System.Data.Common;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using Npgsql;
using Net.DalbeTor.SOLLETIX.Datapage.HelperLib;

namespace DBHandler
{
    /// <summary>
    /// The suite's database through plain ADO.NET: SQL Server, or PostgreSQL where the database
    /// option says so. The schema (Schema.sql) is created on the first opening when it is missing.
    /// Each call opens the connection and closes it again.
    /// </summary>
    public partial class DataPageDataContext
    {
        private string _connectionString;
        private DbConnection _connection;
        private bool _schemaChecked;

        public DataPageDataContext(string connectionString)
        {
            _connectionString = connectionString;
        }

        /// <summary>
        /// Set by the callers right after construction; it chooses the engine.
        /// </summary>
        public DPDatabaseOption DatabaseOption { get; set; }

        /// <summary>
        /// Made on first use. Without a database option it is SQL Server, the suite's own engine.
        /// </summary>
        public DbConnection Connection
        {
            get
            {
                if (_connection == null)
                {
                    if (IsPostgreSQL)
                    {
                        _connection = new NpgsqlConnection(_connectionString);
                    }
                    else
                    {
                        _connection = new SqlConnection(_connectionString);
                    }
                }
                return _connection;
            }
        }

        private bool IsPostgreSQL
        {
            get { return DatabaseOption != null && DatabaseOption.DatabaseType == DPDatabaseType.PostgreSQL; }
        }

        /// <summary>
        /// Opens the database (creating the schema when missing); a failure is recorded.
        /// </summary>
        public bool DatabaseIsAvailable()
        {
            try
            {
                Open();
                return true;
            }
            catch (Exception ex)
            {
                ExceptionHandler.ThrowException(ex);
                return false;
            }
            finally
            {
                Connection.Close();
            }
        }

        /// <summary>
        /// The database that the main desktop program uses, as it keeps it in the registry. What is
        /// missing there keeps the default of DPDatabaseOption; a failure is recorded, not thrown.
        /// </summary>
        public static DPDatabaseOption GetDefaultDatabaseOption()
        {
            DPDatabaseOption option = new DPDatabaseOption();
            try
            {
                object databaseType = DPReg.GetRegValue("DatabaseType");
                object connectionParam = DPReg.GetRegValue("ConnectionParam");
                if (databaseType != null)
                {
                    option.DatabaseType = (DPDatabaseType)Enum.Parse(typeof(DPDatabaseType), databaseType.ToString());
                }
                if (connectionParam != null)
                {
                    option.ConnectionParam = connectionParam.ToString();
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ThrowException(ex);
            }
            return option;
        }

        /// <summary>
        /// Finds the part of that name and revision, or adds it; its variables come with it.
        /// </summary>
        public Part RetrievePart(string name, string revision)
        {
            Part part = new Part() { Part_Name = name, Part_Revision = revision };
            Open();
            try
            {
                using (DbCommand command = CreateCommand("SELECT Part_ID FROM Parts WHERE Part_Name = @p0 AND Part_Revision = @p1", name, revision))
                {
                    object id = command.ExecuteScalar();
                    part.Part_ID = (id == null) ? Insert("Parts", "Part_ID", "Part_Name, Part_Revision", name, revision) : Convert.ToInt32(id);
                }
                LoadVariables(part);
            }
            finally
            {
                Connection.Close();
            }
            return part;
        }

        /// <summary>
        /// Adds the part's stored variables to it, in their order; the connection is open.
        /// </summary>
        internal void LoadVariables(Part part)
        {
            using (DbCommand command = CreateCommand("SELECT Variable_ID, Variable_Name, Variable_Axis, Nominal, Plus_Tol, Minus_Tol FROM Variables WHERE Part_ID = @p0 ORDER BY Variable_ID", part.Part_ID))
            using (DbDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    part.Variables.Add(new Variable()
                    {
                        Variable_ID = reader.GetInt32(0),
                        Part = part,
                        Variable_Name = reader.GetString(1),
                        Variable_Axis = reader.GetString(2),
                        Nominal = ReadDouble(reader, 3),
                        Plus_Tol = ReadDouble(reader, 4),
                        Minus_Tol = ReadDouble(reader, 5)
                    });
                }
            }
        }

        /// <summary>
        /// Finds the part's variable of that name and axis, or adds it with the given nominal and
        /// tolerances.
        /// </summary>
        public Variable RetrieveVariable(Part part, string name, string axis, double? nominal, double? plusTol, double? minusTol)
        {
            Variable variable = part.Variables.FirstOrDefault(v => v.Variable_Name == name && v.Variable_Axis == axis);
            if (variable == null)
            {
                variable = new Variable() { Part = part, Variable_Name = name, Variable_Axis = axis, Nominal = nominal, Plus_Tol = plusTol, Minus_Tol = minusTol };
                Open();
                try
                {
                    variable.Variable_ID = Insert("Variables", "Variable_ID", "Part_ID, Variable_Name, Variable_Axis, Nominal, Plus_Tol, Minus_Tol", part.Part_ID, name, axis, nominal, plusTol, minusTol);
                }
                finally
                {
                    Connection.Close();
                }
                part.Variables.Add(variable);
            }
            return variable;
        }

        /// <summary>
        /// Stores the transaction with its values and trace fields.
        /// </summary>
        public void InsertTransaction(Transaction transaction)
        {
            Open();
            try
            {
                transaction.Transaction_ID = Insert("Transactions", "Transaction_ID", "Part_ID, Transaction_Time, Serial_Number", transaction.Part.Part_ID, transaction.Transaction_Time, transaction.Serial_Number);
                foreach (TransactionValue value in transaction.Values)
                {
                    Insert("TransactionValues", null, "Transaction_ID, Variable_ID, Measured", transaction.Transaction_ID, value.Variable.Variable_ID, value.Measured);
                }
                foreach (TraceField field in transaction.TraceFields)
                {
                    Insert("TraceFields", null, "Transaction_ID, TraceField_Name, TraceField_Value", transaction.Transaction_ID, field.TraceField_Name, field.TraceField_Value);
                }
            }
            finally
            {
                Connection.Close();
            }
        }

        /// <summary>
        /// Opens the connection; the first time, the schema is created when it is missing.
        /// </summary>
        internal void Open()
        {
            Connection.Open();
            if (!_schemaChecked)
            {
                CreateSchemaIfMissing();
                _schemaChecked = true;
            }
        }

        /// <summary>
        /// A command whose parameters @p0, @p1, ... take the given values (null as DBNull).
        /// </summary>
        internal DbCommand CreateCommand(string sql, params object[] values)
        {
            DbCommand command = Connection.CreateCommand();
            command.CommandText = sql;
            for (int i = 0; i < values.Length; i++)
            {
                DbParameter parameter = command.CreateParameter();
                parameter.ParameterName = "@p" + i;
                parameter.Value = values[i] ?? DBNull.Value;
                command.Parameters.Add(parameter);
            }
            return command;
        }

        internal static double? ReadDouble(DbDataReader reader, int index)
        {
            return reader.IsDBNull(index) ? (double?)null : reader.GetDouble(index);
        }

        /// <summary>
        /// Inserts one row and returns the identity of idColumn (0 when idColumn is null).
        /// </summary>
        private int Insert(string table, string idColumn, string columns, params object[] values)
        {
            string parameters = string.Join(", ", values.Select((v, i) => "@p" + i));
            string sql;
            if (idColumn == null)
            {
                sql = string.Format("INSERT INTO {0} ({1}) VALUES ({2})", table, columns, parameters);
            }
            else if (IsPostgreSQL)
            {
                sql = string.Format("INSERT INTO {0} ({1}) VALUES ({2}) RETURNING {3}", table, columns, parameters, idColumn);
            }
            else
            {
                sql = string.Format("INSERT INTO {0} ({1}) OUTPUT INSERTED.{3} VALUES ({2})", table, columns, parameters, idColumn);
            }
            using (DbCommand command = CreateCommand(sql, values))
            {
                return Convert.ToInt32(command.ExecuteScalar() ?? 0);
            }
        }

        private void CreateSchemaIfMissing()
        {
            using (DbCommand command = CreateCommand("SELECT COUNT(*) FROM information_schema.tables WHERE LOWER(table_name) = @p0", "parts"))
            {
                if (Convert.ToInt32(command.ExecuteScalar()) > 0)
                {
                    return;
                }
            }
            string schema;
            using (StreamReader reader = new StreamReader(typeof(DataPageDataContext).Assembly.GetManifestResourceStream("DBHandler.Schema.sql")))
            {
                schema = reader.ReadToEnd();
            }
            if (IsPostgreSQL)
            {
                schema = schema.Replace("{ID}", "SERIAL PRIMARY KEY").Replace("{TEXT}", "VARCHAR(255)").Replace("{TIME}", "TIMESTAMP");
            }
            else
            {
                schema = schema.Replace("{ID}", "INT IDENTITY PRIMARY KEY").Replace("{TEXT}", "NVARCHAR(255)").Replace("{TIME}", "DATETIME");
            }
            foreach (string statement in schema.Split(';').Where(s => s.Trim().Length > 0))
            {
                using (DbCommand command = CreateCommand(statement))
                {
                    command.ExecuteNonQuery();
                }
            }
        }
    }
}
