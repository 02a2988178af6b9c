/*
 * Runs the level-selection screen: on enable it hides purchase buttons already bought and shows
 * which levels are unlocked from PlayerPrefs, it pages through Levels one at a time, and it starts
 * a chosen level through the loading panel.
 */
using UnityEngine;

public class LevelSelection : MonoBehaviour
{
    private int index;
    public GameObject[] Levels;
    public GameObject[] UnlcokCheckLevel;
    public GameObject NoAdsButton, UnlockLevelButton;

    void Start()
    {
        UpdateInfo();
    }

    void OnEnable()
    {
        if (PlayerPrefs.GetInt("UnlockAll") > 0)
        {
            UnlockLevelButton.SetActive(false);
        }
        else
        {
            UnlockLevelButton.SetActive(true);
        }

        if (PlayerPrefs.GetInt("NoAds") > 0)
        {
            NoAdsButton.SetActive(false);
        }
        else
        {
            NoAdsButton.SetActive(true);
        }

        // Level0 is always unlocked; GetInt returns 0 for missing keys, so any other level stays
        // locked until its Level key is set above 0.
        PlayerPrefs.SetInt("Level" + 0, 1);

        for (int i = 0; i < UnlcokCheckLevel.Length; i++)
        {

            if (PlayerPrefs.GetInt("UnlockAll") > 0)
            {
                PlayerPrefs.SetInt("Level" + i, 1);
            }

            // Child 1 of each entry is shown only while that level's key is 0 or missing.
            if (PlayerPrefs.GetInt("Level" + i) > 0)
            {
                UnlcokCheckLevel[i].transform.GetChild(1).gameObject.SetActive(false);
            }
            else
            {
                UnlcokCheckLevel[i].transform.GetChild(1).gameObject.SetActive(true);
            }
        }
    }

    public void BuyNoAds()
    {
        Purchaser.instance.NonConsumableNoAds();
    }
    public void BuyUnlockAll()
    {
        Purchaser.instance.NonConsumableUnlockLevel();
    }

    public void NextButton()
    {
        index++;
        UpdateInfo();
        SoundControl._soundControl.Play("Tap");
    }

    public void PreviousButton()
    {
        index--;
        UpdateInfo();
        SoundControl._soundControl.Play("Tap");
    }

    void UpdateInfo()
    {
        foreach (var level in Levels)
        {
            level.SetActive(false);
        }

        // Wraps around: with 3 pages, index 3 becomes 0 and index -1 becomes 2.
        if (index > Levels.Length - 1)
        {
            index = 0;
        }

        if (index < 0)
        {
            index = Levels.Length - 1;
        }

        Levels[index].SetActive(true);
    }


    public void LevelSelect(int levelNo)
    {
        // levelname must be set before the loading panel activates, because LoadingUi reads it in
        // OnEnable to start the load.
        LoadingUi.levelname = "Level" + levelNo;
        GameObject.FindObjectOfType<MainMenu>().UiHandler(false, false, true);
        SoundControl._soundControl.Play("Tap");

        AdMobManager._AdMobInstance.showInterstitial();
    }
}
