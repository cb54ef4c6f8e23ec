// Stands in for the SqliteDatabase connection of the native (iOS) SQLite kit, on a Microsoft.Data.Sqlite connection to the database file.
using Sql = Microsoft.Data.Sqlite;

public class SqliteDatabase
{
	internal readonly Sql.SqliteConnection m_Connection;

	public SqliteDatabase(string path)
	{
		m_Connection = new Sql.SqliteConnection(new Sql.SqliteConnectionStringBuilder() { DataSource = path }.ToString());
	}

	public bool IsConnectionOpen
	{
		get { return m_Connection.State == System.Data.ConnectionState.Open; }
	}

	public void Open()
	{
		m_Connection.Open();
	}
}
