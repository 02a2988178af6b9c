using UnityEngine;

/// <summary>
/// Bomb behaviour that breaks glass and kills stickmen on any contact, with no speed check.
/// </summary>
public class MetalBomb : MonoBehaviour
{
    GameManager gameManager;

    void OnEnable()
    {
        gameManager = FindObjectOfType<GameManager>();
    }

    void OnCollisionEnter2D(Collision2D incoming)
    {
        if (incoming.collider.name.Contains("Glass"))
        {
            Instantiate(gameManager.GlassShatterEffect, incoming.transform.position, Quaternion.identity);
            Destroy(incoming.gameObject);
            SoundControl._soundControl.Play("Shatter");

        }
       if (incoming.collider.name.Contains("Stickman"))
        {
            Instantiate(gameManager.BloodEffect, incoming.transform.position, Quaternion.identity);
            Destroy(incoming.gameObject);
            // The IsDead check makes sure a stickman is marked for counting only once, even if
            // several of its parts are hit.
            if (!incoming.transform.GetComponentInParent<Enemy>().IsDead)
            {
                incoming.transform.GetComponentInParent<Enemy>().IsDead = true;
                incoming.transform.GetComponentInParent<Enemy>().forCount = true;
            }
        }
    }

    /// <summary>
    /// Clears the bomb selection when this bomb is gone, so the launch buttons hide until the
    /// player picks a type again, and marks the bomb used for the loss check.
    /// </summary>
    private void OnDestroy()
    {
        gameManager.FirstBomb = false;
        gameManager.SecondBomb = false;
        gameManager.ThirdBomb = false;
        gameManager.bombUsed = true;
    }
}
