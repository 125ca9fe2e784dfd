/*
 * Plays sprite-frame clips on a UI Image. Play stops every clip, checks the index and fps, and
 * shows frame 0. Update waits out waitBeforePlay once, then advances a frame each time the timer
 * passes 1/fps. At a clip's end, GetNextFrame tries these in order: loop, destroy, fade and
 * destroy, or stop and optionally chain to afterDone.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

[System.Serializable]
public class Clips
{
	public string name;
	public Sprite[] Frames;
	public int fps = 1;
	public bool loop = false;
	public bool isPlaying = false;
	public bool keepPlayingAfterDone = false;
	public bool deleteAfterPlay = false;
	public bool fadeAfterPlay = false;
	public float waitBeforePlay = 0;
	/// <summary>
	/// A value of -1 means no follow-on clip. Any other value is the index Play starts when this
	/// clip ends without looping, deleting or fading.
	/// </summary>
	public int afterDone = -1;
}

[RequireComponent(typeof(Image))]
public class ImageAnimation : MonoBehaviour {
	
	/// <summary>
	/// A value of -1 turns off autoplay. Any other value is passed to Play in Awake.
	/// </summary>
	public int playAuto = -1;

	public bool isPlayingSomething
	{
		get 
		{
			if (currentplay < 0)
				return false;
			if (currentplay > Clips.Length - 1 )
				return false;
			return Clips [currentplay].isPlaying;
		}
	}

	public bool isPlayingClip(int clip)
	{
		if (clip < 0)
			return false;
		if (clip > Clips.Length - 1 )
			return false;
		return Clips [clip].isPlaying;
	}

	int currentplay = -1;

	public Clips[] Clips;
	
	float m_frameTime;
	
	int m_currentFrame;
	float m_timer;
	
	Image m_renderer;

	bool doneWaiting = false;

	public void Play(int pos)
	{
		foreach (Clips clip in Clips) 
		{
			clip.isPlaying = false;
		}

		currentplay = pos;

		// An index at or past Clips.Length is logged, and nothing plays, because every clip was
		// already stopped above.
		if (!(currentplay < Clips.Length))
		{
			Debug.LogError("Not a valid clip no");
			return;
		}
		if (Clips[currentplay].fps <= 0)
		{
			Debug.LogError("SpriteAnimation frame rate must be positive non-zero");
			return;
		}

		doneWaiting = false;
		
		// For example, an fps of 12 gives a frame time of about 0.083 seconds.
		m_frameTime = 1.0f / (float)Clips[currentplay].fps;
		
		Clips[currentplay].isPlaying = true;

		SetFrame(0);
	}

	public void Stop(bool resetFrame = false)
	{
		if (currentplay == -1)
			return;
		
		Clips [currentplay].isPlaying = false;
		if (resetFrame) 
		{
			m_renderer.sprite = Clips [currentplay].Frames [0];
		}
	}

	void Update()
	{
		if(currentplay != -1 && Clips[currentplay].isPlaying == true)
		{
			
			m_timer += Time.deltaTime;

			if (!doneWaiting) 
			{
				if (m_timer > Clips [currentplay].waitBeforePlay) 
				{
					doneWaiting = true;
					m_timer = 0;
				}
			} 
			else 
			{
				// At most one frame advances per Update, because SetFrame sets the timer back to
				// zero.
				if(m_timer > m_frameTime )
				{
					GetNextFrame();
				}
			}
		}
	}
	
	void Awake()
	{
		m_renderer = GetComponent<Image>();

		if (playAuto != -1) 
		{
			Play (playAuto);
		}
	}

	void GetNextFrame()
	{
		m_currentFrame++;
		//Play frame if not done.
		if (m_currentFrame < Clips[currentplay].Frames.Length)
		{
			SetFrame(m_currentFrame);
		}
		//if done, start over if loop.
		else
		{
			//if loop, go to beginning
			if (Clips[currentplay].loop)
			{
				m_currentFrame = 0;
				SetFrame(m_currentFrame);
			}
			else if(Clips[currentplay].deleteAfterPlay)
			{
				Destroy(this.gameObject);
			}
			else if(Clips[currentplay].fadeAfterPlay)
			{
				Clips [currentplay].isPlaying = false;
				StartCoroutine (fadeOut ());
			}
			else
			{
				//if it not loops, then have we to stop?
				if (!Clips[currentplay].keepPlayingAfterDone)
				{
					Clips [currentplay].isPlaying = false;
				}

				//if afterdone is set, then run it.
				if(Clips[currentplay].afterDone != -1)
				{
					Play(Clips[currentplay].afterDone);
				}
			}
		}
	}


	IEnumerator fadeOut()
	{
		Color col = m_renderer.color;
		// Alpha drops by 0.01 on each fixed update, so a fully opaque image takes about 100 steps
		// before the object is destroyed.
		while (col.a > 0 ) 
		{
			col.a -= .01f;
			m_renderer.color = col;
			yield return new WaitForFixedUpdate ();
		}
		Destroy (gameObject);

	}
	
	void SetFrame(int frame)
	{
		m_currentFrame = frame;
		m_timer = 0f;
		m_renderer.sprite = Clips[currentplay].Frames[frame];
	}
}
