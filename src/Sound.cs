using UnityEngine;

/// <summary>
/// Plays the named clip from Resources once.
/// </summary>
public class Sound : MonoBehaviour
{
	private static Sound _instance;

	AudioSource m_pSource;

	/// <summary>
	/// Finds an existing Sound, or creates one on first use.
	/// </summary>
	public static Sound Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(Sound)) as Sound;
				if (_instance == null)
				{
					_instance = new GameObject("Sound").AddComponent<Sound>();
				}
			}
			return _instance;
		}
	}

	void Awake()
	{
		m_pSource = gameObject.AddComponent<AudioSource>();
	}

	public void PlaySound(string szName)
	{
		m_pSource.PlayOneShot(Resources.Load(szName, typeof(AudioClip)) as AudioClip);
	}
}
