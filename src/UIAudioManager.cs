/*
 * Plays a clip on the attached AudioSource and mirrors its progress in a slider and two text
 * labels. SetMusic assigns a clip and resets the display, then Update copies playback time and
 * clip length each frame while the source plays.
 */
using UnityEngine;
using UnityEngine.UI;

/* UIAudioManager.cs */

[RequireComponent(typeof(AudioSource))]
public class UIAudioManager : MonoBehaviour
{
    public Slider AudioSliderRef;
    public Text MinTimerTextRef;
    public Text MaxTimerTextRef;

    private AudioSource _audio;

    private void Awake ()
	{
		// Cached once here; Update, Pause and Stop use it without a null check.
		_audio = GetComponent<AudioSource>();
	}

    public void PlaySound()
    {
        if (_audio != null)
        {
            _audio.Play();        
        }
    }

    public void Update()
    {
        if(_audio.isPlaying)
        {
            AudioSliderRef.value   = _audio.time;
            AudioSliderRef.maxValue = _audio.clip.length;


            MinTimerTextRef.text = _audio.time.ToString("F");
            MaxTimerTextRef.text = _audio.clip.length.ToString("F");
        }   
    }
    
    public void Pause()
    {
        _audio.Pause();
    }

    public void Stop()
    {
        _audio.Stop();
    }

    public void SetMusic(AudioClip soundClip)
    {
        if(_audio == null)
        {
            // Fetches the source here in case SetMusic runs before Awake has cached it.
            _audio = GetComponent<AudioSource>();
        }

        _audio.clip = soundClip;

        AudioSliderRef.value = 0f;
        AudioSliderRef.maxValue = soundClip.length;
        // Uses plain ToString, unlike the fixed-point "F" format in Update, so zero shows as "0".
        MinTimerTextRef.text = (AudioSliderRef.value).ToString();
        MaxTimerTextRef.text = (AudioSliderRef.maxValue).ToString();
    }
}
