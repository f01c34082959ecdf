using UnityEngine;
using Xunit;

public class NguiTests
{
	// The fade dialog as its prefab sets it up: under an anchor of the UI root, its panel faded by
	// its own TweenAlpha (idle until played), which reports its end to the dialog.
	static AfDialogFadeInOut BuildFadeDialog(out UIPanel panel)
	{
		Player.Reset();
		GameObject root = Player.Build("UI Root", typeof(UIRoot));
		GameObject anchor = new GameObject("Anchor_Center");
		anchor.SetActive(false);
		anchor.transform.parent = root.transform;
		anchor.AddComponent<UIAnchor>();

		GameObject go = new GameObject("Dialog_FadeInOut");
		go.transform.parent = anchor.transform;
		panel = go.AddComponent<UIPanel>();
		TweenAlpha tween = go.AddComponent<TweenAlpha>();
		tween.enabled = false;
		tween.eventReceiver = go;
		AfDialogFadeInOut dialog = go.AddComponent<AfDialogFadeInOut>();
		dialog.m_UIRoot = root.GetComponent<UIRoot>();
		GameObject bg = new GameObject("Img_BG");
		bg.transform.parent = go.transform;
		bg.AddComponent<UITexture>();
		dialog.Img_BG = bg;

		anchor.SetActive(true);
		return dialog;
	}

	[Fact]
	public void FadeDialogFadesInThenOutAndHidesItselfThroughItsTween()
	{
		UIPanel panel;
		AfDialogFadeInOut dialog = BuildFadeDialog(out panel);

		dialog.FadeInOut(2f);
		Assert.True(dialog.gameObject.activeSelf);

		// half way through the one-second fade in
		Player.RunUntil(() => Time.time >= 0.5f, 100);
		Assert.InRange(panel.alpha, 0.4f, 0.65f);

		// the fade in's end reaches the dialog by callWhenFinished, which plays the fade out
		Player.RunUntil(() => Time.time >= 1.5f, 100);
		Assert.True(dialog.gameObject.activeSelf);
		Assert.InRange(panel.alpha, 0.35f, 0.6f);

		// the fade out's end hides the dialog
		Assert.True(Player.RunUntil(() => !dialog.gameObject.activeSelf, 100));
		Assert.InRange(Time.time, 1.9f, 2.1f);
		Assert.Equal(0f, panel.alpha);
	}
}
