/*
 * Holds per-level counts of three bomb kinds in a serializable plain class.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
public class LevelBombs
{
    public int SimpleBomb;
    public int Explosive;
    public int Fire;
}
