// Stands in for the SqliteCommand of the native (iOS) SQLite kit, run by Microsoft.Data.Sqlite.
using Sql = Microsoft.Data.Sqlite;

public class SqliteCommand
{
	public SqliteDatabase Connection { get; private set; }
	readonly string m_Sql;

	public SqliteCommand(string sql, SqliteDatabase connection)
	{
		Connection = connection;
		m_Sql = sql;
	}

	public int ExecuteNonQuery()
	{
		using (Sql.SqliteCommand cmd = Create())
			return cmd.ExecuteNonQuery();
	}

	public object ExecuteScalar()
	{
		using (Sql.SqliteCommand cmd = Create())
			return DataTable.Scalar(cmd);
	}

	public DataTable ExecuteReader()
	{
		using (Sql.SqliteCommand cmd = Create())
			return DataTable.Read(cmd);
	}

	Sql.SqliteCommand Create()
	{
		Sql.SqliteCommand cmd = Connection.m_Connection.CreateCommand();
		cmd.CommandText = m_Sql;
		return cmd;
	}
}
