// Stand-in for the text-animation plug-in's EffectManager component (animated label text): it keeps
// the text and font it is given and whether its animation is playing; nothing is drawn.
using UnityEngine;

public class EffectManager : MonoBehaviour
{
	string m_text = string.Empty;
	Font m_font;
	bool m_playing;

	public void SetText(string new_text) { m_text = new_text ?? string.Empty; }
	public void SetFont(Font font) { m_font = font; }
	public void PlayAnimation(float delay) { m_playing = true; }
	public void ResetAnimation() { m_playing = false; }
}
