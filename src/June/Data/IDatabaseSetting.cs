namespace June.Data
{
    //Interface for database settings
    public interface IDatabaseSetting 
    {
        //Method to return settings value from database
        string GetSettingsValue (string key);

        //Method to set settings value in database
        bool SetSettingsValue (string key, string value);
    }
}
