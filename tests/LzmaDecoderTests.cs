using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Xunit;

public class LzmaDecoderTests
{
    static readonly byte[] Original = Words();

    // The text that data/words.lzma holds: 6000 bytes of words and short runs picked by a linear
    // congruential generator, so matches and reps of all lengths and distances occur.
    static byte[] Words()
    {
        var words = "range coder literal match window dictionary state length distance slot align bit tree model probability stream marker header size".Split(' ');
        var parts = new List<string>();
        uint x = 1;
        while (string.Join(" ", parts).Length < 6000)
        {
            x = (x * 1103515245 + 12345) & 0x7fffffff;
            var r = x >> 16;
            parts.Add(r % 2 == 1 ? words[r % words.Length] : new string("abcdefgh"[(int)(r % 8)], (int)(1 + r % 4)));
        }
        return Encoding.ASCII.GetBytes(string.Join(" ", parts));
    }

    // Reads an .lzma file as the README shows: 5 property bytes, an 8-byte size, the stream.
    static byte[] Decode(byte[] file)
    {
        var input = new MemoryStream(file);
        var properties = new byte[5];
        input.Read(properties, 0, 5);
        var size = new byte[8];
        input.Read(size, 0, 8);
        var output = new MemoryStream();
        var decoder = new LzmaDecoder();
        decoder.SetProperties(properties);
        decoder.Decode(input, output, BitConverter.ToInt64(size, 0));
        return output.ToArray();
    }

    // words.lzma was made by Python's lzma module with a 4096-byte dictionary, so the window wraps.
    // It ends with the end marker, and its header gives the size as unknown (-1).
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void DecodesTheEncodersBytes(bool knownSize)
    {
        var file = File.ReadAllBytes("data/words.lzma");
        if (knownSize) BitConverter.GetBytes((long)Original.Length).CopyTo(file, 5);
        Assert.Equal(Original, Decode(file));
    }

    [Fact]
    public void RejectsBadProperties()
    {
        var decoder = new LzmaDecoder();
        Assert.Throws<ArgumentException>(() => decoder.SetProperties(new byte[] { 0x5d, 0, 0, 1 }));
        Assert.Throws<ArgumentException>(() => decoder.SetProperties(new byte[] { 225, 0, 0, 1, 0 }));
    }

    [Fact]
    public void RejectsMatchesWithNothingToCopy()
    {
        var header = new byte[] { 0x5d, 0, 0, 1, 0, 0xff, 0xff, 0xff, 0xff, 0xff, 0xff, 0xff, 0xff };
        // The first bit decodes as a match.
        var firstIsMatch = new byte[] { 0, 0xff, 0xff, 0xff, 0xff, 0, 0, 0, 0 };
        // One literal, then a match at a distance beyond that byte.
        var beforeStart = new byte[] { 0, 0x3e, 0x5a, 0x86, 0x2b, 0x58, 0xb1, 0x65, 0x27 };
        foreach (var stream in new[] { firstIsMatch, beforeStart })
        {
            var file = new byte[header.Length + stream.Length];
            header.CopyTo(file, 0);
            stream.CopyTo(file, header.Length);
            Assert.Throws<InvalidDataException>(() => Decode(file));
        }
    }
}
