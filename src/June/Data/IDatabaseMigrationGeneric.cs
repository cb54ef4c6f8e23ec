using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace June.Data
{
	/// <summary>
	/// Schema versions: the applied version is kept in the settings under the version key. Migrating
	/// runs, in order, the SQL of each newer version's schema (a text resource named by the version
	/// list) up to the target, and records each version once it has run.
	/// </summary>
	public abstract class IDatabaseMigration<TDatabase, TSetting> : IDatabaseMigration
		where TDatabase : IAbstractDatabase
		where TSetting : IDatabaseSetting
	{
		protected readonly TDatabase Database;
		protected readonly TSetting Settings;
		protected readonly List<KeyValuePair<float, string>> Versions;
		protected readonly string VersionKey;
		protected readonly float LatestVersion;

		protected IDatabaseMigration(TDatabase database, TSetting settings, List<KeyValuePair<float, string>> versions, string versionKey, float latestVersion)
		{
			Database = database;
			Settings = settings;
			Versions = versions;
			VersionKey = versionKey;
			LatestVersion = latestVersion;
		}

		/// <summary>
		/// 0 when no version was recorded.
		/// </summary>
		public float GetCurrentSchemaVersion()
		{
			float version;
			string stored = Settings.GetSettingsValue(VersionKey);
			return float.TryParse(stored, NumberStyles.Float, CultureInfo.InvariantCulture, out version) ? version : 0f;
		}

		public bool IsSchemaUpToDate()
		{
			return GetCurrentSchemaVersion() >= LatestVersion;
		}

		/// <summary>
		/// False when a schema resource is missing; the versions before it stay applied.
		/// </summary>
		public bool MigrateSchemaToVersion(float versionNo)
		{
			float current = GetCurrentSchemaVersion();
			foreach (KeyValuePair<float, string> version in Versions)
			{
				if (version.Key <= current || version.Key > versionNo)
					continue;
				TextAsset schema = Resources.Load(version.Value) as TextAsset;
				if (schema == null)
					return false;
				Database.ExecuteNonQuery(schema.text);
				Settings.SetSettingsValue(VersionKey, version.Key.ToString(CultureInfo.InvariantCulture));
			}
			return true;
		}

		public bool MigrateSchemaToLatest()
		{
			return MigrateSchemaToVersion(LatestVersion);
		}
	}
}
