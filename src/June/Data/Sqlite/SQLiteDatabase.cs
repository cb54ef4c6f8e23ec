/*
 * Wraps one shared SQLiteDB connection as an IAbstractDatabase of SQLiteDB, SQLiteQuery and
 * DataTable. GetConnection builds the connection on first use and reuses it. GetCommand binds SQL
 * text to it. Every execute method funnels through ExecuteCommand, which opens the connection if
 * needed and then runs the work while holding a lock on that connection. Queries hand back a
 * DataTable.
 */
using System;

namespace June.Data.Sqlite {
  public class SQLiteDatabase : June.Data.IAbstractDatabase<SQLiteDB, SQLiteQuery, DataTable> {
    /// <summary>
    /// Created lazily by GetConnection and reused for the life of this instance.
    /// </summary>
    private SQLiteDB _Connection;

    public SQLiteDatabase(string defaultConnectionString) : base (defaultConnectionString)
    {
    }

    /// <summary>
    /// Once a connection exists, later connectionString arguments are ignored and the cached one is
    /// returned.
    /// </summary>
    protected override SQLiteDB GetConnection(string connectionString) {
      if (_Connection == null) {
        _Connection = new SQLiteDB(connectionString);
      }

      return _Connection;
    }

    public override SQLiteQuery GetCommand(string sql, SQLiteDB conn) {
      return new SQLiteQuery(conn, sql);
    }

    /// <summary>
    /// The connection is opened before the lock is taken, and the handler runs under a lock on the
    /// connection object. Handlers on commands that share a connection therefore run one at a time.
    /// </summary>
    public override TResult ExecuteCommand<TResult>(SQLiteQuery cmd, Func<SQLiteQuery, TResult> handler) {
      if (!cmd.Connection.IsOpen) {
        cmd.Connection.Open();
      }

      lock (cmd.Connection) {
        return handler.Invoke(cmd);
      }
    }

    public override int ExecuteNonQuery(SQLiteQuery command) {
      return ExecuteCommand(command, cmd => {
        return cmd.ExecuteNonQuery();
      });
    }

    public override object ExecuteScalar(SQLiteQuery command) {
      return ExecuteCommand(command, cmd => {
        return cmd.ExecuteScalar();
      });
    }

    public override TResult ExecuteScalar<TResult>(string sql, Converter<object, TResult> converter) {
      return converter(ExecuteScalar(sql));
    }

    /// <summary>
    /// The DataTable is passed straight to the handler and is not disposed here.
    /// </summary>
    public override TResult ExecuteReader<TResult>(SQLiteQuery command, Converter<DataTable, TResult> handler) {
      return ExecuteCommand(command, cmd => {
        DataTable dt = cmd.ExecuteReader();
        return handler.Invoke(dt);
      });
    }

    /// <summary>
    /// The identity converter returns the DataTable itself to the caller.
    /// </summary>
    public override DataTable ExecuteReader(string sql) {
      return ExecuteSQL(sql, cmd => {
        return ExecuteReader(cmd, dt => {
          return dt;
        });
      });
    }

    /// <summary>
    /// Single quotes in the name are doubled, so o'neil becomes 'o''neil', and null becomes an
    /// empty name. The check is true only if the parsed count is exactly 1; a null or unparsable
    /// result gives false.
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
