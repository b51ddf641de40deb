/// <summary>
/// Keeps two uint lookup tables, a low and a high one, for checksum work.
/// </summary>
internal class ChecksumTables
{
	private uint[] lowTable;

	private uint[] highTable;
}
