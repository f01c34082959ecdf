// Stand-in for the UniWebView plug-in (UniWebView, UniWebViewEdgeInsets): keeps the settings it
// is given and shows nothing; Load finishes at once and raises OnLoadComplete with success.
using UnityEngine;

public class UniWebViewEdgeInsets
{
	public int top;
	public int left;
	public int bottom;
	public int right;

	public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight)
	{
		top = aTop;
		left = aLeft;
		bottom = aBottom;
		right = aRight;
	}
}

public class UniWebView : MonoBehaviour
{
	public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);
	public delegate bool WebViewShouldCloseDelegate(UniWebView webView);

	public event LoadCompleteDelegate OnLoadComplete;
	public event WebViewShouldCloseDelegate OnWebViewShouldClose;

	public UniWebViewEdgeInsets insets;
	public bool zoomEnable;
	public bool backButtonEnable;
	public string url;

	/// <summary>Whether the view is on screen (Show/Hide).</summary>
	public bool isShowing { get; private set; }

	public void Load()
	{
		if (OnLoadComplete != null)
			OnLoadComplete(this, true, null);
	}

	public void Show()
	{
		isShowing = true;
	}

	public void Hide()
	{
		isShowing = false;
	}
}
