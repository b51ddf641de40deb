/// <summary>
/// Reads from a byte buffer with decode tables, tracking a current position within a fixed length.
/// </summary>
public class ChunkReader
{
	private readonly ByteBuffer buffer;

	private readonly DecodeTables decodeTables;

	private int position;

	private readonly int length;
}
