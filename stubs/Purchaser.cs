// Stand-in for the app store: there is no store here, so every purchase answers unpaid, is
// logged, and grants nothing. Only a test's own call may make it answer paid.
using UnityEngine;

public class Purchaser : MonoBehaviour
{
    public static Purchaser instance;
    internal static bool answerPaid;

    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void NonConsumableNoAds()
    {
        Buy("NoAds");
    }

    public void NonConsumableUnlockLevel()
    {
        Buy("UnlockAll");
    }

    /// <summary>
    /// A paid answer sets the pref that LevelSelection reads under the product's name.
    /// </summary>
    void Buy(string product)
    {
        if (!answerPaid)
        {
            Debug.Log("store: " + product + " not paid");
            return;
        }
        Debug.Log("store: " + product + " paid");
        PlayerPrefs.SetInt(product, 1);
    }
}
