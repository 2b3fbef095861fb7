/*
 * Holds the clip array and fade time that Program fills in for the fish.
 */
using UnityEngine;

public partial class AnimationBlending : MonoBehaviour
{
	public AnimationClip[] Anims;
	public float fadeTime;
}
