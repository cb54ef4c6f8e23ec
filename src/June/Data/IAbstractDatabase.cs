using System;

namespace June.Data
{
	//Interface for abstract database object
	public interface IAbstractDatabase 
	{
		//Method to execute non query on database
		int ExecuteNonQuery (string sql);

		//Method to execute scalar on database
		object ExecuteScalar (string sql);

		//Method to execute scalar on database and use converter to 
		//convert returned object to given type
		T ExecuteScalar<T> (string sql,Converter<object,T> converter);

		//Method to execute reader on database
		DataTable ExecuteReader (string sql);

		//Method to execute reader on database and use converter to 
		//convert returned datatable object to given type
		T ExecuteReader<T> (string sql,Converter<DataTable,T> converter);

		//Method to check if given table exists in database
		bool CheckIfTableExists (string tableName);
	}
}
