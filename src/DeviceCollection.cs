/*
 * Collection of Device records with lookups by id alone or by id together with type.
 */
using System.Linq;
using SimpleJson;

public class DeviceCollection : BaseCollection<Device>
{

	public DeviceCollection(JsonArray devices)
		: base(devices, d => new Device(d))
	{
	}

	public bool IsDevicePresent(string deviceId)
	{
		// Matches the id exactly, with letter case significant.
		return _Items.Any(d => d.Id == deviceId);
	}

	public bool IsDevicePresent(string deviceType, string deviceId)
	{
		// Both id and type are compared ignoring case, so "ABC" matches "abc".
		return _Items.Any(d => string.Compare(d.Id, deviceId, true) == 0 && string.Compare(d.Type, deviceType, true) == 0);
	}

	public Device GetDeviceById(string deviceId)
	{
		// Returns null when no device has this id; otherwise the first match wins.
		return _Items.FirstOrDefault(d => d.Id == deviceId);
	}

	public override string ToString()
	{
		string strDevCol = string.Format("[DeviceCollection: Count={0}]\n", Count);
		if(_Items != null)
		{
			for(var i = 0; i < _Items.Length; i++)
			{
				// Entries are numbered from 1.
				strDevCol += string.Format("{0}. {1}\n", i + 1, _Items[i].ToString());
			}
		}
		return strDevCol;
	}
}
