// Stands in for the Facebook Unity SDK's delegate and enum types.
namespace Facebook.Unity
{
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public delegate void InitDelegate();

	public enum HttpMethod
	{
		GET,
		POST,
		DELETE
	}
}
