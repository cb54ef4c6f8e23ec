using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Sends one call of the game's server API: POST {GAME_SERVER_URL}/{path} with the named arguments
/// as a JSON object, run as a Job, and hands the reply to the callback as an APIResponse.
/// </summary>
public static class ApiRequest
{
	public const int DEFAULT_PORT = 5087;

	/// <summary>
	/// GAME_SERVER_URL, else the server on this machine at its default port.
	/// </summary>
	public static string BaseUrl
	{
		get
		{
			string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
			return (string.IsNullOrEmpty(url) ? "http://127.0.0.1:" + DEFAULT_PORT : url).TrimEnd('/');
		}
	}

	/// <summary>
	/// keysAndValues: name, value, name, value ...
	/// </summary>
	public static Job Post(string path, Action<APIResponse> callback, params object[] keysAndValues)
	{
		Dictionary<string, object> args = new Dictionary<string, object>();
		for (int i = 0; i + 1 < keysAndValues.Length; i += 2)
		{
			args[(string)keysAndValues[i]] = keysAndValues[i + 1];
		}
		string url = BaseUrl + "/" + path;
		Util.Log("[API] " + url);
		return Job.Create(Send(url, SimpleJson.SimpleJson.SerializeObject(args), callback));
	}

	private static IEnumerator Send(string url, string body, Action<APIResponse> callback)
	{
		Dictionary<string, string> headers = new Dictionary<string, string>() { { "Content-Type", "application/json" } };
		WWW www = new WWW(url, Encoding.UTF8.GetBytes(body), headers);
		yield return www;

		// A refused call still carries its reply in the body; only a missing body is a failed request.
		APIResponse response = string.IsNullOrEmpty(www.text) ? APIResponse.FromError(www.error ?? "No reply from " + url) : APIResponse.FromText(www.text);
		if (null != callback)
		{
			callback(response);
		}
	}
}
