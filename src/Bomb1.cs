/*
 * Copies the game manager's first-bomb count into a public field each time the component is
 * enabled.
 */
using UnityEngine;

public class Bomb1 : MonoBehaviour
{
    public int currentBomb1;
    private GameManager _gameManager;


    void OnEnable()
    {
        _gameManager = FindObjectOfType(typeof(GameManager)) as GameManager;
        currentBomb1 = _gameManager.currentFirstBombs;
    }

    public void FirstBombPress()
    {
    }
}
