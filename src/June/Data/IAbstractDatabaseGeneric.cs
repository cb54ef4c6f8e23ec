using System;

namespace June.Data
{
	/// <summary>
	/// Base of the database wrappers: a subclass supplies the connection and command of its SQLite
	/// kit, and this class runs SQL text on the connection named by the default connection string.
	/// </summary>
	public abstract class IAbstractDatabase<TConnection, TCommand, TTable> : IAbstractDatabase
	{
		protected readonly string DefaultConnectionString;

		protected IAbstractDatabase(string defaultConnectionString)
		{
			DefaultConnectionString = defaultConnectionString;
		}

		protected abstract TConnection GetConnection(string connectionString);

		public abstract TCommand GetCommand(string sql, TConnection connection);

		public abstract TResult ExecuteCommand<TResult>(TCommand command, Func<TCommand, TResult> handler);

		public abstract int ExecuteNonQuery(TCommand command);

		public abstract object ExecuteScalar(TCommand command);

		public abstract TResult ExecuteReader<TResult>(TCommand command, Converter<TTable, TResult> handler);

		public abstract DataTable ExecuteReader(string sql);

		public abstract bool CheckIfTableExists(string tableName);

		public TResult ExecuteSQL<TResult>(string sql, Func<TCommand, TResult> handler)
		{
			return handler(GetCommand(sql, GetConnection(DefaultConnectionString)));
		}

		public int ExecuteNonQuery(string sql)
		{
			return ExecuteSQL(sql, cmd => ExecuteNonQuery(cmd));
		}

		public object ExecuteScalar(string sql)
		{
			return ExecuteSQL(sql, cmd => ExecuteScalar(cmd));
		}

		public virtual TResult ExecuteScalar<TResult>(string sql, Converter<object, TResult> converter)
		{
			return converter(ExecuteScalar(sql));
		}

		public TResult ExecuteReader<TResult>(string sql, Converter<DataTable, TResult> converter)
		{
			return converter(ExecuteReader(sql));
		}
	}
}
