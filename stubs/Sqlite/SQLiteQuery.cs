// Stands in for the SQLiteQuery command of a Unity SQLite kit, run by Microsoft.Data.Sqlite.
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
