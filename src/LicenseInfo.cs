/*
 * Describes one serializable license record: build and expiry dates, user details, running time
 * and status.
 */
using System;
using Microsoft.Win32;

[Serializable]
public class LicenseInfo
{
	public DateTime MaxBuild;

	public DateTime Expires;

	public string UserName;

	public byte[] UserData;

	public string EMail;

	public int RunningTime;

	public LicenseStatus State;
}
