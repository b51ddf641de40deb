/// <summary>
/// The cache index that AppState holds.
/// </summary>
public class CacheIndex
{
}
