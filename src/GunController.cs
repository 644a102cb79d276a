/*
 * Runs the gun: a rate-limited shoot button casts a ray along ShootDrection's forward axis and
 * passes damagePerShot and the hit point to any EnemyHealth it hits, while txtHittes shows debug
 * text. A zoom toggle is eased every frame by moving the main camera's field of view.
 */
using UnityEngine;
using UnityEngine.UI;

public class GunController : MonoBehaviour {

	private float nextFire;
	public int damagePerShot = 20;                 
	public float maxDistance = 1000f;
	public float fireRate = 1.5f; 
	
	public GUIText txtHittes;

	public bool isZoomed;
	public int zoomFov = 15;
	public int defaultFov = 60;
	public int smoothness = 5;
	private AudioSource gunAudio; 

	public Image zoomScope;
	public Transform ShootDrection;
	private bool shootButtonClicked = false;
	public Transform ShootPoint;
	 
	private Vector3 ShootPointScale; 

	void Awake(){
		gunAudio = GetComponent<AudioSource> ();
		// Saves the original scale so that unzooming can restore the shoot point's parent after
		// zooming shrinks it to zero.
		ShootPointScale = ShootPoint.parent.localScale;
	}

	public void Update(){
		Debug.DrawRay (ShootDrection.transform.position, ShootDrection.transform.forward, Color.red);
		ZoomSmoothness ();
	}

	public void Shoot_Click () {
		txtHittes.text = "OnTouchBeganAnywhere";
		if (Time.time > nextFire) {

			// nextFire is the earliest time for the next shot; with fireRate 1.5, a shot at 10s
			// blocks clicks until after 11.5s.
			nextFire = Time.time + fireRate; 
			gunAudio.Play();
			txtHittes.text = "buton clicked + nextFire";
			RaycastHit shootHit;
			if (Physics.Raycast(ShootDrection.transform.position, ShootDrection.transform.forward, out shootHit,100000)) { 

				txtHittes.text = shootHit.transform.tag + " " + shootHit.ToString ();

				EnemyHealth health = shootHit.collider.GetComponent<EnemyHealth>();

				if(health != null)                   
				{  
					health.TakeDamage (damagePerShot, shootHit.point);                    
				} 
			}
		}

	}

	public void Zoom(){
		if (isZoomed==false) {
			isZoomed=true;
		}else{
			isZoomed=false;
		}
	}
	
	private void ZoomSmoothness(){
		if (isZoomed) {
			zoomScope.enabled = true;
			// Each frame closes a fraction of the gap: at 60 fps and smoothness 5, about 8% of the
			// way from 60 toward 15.
			Camera.main.fieldOfView = Mathf.Lerp (Camera.main.fieldOfView, zoomFov, Time.deltaTime * smoothness);
			ShootPoint.parent.localScale = Vector3.zero;
		} else {
			zoomScope.enabled = false;
			Camera.main.fieldOfView = Mathf.Lerp (Camera.main.fieldOfView, defaultFov, Time.deltaTime * smoothness);
			ShootPoint.parent.localScale = ShootPointScale;
		}
		
	}

}
