// Stand-in for the Metaps analytics SDK (MetapsAnalyticsScript): logs each tracked event and
// sends nothing.
using UnityEngine;

public static class MetapsAnalyticsScript
{
	public static string userId { get; private set; }

	public static void SetUserId(string a_strUserId)
	{
		userId = a_strUserId;
	}

	public static void TrackEvent(string a_strCategory, string a_strName)
	{
		Debug.Log("Metaps event: " + a_strCategory + " " + a_strName);
	}

	public static void TrackSpend(string a_strCategory, string a_strName, int a_iValue)
	{
		Debug.Log("Metaps spend: " + a_strCategory + " " + a_strName + " " + a_iValue);
	}

	public static void TrackPurchase(string a_strName, double a_dPrice, string a_strCurrency)
	{
		Debug.Log("Metaps purchase: " + a_strName + " " + a_dPrice + " " + a_strCurrency);
	}
}
