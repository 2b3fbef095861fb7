/*
 * Controls a slipstream marker's visibility, color and pickup animation through public calls from
 * other scripts, as it subscribes to no events. StartItem sets visibility from the tutorial step
 * and turbo, picks the clip for the game direction and resets it; GetItem plays that clip and
 * rewinds it after one second.
 */
using System.Collections;
using UnityEngine;

public class ItemSlipsteam : MonoBehaviour

{
	public Color enabledColor;

	public Color disabledColor;

	private GameObject obj;

	private Animation anim;

	private string animName;

	private Material mat;

	private Coroutine delayRewindItemSlipsteam;

	private void OnEnable()
	{
		obj = gameObject;

		anim = obj.GetComponent<Animation>();

		// sharedMaterial means a color change reaches every renderer using this material, not just
		// this one.
		mat = obj.GetComponent<Renderer>().sharedMaterial;
	}

	public void EnableObj()
	{

		obj.SetActive(true);
	}

	public void DisableObj()
	{

		obj.SetActive(false);
	}

	public void StartItem()
	{
		if (GameplayData.TutorialActive)
		{
			// During the tutorial the marker shows only in the Right and SlipStream1 steps.
			if (GameplayData.TutorialStep == Tutorial.TutorialStep.Right || GameplayData.TutorialStep == Tutorial.TutorialStep.SlipStream1)
			{
				obj.SetActive(true);

				UpdateMaterial(true);
			}
			else
			{
				obj.SetActive(false);
			}
		}
		else if (GameplayData.IsTurboEnabled)
		{
			obj.SetActive(false);
		}
		else
		{
			obj.SetActive(true);

			UpdateMaterial(true);
		}

		if (GameplayData.GameDirection == GameDirection.Forward)
		{
			animName = "ItemSlipsteam_GameDirectionFW";
		}
		else if (GameplayData.GameDirection == GameDirection.Backward)
		{
			animName = "ItemSlipsteam_GameDirectionBW";
		}
		else if (GameplayData.GameDirection == GameDirection.Static)
		{
			animName = "ItemSlipsteam_GameDirectionFW";
		}

		resetItemSlipsteamAnim();
	}

	public void GetItem()
	{
		// Ignored while turbo is on, matching StartItem hiding the marker then.
		if (!GameplayData.IsTurboEnabled)
		{
			anim.Rewind(animName);

			anim.Play(animName);

			UpdateMaterial(true);

			if (delayRewindItemSlipsteam != null)
			{
				StopCoroutine(delayRewindItemSlipsteam);
			}

			delayRewindItemSlipsteam = StartCoroutine(rewindItemSlipsteamAfterDelay());
		}
	}

	public void UpdateItem()
	{
		// Keeps the marker unrotated, writing the transform only when it differs from identity.
		if (transform.rotation != Quaternion.identity)
		{
			transform.rotation = Quaternion.identity;
		}
	}

	public void UpdateMaterial(bool enabled)
	{
		if (enabled)
		{
			mat.color = enabledColor;
		}
		else
		{
			mat.color = disabledColor;
		}
	}

	private void resetItemSlipsteamAnim()
	{
		if (delayRewindItemSlipsteam != null)
		{
			StopCoroutine(delayRewindItemSlipsteam);

			delayRewindItemSlipsteam = null;
		}

		anim.Rewind(animName);
		
		anim.Play(animName);

		anim.Sample();
		
		anim.Stop(animName);
	}

	private IEnumerator rewindItemSlipsteamAfterDelay()
	{
		float time = Time.time;

		while (Time.time - time < 1f)
		{
			yield return 0;
		}

		resetItemSlipsteamAnim();
	}
}
