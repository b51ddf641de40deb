/*
 * Decodes an LZMA stream. SetProperties reads the five property bytes and sizes the dictionary
 * window, the literal coder table and the length coders. It must run before Decode, because until
 * then no literal coders or per-state length trees exist. Decode resets every probability model
 * through Init, reads bits from the range decoder, and writes literal bytes and copied matches
 * into the output window. It stops when outSize bytes exist or the end marker arrives. The nested
 * LenDecoder and LiteralDecoder keep their own adaptive models, which Init resets for each stream
 * while their allocation persists between calls.
 */
using System;
using System.IO;

public class LzmaDecoder
{
	/// <summary>
	/// The window changes only when the size differs. dictionarySizeCheck keeps at least 1 for the
	/// distance test in Decode, and the window gets at least 4096 bytes.
	/// </summary>
	private void SetDictionarySize(uint dictSize)
	{
		if (this.dictionarySize != dictSize)
		{
			this.dictionarySize = dictSize;
			this.dictionarySizeCheck = Math.Max(this.dictionarySize, 1U);
			uint windowSize = Math.Max(this.dictionarySizeCheck, 4096U);
			this.outWindow.SetSize(windowSize);
		}
	}

	public void SetProperties(byte[] properties)
	{
		if (properties.Length < 5)
		{
			throw new ArgumentException();
		}
		// The first byte packs three values as lc + 9 * (lp + 5 * pb). For 93, lc = 93 % 9 = 3, 93
		// / 9 = 10, lp = 10 % 5 = 0 and pb = 10 / 5 = 2.
		int literalContextBits = properties[0] % 9;
		int remainder = properties[0] / 9;
		int literalPosBits = remainder % 5;
		int posStateBits = remainder / 5;
		if (posStateBits > 4)
		{
			throw new ArgumentException();
		}
		// Bytes 1 to 4 form the dictionary size in little-endian order, so the bytes 0, 0, 16, 0
		// give 16 << 16 = 1 << 20.
		uint dictSize = 0U;
		for (int i = 0; i < 4; i++)
		{
			dictSize += (uint)properties[1 + i] << i * 8;
		}
		this.SetDictionarySize(dictSize);
		this.SetLiteralProperties(literalPosBits, literalContextBits);
		this.SetPosBitsProperties(posStateBits);
	}

	private void SetLiteralProperties(int literalPosBits, int literalContextBits)
	{
		if (literalPosBits > 8)
		{
			throw new ArgumentException();
		}
		if (literalContextBits > 8)
		{
			throw new ArgumentException();
		}
		this.literalDecoder.Create(literalPosBits, literalContextBits);
	}

