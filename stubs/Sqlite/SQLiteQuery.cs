// Stands in for the SQLiteQuery command of a Unity SQLite kit, run by Microsoft.Data.Sqlite.
using Sql = Microsoft.Data.Sqlite;

public class SQLiteQuery
{
	public SQLiteDB Connection { get; private set; }
	readonly string m_Sql;

	public SQLiteQuery(SQLiteDB connection, string sql)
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
