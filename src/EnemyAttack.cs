/*
 * Lets an enemy hit the player while the player is inside its trigger collider, at most once every
 * timeBetweenAttacks seconds.
 */
using UnityEngine;

public class EnemyAttack : MonoBehaviour
{
	int attackHash = Animator.StringToHash("Attack");

	public int attackDamage = 100;
	public float timeBetweenAttacks = 0.5f;

	Animator anim;
	GameObject player;
	PlayerHealth playerHealth;
	bool playerInRange;
	float timer;
	
	
	void Awake ()
	{
		player = GameObject.FindGameObjectWithTag ("Player");
		playerHealth = player.GetComponent <PlayerHealth> ();
		
		anim = GetComponent <Animator> ();
	}
	
	
	void OnTriggerEnter (Collider other)
	{
		if(other.gameObject == player)
		{
			playerInRange = true;
		}
	}
	
	
	void OnTriggerExit (Collider other)
	{
		if(other.gameObject == player)
		{
			playerInRange = false;
		}
	}
	
	
	void Update ()
	{
		// The timer keeps growing while the player is out of range, so once the cooldown has
		// passed, the enemy strikes on the first frame the player enters.
		timer += Time.deltaTime;
		
		if(playerInRange && timer >= timeBetweenAttacks)
		{
			Attack ();
		}

	}

	void Attack ()
	{
		timer = 0f;
		
		anim.SetTrigger(attackHash);
		
		if(playerHealth.currentHealth > 0)
		{
			playerHealth.TakeDamage (attackDamage);
		}
	}
}
