/*
 * Shows a reductive item's facing, color and pickup animation, reacting only to take and convert
 * events whose id matches the instance id of the transform two levels up. Enabling resets it to
 * the good color and unrotated; converting turns the model 180 degrees about y and sets the color;
 * taking plays the animation, and a coroutine resets it one second later.
 */
using System.Collections;
using UnityEngine;
public class ItemReductive : MonoBehaviour
{
	public Color goodColor;

	public Color evilColor;

	private Vector3 zero = Vector3.zero;

	private Vector3 rot = new Vector3(0f, 180f, 0f);

	private Animation anim;

	private Material mat;

	private Transform model;

	private Transform root;

	private Coroutine delayRewindItemReductive;

	private void Awake()
	{

		anim = GetComponent<Animation>();

		mat = GetComponent<Renderer>().material;

		// Expects this object to sit two levels below the item root; model is the parent that gets
		// rotated.
		model = transform.parent;

		root = transform.parent.parent;
	}

	private void OnEnable()
	{

		EventManager.TakeReductive += takeReductiveHandler;

		EventManager.ConvertReductive += convertReductiveHandler;

		startItem();
	}

	private void OnDisable()
	{

		EventManager.TakeReductive -= takeReductiveHandler;

		EventManager.ConvertReductive -= convertReductiveHandler;
	}

	private void takeReductiveHandler(object sender, TakeReductiveEventArgs e)
	{
		if (e.ItemId == root.GetInstanceID())
		{
			getItem();
		}
	}

	private void convertReductiveHandler(object sender, ConvertReductiveEventArgs e)
	{

		if (e.ItemId == root.GetInstanceID())
		{
            convertItem(e.GoodBehaviour);
        }
	}

	private void startItem()
	{

		model.rotation = Quaternion.Euler(zero);

		updateMaterial(true);

		resetItemReductiveAnim();
	}

	private void convertItem(bool good)
	{

		model.rotation = Quaternion.Euler(rot);

		updateMaterial(good);
	}

	private void getItem()
	{

		anim.Rewind();
		
		anim.Play();

		// Stopping the earlier coroutine lets a second take within the second restart the
		// one-second timer.
		if (delayRewindItemReductive != null)
		{
			StopCoroutine(delayRewindItemReductive);
		}

		delayRewindItemReductive = StartCoroutine(rewindItemReductiveAfterDelay());
	}

	private void updateMaterial(bool good)
	{
		if (good)
		{
			mat.color = goodColor;
		}
		else
		{
			mat.color = evilColor;
		}
	}

	private void resetItemReductiveAnim()
	{
		if (delayRewindItemReductive != null)
		{
			StopCoroutine(delayRewindItemReductive);

			delayRewindItemReductive = null;
		}

		// Rewind, Play, Sample, Stop applies the clip's first frame and leaves it stopped, so the
		// item shows its pose at time zero.
		anim.Rewind();

		anim.Play();

		anim.Sample();

		anim.Stop();
	}

	private IEnumerator rewindItemReductiveAfterDelay()
	{
		float time = Time.time;

		// Polls each frame until one second of scaled game time has passed.
		while (Time.time - time < 1f)
		{
			yield return 0;
		}

		resetItemReductiveAnim();
	}
}
