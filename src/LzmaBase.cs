/*
 * Holds the LZMA coder state of twelve values and the mapping from a match length to the slot
 * tree that codes its distance.
 */
public static class LzmaBase
{
	/// <summary>
	/// States 0 to 6 follow a literal; 7 to 11 follow a match, a rep match or a one-byte rep.
	/// </summary>
	public struct State
	{
		public uint Index;

		public void Reset()
		{
			this.Index = 0U;
		}

		/// <summary>
		/// After a literal.
		/// </summary>
		public void UpdateLiteral()
		{
			if (this.Index < 4U)
			{
				this.Index = 0U;
			}
			else if (this.Index < 10U)
			{
				this.Index -= 3U;
			}
			else
			{
				this.Index -= 6U;
			}
		}

		/// <summary>
		/// After a one-byte rep.
		/// </summary>
		public void UpdateShortRep()
		{
			this.Index = this.Index < 7U ? 9U : 11U;
		}

		/// <summary>
		/// After a rep match.
		/// </summary>
		public void UpdateRep()
		{
			this.Index = this.Index < 7U ? 8U : 11U;
		}

		/// <summary>
		/// After a match.
		/// </summary>
		public void UpdateMatch()
		{
			this.Index = this.Index < 7U ? 7U : 10U;
		}

		public bool IsLiteralState()
		{
			return this.Index < 7U;
		}
	}

	/// <summary>
	/// Lengths 2, 3 and 4 get trees 0 to 2, and all longer ones tree 3.
	/// </summary>
	public static uint GetLenToPosState(uint len)
	{
		len -= 2U;
		return len < 4U ? len : 3U;
	}
}
