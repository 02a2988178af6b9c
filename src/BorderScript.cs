/*
 * Acts as a destructive boundary: whatever touches it is matched by collider name against bomb,
 * stickman and building-material patterns, then destroyed, with the game manager's bomb flags,
 * enemy death state and sounds updated to match. The three checks are independent, so a name
 * matching several patterns runs each branch.
 */
using UnityEngine;

public class BorderScript : MonoBehaviour
{
    private GameManager _gamemanager;
    void OnEnable()
    {
        _gamemanager = FindObjectOfType(typeof(GameManager)) as GameManager;
    }
    private void OnCollisionEnter2D(Collision2D incoming)
    {
        if (incoming.collider.name.Contains("Bomb") )
        {
            Destroy(incoming.gameObject);
            _gamemanager.FirstBomb = false;
            _gamemanager.SecondBomb = false;
            _gamemanager.ThirdBomb = false;
            _gamemanager.bombUsed = true;
        }
        if (incoming.collider.name.Contains("Stickman"))
        {
            // The IsDead guard means the kill sound and the enemy-count decrement happen once per
            // enemy, even when several of its parts hit the border.
            if (!incoming.transform.GetComponentInParent<Enemy>().IsDead)
            {
                
                FindObjectOfType<SoundControl>().Play("KillSound");
                incoming.transform.GetComponentInParent<Enemy>().IsDead = true;
                incoming.transform.GetComponentInParent<Enemy>().forCount = true;
            }

            Destroy(incoming.collider.gameObject);
            Instantiate(_gamemanager.BloodEffect, incoming.transform.position, Quaternion.identity);
        }

        if (incoming.collider.name.Contains("Glass") || incoming.collider.name.Contains("Stone") ||
            incoming.collider.name.Contains("Steel") || incoming.collider.name.Contains("Wood"))
        {
            SoundControl._soundControl.Play("Shatter");
            Destroy(incoming.gameObject);
        }
    }
}
