/*
 * Sends option-menu requests for the current character and handles each JSON reply: book
 * identification, account linking, nickname change, referral code entry and referral count. Each
 * Send method reads the character UID from AfGlobalData and passes a Ret callback to g_afNetWork.
 * Each callback parses "ret" and, on failure, usually "reason". The identify coroutines share
 * m_bIdentifyBook and m_bSendError with their callbacks: the callback sets the flags, then
 * CheckSendError and the inventory update read them once the request coroutine yields back. A
 * failed identify reply shows a message box whose callback, OnError, tears down the global objects
 * and reloads the DataDownLoad scene.
 */
using System.Collections;
using System.Collections.Generic;
using Jboy;
using UnityEngine;

public class AfOptionProtocol : MonoBehaviour
{
	/// <summary>
	/// Owner told of nickname and referral results; its m_bSend flag is cleared here whenever
	/// either request fails.
	/// </summary>
	private AfOptionLogic m_kLogic;
	/// <summary>
	/// Set true only by the single-book callbacks on success, and reset before each single-book
	/// send so an earlier result cannot mark the current item.
	/// </summary>
	private bool m_bIdentifyBook;
	/// <summary>
	/// Raised by any failing identify callback and cleared only in OnError; while it is true,
	/// CheckSendError holds its caller.
	/// </summary>
	private bool m_bSendError;
	/// <summary>
	/// Negative ID for mail entries created locally after a referral succeeds. It only ever
	/// decreases: with a count of 3 the IDs are -100, -101 and -102, and the next run starts at
	/// -103.
	/// </summary>
	private long m_lTempMailId = -100L;

	public AfOptionProtocol()
		: base()
	{
	}

	/// <summary>
	/// Must run before a nickname or referral reply is handled, because those callbacks dereference
	/// m_kLogic.
	/// </summary>
	public void SetLogic(AfOptionLogic a_kLogic)
	{
		m_kLogic = a_kLogic;
	}

