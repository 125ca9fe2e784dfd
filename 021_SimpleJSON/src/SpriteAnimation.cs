using UnityEngine;

/// <summary>
/// Plays one of its frame clips on the SpriteRenderer beside it, at the clip's frames per second. A clip
/// that does not loop stops on its last frame, or goes on with its afterDone clip.
/// </summary>
[RequireComponent(typeof(SpriteRenderer))]
public class SpriteAnimation : MonoBehaviour
{
	public Clips[] Clips;

	int currentClip = -1;
	int currentFrame;
	float timer;

	public void Play(int clip)
	{
		Stop();

		currentClip = clip;
		currentFrame = 0;
		timer = 0;
		Clips[currentClip].isPlaying = true;
		GetComponent<SpriteRenderer>().sprite = Clips[currentClip].Frames[0];
	}

	public void Stop()
	{
		if (currentClip != -1)
		{
			Clips[currentClip].isPlaying = false;
		}
	}

	void Update()
	{
		if (currentClip == -1 || !Clips[currentClip].isPlaying)
		{
			return;
		}

		timer += Time.deltaTime;
		if (timer < 1f / Clips[currentClip].fps)
		{
			return;
		}

		timer = 0;
		currentFrame++;

		if (currentFrame >= Clips[currentClip].Frames.Length)
		{
			if (!Clips[currentClip].loop)
			{
				Clips[currentClip].isPlaying = false;
				if (Clips[currentClip].afterDone != -1)
				{
					Play(Clips[currentClip].afterDone);
				}
				return;
			}
			currentFrame = 0;
		}

		GetComponent<SpriteRenderer>().sprite = Clips[currentClip].Frames[currentFrame];
	}
}
