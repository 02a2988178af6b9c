/*
 * Turns a fire projectile into an igniter: its first collision enables a trigger collider. The
 * first wooden object entering that trigger receives a BurnEffect component and a child burning
 * particle system, and then the projectile is destroyed.
 */
using UnityEngine;

public class FireBomb : MonoBehaviour
{
    [SerializeField] private CircleCollider2D collisionCollider;
    [SerializeField] private CircleCollider2D triggerCollider;
    private GameManager gameManager;
    private float t;

    void OnEnable()
    {
        triggerCollider.enabled = false;
        gameManager = FindObjectOfType(typeof(GameManager)) as GameManager;
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        triggerCollider.enabled = true;
    }

    void OnTriggerEnter2D(Collider2D incoming)
    {
        if (incoming.name.Contains("Wood"))
        {
            incoming.gameObject.AddComponent<BurnEffect>() ;

            var particle = Instantiate(gameManager.burningeffect, incoming.transform.position, incoming.transform.rotation);
            particle.transform.parent =incoming.transform;
            var shape = particle.shape;
            
            // The flame radius scales with the target's x scale, so a scale of 0.5 gives a radius
            // of 2.
            shape.radius = incoming.transform.localScale.x*4.0f;
            
            

            Destroy(gameObject);
          
        }

        if (incoming.name.Contains("Stickman"))
        {
        }
    }
}