	/// <summary>
	/// Identifies the inventory entry at a_iIndex. Only when the reply succeeds does it call
	/// SetTakeItem(a_iIndex, false) on the inventory manager.
	/// </summary>
	public IEnumerator SendIdentifyItemBook(int a_iIndex)
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowProtocolLoading(1f);
		m_bIdentifyBook = false;
		long charUID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		yield return StartCoroutine(MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendIdentifyItemBook(charUID, a_iIndex, RetIdentifyItemBook));
		// Runs after the request coroutine, so an error flagged by the callback keeps this
		// coroutine waiting instead of reaching the inventory update.
		yield return StartCoroutine(CheckSendError());
		if (m_bIdentifyBook)
		{
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.SetTakeItem(a_iIndex, false);
		}
	}

	/// <summary>
	/// On RES_OK it only records success. Any other result flags m_bSendError and shows message
	/// 10201, with OnError as the box callback.
	/// </summary>
	private void RetIdentifyItemBook(string JBoyData)
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();
		JsonTree jsonTree = JsonTree.ReadTree(JBoyData);
		JsonObject asObject = jsonTree.AsObject;
		int ret = (int)asObject["ret"].AsNumber;
		if (ret == (int)Protocall.RES_MSG.RES_OK)
		{
			m_bIdentifyBook = true;
			return;
		}
		int reason = (int)asObject["reason"].AsNumber;
		m_bSendError = true;
		string outputString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10201);
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(outputString, OnError);
	}

	/// <summary>
	/// Same flow as SendIdentifyItemBook, but through the pet-book request. On success it also
	/// clears the taken flag at a_iIndex in the inventory manager.
	/// </summary>
	public IEnumerator SendIdentifyPetBook(int a_iIndex)
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowProtocolLoading(1f);
		m_bIdentifyBook = false;
		long charUID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		yield return StartCoroutine(MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendIdentifyPetBook(charUID, a_iIndex, RetIdentifyPetBook));
		yield return StartCoroutine(CheckSendError());
		if (m_bIdentifyBook)
		{
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.SetTakeItem(a_iIndex, false);
		}
	}

	private void RetIdentifyPetBook(string JBoyData)
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();
		JsonTree jsonTree = JsonTree.ReadTree(JBoyData);
		JsonObject asObject = jsonTree.AsObject;
		int ret = (int)asObject["ret"].AsNumber;
		if (ret == (int)Protocall.RES_MSG.RES_OK)
		{
			m_bIdentifyBook = true;
			return;
		}
		int reason = (int)asObject["reason"].AsNumber;
		m_bSendError = true;
		string outputString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10201);
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(outputString, OnError);
	}

	/// <summary>
	/// Identifies all books of a_iKind in one request and changes no local state on success. No
	/// loading overlay is shown here, though the callback still hides it.
	/// </summary>
	public IEnumerator SendIdentifyItemBookAll(int a_iKind)
	{
		long charUID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		yield return StartCoroutine(MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendIdentifyItemBookAll(charUID, a_iKind, RetIdentifyItemBookAll));
		yield return StartCoroutine(CheckSendError());
	}

	/// <summary>
	/// Success needs no local change; failure takes the same error path as the single-book
	/// callbacks.
	/// </summary>
	private void RetIdentifyItemBookAll(string JBoyData)
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();
		JsonTree jsonTree = JsonTree.ReadTree(JBoyData);
		JsonObject asObject = jsonTree.AsObject;
		int ret = (int)asObject["ret"].AsNumber;
		if (ret == (int)Protocall.RES_MSG.RES_OK)
		{
			return;
		}
		int reason = (int)asObject["reason"].AsNumber;
		m_bSendError = true;
		string outputString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10201);
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(outputString, OnError);
	}

	/// <summary>
	/// Pet-book counterpart of SendIdentifyItemBookAll, with no kind argument.
	/// </summary>
	public IEnumerator SendIdentifyPetBookAll()
	{
		long charUID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		yield return StartCoroutine(MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendIdentifyPetBookAll(charUID, RetIdentifyPetBookAll));
		yield return StartCoroutine(CheckSendError());
	}

	private void RetIdentifyPetBookAll(string JBoyData)
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();
		JsonTree jsonTree = JsonTree.ReadTree(JBoyData);
		JsonObject asObject = jsonTree.AsObject;
		int ret = (int)asObject["ret"].AsNumber;
		if (ret == (int)Protocall.RES_MSG.RES_OK)
		{
			return;
		}
		int reason = (int)asObject["reason"].AsNumber;
		m_bSendError = true;
		string outputString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10201);
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(outputString, OnError);
	}

	/// <summary>
	/// Not a coroutine: it returns right away and the result arrives later through
	/// RetAddGarrezaAccount.
	/// </summary>
	public void SendAddGarrezaAccount(string a_kMail, string a_kPass)
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowProtocolLoading();
		long charUID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		StartCoroutine(MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendAddGarrezaAccount(charUID, a_kMail, a_kPass, RetAddGarrezaAccount));
	}

	/// <summary>
	/// Success shows message 10221. Failure maps reasons 700001, 700005 and 700004 to messages
	/// 10219, 10220 and 10228, and any other reason to 10224. Both paths pass word 262 to the box,
	/// and neither leads to OnError.
	/// </summary>
	private void RetAddGarrezaAccount(string JBoyData)
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();
		JsonTree jsonTree = JsonTree.ReadTree(JBoyData);
		JsonObject asObject = jsonTree.AsObject;
		int ret = (int)asObject["ret"].AsNumber;
		if (ret == (int)Protocall.RES_MSG.RES_OK)
		{
			string outputString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10221);
			string outputWords = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(262);
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(outputString, outputWords);
			return;
		}
		int reason = (int)asObject["reason"].AsNumber;
		string a_kMessage = string.Empty;
		if (reason == 700001)
		{
			a_kMessage = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10219);
		}
		else if (reason == 700005)
		{
			a_kMessage = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10220);
		}
		else if (reason == 700004)
		{
			a_kMessage = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10228);
		}
		else
		{
			a_kMessage = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10224);
		}
		string outputWords2 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(262);
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(a_kMessage, outputWords2);
	}

	/// <summary>
	/// The network method is called directly rather than passed to StartCoroutine, unlike the other
	/// senders here.
	/// </summary>
	public void SendChangeNickName(string a_kNickName)
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowProtocolLoading(1f);
		long charUID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendChangeNickName(charUID, a_kNickName, RetChangeNickName);
	}

	/// <summary>
	/// Success hands off to m_kLogic.RetChangeNickName. Failure clears m_kLogic.m_bSend and shows
	/// message 10235, without the scene reset used by the identify errors.
	/// </summary>
	private void RetChangeNickName(string JBoyData)
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();
		JsonTree jsonTree = JsonTree.ReadTree(JBoyData);
		JsonObject asObject = jsonTree.AsObject;
		int ret = (int)asObject["ret"].AsNumber;
		if (ret == (int)Protocall.RES_MSG.RES_OK)
		{
			m_kLogic.RetChangeNickName();
			return;
		}
		m_kLogic.m_bSend = false;
		int reason = (int)asObject["reason"].AsNumber;
		string outputString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10235);
		string outputWords = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(262);
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(outputString, outputWords);
	}

	/// <summary>
	/// Returns at once; the reply is handled later in RetAddRecommend.
	/// </summary>
	public void SendAddRecommend(string a_kRecommend)
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowProtocolLoading(1f);
		long charUID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		StartCoroutine(MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendAddRecommend(charUID, a_kRecommend, RetAddRecommend));
	}

	private void RetAddRecommend(string JBoyData)
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();
		JsonTree jsonTree = JsonTree.ReadTree(JBoyData);
		JsonObject asObject = jsonTree.AsObject;
		int ret = (int)asObject["ret"].AsNumber;
		if (ret == (int)Protocall.RES_MSG.RES_OK)
		{
			// "count" sets how many mail entries are added locally. A count of zero adds none, but
			// the lobby menu is still refreshed and m_kLogic is still notified.
			int num = (int)asObject["count"].AsNumber;
			for (int i = 0; i < num; i++)
			{
				AfMailData afMailData = new AfMailData();
				afMailData.m_lID = m_lTempMailId;
				afMailData.m_bNew = true;
				// Each entry gets only an ID and the new flag; no other mail fields are filled.
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kHomeData.AddMailData(afMailData);
				m_lTempMailId -= 1L;
			}
			MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyMenuUI();
			m_kLogic.RetAddRecommend();
			return;
		}
		m_kLogic.m_bSend = false;
		int reason = (int)asObject["reason"].AsNumber;
		string a_kMessage = string.Empty;
		// Reasons 720000 and 720001 map to messages 10228 and 10177; any other reason falls back
		// to 10025.
		if (reason == 720000)
		{
			a_kMessage = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10228);
		}
		else if (reason == 720001)
		{
			a_kMessage = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10177);
		}
		else
		{
			a_kMessage = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10025);
		}
		string outputWords = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(262);
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(a_kMessage, outputWords);
	}

	/// <summary>
	/// Sent with no loading overlay. Its callback ignores failures, so m_iRecommendedCount keeps
	/// its old value.
	/// </summary>
	public void SendAddRecommendCount()
	{
		long charUID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		StartCoroutine(MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendAddRecommendCount(charUID, RetAddRecommendCount));
	}

	private void RetAddRecommendCount(string JBoyData)
	{
		JsonTree jsonTree = JsonTree.ReadTree(JBoyData);
		JsonObject asObject = jsonTree.AsObject;
		int ret = (int)asObject["ret"].AsNumber;
		if (ret == (int)Protocall.RES_MSG.RES_OK)
		{
			int num = (int)asObject["count"].AsNumber;
			// Replaces the stored count rather than adding to it.
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iRecommendedCount = num;
		}
	}

	/// <summary>
	/// Returns at once when no error is flagged. Otherwise it rechecks every 100 seconds until
	/// OnError clears m_bSendError.
	/// </summary>
	private IEnumerator CheckSendError()
	{
		while (true)
		{
			if (!m_bSendError)
			{
				break;
			}
			yield return new WaitForSeconds(100f);
		}
	}

	/// <summary>
	/// Callback of the identify error box. It clears the flag and releases the lobby logic if a
	/// LobbyLogic object with that component exists. It then destroys the AfGlobalData and
	/// AfGlobalUI objects, stops all sound and loads DataDownLoad asynchronously.
	/// </summary>
	private void OnError()
	{
		m_bSendError = false;
		GameObject gameObject = GameObject.Find("LobbyLogic");
		if (gameObject != null)
		{
			AfLobbyLogic component = gameObject.GetComponent<AfLobbyLogic>();
			if (component != null)
			{
				component.Release();
			}
		}
		Object.Destroy(MonoSingletonPersistent<AfGlobalData>.Instance.gameObject);
		Object.Destroy(MonoSingletonPersistent<AfGlobalUI>.Instance.gameObject);
		MonoSingletonPersistent<AfSoundManager>.Instance.StopSoundAll(0f);
		MonoSingletonPersistent<AfScenesManager>.Instance.LoadLevelAsync("DataDownLoad");
	}
}
