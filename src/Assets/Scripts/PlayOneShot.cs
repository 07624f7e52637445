/*
 * On start, asks AudioManager to play the named clip and parents the returned source to this
 * object. It sets full volume and a random pitch in 1 ± randomPitch (for example, 0.1 gives 0.9 to
 * 1.1). Optionally it fades the volume to 0 and the pitch to 1 over three seconds.
 */
using UnityEngine;

public class PlayOneShot : MonoBehaviour {
    public string audioClipName;
    public bool loop;
    public float randomPitch;

    public bool tweenVolume;

    void Start()
    {
        if (AudioManager.Instance == null)
            return;

        AudioSource clip = AudioManager.Instance.PlayAudioClip(audioClipName, loop);

        if (clip != null)
        {
            clip.transform.parent = transform;
            clip.pitch = Random.Range(1 - randomPitch, 1 + randomPitch);
            clip.volume = 1;

            if (tweenVolume)
                iTween.AudioTo(clip.gameObject, 0, 1, 3);
        }
    }
}
