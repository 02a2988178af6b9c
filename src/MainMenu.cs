/*
 * Switches between the menu, level-selection and loading panels; each button plays a tap sound and
 * calls UiHandler, which sets all three panels at once so only the requested ones show.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour
{
    public GameObject MenuObj, LevelSelectionObj,LoadingObj;

    void Awake()
    {
        MenuObj.SetActive(true);
        LevelSelectionObj.SetActive(false);
        LoadingObj.SetActive(false);
    }

    public void PlayButton()
    {
        SoundControl._soundControl.Play("Tap");
        UiHandler(false,true,false);
    }
    public void ExitButton()
    {
        SoundControl._soundControl.Play("Tap");
        // Hides all three panels; ExitNo brings the menu back.
        UiHandler(false,false,false);
    }
    public void ExitYes()
    {
        SoundControl._soundControl.Play("Tap");
        Application.Quit();
    }
    public void ExitNo()
    {
        SoundControl._soundControl.Play("Tap");
        UiHandler(true,false,false);
    }

    public void LevelSelectBack()
    {
        SoundControl._soundControl.Play("Tap");
        UiHandler(true,false,false);
    }


    public void UiHandler(bool menu,bool level,bool loading)
    {
        MenuObj.SetActive(menu);
        LevelSelectionObj.SetActive(level);
        LoadingObj.SetActive(loading);
    }
}
