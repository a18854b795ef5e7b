/*
 * Fires rockets from a rotating set of launch points while "HeliFire" is held, at most one every
 * fireRate seconds. Each point holds a rocket parented under it. Firing detaches that rocket, aims
 * it at the matching fireDirection, turns on its physics and Projectile coroutines and sets its
 * velocity. It then spawns a new rocket at that point and moves on to the next point. spawnPos,
 * fireDirection, rocketSpawn and rocketFlash share one index.
 */
using UnityEngine;
using System.Collections;
using UnitySampleAssets.CrossPlatformInput;

public class HeliWeapons : MonoBehaviour 
{
	public Transform[] spawnPos;
    public Transform[] fireDirection;
    public GameObject[] rocketSpawn;
    public ParticleSystem[] rocketFlash;
 
    public GameObject rocketPrefab;

    private int weaponCurrent;

	public AudioSource tankFire;
    private GameObject curProjectile;

    private float projectileFireForce = 150f;

	public float fireRate = 0.25f;
    private bool canFire = true;

	
	void Start () {
        weaponCurrent = 0;
        canFire = true;
	}
	
	
	void Update () {
        // canFire stays false until FireCooldown resets it, so holding the button fires once per
        // fireRate (0.25 s gives 4 rockets a second).
        if (canFire){
            if (CrossPlatformInputManager.GetButton("HeliFire")) {
                FireTurret();
                canFire = false;
                StartCoroutine(FireCooldown());
            }
        }
    }

    IEnumerator FireCooldown() {
        yield return new WaitForSeconds(fireRate);
        canFire = true;
    }

    public void FireTurret()
    {
        
            // Start spawns no rockets, so every rocketSpawn entry must already hold a rocket with
            // a Projectile and a Rigidbody before the first shot.
            rocketSpawn[weaponCurrent].transform.SetParent(null);
            rocketSpawn[weaponCurrent].transform.LookAt(fireDirection[weaponCurrent].position);
            rocketSpawn[weaponCurrent].GetComponent<Rigidbody>().isKinematic = false;
            StartCoroutine(rocketSpawn[weaponCurrent].GetComponent<Projectile>().EnableCollider());
            if(rocketSpawn[weaponCurrent].GetComponent<AudioSource>()){
              rocketSpawn[weaponCurrent].GetComponent<AudioSource>().Play();
            }

            if(rocketSpawn[weaponCurrent].GetComponent<Projectile>().afterBurner){
              rocketSpawn[weaponCurrent].GetComponent<Projectile>().afterBurner.SetActive(true);
            }
            StartCoroutine(rocketSpawn[weaponCurrent].GetComponent<Projectile>().DestroyAfterSeconds());
            AddForceToProjectile(rocketSpawn[weaponCurrent]);

    		tankFire.Play();
            // The replacement rocket is parented to its launch point, so it follows the helicopter
            // until it is fired.
            rocketSpawn[weaponCurrent] = Instantiate (rocketPrefab, spawnPos[weaponCurrent].position, spawnPos[weaponCurrent].rotation);
            rocketSpawn[weaponCurrent].transform.SetParent(spawnPos[weaponCurrent]);
            rocketFlash[weaponCurrent].Play();
            // Cycles through the launch points. With two points the order is 0, 1, 0, 1.
            weaponCurrent = (weaponCurrent + 1) % spawnPos.Length;
    }

    /// <summary>
    /// Sets the velocity along the rocket's local forward axis. TransformDirection ignores scale,
    /// so the speed is always projectileFireForce (150).
    /// </summary>
    public void AddForceToProjectile(GameObject curProjectile){
     if(curProjectile.GetComponent<Rigidbody>()){
     curProjectile.GetComponent<Rigidbody>().velocity = curProjectile.transform.TransformDirection(Vector3.forward*projectileFireForce);
     }
   }
}
