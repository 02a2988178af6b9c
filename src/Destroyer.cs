/*
 * Lets a moving physics body crush stickmen and glass on impact, but only if its speed from the
 * last physics step exceeds 2 on either axis.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class Destroyer : MonoBehaviour
{
    public Vector2 CurrentVelocity;
    private Rigidbody2D thisrigidbody;
    private GameManager _gameManager;

    void OnEnable()
    {
        _gameManager = FindObjectOfType(typeof(GameManager)) as GameManager;
        thisrigidbody = GetComponent<Rigidbody2D>();
    }

    void FixedUpdate()
    {
        // Caching the velocity every physics step gives the collision check the body's speed
        // before contact resolution, rather than the speed after the impact has slowed it.
        CurrentVelocity = thisrigidbody.velocity;
    }

    void OnCollisionEnter2D(Collision2D incoming)
    {
        // Example: a velocity of (1.5, -2.5) passes because the absolute y value is 2.5, while (2,
        // 2) fails because both comparisons are strict.
        if (Mathf.Abs(CurrentVelocity.x) > 2 || Mathf.Abs(CurrentVelocity.y) > 2)
        {
            
            if (incoming.collider.name.Contains("Stickman"))
            {
                Destroy(incoming.collider.gameObject);
                Instantiate(_gameManager.BloodEffect, incoming.transform.position, Quaternion.identity);
                if (!incoming.transform.GetComponentInParent<Enemy>().IsDead)
                {
                    FindObjectOfType<SoundControl>().Play("KillSound");
                    incoming.transform.GetComponentInParent<Enemy>().IsDead = true;
                    incoming.transform.GetComponentInParent<Enemy>().forCount = true;
                }
                
            }

            if (incoming.collider.name.Contains("Glass"))
            {
                Destroy(incoming.collider.gameObject);
                Instantiate(_gameManager.GlassShatterEffect, incoming.transform.position, Quaternion.identity);
                
                SoundControl._soundControl.Play("Shatter");
            }
        }
   
    }
}
