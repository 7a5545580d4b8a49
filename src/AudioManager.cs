/*
 * Plays named clips one after another through a shared queue of up to 20 slots. Awake gives every
 * Sound its own AudioSource on this GameObject. Play looks a sound up by name and adds it behind a
 * "Silence" entry. Update watches the head of the queue and, once it stops playing, moves every
 * entry forward one slot and starts the new head.
 */
using UnityEngine.Audio;
using UnityEngine;
using System;

/// <summary>
/// Modèle de musique
/// </summary>
[System.Serializable]
public class Sound
{
    public string name;
    public AudioClip clip;

    [Range(0f, 1f)]
    public float volume = 1f;
    [Range(.1f, 3f)]
    public float pitch = 1f;

    [HideInInspector]
    public AudioSource source;
}

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Liste de la totalité des sons qui seront utilisés dans les scénettes
    /// </summary>
	public Sound[] sounds;
    /// <summary>
    /// Filled from index 0 with no gaps, and index 0 is the sound currently playing.
    /// </summary>
    private Sound[] toBePlayed = new Sound[20];

	void Awake ()
	{
		foreach (Sound s in sounds)
		{
			s.source = gameObject.AddComponent<AudioSource>();
			s.source.clip = s.clip;

			s.source.volume = s.volume;
			s.source.pitch = s.pitch;
		}

        for (int i = 0; i < toBePlayed.Length; i++)
        {
            toBePlayed[i] = null;
        }
	}

	void Update ()
	{
        if (toBePlayed[0] != null)
        {
            if (toBePlayed[0].source.isPlaying == false) //La musique est finie
            {
                int i;

                // Shifting stops at the first null, so [Silence, A, null] becomes [A, null, null]
                // and A starts next.
                for (i = 0; i < toBePlayed.Length - 1 && toBePlayed[i] != null; i++)
                {
                    toBePlayed[i] = toBePlayed[i + 1];
                }

                if (i == toBePlayed.Length - 1)
                {
                    toBePlayed[i] = null;
                }

                if (toBePlayed[0] != null)
                {
                    toBePlayed[0].source.Play();
                }
            }
        }
        
    }

    /// <summary>
    /// Fonction jouant les chansons
    /// </summary>
    /// <param name="name">Nom de la musique jouée au moment appelé</param>
    public void Play (string name)
	{
		Sound s = Array.Find(sounds, sound => sound.name == name);
        if (s != null)
        {
            // Stops one short of the end so the pair written at i and i+1 always fits, and a full
            // queue falls through to the warning.
            for (int i = 0; i < toBePlayed.Length - 1; i++)
            {
                if (toBePlayed[i] == null)
                {
                    if (i == 0)
                    {
                        Sound silence = Array.Find(sounds, sound => sound.name == "Silence");

                        silence.source.Play();
                    }

                    toBePlayed[i] = Array.Find(sounds, sound => sound.name == "Silence");
                    toBePlayed[i + 1] = s;

                    return;
                }
            }

            Debug.LogWarning("List of songs to be played is saturated!");
        }
		else
		    Debug.LogWarning ("No sound named " + name);
	}
}
