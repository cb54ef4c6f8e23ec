/*
 * A static facade over a single SQLite database file in Unity's persistent data path, plus a
 * settings store and a schema migrator built on it. Every public method forwards to Instance,
 * Settings or Migration, each created on first use. Migration needs both of the others, and
 * Settings needs Instance. The record helpers format table, column and value text straight into
 * SQL statements, so values must arrive already written as SQL literals, for example with string
 * values quoted.
 */
using UnityEngine;
using System.Collections.Generic;

using June.Data;
using June.Data.Sqlite;

namespace June {
	public class Database {		

#region static-variables
		/// <summary>
		/// Application.persistentDataPath is read when the class's static fields initialize, that
		/// is, on the first use of Database.
		/// </summary>
		static readonly string	_SQLITE_CONNECTION_STRING		= Application.persistentDataPath+"/NJDash.db";
		static readonly string	_MYSQL_LOCAL_CONNECTION_STRING	= "Server=localhost;Database=njdash;User ID=db_user;Password=YOUR_DB_PASSWORD;Pooling=false";
		static readonly string	_MYSQL_ONLINE_CONNECTION_STRING	= "Server=db.example;Database=njdash;User ID=db_user;Password=YOUR_DB_PASSWORD;Pooling=false";
		
		/// <summary>
		/// The connection string that Instance passes to SQLiteDatabase.
		/// </summary>
		public static readonly string DATABASE_CONNECTION_STRING	= _SQLITE_CONNECTION_STRING;
		/// <summary>
		/// Passed to the migrator together with Settings as the key for the stored schema version.
		/// </summary>
		private const string DATABASE_VERSION_KEY			= "DB_VER";
		
		/// <summary>
		/// Pairs each schema version number with a schema name for the migrator. Version 1 is the
		/// only entry and equals DATABASE_VERSION_LATEST.
		/// </summary>
		public static readonly List<KeyValuePair<float, string>> DATABASE_VERSIONS = new List<KeyValuePair<float, string>>() {
			new KeyValuePair<float, string>(1f,"DatabaseSchema1")
		};
		
		public static readonly float DATABASE_VERSION_LATEST = 1f;
#endregion		

#region static-singletons
		private static IAbstractDatabase _Instance;
		/// <summary>
		/// Created on first access and reused after that.
		/// </summary>
		public static IAbstractDatabase Instance {
			get {
				if(null == _Instance) {
					_Instance = new SQLiteDatabase(DATABASE_CONNECTION_STRING);
				}
				return _Instance;
			}
		}
		
		private static IDatabaseSetting _Settings;
		public static IDatabaseSetting Settings {
			get {
				if(null == _Settings) {
					// The direct cast requires Instance to be a SQLiteDatabase; any other type
					// makes it throw InvalidCastException.
					_Settings = new SQLiteDatabaseSetting((SQLiteDatabase)Instance);
				}
				return _Settings;
			}
		}
		
		private static IDatabaseMigration _Migration;
		public static IDatabaseMigration Migration {
			get {
				if(null == _Migration) {
					// These casts use as, so objects of other types would reach the migrator as
					// null instead of throwing.
					_Migration = new SQLiteDatabaseMigration(Instance as SQLiteDatabase, Settings as SQLiteDatabaseSetting, DATABASE_VERSIONS, DATABASE_VERSION_KEY, DATABASE_VERSION_LATEST);
				}
				return _Migration;
			}
		}

#endregion
		
#region static-public-methods
		//Encapsulated handles-to-functions of the Instance
		
		public static int ExecuteNonQuery(string sql) {
			return Instance.ExecuteNonQuery(sql);
		}
		
		public static object ExecuteScalar(string sql) {
			return Instance.ExecuteScalar(sql);
		}

		public static T ExecuteScalar<T>(string sql, System.Converter<object, T> converter) {
			return Instance.ExecuteScalar<T>(sql, converter);
		}
		
		public static DataTable ExecuteReader(string sql) {
			return Instance.ExecuteReader(sql);
		}
		
		public static T ExecuteReader<T>(string sql, System.Converter<DataTable, T> converter) {
			return Instance.ExecuteReader<T>(sql, converter);
		}
		
		public static bool CheckIfTableExists(string tableName) {
			return Instance.CheckIfTableExists(tableName);
		}		
		
		//Encapsulated handles-to-functions of the Settings object
		
		public static string GetSettingsValue(string key) {
			return Settings.GetSettingsValue(key);
		}
		
		public static bool SetSettingsValue(string key, string value) {
			return Settings.SetSettingsValue(key, value);
		}

		//Encapsulated handles-to-functions of the Migration object		
		public static float GetCurrentSchemaVersion() {
			return Migration.GetCurrentSchemaVersion();
		}
		
		public static bool IsSchemaUpToDate() {
			return Migration.IsSchemaUpToDate();
		}
		
		public static bool MigrateSchemaToVersion(float versionNo) {
			return Migration.MigrateSchemaToVersion(versionNo);
		}
		
		public static bool MigrateSchemaToLatest() {
			return Migration.MigrateSchemaToLatest();
		}

		public static DataTable GetAllRecords(string tableName) {
			// The identity converter returns the reader's DataTable unchanged.
			return GetAllRecords<DataTable>(tableName, (dt) => dt);
		}

		public static int GetReocrdCount(string tableName) {
			// The COUNT(*) scalar is converted to int through Convert.ToInt32.
			return ExecuteScalar<int>("SELECT COUNT(*) FROM " + tableName, System.Convert.ToInt32);
		}

		public static TResult GetAllRecords<TResult>(string tableName, System.Converter<DataTable, TResult> handler) {
			return ExecuteReader<TResult>("SELECT * FROM " + tableName, handler);
		}

		public static TResult GetRecordById<TResult>(string tableName, int id, System.Converter<DataTable, TResult> handler) {
			// The id is formatted as a bare number in the WHERE clause.
			return GetRecordBy<TResult>(tableName, "id", id.ToString(), handler);
		}

		public static TResult GetRecordBy<TResult>(string tableName, string columnName, string columnValue, System.Converter<DataTable, TResult> handler) {
			// Example: "scores", "level", "3" produce SELECT * FROM scores WHERE level = 3.
			return ExecuteReader<TResult>(string.Format("SELECT * FROM {0} WHERE {1} = {2}", tableName, columnName, columnValue), handler);
		}

		public static TResult GetOrderedRecordBy<TResult>(string tableName, string columnName, string columnValue, string orderByColumn, string orderDirection, System.Converter<DataTable, TResult> handler) {
			// orderDirection is inserted as raw text, e.g. ASC or DESC.
			return ExecuteReader<TResult>(string.Format("SELECT * FROM {0} WHERE {1} = {2} ORDER BY {3} {4}", 
				tableName, columnName, columnValue, orderByColumn, orderDirection), handler);
		}
		
		public static bool UpdateRecord(string tableName, string updateColumnName, string updateColumnValue, int id) {
			// Returns true only when exactly one row changed; 0 or several changed rows give
			// false.
			return 1 == ExecuteNonQuery(string.Format("UPDATE {0} SET {1} = {2} WHERE id = {3}", tableName, updateColumnName, updateColumnValue, id));
		}

		public static bool DeleteRecord(string tableName, int id) {
			// Returns true only when exactly one row was deleted.
			return 1 == ExecuteNonQuery("DELETE FROM "+tableName+" WHERE id = "+id);
		}		
#endregion
		
	}
}
