/// <summary>
/// Decodes a symbol of a fixed number of bits through a binary tree of bit models, in which model
/// 1 is the root and the children of model m are 2m and 2m + 1.
/// </summary>
public struct BitTreeDecoder
{
	private readonly BitModel[] models;

	private readonly int numBitLevels;

	public BitTreeDecoder(int numBitLevels)
	{
		this.numBitLevels = numBitLevels;
		this.models = new BitModel[1 << numBitLevels];
	}

	public void Init()
	{
		for (int i = 1; i < 1 << this.numBitLevels; i++)
		{
			this.models[i].Reset();
		}
	}

	/// <summary>
	/// Reads the bits from the highest to the lowest.
	/// </summary>
	public uint DecodeTree(RangeDecoder rangeDecoder)
	{
		uint m = 1U;
		for (int i = 0; i < this.numBitLevels; i++)
		{
			m = (m << 1) + this.models[(int)m].Decode(rangeDecoder);
		}
		return m - (1U << this.numBitLevels);
	}

	/// <summary>
	/// Reads the bits from the lowest to the highest, as the align bits are coded.
	/// </summary>
	public uint Decode(RangeDecoder rangeDecoder)
	{
		return BitTreeDecoder.ReverseDecode(this.models, 0U, rangeDecoder, this.numBitLevels);
	}

	public static uint ReverseDecode(BitModel[] models, uint startIndex, RangeDecoder rangeDecoder, int numBitLevels)
	{
		uint m = 1U;
		uint symbol = 0U;
		for (int i = 0; i < numBitLevels; i++)
		{
			uint bit = models[(int)(startIndex + m)].Decode(rangeDecoder);
			m = (m << 1) + bit;
			symbol |= bit << i;
		}
		return symbol;
	}
}
