/*
 * Kills any stickman this object touches, with blood and a sound, and breaks glass it touches
 * while spinning faster than 5 degrees per second.
 */
using UnityEngine;

public class StickmanKiller : MonoBehaviour
{

    GameManager gameManager;

    void OnEnable()
    {
        gameManager = FindObjectOfType<GameManager>();
    }

    void OnCollisionEnter2D(Collision2D incoming)
    {
        if (incoming.collider.name.Contains("Stickman"))
        {
            FindObjectOfType<SoundControl>().Play("KillSound");
            Destroy(incoming.gameObject);
            // Destroy is deferred to the end of the frame, so the destroyed object's position is
            // still valid here.
            Instantiate(gameManager.BloodEffect, incoming.transform.position, Quaternion.identity);
        }

        if (incoming.collider.name.Contains("Glass")
            && Mathf.Abs(GetComponent<Rigidbody2D>().angularVelocity) > 5)
        {
            SoundControl._soundControl.Play("Shatter");
            Destroy(incoming.gameObject);
            Instantiate(gameManager.GlassShatterEffect, incoming.transform.position, Quaternion.identity);
        }
    }
}
