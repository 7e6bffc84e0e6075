using UnityEngine;

//Attached to a button to play a sound effect
[RequireComponent(typeof(AudioSource))]
public class AMSound : MonoBehaviour
{
    AudioSource _source;

    // Use this for initialization
    void Start()
    {
        _source = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnClick()
    {
        PlayOneShot();
    }

    public void PlayOneShot()
    {
        // PlayOneShot lets rapid clicks overlap instead of restarting the source's assigned clip.
        _source.PlayOneShot(_source.clip);
    }
}