	/// <summary>
	/// outSize is read as unsigned, so -1 becomes the largest ulong, and decoding then stops only
	/// at the end marker or on bad data.
	/// </summary>
	public void Decode(Stream inStream, Stream outStream, long outSize)
	{
		this.Init(inStream, outStream);
		LzmaBase.State state = default(LzmaBase.State);
		state.Reset();
		uint rep0 = 0U;
		uint rep1 = 0U;
		uint rep2 = 0U;
		uint rep3 = 0U;
		ulong nowPos = 0UL;
		ulong totalSize = (ulong)outSize;
		// The first symbol must be a literal, since no earlier output exists to copy from, so a
		// match bit here is rejected. It is decoded with position 0 and previous byte 0.
		if (nowPos < totalSize)
		{
			if (this.isMatchDecoders[state.Index << 4].Decode(this.rangeDecoder) > 0U)
			{
				throw new InvalidDataException();
			}
			state.UpdateLiteral();
			this.outWindow.PutByte(this.literalDecoder.DecodeNormal(this.rangeDecoder, 0U, 0));
			nowPos += 1UL;
		}
		for (; ; )
		{
			if (nowPos >= totalSize)
			{
				break;
			}
			// posState picks among 1 << pb position contexts: with pb = 2 the mask is 3, so
			// position 6 uses context 2. Match models are indexed by state * 16 + posState, the
			// layout Init resets for 12 states.
			uint posState = (uint)nowPos & this.posStateMask;
			if (this.isMatchDecoders[(state.Index << 4) + posState].Decode(this.rangeDecoder) == 0U)
			{
				byte prevByte = this.outWindow.GetByte(0U);
				byte b2;
				// When state.IsLiteralState() is false, the literal is decoded against the byte at
				// distance rep0 as a guide. Otherwise only the previous byte selects the coder.
				if (!state.IsLiteralState())
				{
					b2 = this.literalDecoder.DecodeMatched(this.rangeDecoder, (uint)nowPos, prevByte, this.outWindow.GetByte(rep0));
				}
				else
				{
					b2 = this.literalDecoder.DecodeNormal(this.rangeDecoder, (uint)nowPos, prevByte);
				}
				this.outWindow.PutByte(b2);
				state.UpdateLiteral();
				nowPos += 1UL;
			}
			else
			{
				uint len;
				// A rep match reuses one of the four remembered distances instead of decoding a
				// new one.
				if (this.isRepDecoders[state.Index].Decode(this.rangeDecoder) == 1U)
				{
					if (this.isRepG0Decoders[state.Index].Decode(this.rangeDecoder) == 0U)
					{
						// A zero bit here means one byte is copied from distance rep0. The loop
						// continues straight to the next symbol, skipping the length decode and
						// the distance check below.
						if (this.isRep0LongDecoders[(state.Index << 4) + posState].Decode(this.rangeDecoder) == 0U)
						{
							state.UpdateShortRep();
							this.outWindow.PutByte(this.outWindow.GetByte(rep0));
							nowPos += 1UL;
							continue;
						}
					}
					else
					{
						// The chosen older distance moves to rep0 and those in front of it shift
						// back one slot. Choosing rep2 gives rep0 = old rep2, rep1 = old rep0,
						// rep2 = old rep1, with rep3 unchanged.
						uint distance;
						if (this.isRepG1Decoders[state.Index].Decode(this.rangeDecoder) == 0U)
						{
							distance = rep1;
						}
						else
						{
							if (this.isRepG2Decoders[state.Index].Decode(this.rangeDecoder) == 0U)
							{
								distance = rep2;
							}
							else
							{
								distance = rep3;
								rep3 = rep2;
							}
							rep2 = rep1;
						}
						rep1 = rep0;
						rep0 = distance;
					}
					// Lengths decode as 0 to 271, so the copy length is 2 to 273.
					len = this.repLenDecoder.DecodeLength(this.rangeDecoder, posState) + 2U;
					state.UpdateRep();
				}
				else
				{
					// A new distance pushes the history back one slot, dropping the old rep3,
					// before rep0 is overwritten below.
					rep3 = rep2;
					rep2 = rep1;
					rep1 = rep0;
					len = 2U + this.lenDecoder.DecodeLength(this.rangeDecoder, posState);
					state.UpdateMatch();
					// The slot tree is chosen from len through GetLenToPosState. The array holds four
					// trees, so that index must be 0 to 3, and each 6-bit tree gives slots 0 to
					// 63.
					uint posSlot = this.posSlotDecoders[LzmaBase.GetLenToPosState(len)].DecodeTree(this.rangeDecoder);
					if (posSlot >= 4U)
					{
						// Slots 0 to 3 are the distance itself, while higher slots build a base
						// from the slot. For slot 9, numDirectBits = 3 and rep0 = 3 << 3 = 24, and
						// 3 more bits add 0 to 7, covering 24 to 31.
						int numDirectBits = (int)((posSlot >> 1) - 1U);
						rep0 = (2U | (posSlot & 1U)) << numDirectBits;
						if (posSlot < 14U)
						{
							// Slots below 14 read their extra bits through the shared posDecoders
							// models, starting at offset rep0 - posSlot - 1, which is 14 for slot
							// 9.
							rep0 += BitTreeDecoder.ReverseDecode(this.posDecoders, rep0 - posSlot - 1U, this.rangeDecoder, numDirectBits);
						}
						else
						{
							// Larger slots read all but the lowest 4 extra bits as direct bits and
							// the last 4 through posAlignDecoder. Slot 14 has base 2 << 6 = 128,
							// then 2 direct bits shifted left by 4 and 4 aligned bits.
							rep0 += this.rangeDecoder.DecodeDirectBits(numDirectBits - 4) << 4;
							rep0 += this.posAlignDecoder.Decode(this.rangeDecoder);
						}
					}
					else
					{
						rep0 = posSlot;
					}
				}
				// A distance reaching past the bytes produced so far, or past the dictionary, is
				// invalid. The all-ones value is the exception: it marks the end of the stream and
				// ends the loop.
				if (rep0 >= this.outWindow.TotalPos + nowPos || rep0 >= this.dictionarySizeCheck)
				{
					if (rep0 == uint.MaxValue)
					{
						break;
					}
					throw new InvalidDataException();
				}
				else
				{
					this.outWindow.CopyMatch(rep0, len);
					// nowPos grows by the whole match length, so the loop ends once it reaches or
					// passes totalSize.
					nowPos += len;
				}
			}
		}
		this.outWindow.Flush();
		this.outWindow.ReleaseStream();
		this.rangeDecoder.Detach();
	}

