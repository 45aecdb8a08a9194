/*
 * Plays one-shot effects: each Sfx value, cast to int, picks its clip from sfxClips for the single
 * sfxPlayer source.
 */
using UnityEngine;

/// <summary>
/// 효과음 재생
/// </summary>
public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;

    public enum Sfx { Click, Denied, Gold, LevelUp, Take, Talk }

    [Header("SFX")]
    public AudioClip[] sfxClips;   // Sfx 순서대로 하나씩
    public AudioSource sfxPlayer;

    private void Awake()
    {
        instance = this;
    }

    public void PlaySfx(Sfx sfx)
    {
        sfxPlayer.PlayOneShot(sfxClips[(int)sfx]);
    }
}
