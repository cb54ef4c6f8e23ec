namespace June.Data
{
	/// <summary>
	/// Key/value settings kept in a table of the database. The table is created on first use; keys
	/// and values have their quotes doubled before they go into the SQL formats.
	/// </summary>
	public abstract class IDatabaseSetting<TDatabase> : IDatabaseSettingExt<TDatabase>
		where TDatabase : IAbstractDatabase
	{
		private bool m_TableChecked;

		protected IDatabaseSetting(TDatabase database, string tableName, string tableCreateSQL, string getQueryFormat, string setQueryFormat)
		{
			Database = database;
			TableName = tableName;
			TableCreateSQL = tableCreateSQL;
			GetQueryFormat = getQueryFormat;
			SetQueryFormat = setQueryFormat;
		}

		public string TableName { get; private set; }
		public string TableCreateSQL { get; private set; }
		public string GetQueryFormat { get; private set; }
		public string SetQueryFormat { get; private set; }
		public TDatabase Database { get; private set; }

		private static string Quote(string text)
		{
			return (text ?? string.Empty).Replace("'", "''");
		}

		private void EnsureTable()
		{
			if (m_TableChecked)
				return;
			if (!Database.CheckIfTableExists(TableName))
				Database.ExecuteNonQuery(TableCreateSQL);
			m_TableChecked = true;
		}

		/// <summary>
		/// Null when the key is not set.
		/// </summary>
		public string GetSettingsValue(string key)
		{
			EnsureTable();
			object value = Database.ExecuteScalar(string.Format(GetQueryFormat, Quote(key)));
			return value == null ? null : value.ToString();
		}

		public bool SetSettingsValue(string key, string value)
		{
			EnsureTable();
			return Database.ExecuteNonQuery(string.Format(SetQueryFormat, Quote(key), Quote(value))) > 0;
		}
	}
}
