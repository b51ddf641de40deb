/*
 * Maps string names to uint values through one dictionary field.
 */
using System.Collections.Generic;
using System.Windows.Forms;

public class NameTable
{
	private readonly Dictionary<string, uint> entries;
}
