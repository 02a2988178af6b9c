/*
 * Declares empty Start and Update callbacks and holds no state.
 */
using UnityEngine;

public class Menu : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
