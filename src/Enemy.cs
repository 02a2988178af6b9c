/*
 * Applies each flagged kill to the scene's enemy count once, in LateUpdate.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    public bool IsDead;
    public bool forCount;
    private void LateUpdate()
    {
        if (forCount)
        {
            forCount = false;
            FindObjectOfType<GameManager>().enemiesInScene--; 
        }
    }
    
    
}
