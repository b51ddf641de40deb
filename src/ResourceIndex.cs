/// <summary>
/// The resource index that AppState holds.
/// </summary>
public class ResourceIndex
{
}
