/*
 * Steers the NavMeshAgent toward the Player-tagged object each frame, and stops setting
 * destinations once the enemy or the player has no health left.
 */
using UnityEngine;

public class EnemyMovement : MonoBehaviour
{
    Transform player;
    PlayerHealth playerHealth;
    EnemyHealth enemyHealth;
    NavMeshAgent nav;
    
    
    void Awake ()
    {
        player = GameObject.FindGameObjectWithTag ("Player").transform;
        playerHealth = player.GetComponent <PlayerHealth> ();
        enemyHealth = GetComponent <EnemyHealth> ();
        nav = GetComponent <NavMeshAgent> ();
    }
    
    
    void Update ()
    {
        if(enemyHealth.currentHealth > 0 && playerHealth.currentHealth > 0){
            nav.SetDestination (player.position);
        }
    }
}
