using UnityEngine;

/// <summary>
/// The bomb prefab's own script: keeps only the behaviour of its type working, draws the rope to
/// the holder until the bomb is released, and ends a released bomb that nothing has destroyed.
/// </summary>
public class Bomb : MonoBehaviour
{
    public BombType bombType;
    public bool hideLine;
    public float lifeAfterRelease = 4f;
    private GameManager _gameManager;
    private OnMouse _onMouse;
    private bool released;

    void OnEnable()
    {
        _gameManager = FindObjectOfType<GameManager>();
        _onMouse = FindObjectOfType<OnMouse>();
    }

    /// <summary>
    /// Runs after OnMouse has set bombType on the new bomb.
    /// </summary>
    void Start()
    {
        GetComponent<MetalBomb>().enabled = bombType == BombType.SimpleBomb;
        GetComponent<ExplosiveBomb>().enabled = bombType == BombType.ExplosiveBomb;
        GetComponent<FireBomb>().enabled = bombType == BombType.FireBomb;
    }

    void Update()
    {
        if (!hideLine)
        {
            var rope = GetComponent<LineRenderer>();
            rope.positionCount = 2;
            rope.SetPosition(0, GetComponent<DistanceJoint2D>().connectedAnchor);
            rope.SetPosition(1, transform.position);
        }
        else if (!released)
        {
            released = true;
            Invoke("EndBomb", lifeAfterRelease);
        }
    }

    /// <summary>
    /// An explosive bomb ends in its blast; the others are simply removed.
    /// </summary>
    void EndBomb()
    {
        if (bombType == BombType.ExplosiveBomb)
        {
            GetComponent<ExplosiveBomb>().Explode();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// However the bomb is gone, the camera stops following it and the waiting prompt hides.
    /// </summary>
    void OnDestroy()
    {
        _gameManager.TrackBomb = false;
        _onMouse.Waiting.SetActive(false);
    }
}
