using UnityEngine;

/// <summary>Plays the game's sounds from Resources on one AudioSource of its own.</summary>
public class AudioManager : MonoBehaviour
{
	private static AudioManager instance;

	public static AudioManager INSTANCE
	{
		get
		{
			if (instance == null)
			{
				GameObject go = new GameObject("AudioManager");
				go.AddComponent<AudioSource>();
				instance = go.AddComponent<AudioManager>();
			}
			return instance;
		}
	}

	public void Play(string path)
	{
		AudioSource source = GetComponent<AudioSource>();
		source.clip = Resources.Load<AudioClip>(path);
		source.Play();
	}
}
