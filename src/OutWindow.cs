/*
 * The dictionary window of an LZMA decoder: a ring buffer of the bytes written last, from which
 * matches are copied. Filled parts are written to the attached stream when the buffer wraps and on
 * Flush.
 */
using System.IO;

public class OutWindow
{
	private byte[] buffer;

	private uint windowSize;

	private uint pos;

	private uint streamPos;

	private bool isFull;

	private Stream stream;

	/// <summary>
	/// The bytes the window held before the attached stream began.
	/// </summary>
	public uint TotalPos;

	public void SetSize(uint windowSize)
	{
		if (this.windowSize != windowSize)
		{
			this.buffer = new byte[windowSize];
		}
		this.windowSize = windowSize;
		this.pos = 0U;
		this.streamPos = 0U;
		this.isFull = false;
	}

	/// <summary>
	/// A solid stream goes on from the bytes of the one before; otherwise the window starts empty.
	/// </summary>
	public void Attach(Stream stream, bool solid)
	{
		this.ReleaseStream();
		this.stream = stream;
		if (solid)
		{
			this.TotalPos = this.isFull ? this.windowSize : this.pos;
		}
		else
		{
			this.pos = 0U;
			this.streamPos = 0U;
			this.isFull = false;
			this.TotalPos = 0U;
		}
	}

	public void ReleaseStream()
	{
		this.Flush();
		this.stream = null;
	}

	public void Flush()
	{
		uint size = this.pos - this.streamPos;
		if (size == 0U)
		{
			return;
		}
		this.stream.Write(this.buffer, (int)this.streamPos, (int)size);
		if (this.pos >= this.windowSize)
		{
			this.pos = 0U;
			this.isFull = true;
		}
		this.streamPos = this.pos;
	}

	public void PutByte(byte b)
	{
		this.buffer[this.pos++] = b;
		if (this.pos >= this.windowSize)
		{
			this.Flush();
		}
	}

	/// <summary>
	/// Distance 0 is the byte written last.
	/// </summary>
	public byte GetByte(uint distance)
	{
		return this.buffer[this.IndexOf(distance)];
	}

	public void CopyMatch(uint distance, uint len)
	{
		uint p = this.IndexOf(distance);
		for (; len > 0U; len -= 1U)
		{
			if (p >= this.windowSize)
			{
				p = 0U;
			}
			this.buffer[this.pos++] = this.buffer[p++];
			if (this.pos >= this.windowSize)
			{
				this.Flush();
			}
		}
	}

	/// <summary>
	/// The buffer index of the byte at the distance, counting back past the start to the end.
	/// </summary>
	private uint IndexOf(uint distance)
	{
		uint p = this.pos - distance - 1U;
		if (p >= this.windowSize)
		{
			p += this.windowSize;
		}
		return p;
	}
}
