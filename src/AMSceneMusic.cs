using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AudioSource))]
public class AMSceneMusic : MonoBehaviour
{
    // Array of clips
    public AudioClip[] MusicClips;

    AudioSource _source;

    // Use this for initialization
    void Start()
    {
        //Get the audio source
        _source = GetComponent<AudioSource>();

        //If there are clips start up the music
        if (MusicClips.Length > 0)
        {
            // Looping is off so isPlaying turns false at the clip's end and the next random clip
            // can be chosen.
            _source.loop = false;
            StartCoroutine(PlayMusic());
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    //Loops over clips constantly.
    IEnumerator PlayMusic()
    {
        //Do this forever.
        while (true)
        {
            //wait till bggm clip is done playing
            while (_source.isPlaying)
            {
                yield return new WaitForEndOfFrame();
            }

            //Set a random clip and start playing it
            _source.clip = MusicClips[Random.Range(0, MusicClips.Length)];
            _source.Play();
            // Yields after Play so the outer loop never spins within one frame, even if playback
            // fails to start.
            yield return new WaitForEndOfFrame();
        }

    }
}
