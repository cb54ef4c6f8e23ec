namespace June.Data
{
    //Extended interface for database settings
    public interface IDatabaseSettingExt <out TDatabase>  : IDatabaseSetting
        where TDatabase : IAbstractDatabase
    {
        //Database table name
        string TableName { get; }

        //SQL query fomat to create table
        string TableCreateSQL { get; }

        //SQL query format to get value from database
        string GetQueryFormat { get; }

        //SQL query format to set value in database
        string SetQueryFormat { get; }

        //Project database object instance
        TDatabase Database { get; }
    }
}
