/*
 * Lists license check results; Success is 0 and each other member is a distinct power of two.
 */
using System;

[Serializable]
public enum LicenseStatus
{
	Success,
	DateExpired = 8,
	Blacklisted = 4,
	Invalid = 2,
	BadHwid = 32,
	RunningTimeOver = 16,
	MaxBuildExpired = 64,
	Corrupted = 1
}
