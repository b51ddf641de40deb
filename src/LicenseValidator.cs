/*
 * Declares license-check state: two byte buffers, a checksum, a hash, a counter, a capacity, a
 * lock object and a LicenseStatus. Nested ServerConfig holds a key and server id,
 * SignedServerConfig adds a signature as text and bytes, and CertificateCallbacks holds a static
 * certificate validation callback.
 */
using System;
using System.Net.NetworkInformation;
using System.Net.Security;
using System.Security.Cryptography;
using Microsoft.Win32;

public class LicenseValidator
{
	private ByteBuffer primaryBuffer;

	private ulong checksum;

	private LicenseStatus status;

	private uint hash;

	private readonly int capacity;

	private readonly object syncRoot;

	private int counter;

	private readonly ByteBuffer secondaryBuffer;

	public class SignedServerConfig : LicenseValidator.ServerConfig
	{
		private string signature;

		private byte[] signatureData;
	}

	public class ServerConfig
	{
		private string configKey;

		private string serverId;

		[Serializable]
		internal sealed class CertificateCallbacks
		{
			public static RemoteCertificateValidationCallback ValidationCallback;

			public static readonly LicenseValidator.ServerConfig.CertificateCallbacks Instance;
		}
	}
}
