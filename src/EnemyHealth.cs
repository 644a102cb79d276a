/*
 * Tracks an enemy's health as shots land, with hit audio and particles placed at the impact point.
 * At zero health or less, Death makes the collider a trigger, plays the Dead animation and the
 * death clip, then StartSinking turns off navigation and physics, adds scoreValue to
 * ScoreManager.score and destroys the object after three seconds. Meanwhile Update moves the body
 * downward each frame.
 */
using UnityEngine;

public class EnemyHealth : MonoBehaviour
{
    public int startingHealth = 10;  
    public int currentHealth;
    public float sinkSpeed = 0.01f;
    public int scoreValue = 10;
    public AudioClip deathClip;
    
    
    Animator anim;
    AudioSource enemyAudio;
    ParticleSystem hitParticles;
    CapsuleCollider capsuleCollider;
    bool isDead;
    bool isSinking;
    
    
    void Awake ()
    {
        anim = GetComponent<Animator> ();
        enemyAudio = GetComponent<AudioSource> ();
        hitParticles = GetComponentInChildren <ParticleSystem> ();
        capsuleCollider = GetComponent <CapsuleCollider> ();
        
        currentHealth = startingHealth;
    }
    
    
    void Update ()
    {
        if(isSinking)
        {
            transform.Translate (-Vector3.up * sinkSpeed * Time.deltaTime);
        }
    }
    
    
    public void TakeDamage (int amount, Vector3 hitPoint)
    {
        // This guard stops hits after death from replaying sounds or running Death again, which
        // would add scoreValue a second time.
        if(isDead)
        {
            return;
        }

        enemyAudio.Play ();

        currentHealth -= amount;

        hitParticles.transform.position = hitPoint;
        hitParticles.Play();

        // Overshoot still kills: 10 health hit for 20 drops to -10.
        if(currentHealth <= 0)
        {
            Death ();
        }
    }
    
    
    void Death ()
    {
        isDead = true;

        capsuleCollider.isTrigger = true;

        anim.SetTrigger ("Dead");

        enemyAudio.clip = deathClip;
        enemyAudio.Play ();

        StartSinking ();
    }
    
    
    public void StartSinking ()
    {
		GetComponent<NavMeshAgent> ().enabled = false;
		GetComponent<Rigidbody> ().isKinematic = true;
		isSinking = true;
		ScoreManager.score += scoreValue;

		Destroy (gameObject, 3f);
    }
}
