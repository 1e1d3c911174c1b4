/*
 * Plays one-shot effects by clip index and stops the background music; an index at or past the
 * clip array's length is ignored.
 */
using UnityEngine;

//効果音とBGM
public class SoundController : MonoBehaviour {

	public AudioSource seSource;
	public AudioSource bgmSource;
	public AudioClip[] seClip;

	public void SoundPlay(int id){
		if (id < seClip.Length) {
			seSource.PlayOneShot(seClip[id]);
		}
	}

	public void CallBGMStop(){
		bgmSource.Stop();
	}
}
