/// <summary>
/// Wraps a single byte array as the buffer type used by other classes.
/// </summary>
public class ByteBuffer
{
	private byte[] data;
}
