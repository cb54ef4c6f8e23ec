// Stands in for the SQLite kits' DataTable: the rows a query returned, read off Microsoft.Data.Sqlite.
using System;
using System.Collections.Generic;
using Sql = Microsoft.Data.Sqlite;

public class DataTable : IDisposable
{
	public readonly List<string> Columns = new List<string>();
	public readonly List<Dictionary<string, object>> Rows = new List<Dictionary<string, object>>();

	// Both kits' commands run their SQL through these three.
	internal static int NonQuery(Sql.SqliteConnection connection, string sql)
	{
		using (Sql.SqliteCommand command = Command(connection, sql))
			return command.ExecuteNonQuery();
	}

	internal static object Scalar(Sql.SqliteConnection connection, string sql)
	{
		using (Sql.SqliteCommand command = Command(connection, sql))
		{
			object value = command.ExecuteScalar();
			return value is DBNull ? null : value;
		}
	}

	internal static DataTable Read(Sql.SqliteConnection connection, string sql)
	{
		DataTable table = new DataTable();
		using (Sql.SqliteCommand command = Command(connection, sql))
		using (Sql.SqliteDataReader reader = command.ExecuteReader())
		{
			for (int i = 0; i < reader.FieldCount; i++)
				table.Columns.Add(reader.GetName(i));
			while (reader.Read())
			{
				Dictionary<string, object> row = new Dictionary<string, object>();
				for (int i = 0; i < reader.FieldCount; i++)
					row[table.Columns[i]] = reader.IsDBNull(i) ? null : reader.GetValue(i);
				table.Rows.Add(row);
			}
		}
		return table;
	}

	static Sql.SqliteCommand Command(Sql.SqliteConnection connection, string sql)
	{
		Sql.SqliteCommand command = connection.CreateCommand();
		command.CommandText = sql;
		return command;
	}

	public void Dispose()
	{
		Rows.Clear();
	}
}
