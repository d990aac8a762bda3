// Stand-in for the System.Data.OleDb members that the pages call: Mono has no OLE DB, and Jet is a
// Windows engine. The SQL is handed on to SQLite (Mono.Data.Sqlite); the database is the file that
// the connection string's Data Source names. Compiled into renneza.dll, so the pages use these types.
namespace System.Data.OleDb
{
	using System.Collections;
	using Mono.Data.Sqlite;

	public class OleDbConnection
	{
		internal SqliteConnection sqlite;

		public OleDbConnection(string connectionString)
		{
			string dataSource = "";
			foreach (string part in connectionString.Split(';'))
			{
				int eq = part.IndexOf('=');
				if (eq > 0 && part.Substring(0, eq).Trim().Equals("Data Source", StringComparison.OrdinalIgnoreCase))
					dataSource = part.Substring(eq + 1).Trim().Replace('\\', '/');
			}
			sqlite = new SqliteConnection("Data Source=" + dataSource + ";FailIfMissing=True");
		}

		public void Open()
		{
			sqlite.Open();
		}

		public void Close()
		{
			sqlite.Close();
		}
	}

	public class OleDbParameterCollection
	{
		internal ArrayList values = new ArrayList();

		/// <summary>Jet binds ? parameters by position, so only the order of the values counts.</summary>
		public void AddWithValue(string parameterName, object value)
		{
			values.Add(value);
		}
	}

	public class OleDbCommand
	{
		private string commandText;
		private OleDbConnection connection;
		private OleDbParameterCollection parameters = new OleDbParameterCollection();

		public OleDbCommand(string cmdText, OleDbConnection connection)
		{
			commandText = cmdText;
			this.connection = connection;
		}

		public OleDbParameterCollection Parameters
		{
			get { return parameters; }
		}

		internal SqliteCommand ToSqlite()
		{
			SqliteCommand command = new SqliteCommand(commandText, connection.sqlite);
			foreach (object value in parameters.values)
				command.Parameters.Add(new SqliteParameter { Value = value });
			return command;
		}

		public int ExecuteNonQuery()
		{
			// Disposed at once, so that a closed connection holds no statement and releases the file.
			using (SqliteCommand command = ToSqlite())
				return command.ExecuteNonQuery();
		}
	}

	public class OleDbDataAdapter
	{
		public OleDbCommand SelectCommand { get; set; }

		public int Fill(DataSet dataSet, string srcTable)
		{
			using (SqliteCommand command = SelectCommand.ToSqlite())
				return new SqliteDataAdapter(command).Fill(dataSet, srcTable);
		}
	}
}
