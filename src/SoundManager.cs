/*
 * Adds an AudioListener and two AudioSources to the GameManager object: a looping one for
 * background music and one for one-shot effects. Clips load from the sounds bundle by SoundName on
 * first use and are cached. GameDataManager.IsOpenSound controls whether playback starts.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{

    private static SoundManager m_Instance;
    public static SoundManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = GameManager.Instance.gameObject.AddComponent<SoundManager>();
            }
            return m_Instance;
        }
    }

    public AudioListener m_AudioListener;

    public AudioSource m_ASBGM;

    public AudioSource m_ASEffect;

    private Dictionary<SoundName, AudioClip> m_ACDic = new Dictionary<SoundName, AudioClip>();

    public void Init()
    {
        // Init must run before any Play call, since the sources are created here.
        m_AudioListener = gameObject.AddComponent<AudioListener>();
        m_ASBGM = gameObject.AddComponent<AudioSource>();
        m_ASEffect = gameObject.AddComponent<AudioSource>();
        m_ASBGM.loop = true;
        m_ASEffect.playOnAwake = m_ASBGM.playOnAwake = false;
    }

    public void PlayBGM(SoundName SoundName)
    {
        AudioClip AC;
        if (!m_ACDic.TryGetValue(SoundName, out AC))
        {
            AC = AssetBundleManager.Instance.LoadAsset<AudioClip>(AssetBundleNames.sounds, SoundName.ToString());
            m_ACDic.Add(SoundName, AC);
        }
        if (m_ASBGM.isPlaying)
        {
            // The same clip returns early so the music does not restart; a different clip switches
            // even when sound is off.
            if (m_ASBGM.clip == AC)
            {
                return;
            }
            m_ASBGM.clip = AC;
            m_ASBGM.Play();
        }
        else
        {
            // While silent the clip is still assigned, so the parameterless PlayBGM can start it
            // later.
            m_ASBGM.clip = AC;
            if (!GameDataManager.IsOpenSound)
            {
                return;
            }
            m_ASBGM.Play();
        }
    }

    public void PlayEffect(SoundName SoundName)
    {
        if (!GameDataManager.IsOpenSound)
        {
            return;
        }
        AudioClip AC;
        if (!m_ACDic.TryGetValue(SoundName, out AC))
        {
            AC = AssetBundleManager.Instance.LoadAsset<AudioClip>(AssetBundleNames.sounds, SoundName.ToString());
            m_ACDic.Add(SoundName, AC);
        }
        // PlayOneShot lets several effects overlap on the one source.
        m_ASEffect.PlayOneShot(AC);
    }

    public void PlayBGM()
    {
        if (!GameDataManager.IsOpenSound)
        {
            return;
        }
        m_ASBGM.Play();
    }
    public void PauseBGM()
    {
        m_ASBGM.Pause();
    }

}
