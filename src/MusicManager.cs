/*
 * Toggles the main camera's music, keeping the state in the isMusicOff PlayerPrefs key and firing
 * a matching animation trigger.
 */
using UnityEngine;
public class MusicManager : MonoBehaviour {
	
	private int isMusicOff;
	private Animator anim;
	
	void Awake(){
		anim = GetComponent<Animator>();
	}
	
	//Menu MusicOff
	public void MusicOnOff_Click () {
		
		AudioSource menuMusic = Camera.main.GetComponent<AudioSource>();
		// An unset key reads as 0, so the first click stops the music and stores 1.
		isMusicOff = PlayerPrefs.GetInt ("isMusicOff");
		if (isMusicOff == 1) {
			menuMusic.Play();   
			anim.SetTrigger("MusicOn");
			PlayerPrefs.SetInt("isMusicOff", 0);
		} else {
			menuMusic.Stop();
			anim.SetTrigger("MusicOff");
			PlayerPrefs.SetInt("isMusicOff", 1);
		}
	}
}
