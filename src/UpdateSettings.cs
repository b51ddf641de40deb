using System.Net.Http;
using System.Net.Http.Headers;

/// <summary>
/// Holds update settings: version and setup addresses, a key string, connection and retry limits,
/// and one shared HttpClient.
/// </summary>
public class UpdateSettings
{
	private const string VersionUrl = "https://updates.example/jdbox_version.json";

	private const string SetupUrl = "https://downloads.example/JD_BOX_SETUP.exe";

	private const string SecretKey = "YOUR_SECRET_KEY";

	private const int MaxConnections = 8;

	private const int MaxRetries = 3;

	private static readonly HttpClient httpClient;
}
