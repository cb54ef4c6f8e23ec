/*
 * Gives the generic migration base a SQLite database and a SQLite settings store, and passes the
 * version list, key and latest version through unchanged.
 */
using System.Collections.Generic;

namespace June.Data.Sqlite {
  public class SQLiteDatabaseMigration : IDatabaseMigration<SQLiteDatabase, SQLiteDatabaseSetting> {
    public SQLiteDatabaseMigration(
      SQLiteDatabase database,
      SQLiteDatabaseSetting settings,
      List<KeyValuePair<float, string>> values,
      string key,
      float latestVersion
    ) : base(database, settings, values, key, latestVersion) {
    }
  }
}
