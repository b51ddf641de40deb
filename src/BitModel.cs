/// <summary>
/// One adaptive bit probability of the LZMA range coder. The probability of a 0 bit is held in 11
/// bits, starts at one half, and moves 1/32 of the way toward each decoded bit.
/// </summary>
public struct BitModel
{
	private const int NumBitModelTotalBits = 11;

	private const uint BitModelTotal = 1U << NumBitModelTotalBits;

	private const int NumMoveBits = 5;

	private uint prob;

	public void Reset()
	{
		this.prob = BitModelTotal >> 1;
	}

	public uint Decode(RangeDecoder rangeDecoder)
	{
		uint bound = (rangeDecoder.Range >> NumBitModelTotalBits) * this.prob;
		uint bit;
		if (rangeDecoder.Code < bound)
		{
			rangeDecoder.Range = bound;
			this.prob += (BitModelTotal - this.prob) >> NumMoveBits;
			bit = 0U;
		}
		else
		{
			rangeDecoder.Range -= bound;
			rangeDecoder.Code -= bound;
			this.prob -= this.prob >> NumMoveBits;
			bit = 1U;
		}
		rangeDecoder.Normalize();
		return bit;
	}
}
