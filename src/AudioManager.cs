/*
 * Plays clips from one array by index. Effects go through one AudioSource with PlayOneShot, so
 * they can overlap. Music goes through a second source whose clip is replaced on each PlayMusic.
 * Init seeds both volume keys with 1 on first run, creates the two sources and applies the stored
 * volumes; the Change methods set a source's volume without writing PlayerPrefs.
 */
using UnityEngine;

/// <summary>
/// 声音管理：音效和音乐按序号播放，音量存在PlayerPrefs
/// </summary>
public class AudioManager : MonoSingleton<AudioManager>
{
    public string soundVolumePrefs = "SoundVolume";
    public string musicVolumePrefs = "MusicVolume";
    //音效和音乐，按序号取
    public AudioClip[] clips;
    public AudioSource soundSource;
    public AudioSource musicSource;

    protected override void Init()
    {
        //第一次启动时都存为1
        if (!PlayerPrefs.HasKey(soundVolumePrefs))
        {
            PlayerPrefs.SetFloat(soundVolumePrefs, 1);
        }
        if (!PlayerPrefs.HasKey(musicVolumePrefs))
        {
            PlayerPrefs.SetFloat(musicVolumePrefs, 1);
        }
        soundSource = gameObject.AddComponent<AudioSource>();
        musicSource = gameObject.AddComponent<AudioSource>();
        ChangeSoundVolume(PlayerPrefs.GetFloat(soundVolumePrefs));
        ChangeMusicVolume(PlayerPrefs.GetFloat(musicVolumePrefs));
    }

    protected override void UnInit()
    {
    }

    public void PlaySound(int index)
    {
        PlaySound(index, 1);
    }

    public void PlaySound(int index, float volume)
    {
        // The volume argument scales this shot on top of soundSource.volume. The index must be
        // within clips.
        soundSource.PlayOneShot(clips[index], volume);
    }

    public void PlayMusic(int index, bool loop)
    {
        musicSource.clip = clips[index];
        musicSource.loop = loop;
        musicSource.Play();
    }

    public void ChangeSoundVolume(float volume)
    {
        soundSource.volume = volume;
    }

    public void ChangeMusicVolume(float volume)
    {
        musicSource.volume = volume;
    }
}
