using UnityEngine;

/// <summary>
/// Clips: 0 button, 1 block hit, 2 game over, 3 shield pickup, 4 shield clears a block, 5 ball
/// pickup.
/// </summary>
public class SoundManager : MonoBehaviour
{
    private static SoundManager instance;

    public AudioSource audioSource;
    public AudioClip[] clips;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Debug.LogWarning("A singleton can only be instantiated once!");
            Destroy(gameObject);
            return;
        }
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// Plays only while the "Sound" setting is 1.
    /// </summary>
    public void PlaySound(int index)
    {
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            audioSource.PlayOneShot(clips[index]);
        }
    }

    public static SoundManager Instance
    {
        get
        {
            return instance;
        }
    }
}