	/// <summary>
	/// Resets every model to its start value so each Decode call starts fresh. Only posState
	/// columns up to posStateMask are reset, which are the only ones Decode reads.
	/// </summary>
	private void Init(Stream inStream, Stream outStream)
	{
		this.rangeDecoder.Init(inStream);
		this.outWindow.Attach(outStream, false);
		uint i = 0U;
		while (i < 12U)
		{
			uint j = 0U;
			while (j <= this.posStateMask)
			{
				uint index = (i << 4) + j;
				this.isMatchDecoders[index].Reset();
				this.isRep0LongDecoders[index].Reset();
				j += 1U;
			}
			this.isRepDecoders[i].Reset();
			this.isRepG0Decoders[i].Reset();
			this.isRepG1Decoders[i].Reset();
			this.isRepG2Decoders[i].Reset();
			i += 1U;
		}
		this.literalDecoder.InitAll();
		i = 0U;
		while (i < 4U)
		{
			this.posSlotDecoders[i].Init();
			i += 1U;
		}
		i = 0U;
		while (i < 114U)
		{
			this.posDecoders[i].Reset();
			i += 1U;
		}
		this.lenDecoder.InitProbs();
		this.repLenDecoder.InitProbs();
		this.posAlignDecoder.Init();
	}

	/// <summary>
	/// posStateMask becomes (1 &lt;&lt; posBits) - 1, so pb = 2 gives 4 position states and mask 3.
	/// Both length decoders get trees for that many states.
	/// </summary>
	private void SetPosBitsProperties(int posBits)
	{
		if (posBits > 4)
		{
			throw new ArgumentException();
		}
		uint numPosStates = 1U << posBits;
		this.lenDecoder.Expand(numPosStates);
		this.repLenDecoder.Expand(numPosStates);
		this.posStateMask = numPosStates - 1U;
	}

	/// <summary>
	/// All model arrays are allocated once here and reused by every Decode. The 192 match entries
	/// cover 12 states times 16 position states.
	/// </summary>
	public LzmaDecoder()
	{
		this.flags = 1U;
		this.outWindow = new OutWindow();
		this.rangeDecoder = new RangeDecoder();
		this.isMatchDecoders = new BitModel[192];
		this.isRepDecoders = new BitModel[12];
		this.isRepG0Decoders = new BitModel[12];
		this.isRepG1Decoders = new BitModel[12];
		this.isRepG2Decoders = new BitModel[12];
		this.isRep0LongDecoders = new BitModel[192];
		this.posSlotDecoders = new BitTreeDecoder[4];
		this.posDecoders = new BitModel[114];
		this.posAlignDecoder = new BitTreeDecoder(4);
		this.lenDecoder = new LenDecoder();
		this.repLenDecoder = new LenDecoder();
		this.literalDecoder = new LiteralDecoder();
		this.dictionarySize = uint.MaxValue;
		for (int i = 0; i < 4; i++)
		{
			this.posSlotDecoders[i] = new BitTreeDecoder(6);
		}
	}

	private readonly BitModel[] isRep0LongDecoders;

	private readonly RangeDecoder rangeDecoder;

	private readonly BitModel[] posDecoders;

	private readonly BitModel[] isRepDecoders;

	private uint posStateMask;

	private readonly OutWindow outWindow;

	private readonly LiteralDecoder literalDecoder;

	private readonly BitModel[] isRepG0Decoders;

	private readonly LenDecoder repLenDecoder;

	private uint dictionarySize;

	private readonly BitModel[] isMatchDecoders;

	private readonly BitModel[] isRepG2Decoders;

	private readonly BitTreeDecoder[] posSlotDecoders;

	private uint dictionarySizeCheck;

	private BitTreeDecoder posAlignDecoder;

	private readonly LenDecoder lenDecoder;

	private readonly BitModel[] isRepG1Decoders;

	private uint flags;

	/// <summary>
	/// Decodes a length in three ranges. A choice bit of 0 uses a 3-bit tree per position state (0
	/// to 7). Otherwise choice2 of 0 uses another 3-bit tree offset by 8 (8 to 15), and choice2 of
	/// 1 uses one shared 8-bit tree offset by 16 (16 to 271).
	/// </summary>
	private class LenDecoder
	{
		public LenDecoder()
		{
			this.lowCoders = new BitTreeDecoder[16];
			this.midCoders = new BitTreeDecoder[16];
			this.highCoder = new BitTreeDecoder(8);
		}

		public void InitProbs()
		{
			this.choice.Reset();
			for (uint i = 0U; i < this.numPosStates; i += 1U)
			{
				this.lowCoders[i].Init();
				this.midCoders[i].Init();
			}
			this.choice2.Reset();
			this.highCoder.Init();
		}

		public uint DecodeLength(RangeDecoder rangeDecoder, uint posState)
		{
			uint result;
			if (this.choice.Decode(rangeDecoder) == 0U)
			{
				result = this.lowCoders[posState].DecodeTree(rangeDecoder);
			}
			else
			{
				uint symbol = 8U;
				if (this.choice2.Decode(rangeDecoder) == 0U)
				{
					symbol += this.midCoders[posState].DecodeTree(rangeDecoder);
				}
				else
				{
					symbol += 8U;
					symbol += this.highCoder.DecodeTree(rangeDecoder);
				}
				result = symbol;
			}
			return result;
		}

