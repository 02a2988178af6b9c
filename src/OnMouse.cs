/*
 * Runs the in-level HUD and the bomb launch sequence, and keeps all level state in _gamemanager.
 * Each frame Update copies the three bomb stocks into the texts, disables empty bomb buttons,
 * checks for a win or a loss and shows or hides the launch buttons. Button callbacks take a bomb
 * through select (SelectBombs), spawn on a holder (LeftLaunchButton or RightLaunchButton), swing
 * (HangBomb) and release (ShootBomb), and toggle the LaunchButton, HangButton and ReleaseButton
 * groups at each step. On Level1 the Press objects are prompts shown and hidden along that same
 * sequence.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class OnMouse : MonoBehaviour
{
    public GameManager _gamemanager;

    public Text bomb1, bomb2, bomb3;
    public Transform _leftHolder, _rightHolder;
    public bool bombhanging;
    public GameObject[] buttonstohideshow;
    public GameObject HUDUI, PauseUI, WinPannel, LoosePannel, Bomb1, Bomb2, Bomb3;
    public GameObject PressButton1, PressButton2, PressRight1, PressLeft1, PressRight2, PressLeft2, PressRight3, PressLeft3, Waiting;
    /// <summary>
    /// Set by a launch; while true, Update stops showing the launch buttons even with a bomb type
    /// selected.
    /// </summary>
    public bool fallback;
    public GameObject Select1, Select2, Select3;

    /// <summary>
    /// Each array is shown or hidden as one group.
    /// </summary>
    public GameObject[] LaunchButton, HangButton, ReleaseButton;

    /// <summary>
    /// Runs through Invoke one second after the win is seen. The PlayerPrefs key is the scene name,
    /// which LevelSelection reads as unlocked when it matches Level plus an index.
    /// </summary>
    void ShowWin()
    {
        AdMobManager._AdMobInstance.showInterstitial();
        WinPannel.SetActive(true);
        PlayerPrefs.SetInt(SceneManager.GetActiveScene().name, 1);
        SoundControl._soundControl.Stop("Music");
        SoundControl._soundControl.Play("Win");
    }

    void Update()
    {
        // The counts are copied into the texts every frame, so any change to the stocks shows at
        // once.
        bomb1.text = _gamemanager.currentFirstBombs.ToString();
        bomb2.text = _gamemanager.currentsecondBombs.ToString();
        bomb3.text = _gamemanager.currentthirdBombs.ToString();

        // Disabling the Button component stops clicks but leaves the icon visible, so an empty
        // type cannot be picked.
        if (_gamemanager.currentFirstBombs <= 0)
        {
            Bomb1.GetComponent<Button>().enabled = false;
        }
        else
        {
            Bomb1.GetComponent<Button>().enabled = true;
        }

        if (_gamemanager.currentsecondBombs <= 0)
        {
            Bomb2.GetComponent<Button>().enabled = false;
        }
        else
        {
            Bomb2.GetComponent<Button>().enabled = true;
        }
        if (_gamemanager.currentthirdBombs <= 0)
        {
            Bomb3.GetComponent<Button>().enabled = false;
        }
        else
        {
            Bomb3.GetComponent<Button>().enabled = true;
        }

        // A win holds while enemiesInScene is 0 or below, and it hides the HUD, pause and lose
        // panels on every frame that it holds.
        if (_gamemanager.enemiesInScene <= 0)
        {
            HUDUI.SetActive(false);
            PauseUI.SetActive(false);
            LoosePannel.SetActive(false);
            // Scheduled only on the frame the win is first seen, so ShowWin runs once.
            if(!_gamemanager.GameWin)
            Invoke("ShowWin", 1);
            // Setting GameWin here also blocks the loss branch below for the rest of the level.
            _gamemanager.GameWin = true;
        }
        // Lose needs enemies still left, every stock at
        // zero, no win, and bombUsed set; bombUsed is cleared on launch and set again when
        // the bomb is destroyed, so the last bomb must finish before losing.
        if (_gamemanager.enemiesInScene > 0 && _gamemanager.currentFirstBombs <= 0 &&
            _gamemanager.currentsecondBombs <= 0 && _gamemanager.currentthirdBombs <= 0
             && !_gamemanager.GameWin && _gamemanager.bombUsed)
        {
            HUDUI.SetActive(false);
            PauseUI.SetActive(false);
            // This block runs every frame while its condition holds, so the interstitial is
            // called only on the frame the panel opens.
            if (!LoosePannel.activeSelf)
            AdMobManager._AdMobInstance.showInterstitial();
            LoosePannel.SetActive(true);
            WinPannel.SetActive(false);
        }

        // Launch buttons appear only with the camera at Left or Right and a type selected; at
        // Center they are always hidden.
        if (_gamemanager._camerapos == CameraPosition.Left || _gamemanager._camerapos == CameraPosition.Right)
        {
            if (_gamemanager.FirstBomb || _gamemanager.SecondBomb || _gamemanager.ThirdBomb)
            {
                if (fallback)
                    return;

                foreach (var item in LaunchButton)
                {
                    item.SetActive(true);
                }
            }
            else
            {
                foreach (var item in LaunchButton)
                {
                    item.SetActive(false);
                }
            }
        }
        else
        {
            foreach (var item in LaunchButton)
            {
                item.SetActive(false);
            }
        }
    }


    /// <summary>
    /// Needs a scene at the next build index. LoadScene takes effect on the next frame, so the
    /// calls after it still run.
    /// </summary>
    public void NextLevel()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
        SoundControl._soundControl.Play("Tap");
        AdMobManager._AdMobInstance.showInterstitial();
    }
    /// <summary>
    /// Counting from 0, the first three calls raise ReSetcount to 3 and the fourth shows an
    /// interstitial and resets it, so every fourth restart shows an ad.
    /// </summary>
    public void Restart()
    {
        if(AdMobManager._AdMobInstance.ReSetcount > 2)
        {
            AdMobManager._AdMobInstance.showInterstitial();
            AdMobManager._AdMobInstance.ReSetcount = 0;
        }
        else
        {
            AdMobManager._AdMobInstance.ReSetcount++;
        }
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        // timeScale is global and survives scene loads, so a restart from the pause panel must set
        // it back to 1.
        Time.timeScale = 1;
    }
    public void Home()
    {
        SceneManager.LoadScene("Menu");
        Time.timeScale = 1;
        SoundControl._soundControl.Play("Tap");
        AdMobManager._AdMobInstance.showInterstitial();
    }
    /// <summary>
    /// timeScale 0 halts physics and deltaTime-driven motion, but Update and the UI still run.
    /// </summary>
    public void PauseGame()
    {
        Time.timeScale = 0;
        HUDUI.SetActive(false);
        PauseUI.SetActive(true);
        LoosePannel.SetActive(false);
        WinPannel.SetActive(false);
        SoundControl._soundControl.Play("Tap");
    }
    public void ResumeGame()
    {
        Time.timeScale = 1;
        HUDUI.SetActive(true);
        PauseUI.SetActive(false);
        LoosePannel.SetActive(false);
        WinPannel.SetActive(false);
        SoundControl._soundControl.Play("Tap");
    }

    /// <summary>
    /// Resets the level UI: the music is stopped and played again, only Level1 and Level2 start
    /// with the first prompt, every other prompt, panel and button group is hidden, and the holders
    /// are looked up by name.
    /// </summary>
    void OnEnable()
    {
        SoundControl._soundControl.Stop("Music");
        SoundControl._soundControl.Play("Music");
        Waiting.SetActive(false);
        if (SceneManager.GetActiveScene().name == "Level1" || SceneManager.GetActiveScene().name == "Level2")
        {
            PressButton1.SetActive(true);
        }
        else
        {
            PressButton1.SetActive(false);
        }
        PressButton2.SetActive(false);
        PressRight1.SetActive(false);
        PressLeft1.SetActive(false);
        PressRight2.SetActive(false);
        PressLeft2.SetActive(false);
        PressRight3.SetActive(false);
        PressLeft3.SetActive(false);
        HUDUI.SetActive(true);
        PauseUI.SetActive(false);
        WinPannel.SetActive(false);
        LoosePannel.SetActive(false);
        // These need active objects named LeftHolder and RightHolder, because GameObject.Find
        // finds only active objects.
        _leftHolder = GameObject.Find("LeftHolder").transform;
        _rightHolder = GameObject.Find("RightHolder").transform;


        foreach (var item in LaunchButton)
        {
            item.SetActive(false);
        }
        foreach (var item in HangButton)
        {
            item.SetActive(false);
        }
        foreach (var item in ReleaseButton)
        {
            item.SetActive(false);
        }

        bombhanging = false;
        foreach (var item in buttonstohideshow)
        {
            item.SetActive(true);
        }

        // No type starts out selected, so all selection markers are hidden.
        Select1.SetActive(false);
        Select2.SetActive(false);
        Select3.SetActive(false);

    }
    /// <summary>
    /// t picks one type: 1, 2 or 3 sets exactly that flag and its Select marker. Any other value
    /// clears all three flags, and the next Update then hides the launch buttons shown below.
    /// </summary>
    public void SelectBombs(int t)
    {
        // PressButton1 also shows on Level2, so it hides on every level.
        PressButton1.SetActive(false);
        if (SceneManager.GetActiveScene().name == "Level1")
        {
            PressButton2.SetActive(true);
        }
        _gamemanager.FirstBomb = t == 1;
        _gamemanager.SecondBomb = t == 2;
        _gamemanager.ThirdBomb = t == 3;
        Select1.SetActive(_gamemanager.FirstBomb);
        Select2.SetActive(_gamemanager.SecondBomb);
        Select3.SetActive(_gamemanager.ThirdBomb);
        foreach (var item in LaunchButton)
        {
            item.SetActive(true);
        }
        foreach (var item in HangButton)
        {
            item.SetActive(false);
        }
        foreach (var item in ReleaseButton)
        {
            item.SetActive(false);
        }
    }

    /// <summary>
    /// Spawns only when no bomb exists, so pressing again keeps the current bomb. The bomb appears
    /// 10 units left of the holder on a DistanceJoint2D anchored at the holder, and the selected
    /// type's stock drops by one.
    /// </summary>
    public void LeftLaunchButton()
    {
        if (SceneManager.GetActiveScene().name == "Level1")
        {
            PressButton2.SetActive(false);
            PressLeft1.SetActive(false);
            PressLeft2.SetActive(true);
            PressRight2.SetActive(false);
        }

        if (_gamemanager.CurrentBombGenerated == null)
        {
            _gamemanager.CurrentBombGenerated = Instantiate(_gamemanager._bomb, _leftHolder.position + new Vector3(-10, 0, 0), Quaternion.identity);

            // SelectBombs sets at most one flag, so at most one stock is decremented; with none
            // set, no stock changes and bombType keeps its prefab value.
            if (_gamemanager.FirstBomb)
            {
                _gamemanager.CurrentBombGenerated.GetComponent<Bomb>().bombType = BombType.SimpleBomb;
                _gamemanager.currentFirstBombs--;
            }
            if (_gamemanager.SecondBomb)
            {
                _gamemanager.CurrentBombGenerated.GetComponent<Bomb>().bombType = BombType.ExplosiveBomb;
                _gamemanager.currentsecondBombs--;
            }
            if (_gamemanager.ThirdBomb)
            {
                _gamemanager.CurrentBombGenerated.GetComponent<Bomb>().bombType = BombType.FireBomb;
                _gamemanager.currentthirdBombs--;
            }
            _gamemanager.CurrentBombGenerated.GetComponent<DistanceJoint2D>().connectedAnchor = new Vector2(_leftHolder.position.x, _leftHolder.position.y);
        }

        foreach (var item in LaunchButton)
        {
            item.SetActive(false);
        }
        foreach (var item in HangButton)
        {
            item.SetActive(true);
        }
        // Only the second entry of buttonstohideshow hides here; HangBomb hides them all and
        // ShootBomb shows them again.
        buttonstohideshow[1].SetActive(false);
        _gamemanager.bombUsed = false;
        fallback = true;
    }

    /// <summary>
    /// Mirrors LeftLaunchButton: the bomb spawns 10 units right of the right holder and is anchored
    /// there.
    /// </summary>
    public void RightLaunchButton()
    {
        if (SceneManager.GetActiveScene().name == "Level1")
        {
            PressButton2.SetActive(false);
            PressRight1.SetActive(false);
            PressLeft2.SetActive(false);
            PressRight2.SetActive(true);
        }

        if (_gamemanager.CurrentBombGenerated == null)
        {
            _gamemanager.CurrentBombGenerated = Instantiate(_gamemanager._bomb, _rightHolder.position + new Vector3(+10, 0, 0), Quaternion.identity);
            if (_gamemanager.FirstBomb)
            {
                _gamemanager.CurrentBombGenerated.GetComponent<Bomb>().bombType = BombType.SimpleBomb;
                _gamemanager.currentFirstBombs--;
            }
            if (_gamemanager.SecondBomb)
            {
                _gamemanager.CurrentBombGenerated.GetComponent<Bomb>().bombType = BombType.ExplosiveBomb;
                _gamemanager.currentsecondBombs--;
            }
            if (_gamemanager.ThirdBomb)
            {
                _gamemanager.CurrentBombGenerated.GetComponent<Bomb>().bombType = BombType.FireBomb;
                _gamemanager.currentthirdBombs--;
            }
            _gamemanager.CurrentBombGenerated.GetComponent<DistanceJoint2D>().connectedAnchor = new Vector2(_rightHolder.position.x, _rightHolder.position.y);
        }
        foreach (var item in LaunchButton)
        {
            item.SetActive(false);
        }
        foreach (var item in HangButton)
        {
            item.SetActive(true);
        }
        buttonstohideshow[1].SetActive(false);
        _gamemanager.bombUsed = false;
        fallback = true;
    }

    /// <summary>
    /// GameManager then eases the camera to CameraPos[1]; all launch, hang and release buttons
    /// hide.
    /// </summary>
    public void MoveCenter()
    {
        _gamemanager._camerapos = CameraPosition.Center;
        foreach (var item in LaunchButton)
        {
            item.SetActive(false);
        }
        foreach (var item in HangButton)
        {
            item.SetActive(false);
        }
        foreach (var item in ReleaseButton)
        {
            item.SetActive(false);
        }
    }

    /// <summary>
    /// With no bomb, offers the launch buttons. With one, moves it to this side: the joint is
    /// re-anchored to the left holder and the bomb is placed 10 units left of it, where
    /// LeftLaunchButton spawns it.
    /// </summary>
    public void MoveLeft()
    {
        _gamemanager._camerapos = CameraPosition.Left;

        if (SceneManager.GetActiveScene().name == "Level1")
        {
            PressButton2.SetActive(false);
            PressLeft1.SetActive(true);
            PressRight1.SetActive(false);
        }

        if (_gamemanager.CurrentBombGenerated == null)
        {
            foreach (var item in LaunchButton)
            {
                item.SetActive(true);
            }
        }
        else
        {
            foreach (var item in LaunchButton)
            {
                item.SetActive(false);
            }
            foreach (var item in HangButton)
            {
                item.SetActive(true);
            }
            foreach (var item in ReleaseButton)
            {
                item.SetActive(false);
            }

            _gamemanager.CurrentBombGenerated.GetComponent<DistanceJoint2D>().connectedAnchor = new Vector2(_leftHolder.position.x, _leftHolder.position.y);
            _gamemanager.CurrentBombGenerated.transform.position = _leftHolder.position + new Vector3(-10, 0, 0);
        }
    }
    /// <summary>
    /// Mirrors MoveLeft for the right holder, with the bomb placed 10 units to its right.
    /// </summary>
    public void MoveRight()
    {

        if (SceneManager.GetActiveScene().name == "Level1")
        {
            PressButton2.SetActive(false);
            PressRight1.SetActive(true);
            PressLeft1.SetActive(false);
        }

        _gamemanager._camerapos = CameraPosition.Right;
        if (_gamemanager.CurrentBombGenerated == null)
        {
            foreach (var item in LaunchButton)
            {
                item.SetActive(true);
            }
        }
        else
        {
            foreach (var item in LaunchButton)
            {
                item.SetActive(false);
            }
            foreach (var item in HangButton)
            {
                item.SetActive(true);
            }
            foreach (var item in ReleaseButton)
            {
                item.SetActive(false);
            }
            _gamemanager.CurrentBombGenerated.GetComponent<DistanceJoint2D>().connectedAnchor = new Vector2(_rightHolder.position.x, _rightHolder.position.y);
            _gamemanager.CurrentBombGenerated.transform.position = _rightHolder.position + new Vector3(10, 0, 0);
        }
    }

    /// <summary>
    /// Resets the three press counters and makes the bomb's body Dynamic, so gravity and the joint
    /// swing it; after that only the release buttons stay shown.
    /// </summary>
    public void HangBomb()
    {
        _gamemanager.ButtonPress1 = 0;
        _gamemanager.ButtonPress2 = 0;
        _gamemanager.ButtonPress3 = 0;

        // FindObjectOfType returns a single Bomb, so this acts on the launched bomb only while it
        // is the only one present.
        FindObjectOfType<Bomb>().gameObject.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;

        foreach (var item in LaunchButton)
        {
            item.SetActive(false);
        }
        foreach (var item in HangButton)
        {
            item.SetActive(false);
        }
        foreach (var item in ReleaseButton)
        {
            item.SetActive(true);
        }
        foreach (var item in buttonstohideshow)
        {
            item.SetActive(false);
        }


        if (SceneManager.GetActiveScene().name == "Level1")
        {
            PressLeft2.SetActive(false);
            PressRight2.SetActive(false);
            // Any position other than Left, Center included, gets the right-side prompt.
            if (_gamemanager._camerapos == CameraPosition.Left)
            {
                PressLeft3.SetActive(true);
            }
            else
            {
                PressRight3.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Releases the swinging bomb: the joint and aim line turn off so it flies free, a force is
    /// added from its current velocity, and TrackBomb makes GameManager follow it.
    /// </summary>
    public void ShootBomb()
    {
        SoundControl._soundControl.Play("Throw");
        if (SceneManager.GetActiveScene().name == "Level1")
        {
            PressLeft3.SetActive(false);
            PressRight3.SetActive(false);
        }
        _gamemanager.TrackBomb = true;
        FindObjectOfType<Bomb>().gameObject.GetComponent<LineRenderer>().enabled = false;
        FindObjectOfType<Bomb>().gameObject.GetComponent<DistanceJoint2D>().enabled = false;

        FindObjectOfType<Bomb>().hideLine = true;
        FindObjectOfType<Bomb>().transform.GetChild(0).gameObject.SetActive(false);
        // The force is velocity × 400 applied over one physics step, so a faster swing throws
        // harder: velocity (3, 2) gives force (1200, 800), and a bomb at rest gets none and just
        // falls.
        FindObjectOfType<Bomb>().gameObject.GetComponent<Rigidbody2D>().AddForce((FindObjectOfType<Bomb>().gameObject.GetComponent<Rigidbody2D>().velocity) * 400, ForceMode2D.Force);
        foreach (var item in LaunchButton)
        {
            item.SetActive(false);
        }
        foreach (var item in HangButton)
        {
            item.SetActive(false);
        }
        foreach (var item in ReleaseButton)
        {
            item.SetActive(false);
        }
        // The buttons hidden in HangBomb come back.
        foreach (var item in buttonstohideshow)
        {
            item.SetActive(true);
        }
        Waiting.SetActive(true);
    }
}
