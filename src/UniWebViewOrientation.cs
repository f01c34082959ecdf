/// <summary>
///   Orientation type for UniWebView.
/// </summary>
public enum UniWebViewOrientation {
  /// <summary>
  /// Portrait
  /// </summary>
	Portrait,
  /// <summary>
  /// Landscape
  /// </summary>
	LandScape
}
