/*
 * Breaks a glass body that hits anything after moving faster than 5 on either axis, with the
 * shatter effect and sound.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class GlassScript : MonoBehaviour
{
    public Vector2 CurrentVelocity;
    Rigidbody2D thisrigidbody;
    GameManager _gameManager;

    void OnEnable()
    {
        _gameManager = FindObjectOfType<GameManager>();
        thisrigidbody = GetComponent<Rigidbody2D>();
    }
    private void FixedUpdate()
    {
        // FixedUpdate runs before the physics step, so the collision test uses the velocity from
        // before this impact.
        CurrentVelocity = thisrigidbody.velocity;
    }
    void OnCollisionEnter2D(Collision2D incoming)
    {
        if (Mathf.Abs(CurrentVelocity.x) > 5 ||
            Mathf.Abs(CurrentVelocity.y) > 5)
        {
            Destroy(gameObject);
            Instantiate(_gameManager.GlassShatterEffect, transform.position, Quaternion.identity);
            SoundControl._soundControl.Play("Shatter");
        }
    }
}
