/*
 * Runs the same command pattern as the SQLite wrapper, but over SqliteDatabase and SqliteCommand.
 * One SqliteDatabase is created lazily and reused. ExecuteCommand opens it if needed and runs each
 * handler under a lock on the connection. Unlike the SQLite wrapper, the handler form of
 * ExecuteReader disposes the DataTable once the handler returns. The string form instead returns
 * the table undisposed to the caller.
 */
using System;

namespace June.Data.iOS {
  public class NativeSqliteDatabase : June.Data.IAbstractDatabase<SqliteDatabase, SqliteCommand, DataTable> {
    private SqliteDatabase _Database;

    public NativeSqliteDatabase(string defaultConnectionString) : base (defaultConnectionString)
    {
    }

    /// <summary>
    /// Any later connectionString is ignored once _Database is set.
    /// </summary>
    protected override SqliteDatabase GetConnection(string connectionString) {
      if (_Database == null) {
        _Database = new SqliteDatabase(connectionString);
      }

      return _Database;
    }

    public override SqliteCommand GetCommand(string sql, SqliteDatabase conn) {
      // Arguments go in the order sql, connection, the reverse of the SQLiteQuery constructor
      // call.
      return new SqliteCommand(sql, conn);
    }

    public override TResult ExecuteCommand<TResult>(SqliteCommand cmd, Func<SqliteCommand, TResult> handler) {
      if (!cmd.Connection.IsConnectionOpen) {
        cmd.Connection.Open();
      }

      lock (cmd.Connection) {
        return handler.Invoke(cmd);
      }
    }

    public override int ExecuteNonQuery(SqliteCommand command) {
      return ExecuteCommand(command, cmd => {
        return cmd.ExecuteNonQuery();
      });
    }

    public override object ExecuteScalar(SqliteCommand command) {
      return ExecuteCommand(command, cmd => {
        return cmd.ExecuteScalar();
      });
    }

    /// <summary>
    /// The table is disposed as soon as the handler returns, so the handler must copy out whatever
    /// it needs rather than return dt itself.
    /// </summary>
    public override TResult ExecuteReader<TResult>(SqliteCommand command, Converter<DataTable, TResult> handler) {
      return ExecuteCommand(command, cmd => {
        using (DataTable dt = cmd.ExecuteReader()) {
          return handler.Invoke(dt);
        }
      });
    }

    /// <summary>
    /// This form skips the disposing overload, so the caller owns the returned DataTable.
    /// </summary>
    public override DataTable ExecuteReader(string sql) {
      return ExecuteSQL(sql, cmd => {
        return ExecuteCommand(cmd, c => {
          return c.ExecuteReader();
        });
      });
    }

    /// <summary>
    /// Quotes are doubled and null becomes an empty name. The check is true only when COUNT(*)
    /// parses to exactly 1.
    /// </summary>
    public override bool CheckIfTableExists(string tableName) {
      return ExecuteScalar(
        "SELECT COUNT(*) FROM sqlite_master WHERE type='table' AND name='" + (tableName ?? string.Empty).Replace("'", "''") + "'", 
        obj => {
          int result;
          if (obj != null && int.TryParse(obj.ToString(), out result)) {
            return result == 1;
          }
          return false;
        }
      );
    }
  }
}
