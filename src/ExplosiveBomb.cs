/*
 * Drives an explosive projectile whose blast collider and point effector stay off until a
 * collision or an Explode call arms them, pushing nearby bodies and killing stickmen inside the
 * trigger area. A direct hit on a stickman or a wall spawns effects and removes the bomb.
 * OnDestroy then clears the game manager's bomb flags, whichever path removed it.
 */
using UnityEngine;

public class ExplosiveBomb : MonoBehaviour
{
    public CircleCollider2D ExplosionRadiusCollider;
    public PointEffector2D pointEffector;
    private GameManager gameManager;

    void OnEnable()
    {
        gameManager = FindObjectOfType(typeof(GameManager)) as GameManager;
        // Disabling both components on enable keeps the blast from pushing or killing anything
        // while the bomb is still in flight.
        pointEffector.enabled = false;
        ExplosionRadiusCollider.enabled = false;
    }

    private void OnCollisionEnter2D(Collision2D incoming)
    {
        
        // Any collision arms the blast, not only a stickman or wall hit, but the bomb itself is
        // removed only in those two branches.
        pointEffector.enabled = true;
        ExplosionRadiusCollider.enabled = true;
        Instantiate(gameManager.ExplosionEffect, transform.position, Quaternion.identity);

        if (incoming.collider.name.Contains("Stickman"))
            
        {
            Instantiate(gameManager.BloodEffect, incoming.transform.position, Quaternion.identity);
            Instantiate(gameManager.ExplosionEffect, incoming.transform.position, Quaternion.identity);
           
            if (!incoming.transform.GetComponentInParent<Enemy>().IsDead)
            {
                FindObjectOfType<SoundControl>().Play("KillSound");
                incoming.transform.GetComponentInParent<Enemy>().IsDead = true;
                incoming.transform.GetComponentInParent<Enemy>().forCount = true;
            }
            // The stickman part is destroyed at once, while the bomb stays for 0.1 seconds with
            // its blast armed.
            Destroy(gameObject, 0.1f);  
            Destroy(incoming.gameObject);
        }
        
        
        if (incoming.collider.name.Contains("Wall"))
        {
            var particle = Instantiate(gameManager.Brickeffects, transform.position, Quaternion.identity);
            particle.GetComponent<ParticleSystem>().Emit(10);
            Instantiate(gameManager.BloodEffect, incoming.transform.position, Quaternion.identity);
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.name.Contains("Stickman"))
        {

            other.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
            // Both the trigger path and the collision path can reach the same enemy, so the IsDead
            // check keeps that enemy from being counted twice.
            if (!other.transform.GetComponentInParent<Enemy>().IsDead)
            {
                FindObjectOfType<SoundControl>().Play("KillSound");
                other.transform.GetComponentInParent<Enemy>().IsDead = true;
                other.transform.GetComponentInParent<Enemy>().forCount = true;
            }
            Instantiate(gameManager.BloodEffect, other.transform.position, Quaternion.identity);
            Destroy(other.gameObject);
        
        }
    }

    /// <summary>
    /// This runs however the bomb is removed, so the bomb flags are always cleared and bombUsed set.
    /// </summary>
    void OnDestroy()
    {
        gameManager.FirstBomb = false;
        gameManager.SecondBomb = false;
        gameManager.ThirdBomb = false;
        gameManager.bombUsed = true;
    }

    public void Explode()
    {
        
        pointEffector.enabled = true;
        ExplosionRadiusCollider.enabled = true;
        Instantiate(gameManager.ExplosionEffect, transform.position, Quaternion.identity);
        // The same short delay as after a stickman hit keeps the enabled effector alive for the
        // blast to push.
        Destroy(gameObject, 0.1f);
        
    }

  
}
