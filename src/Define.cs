/// <summary>
/// Shared definitions that Auto, BigShut and Dig import with "using static"; none are read yet.
/// </summary>
public static class Define
{
}
