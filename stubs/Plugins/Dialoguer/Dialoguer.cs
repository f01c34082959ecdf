// Stand-in for the Dialoguer plug-in (Dialoguer, DialoguerEvents, DialoguerTextData,
// DialoguerCallback, DialoguerDialogues): StartDialogue raises onStarted and the text phase, the
// next ContinueDialogue raises onEnded and calls the dialogue's callback. The dialogue data asset
// the editor writes is not in the repository, so each dialogue stands as one text phase whose
// text is "index:" and the dialogue's number.
public delegate void DialoguerCallback();

public enum DialoguerDialogues
{
	Intro_0,
	Intro_1,
	Dungeon_1,
	Dungeon_2,
	Dungeon_3,
	Dungeon_4,
	Multi_1,
	Multi_2,
	Multi_3,
	Multi_4,
	Multi_5,
	Raid_1,
	Raid_2,
	Raid_3,
	Raid_4,
	Raid_5,
	Raid_6,
	Enhance_1,
	Enhance_2,
	Gacha_1,
	Gacha_2,
	Gacha_3,
	Reward,
	Fever,
	Tutorial_End
}

public class DialoguerTextData
{
	public readonly string text;

	public DialoguerTextData(string text)
	{
		this.text = text;
	}
}

public class DialoguerEvents
{
	public delegate void StartedHandler();
	public delegate void EndedHandler();
	public delegate void TextPhaseHandler(DialoguerTextData data);

	public event StartedHandler onStarted;
	public event EndedHandler onEnded;
	public event TextPhaseHandler onTextPhase;

	public void ClearAll()
	{
		onStarted = null;
		onEnded = null;
		onTextPhase = null;
	}

	internal void RaiseStarted() { if (onStarted != null) onStarted(); }
	internal void RaiseEnded() { if (onEnded != null) onEnded(); }
	internal void RaiseTextPhase(DialoguerTextData data) { if (onTextPhase != null) onTextPhase(data); }
}

public static class Dialoguer
{
	public static readonly DialoguerEvents events = new DialoguerEvents();

	private static bool s_bRunning;
	private static DialoguerCallback s_kCallback;

	public static void Initialize()
	{
	}

	public static void StartDialogue(DialoguerDialogues dialogue, DialoguerCallback callback)
	{
		s_bRunning = true;
		s_kCallback = callback;
		events.RaiseStarted();
		events.RaiseTextPhase(new DialoguerTextData("index:" + (int)dialogue));
	}

	/// <summary>Ends the running dialogue after its text phase; without one it does nothing.</summary>
	public static void ContinueDialogue(int choice = 0)
	{
		if (!s_bRunning)
			return;

		DialoguerCallback kCallback = s_kCallback;
		s_bRunning = false;
		s_kCallback = null;
		events.RaiseEnded();
		if (kCallback != null)
			kCallback();
	}
}
