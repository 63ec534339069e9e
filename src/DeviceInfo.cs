/*
 * Serializable record of four device description strings, with no behavior.
 */
using UnityEngine;

[System.Serializable]
public class DeviceInfo
{

	public string guid ;
	public string phoneType;
	public string firmware;
	public string buildNumber;
}