		/// <summary>
		/// Creates trees only for states from the current count up to the new one, so existing
		/// trees are kept. At most 16 fit the arrays.
		/// </summary>
		public void Expand(uint numPosStatesNew)
		{
			for (uint i = this.numPosStates; i < numPosStatesNew; i += 1U)
			{
				this.lowCoders[i] = new BitTreeDecoder(3);
				this.midCoders[i] = new BitTreeDecoder(3);
			}
			this.numPosStates = numPosStatesNew;
		}

		private readonly BitTreeDecoder[] midCoders;

		private BitModel choice2;

		private BitTreeDecoder highCoder;

		private uint numPosStates;

		private readonly BitTreeDecoder[] lowCoders;

		private BitModel choice;
	}

	/// <summary>
	/// Holds 1 &lt;&lt; (lc + lp) literal coders, chosen by the low lp bits of the position and the
	/// top lc bits of the previous byte.
	/// </summary>
	private class LiteralDecoder
	{
		public void InitAll()
		{
			uint count = 1U << this.numPrevBits + this.numPosBits;
			for (uint i = 0U; i < count; i += 1U)
			{
				this.coders[i].Reset();
			}
		}

		private uint GetState(uint pos, byte prevByte)
		{
			// With lc = 3 and lp = 0, prevByte 200 gives 200 >> 5 = 6, so coder 6 of 8 is used.
			return ((pos & this.posMask) << this.numPrevBits) + (uint)(prevByte >> 8 - this.numPrevBits);
		}

		public void Create(int numPosBits, int numPrevBits)
		{
			// Existing coders are kept when both bit counts are unchanged, so a repeated
			// SetProperties with the same settings does not reallocate.
			if (!(this.coders != null && this.numPrevBits == numPrevBits && this.numPosBits == numPosBits))
			{
				this.numPosBits = numPosBits;
				this.posMask = (1U << numPosBits) - 1U;
				this.numPrevBits = numPrevBits;
				uint count = 1U << this.numPrevBits + this.numPosBits;
				this.coders = new LiteralCoder[count];
				for (uint i = 0U; i < count; i += 1U)
				{
					// Allocate is called on the array element itself, so the struct stored in the
					// array receives its model array.
					this.coders[i].Allocate();
				}
			}
		}

		public byte DecodeNormal(RangeDecoder rangeDecoder, uint pos, byte prevByte)
		{
			return this.coders[this.GetState(pos, prevByte)].DecodeSymbol(rangeDecoder);
		}

		public byte DecodeMatched(RangeDecoder rangeDecoder, uint pos, byte prevByte, byte matchByte)
		{
			return this.coders[this.GetState(pos, prevByte)].DecodeMatchedSymbol(rangeDecoder, matchByte);
		}

		private LiteralCoder[] coders;

		private int numPrevBits;

		private uint posMask;

		private int numPosBits;

		private uint flags = 1U;

		/// <summary>
		/// Each coder has 768 bit models. Entries 1 to 255 form the plain 8-bit tree, and the
		/// blocks from 256 and 512 serve while decoding follows a match byte whose current bit is 0
		/// or 1.
		/// </summary>
		internal struct LiteralCoder
		{
			public void Reset()
			{
				for (int i = 0; i < 768; i++)
				{
					this.models[i].Reset();
				}
			}

			public byte DecodeSymbol(RangeDecoder rangeDecoder)
			{
				// symbol starts at 1 and gains one bit per step, so after 8 bits it lies in 256 to
				// 511 and the cast keeps the low 8 bits.
				uint symbol = 1U;
				do
				{
					symbol = (symbol << 1 | this.models[symbol].Decode(rangeDecoder));
				}
				while (symbol < 256U);
				return (byte)symbol;
			}

			public byte DecodeMatchedSymbol(RangeDecoder rangeDecoder, byte matchByte)
			{
				uint symbol = 1U;
				do
				{
					// Bits are taken from the match byte's top bit down. Once a decoded bit
					// differs, the rest of the byte uses the plain models.
					uint matchBit = (uint)(matchByte >> 7 & 1);
					matchByte <<= 1;
					uint bit = this.models[(1 + matchBit << 8) + symbol].Decode(rangeDecoder);
					symbol = (symbol << 1 | bit);
					if (matchBit != bit)
					{
						while (symbol < 256U)
						{
							symbol = (symbol << 1 | this.models[symbol].Decode(rangeDecoder));
						}
						break;
					}
				}
				while (symbol < 256U);
				return (byte)symbol;
			}

			public void Allocate()
			{
				this.models = new BitModel[768];
			}

			private BitModel[] models;
		}
	}
}
