/*
 * Shows a web page over the game. Each Show method activates the garrezaAccount panel and loads a
 * URL through SetWebView, which adds a UniWebView component on first use and reuses it while the
 * field holds it. The page is shown only after a successful load; when the view asks to close,
 * both panels are hidden, the reference is dropped and closeEvent runs.
 */
using UnityEngine;

using Jboy;
using System;

public class AfWebView : MonoBehaviour
{
	public GameObject advertisement;
	public GameObject garrezaAccount;

	public Action closeEvent;

	UniWebView _webView;

	public void	ShowGarrezaAccount()
	{
        garrezaAccount.SetActive(true);
        SetWebView(AfGlobalData.Instance.g_garrezaAccountWeb, 0, 32, 0, 0);
	}

	public void	ShowBannerUrl(string url)
	{
        garrezaAccount.SetActive(true);
        SetWebView(url, 0, 32, 0, 0);
	}

	public void	ShowHelpUrl()
	{
        garrezaAccount.SetActive(true);
        SetWebView(AfGlobalData.Instance.g_helpWeb, 0, 32, 0, 0);
	}

	/// <summary>
	/// Margins are given in a 640×1136 layout and converted to screen pixels by SetMargin;
	/// UniWebViewEdgeInsets takes them in top, left, bottom, right order.
	/// </summary>
	void SetWebView(string url, int left, int top, int right, int bottom)
	{
		if (_webView == null)
		{
			_webView = gameObject.AddComponent<UniWebView>();
			_webView.OnLoadComplete += OnLoadComplete;
			_webView.OnWebViewShouldClose += OnWebViewShouldClose;
		}

		SetMargin(ref left, ref top, ref right, ref bottom);

		_webView.insets = new UniWebViewEdgeInsets(top, left, bottom, right);
		_webView.zoomEnable = true;
		_webView.backButtonEnable = true;
		_webView.url = url;
		_webView.Load();
	}

	void OnLoadComplete(UniWebView webView, bool success, string errorMessage)
	{
		if (success)
		{
			webView.Show();
		}
		else
		{
			MonoSingletonPersistent<AFServerLog>.Instance.EventLog("Something wrong in webview loading: " + errorMessage);
		}
	}
	
	/// <summary>
	/// Only the view this component holds is allowed to close; clearing _webView makes the next
	/// SetWebView add a fresh component.
	/// </summary>
	bool OnWebViewShouldClose(UniWebView webView)
	{
		if (webView == _webView)
		{
			_webView = null;
            garrezaAccount.SetActive(false);
            advertisement.SetActive(false);

			if (closeEvent != null)
			{
				closeEvent();
			}

			return true;
		}
		return false;
	}

	void OnClose()
	{
        garrezaAccount.SetActive(false);
        advertisement.SetActive(false);

		if (_webView != null)
		{
			_webView.Hide();
		}

		if (closeEvent != null)
		{
			closeEvent();
		}
	}

	/// <summary>
	/// Scales by the smaller of the width and height ratios and adds the letterbox border. For
	/// example, on a 750×1334 screen the ratio is 1.171875 and the top border is 1, so a top of 32
	/// becomes 38 + 1 = 39.
	/// </summary>
	void SetMargin(ref int left, ref int top, ref int right, ref int bottom)
	{
		float widthRatio = Screen.width / 640f;
		float heightRatio = Screen.height / 1136f;
		float ratio = (widthRatio < heightRatio) ? widthRatio : heightRatio;

		int topBorder = Mathf.RoundToInt((Screen.height - ratio * 1136) / 2);
		int leftBorder = Mathf.RoundToInt((Screen.width - ratio * 640) / 2);

		left = Mathf.RoundToInt(left * ratio) + leftBorder;
		right = Mathf.RoundToInt(right * ratio) + leftBorder;
		
		top = Mathf.RoundToInt(top * ratio) + topBorder;
		bottom = Mathf.RoundToInt(bottom * ratio) + topBorder;
	}
}
