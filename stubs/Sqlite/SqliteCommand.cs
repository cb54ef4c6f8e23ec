// Stands in for the SqliteCommand of the native (iOS) SQLite kit, run by Microsoft.Data.Sqlite.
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
		return DataTable.NonQuery(Connection.m_Connection, m_Sql);
	}

	public object ExecuteScalar()
	{
		return DataTable.Scalar(Connection.m_Connection, m_Sql);
	}

	public DataTable ExecuteReader()
	{
		return DataTable.Read(Connection.m_Connection, m_Sql);
	}
}
