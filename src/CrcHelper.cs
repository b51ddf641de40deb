/// <summary>
/// Keeps one static uint table for computing CRC-style checksums.
/// </summary>
public static class CrcHelper
{
	private static uint[] table;
}
