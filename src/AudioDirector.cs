/*
 * Plays the game's voice prompts, one at a time, through the AudioSource on the object named
 * AudioDirector. A prompt that interrupts stops what plays, drops what waits and plays at once; a
 * prompt for a busy source waits in the queue when it must be heard and is dropped otherwise.
 * Update starts each queued prompt when the one before has ended. The last prompt played can be
 * played again.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioDirector : MonoBehaviour {
	
	public AudioClip HUD_harmfulEnemies_AudioClip;
	public AudioClip allDestroyed_AudioClip;
	public AudioClip allFREELevels_AudioClip;
	public AudioClip allLevels_AudioClip;
	public AudioClip awesomeBioBot_AudioClip;
	public AudioClip bioBotTitle_AudioClip;
	public AudioClip bonusCollected_AudioClip;
	public AudioClip bonusDestroyed_AudioClip;
	public AudioClip bonusPoints_AudioClip;
	public AudioClip captureIt_AudioClip;
	public AudioClip destroyHarmful_AudioClip;
	public AudioClip ememyLeft_AudioClip;
	public AudioClip enemiesDestroyed_AudioClip;
	public AudioClip gameOver_AudioClip;
	public AudioClip locateBonuses_AudioClip;
	public AudioClip maximizePoints_AudioClip;
	public AudioClip multipleBonuses_AudioClip;
	public AudioClip newHighScore_AudioClip;
	public AudioClip newRBC_AudioClip;
	public AudioClip protectRBCs_AudioClip;
	public AudioClip protected_AudioClip;
	public AudioClip unlock_AudioClip;
	public AudioClip useLaser_AudioClip;
	public AudioClip whiteBloodCells_AudioClip;
	
	private Queue<AudioClip> queuedClips = new Queue<AudioClip>();
	private AudioClip lastClip;
	
	private static AudioDirector m_instance = null;
	
	public void PlayAClip(AudioClip clip, bool queue, bool interrupt = false)
	{
		if (interrupt)
		{
			audio.Stop();
			queuedClips.Clear();
			Play(clip);
		}
		else if (audio.isPlaying || queuedClips.Count > 0)
		{
			if (queue)
			{
				queuedClips.Enqueue(clip);
			}
		}
		else
		{
			Play(clip);
		}
	}
	
	public void PlayAList(List<AudioClip> clips, bool queue)
	{
		foreach (AudioClip clip in clips)
		{
			PlayAClip(clip, queue);
		}
	}
	
	/// <summary>
	/// Cuts what plays short and plays the last prompt again; what waits still follows.
	/// </summary>
	public void PlayLastClip()
	{
		if (null != lastClip)
		{
			audio.Stop();
			Play(lastClip);
		}
	}
	
	private void Play(AudioClip clip)
	{
		lastClip = clip;
		audio.clip = clip;
		audio.loop = false;
		audio.volume = GameSettings.voiceVolume * 0.1f;
		audio.Play();
	}
	
	void Update()
	{
		if (!audio.isPlaying && queuedClips.Count > 0)
		{
			Play(queuedClips.Dequeue());
		}
	}
	
	/// <summary>
	/// Finds the component on the object named AudioDirector on first use and caches it, as
	/// ParticleTextures.Singleton does.
	/// </summary>
	public static AudioDirector Singleton
	{
		get
		{
			if (null == m_instance)
			{
				GameObject GO = GameObject.Find("AudioDirector");
				if (GO)
				{
					m_instance = GO.GetComponent<AudioDirector>();
				}
			}
			
			return m_instance;
		}
	}
}
