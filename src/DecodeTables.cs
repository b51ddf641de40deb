/*
 * Holds two uint lookup tables, a byte buffer, a long offset and an int index.
 */
using System.Windows.Forms;

public class DecodeTables
{
	private uint[] keyTable;

	private uint[] valueTable;

	private byte[] buffer;

	private long offset;

	private int index;
}
