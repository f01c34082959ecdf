/*
 * Shows one of three result displays (Success, Greatsuccess, SuperUtraGreatsuccess), each with its
 * own animation, effect and sound. Init hides all three. A Show method activates one object, plays
 * its Animation, loads an effect prefab by name through the asset bundle loader, instantiates it
 * under that object and plays a sound. The matching Get...PlayTime method returns the length of
 * the named clip, so a caller can wait until the display has finished.
 */
using UnityEngine;

public class AfDialogEnforceProduction : AfDialog
{
	public GameObject		Success;
	public GameObject		Greatsuccess;
	public GameObject		SuperUtraGreatsuccess;

	protected override void Init()
	{
		// Hides all three displays when the dialog initializes, so none of them shows until a Show
		// method is called.
		HideAll();
	}

	void Update()
	{

	}

	public		void		HideAll()
	{
		Success.SetActive(false);
		Greatsuccess.SetActive(false);
		SuperUtraGreatsuccess.SetActive(false);
	}

	public		void		ShowSuccess()
	{
		Success.SetActive(true);
		Success.GetComponent<Animation>().Play();

		GameObject  GO_Effect = MonoSingletonPersistent<AfAssetBundleLoader>.Instance.LoadEffect("FX_EN_Success");
		// Instantiate copies the loaded prefab. Parenting the copy to the result object and
		// resetting its local position and scale centres the effect on that object at its prefab
		// size.
		GO_Effect = Instantiate(GO_Effect) as GameObject;
		GO_Effect.transform.parent = Success.transform;
		GO_Effect.transform.localPosition = Vector3.zero;
		GO_Effect.transform.localScale = Vector3.one;

		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_Success, false, 0.0f, 0.0f);
	}

	public		float		GetSuccessPlayTime()
	{
		float fPlayTime = 0.0f;

		// The clip is looked up by its literal name; GetClip returns null if the Animation has no
		// clip with that name.
		fPlayTime = Success.GetComponent<Animation>().GetClip("Success_Ani").length;

		return fPlayTime;
	}

	public		void		ShowGreatSuccess()
	{
		Greatsuccess.SetActive(true);
		Greatsuccess.GetComponent<Animation>().Play();

		GameObject  GO_Effect = MonoSingletonPersistent<AfAssetBundleLoader>.Instance.LoadEffect("FX_EN_GreatSuccess");
		GO_Effect = Instantiate(GO_Effect) as GameObject;
		GO_Effect.transform.parent = Greatsuccess.transform;
		GO_Effect.transform.localPosition = Vector3.zero;
		GO_Effect.transform.localScale = Vector3.one;

		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_GreatsSuccess, false, 0.0f, 0.0f);
	}

	public		float		GetGreatSuccessPlayTime()
	{
		float fPlayTime = 0.0f;
		
		// Same lookup as GetSuccessPlayTime, on the Greatsuccess object's clip.
		fPlayTime = Greatsuccess.GetComponent<Animation>().GetClip("Greatsuccess_Ani").length;
		
		return fPlayTime;
	}

	public		void		ShowSuperUtraGreatSuccess()
	{
		SuperUtraGreatsuccess.SetActive(true);
		SuperUtraGreatsuccess.GetComponent<Animation>().Play();
		
		GameObject  GO_Effect = MonoSingletonPersistent<AfAssetBundleLoader>.Instance.LoadEffect("FX_EN_SuperUltraGreatSuccess");
		GO_Effect = Instantiate(GO_Effect) as GameObject;
		GO_Effect.transform.parent = SuperUtraGreatsuccess.transform;
		GO_Effect.transform.localPosition = Vector3.zero;
		GO_Effect.transform.localScale = Vector3.one;

		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_SuperUtraGreatsSuccess, false, 0.0f, 0.0f);
	}

	public		float		GetSuperUtraGreatSuccessPlayTime()
	{
		float fPlayTime = 0.0f;
		
		fPlayTime = SuperUtraGreatsuccess.GetComponent<Animation>().GetClip("SuperUtraGreatsuccess_Ani").length;
		
		return fPlayTime;
	}
}
