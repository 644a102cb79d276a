/*
 * Triggers the GameOver animation while the player's health is zero or less, and handles buttons
 * that reload this scene or load Menu.
 */
using UnityEngine;

public class GameOverManager : MonoBehaviour
{
    public PlayerHealth playerHealth;
    
    Animator anim;
    
	void Awake ()
	{
		anim = GetComponent <Animator> ();
	}
	
	
	void Update ()
	{
		if(playerHealth.currentHealth <= 0)
		{
			anim.SetTrigger ("GameOver");
		}
	}

	public void Replay_Click () {
		Application.LoadLevel(Application.loadedLevel);
	}

	public void Menu_Click(){
		Application.LoadLevel("Menu");
	}
}
