namespace June.Data
{
	//Interface for schema migration
	public interface IDatabaseMigration 
	{
		//Method to get current schema version of database
		float GetCurrentSchemaVersion ();

		//Method to check if schema is up to date
		bool IsSchemaUpToDate ();

		//Method to migrate database schema to given version
		bool MigrateSchemaToVersion (float versionNo);

		//Method to migrate database schema to latest version
		bool MigrateSchemaToLatest ();
	}
}
