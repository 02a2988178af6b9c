using UnityEngine;

/// <summary>
/// Added by FireBomb to the wood it lights: the block burns away, with the fire parented to it.
/// </summary>
public class BurnEffect : MonoBehaviour
{
    public float burnTime = 3f;

    void Start()
    {
        Destroy(gameObject, burnTime);
    }
}
