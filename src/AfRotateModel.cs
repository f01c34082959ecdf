/*
 * Turns horizontal mouse drags on a slider thumb into a rotation angle for a character or pet
 * model. Start measures the thumb's travel range from the attached BoxCollider width. A start
 * handler records the mouse position and sets the target. Update then moves and clamps the thumb
 * by each frame's mouse delta and maps its offset to degrees. An end handler springs the thumb
 * back to its origin.
 */
using UnityEngine;

public class AfRotateModel : MonoBehaviour
{
	private enum TargetType
	{
		Character,
		Pet
	}

	private AfRotateModel.TargetType targetType;

	private bool isNowRotating;

	private Vector3 startPos;

	[SerializeField]
	private Transform thumb;

	private Vector3 originPos;

	private Vector3 leftLimit;

	private Vector3 rightLimit;

	private void Start()
	{
		if (this.thumb == null)
		{
			this.thumb = base.transform.FindChild("Thumb");
		}
		this.originPos = this.thumb.transform.localPosition;
		BoxCollider component = base.GetComponent<BoxCollider>();
		// Limits sit half the collider width on either side of the thumb's start; for example,
		// width 200 at x 0 gives -100 and 100.
		this.leftLimit = this.thumb.transform.localPosition + new Vector3(-component.size.x * 0.5f, 0f, 0f);
		this.rightLimit = this.thumb.transform.localPosition + new Vector3(component.size.x * 0.5f, 0f, 0f);
	}

	private void Update()
	{
		if (this.isNowRotating)
		{
			float x = (Input.mousePosition - this.startPos).x;
			if (Mathf.Abs(x) < 1E-45f)
			{
				// With no movement this frame, the rotation call below is skipped as well.
				return;
			}
			Vector3 b = new Vector3(x, 0f, 0f);
			this.thumb.transform.localPosition += b;
			if (this.thumb.transform.localPosition.x < this.leftLimit.x)
			{
				this.thumb.transform.localPosition = this.leftLimit;
			}
			else if (this.thumb.transform.localPosition.x > this.rightLimit.x)
			{
				this.thumb.transform.localPosition = this.rightLimit;
			}
			// Resets the reference every frame, so the next delta is measured from this frame
			// rather than from the start of the drag.
			this.startPos = Input.mousePosition;
		}
		float num = this.thumb.transform.localPosition.x - this.originPos.x;
		// Scales the offset so that the right limit maps to 180 degrees: with rightLimit.x 100, an
		// offset of 50 becomes 90.
		num *= 180f / this.rightLimit.x;
		switch (this.targetType)
		{
		case AfRotateModel.TargetType.Character:
			this.SetCharacterRotation(num);
			break;
		case AfRotateModel.TargetType.Pet:
			this.SetPetRotation(num);
			break;
		}
	}

	private void OnStartCharacterRotation()
	{
		this.targetType = AfRotateModel.TargetType.Character;
		this.StartRotation();
	}

	private void OnEndCharacterRotation()
	{
		this.EndRotation();
	}

	private void SetCharacterRotation(float rotation)
	{
	}

	private void OnStartPetRotation()
	{
		this.targetType = AfRotateModel.TargetType.Pet;
		this.StartRotation();
	}

	private void OnEndPetRotation()
	{
		this.EndRotation();
	}

	private void SetPetRotation(float rotation)
	{
		MonoSingleton<AfMannequinManager>.Instance.SetPetRotate(rotation);
	}

	private void StartRotation()
	{
		this.isNowRotating = true;
		this.startPos = Input.mousePosition;
	}

	private void EndRotation()
	{
		this.isNowRotating = false;
		this.startPos = Vector3.zero;
		// NGUI's SpringPosition animates the thumb back to originPos, so the angle Update computes
		// returns toward zero after release.
		SpringPosition.Begin(this.thumb.gameObject, this.originPos, 13f);
	}
}
