/// <summary>
/// The client's bundle version. DownProgress sends it with the maintenance check and compares it
/// with the version the server answers, so it must parse as a System.Version.
/// </summary>
public static class CurrentBundleVersion
{
	public static readonly string version = "1.0.0";
}
