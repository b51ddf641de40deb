/*
 * Holds one byte array of resource data in a single private field.
 */
using System.Security.Cryptography;

public class ResourceBlob
{
	private byte[] data;
}
