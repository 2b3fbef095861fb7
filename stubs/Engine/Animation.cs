// Engine stand-in (UnityEngine): named animation clips and which of them play toward what weight.
// Nothing is drawn; each call says in the log what it does.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AnimationClip : Object
	{
	}

	public sealed class Animation : Behaviour
	{
		private readonly List<AnimationClip> clips = new List<AnimationClip>();
		private readonly Dictionary<string, float> weights = new Dictionary<string, float>();

		public void AddClip(AnimationClip clip, string newName)
		{
			clip.name = newName;
			clips.Add(clip);
		}

		/// <summary>Plays the first clip.</summary>
		public bool Play()
		{
			return clips.Count > 0 && Play(clips[0].name);
		}

		public bool Play(string animation)
		{
			if (!has(animation))
			{
				return false;
			}
			weights.Clear();
			weights[animation] = 1f;
			return report("plays " + animation);
		}

		public void CrossFade(string animation, float fadeLength)
		{
			if (!has(animation))
			{
				return;
			}
			foreach (string playing in new List<string>(weights.Keys))
			{
				weights[playing] = 0f;
			}
			weights[animation] = 1f;
			report("cross-fades to " + animation + " over " + fadeLength + " s");
		}

		public void Blend(string animation, float targetWeight, float fadeLength)
		{
			if (!has(animation))
			{
				return;
			}
			weights[animation] = targetWeight;
			report("blends " + animation + " to weight " + targetWeight + " over " + fadeLength + " s");
		}

		public void Rewind()
		{
			report("rewinds");
		}

		public void Rewind(string animation)
		{
			report("rewinds " + animation);
		}

		/// <summary>Applies the current frame of what plays.</summary>
		public void Sample()
		{
			report("samples");
		}

		public void Stop()
		{
			weights.Clear();
			report("stops");
		}

		public void Stop(string animation)
		{
			weights.Remove(animation);
			report("stops " + animation);
		}

		private bool has(string animation)
		{
			foreach (AnimationClip clip in clips)
			{
				if (clip.name == animation)
				{
					return true;
				}
			}
			Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
			return false;
		}

		private bool report(string what)
		{
			List<string> playing = new List<string>();
			foreach (KeyValuePair<string, float> pair in weights)
			{
				playing.Add(pair.Key + "→" + pair.Value);
			}
			Debug.Log("[Animation " + gameObject.name + "] " + what + " (" + string.Join(", ", playing) + ")");
			return true;
		}
	}
}
