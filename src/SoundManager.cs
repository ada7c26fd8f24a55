/*
 * A single instance that persists across scenes and plays sound effects and looping music.
 * GameSound and GameMusic integer values index m_listAudios and m_listMusic. Each play call first
 * returns early if the list is empty or if UserStorage.Instance has sound or music turned off.
 * StopGameMusic pauses the music source and sets a flag. ResumeGameMusic uses that flag to either
 * unpause or start a random track.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SoundManager : MonoBehaviour
{
    public List<AudioClip> m_listAudios;
    public List<AudioClip> m_listMusic;
    public AudioSource m_pAudioSource;
    public AudioSource m_pMusicSource;
    bool m_bIsMusicPaused;
    static SoundManager m_instance = null;
    public static SoundManager Instance
    {
        get
        {
            return m_instance;
        }
    }

    void Awake()
    {
        if(m_instance == null)
        {
            m_instance = this;
        }
        else
        {
            Destroy(this.gameObject);
        }
        DontDestroyOnLoad(this.gameObject);
    }
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void PlayGameSound(GameSound eGameSound, float fVolume = 1f)
    {
        // An empty list skips playback, but a non-empty list shorter than the enum value throws
        // ArgumentOutOfRangeException.
        if (m_listAudios.Count == 0)
            return;

        if (!UserStorage.Instance.m_bUseSound)
            return;

        m_pAudioSource.PlayOneShot(m_listAudios[(int)eGameSound]);
    }

    public void PlayGameMusic(GameMusic eGameMusic, float fVolume = 1f)
    {
        if (m_listMusic.Count == 0)
            return;

        if (!UserStorage.Instance.m_bUseMusic)
            return;

        m_pMusicSource.clip = m_listMusic[(int)eGameMusic];
        // The clip loops until StopGameMusic pauses it or another PlayGameMusic call replaces it.
        m_pMusicSource.loop = true;
        m_pMusicSource.Play();
    }

    public void PlayRandomMusic()
    {
        if (!UserStorage.Instance.m_bUseMusic)
            return;

        // The integer Random.Range excludes its upper bound, so nRand runs from 0 to Count-1. With
        // an empty list it returns 0, and PlayGameMusic then returns on its Count check.
        int nRand = Random.Range(0, m_listMusic.Count);
        PlayGameMusic((GameMusic)nRand);
    }

    public void StopGameMusic()
    {
        m_pMusicSource.Pause();
        m_bIsMusicPaused = true;
    }

    public void ResumeGameMusic()
    {
        // A paused source reports isPlaying false, so StopGameMusic's pause is kept as well; music
        // that is neither playing nor paused starts a new random track.
        if(m_pMusicSource.isPlaying || m_bIsMusicPaused)
            m_pMusicSource.UnPause();
        else
            PlayRandomMusic();
        // The flag is cleared on both paths, so a later resume on a stopped, unpaused source picks
        // a new random track.
        m_bIsMusicPaused = false;
    }
}
