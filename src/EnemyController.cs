/*
 * Gives other scripts a backward push on the enemy's rigidbody and a destruction delayed by three
 * seconds.
 */
using UnityEngine;

public class EnemyController : MonoBehaviour {

	public void Shooted()
	{
		transform.rigidbody.AddForce(-Vector3.forward * 100 * Time.deltaTime);
	}

	public void DestroyMyself()
	{
		Destroy(gameObject,3);
	}
}
