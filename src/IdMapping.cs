/*
 * Maps uint keys to uint values in a dictionary, alongside a fixed seed value.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

public class IdMapping
{
	private readonly uint seed;

	private readonly Dictionary<uint, uint> map;
}
