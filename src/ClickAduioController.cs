/*
 * Plays this object's AudioSource when the "播放点击音效" event fires or when PlayClickAudio is called
 * directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClickAduioController : MonoBehaviour
{
    //??Ƶ????
    AudioSource audioSource;

    private void Start()
    {
        audioSource = GetComponent<AudioSource>();
        // audioSource is fetched before registering because the handler calls Play on it.
        EventManager.AddEvent("播放点击音效", PlayClickAudioEvent);
    }

    /// <summary>
    /// ??Ƶ??????
    /// </summary>
    public void PlayClickAudio()
    {
        audioSource.Play();
    }

    /// <summary>
    /// ????????
    /// </summary>
    /// <param name="obj"></param>
    public void PlayClickAudioEvent(object[] obj)
    {
        audioSource.Play();
    }

}
