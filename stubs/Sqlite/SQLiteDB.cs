// Stands in for the SQLiteDB connection of a Unity SQLite kit, on a Microsoft.Data.Sqlite connection to the database file.
using Sql = Microsoft.Data.Sqlite;

public class SQLiteDB
{
	internal readonly Sql.SqliteConnection m_Connection;

	public SQLiteDB(string path)
	{
		m_Connection = new Sql.SqliteConnection(new Sql.SqliteConnectionStringBuilder() { DataSource = path }.ToString());
	}

	public bool IsOpen
	{
		get { return m_Connection.State == System.Data.ConnectionState.Open; }
	}

	public void Open()
	{
		m_Connection.Open();
	}
}
