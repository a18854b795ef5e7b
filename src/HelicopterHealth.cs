/*
 * Holds a helicopter's hit points behind IDamageable. Damage starts smoke once health falls below
 * a fraction of the maximum. The first time health reaches zero it reloads the scene, plays an
 * explosion sound, throws out a burned body copy, disables CarCameras, destroys parent and damages
 * and pushes everything nearby. hasExploded makes this happen once, and Reset or SetHealth put the
 * state back.
 */
using UnityEngine;
using System.Collections;

public class HelicopterHealth : MonoBehaviour, IDamageable{

public GameObject parent;


    [SerializeField]
    private float health;

    public float maxHealth=2000f;

    public ParticleSystem smokeFX;

    public GameObject ExplosionSoundPrefab;

    private float explosionDamage=250f;
    public float explosionRadius=10f;
    public float explosionForce=30f;

    /// <summary>
    /// This is a fraction of maxHealth. With 0.15 and 2000, smoke starts below 300.
    /// </summary>
    public float smokeBegin=0.15f;

    public GameObject burnedBody;

    public float explodeVelocity=5f;
    public float explodeAngularVelocity=1f;

    public bool alive = true;
    public bool hasExploded;

    [SerializeField]
    protected float crimeValue;

    void Start(){
        smokeFX.Stop();
        health=maxHealth;
        hasExploded=false;
    }

    public float CrimeValue(){
        return crimeValue;
    }

    public void Damage(float amount, Vector3 hitPos, bool useHit, Vector3 lookAt){
        health-=amount;

        if(health<(smokeBegin*maxHealth)){
            if(!smokeFX.isPlaying){
                smokeFX.Play();
            }
        }

        // hasExploded keeps a second lethal hit from running the explosion again.
        if(health<=0 && !hasExploded){
            PlayerManager.instance.ReloadScene();
            health=0f;
            GameObject explosion = Instantiate(ExplosionSoundPrefab, transform.position, transform.rotation);
            SoundManager.instance.PlayCarExplosionSound(explosion.GetComponent<AudioSource>());
            alive=false;
            smokeFX.Stop();

             // The copy is placed at the burnedBody template's pose and detached. It is thrown
             // upward at explodeVelocity and spun randomly, with the y spin range three times
             // wider. It also gets a forward impulse, and RemoveOnInvisible is added to it.
             GameObject burn = Instantiate(burnedBody);
             burn.transform.position=burnedBody.transform.position;
             burn.transform.rotation=burnedBody.transform.rotation;
             burn.transform.parent=null;
             burn.SetActive(true);
             burn.GetComponent<Rigidbody>().velocity = new Vector3(0,explodeVelocity,0);
             burn.GetComponent<Rigidbody>().angularVelocity = new Vector3(Random.Range(-explodeAngularVelocity,explodeAngularVelocity),3*Random.Range(-explodeAngularVelocity,explodeAngularVelocity),Random.Range(-explodeAngularVelocity,explodeAngularVelocity));
             burn.GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * 10000, ForceMode.Impulse);
             burn.AddComponent<RemoveOnInvisible>();

             FindObjectOfType<CarCameras>().enabled=false;
            Destroy(parent);
            // Set before ExplosionDamage. If this helicopter's own collider is in range, it is
            // skipped there instead of being damaged again.
            hasExploded=true;

            ExplosionDamage();
        }
    }

    /// <summary>
    /// Each IDamageable in explosionRadius takes a flat 250, except helicopters that already
    /// exploded. Each Rigidbody in range gets an impulse with an upward modifier of 1. An object
    /// with both gets both.
    /// </summary>
    void ExplosionDamage(){

            Collider[] cols  = Physics.OverlapSphere(transform.position, explosionRadius);
            foreach(Collider col in cols){
                if(col.GetComponent<IDamageable>() != null){

                    if(col.GetComponent<HelicopterHealth>()!=null && col.GetComponent<HelicopterHealth>().hasExploded){
                        continue;
                    }

                    IDamageable h = col.GetComponent<IDamageable>();

                    h.Damage(explosionDamage, Vector3.zero, false, Vector3.zero);
                }
                if (!col.GetComponent<Rigidbody>()) continue;

            col.GetComponent<Rigidbody>().AddExplosionForce( explosionForce, transform.position, explosionRadius, 1.0f, ForceMode.Impulse);
            }
    }

    /// <summary>
    /// Unity cannot start a coroutine on an inactive object, so an inactive helicopter resets at
    /// once and an active one resets on the next frame.
    /// </summary>
    public void Reset(){
        if(!isActiveAndEnabled){
            smokeFX.Stop();
            health=maxHealth;
            alive=true;
            hasExploded=false;
        }
        else{
            StartCoroutine(ResetCoroutine());
        }
    }

    IEnumerator ResetCoroutine()
    {
        yield return null;
        smokeFX.Stop();
        health=maxHealth;
        alive=true;
        hasExploded=false;

    }

    public float GetHealth(){
        return health;
    }

     /// <summary>
     /// Unlike Damage, this also stops the smoke when health is at or above the threshold.
     /// </summary>
     public void SetHealth(float _health){
         health=_health;
        if(health<(smokeBegin*maxHealth)){
            if(!smokeFX.isPlaying){
                smokeFX.Play();
            }
        }
        else{
            smokeFX.Stop();
        }
     }

     public bool IsAlive(){
        return alive;
     }
}
