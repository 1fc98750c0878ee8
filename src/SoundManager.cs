/*
 * Singleton, set in Awake, that plays a one-shot clip for each sound type, picked from clips by
 * the GameSoundType value.
 */
using UnityEngine;

/// <summary>
/// 音效管理类
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;

    public AudioSource audioSource;
    public AudioClip[] clips;//每种音效一个 按GameSoundType排列

    private void Awake()
    {
        Instance = this;
    }

    public void PlaySoundByType(GameSoundType type)
    {
        audioSource.PlayOneShot(clips[(int)type]);
    }
}
