/*
 * Labels its button with ClipName at start; SetSound passes ClipeFile to AudioManagerRef's
 * SetMusic.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioFile : MonoBehaviour {

	public AudioClip ClipeFile;
    public string ClipName;
    public UIAudioManager AudioManagerRef;

    private void Start()
    {
        GetComponentInChildren<Text>().text = ClipName;
    }

    public void SetSound()
    {
        AudioManagerRef.SetMusic(ClipeFile);
    }
}
