/*
 * Configures the generic settings store to use a two-column key/value table in SQLite. In the SQL
 * templates, {0} stands for the key and {1} for the value.
 */
namespace June.Data.Sqlite {
  public class SQLiteDatabaseSetting : IDatabaseSetting<SQLiteDatabase> {
    const string TABLE_NAME = "settings";
    const string TABLE_CREATE_SQL = "CREATE TABLE " + TABLE_NAME + " ('key' VARCHAR NOT NULL, 'value' VARCHAR NOT NULL)";
    const string TABLE_GET_SQL = "SELECT value FROM " + TABLE_NAME + " WHERE key = '{0}'";
    /// <summary>
    /// Holds two statements: an update of the row with the key, then an insert of the pair. Both
    /// use OR IGNORE conflict handling.
    /// </summary>
    const string TABLE_SET_SQL = "UPDATE OR IGNORE " + TABLE_NAME + " SET value = '{1}' WHERE key = '{0}'; INSERT OR IGNORE INTO " + TABLE_NAME + " (key, value) VALUES ('{0}','{1}');";

    public SQLiteDatabaseSetting(SQLiteDatabase database)
      : base(database, TABLE_NAME, TABLE_CREATE_SQL, TABLE_GET_SQL, TABLE_SET_SQL) {
    }
  }
}
