/*
 * Groups one application-wide set of readers, indexes and the license validator, reachable through
 * a static Instance field.
 */
using System.Runtime.CompilerServices;

public class AppState
{
	private ChunkReader chunkReader;

	private IdMapping idMapping;

	private CacheIndex cacheIndex;

	private ResourceIndex resourceIndex;

	private LicenseValidator licenseValidator;

	public static readonly AppState Instance;
}
