/*
 * Holds the LZMA coder state of twelve values and the mapping from a match length to the slot
 * tree that codes its distance.
 */
public static class RangeHelper
{
	/// <summary>
	/// States 0 to 6 follow a literal; 7 to 11 follow a match, a rep match or a one-byte rep.
	/// </summary>
	public struct StateCursor
	{
		public uint state;

		public void Reset()
		{
			this.state = 0U;
		}

		/// <summary>
		/// After a literal.
		/// </summary>
		public void StepBack()
		{
			if (this.state < 4U)
			{
				this.state = 0U;
			}
			else if (this.state < 10U)
			{
				this.state -= 3U;
			}
			else
			{
				this.state -= 6U;
			}
		}

		/// <summary>
		/// After a one-byte rep.
		/// </summary>
		public void AdvanceA()
		{
			this.state = this.state < 7U ? 9U : 11U;
		}

		/// <summary>
		/// After a rep match.
		/// </summary>
		public void AdvanceB()
		{
			this.state = this.state < 7U ? 8U : 11U;
		}

		/// <summary>
		/// After a match.
		/// </summary>
		public void AdvanceC()
		{
			this.state = this.state < 7U ? 7U : 10U;
		}

		public bool IsLow()
		{
			return this.state < 7U;
		}
	}

	/// <summary>
	/// Lengths 2, 3 and 4 get trees 0 to 2, and all longer ones tree 3.
	/// </summary>
	public static uint ClampToRange(uint len)
	{
		len -= 2U;
		return len < 4U ? len : 3U;
	}
}
