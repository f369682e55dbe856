/*
 * When the scene starts, plays one clip picked at random from music; the array needs at least one
 * clip.
 */
using UnityEngine;

public class MusicPlayer : MonoBehaviour
{
    public AudioSource playerSource;
    public AudioClip[] music;

    void Start ()
    {
        playerSource.clip = music[Random.Range(0, music.Length)];
        playerSource.Play();
    }
	void Update ()
    {
		
	}
}
