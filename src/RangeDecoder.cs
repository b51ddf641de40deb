/*
 * Reads the arithmetic-coded input of an LZMA stream. Range and Code start from the first five
 * bytes, and Normalize takes one more byte whenever Range falls below 2^24.
 */
using System.IO;

public class RangeDecoder
{
	private const uint TopValue = 1U << 24;

	internal uint Range;

	internal uint Code;

	private Stream stream;

	public void Init(Stream stream)
	{
		this.stream = stream;
		this.Code = 0U;
		this.Range = uint.MaxValue;
		for (int i = 0; i < 5; i++)
		{
			this.Code = (this.Code << 8) | this.ReadByte();
		}
	}

	internal void Normalize()
	{
		if (this.Range < TopValue)
		{
			this.Code = (this.Code << 8) | this.ReadByte();
			this.Range <<= 8;
		}
	}

	/// <summary>
	/// Reads bits that are coded with a fixed probability of one half, highest bit first.
	/// </summary>
	public uint DecodeDirectBits(int numTotalBits)
	{
		uint result = 0U;
		for (int i = 0; i < numTotalBits; i++)
		{
			this.Range >>= 1;
			uint bit = this.Code >= this.Range ? 1U : 0U;
			if (bit == 1U)
			{
				this.Code -= this.Range;
			}
			result = (result << 1) | bit;
			this.Normalize();
		}
		return result;
	}

	public void Detach()
	{
		this.stream = null;
	}

	private uint ReadByte()
	{
		int b = this.stream.ReadByte();
		if (b < 0)
		{
			throw new EndOfStreamException();
		}
		return (uint)b;
	}
}
