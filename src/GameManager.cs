/*
 * Sets up a level and moves its camera. On enable it picks a random background, counts objects
 * tagged Zombie into enemiesInScene, loads the three bomb stocks for the active scene and places
 * the two holders relative to the camera size. Each frame the camera either follows the bomb's x
 * while TrackBomb is set, or eases toward the CameraPos entry chosen by _camerapos and toggles
 * moveButtons to match. Other scripts read and write its public flags and counts as shared level
 * state.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public Sprite[] bgs;
    public bool GameWin, GameLoose;

    public int ButtonPress1;
    public int ButtonPress2;
    public int ButtonPress3;

    public bool FirstBomb;
    public bool SecondBomb;
    public bool ThirdBomb;


    public int currentLevel;
    public SpriteRenderer Bg;

    public Transform thisCamera;
    public Vector3[] CameraPos;
    public CameraPosition _camerapos;
    public GameObject[] moveButtons;
    public GameObject LeftHolder, RightHolder;

   
    public LevelBombs[] levelBombs;
    /// <summary>
    /// Stock left for each bomb type; a launch decrements one of these, and the HUD shows and
    /// checks them.
    /// </summary>
    public int currentFirstBombs, currentsecondBombs, currentthirdBombs;
    public GameObject _bomb, CurrentBombGenerated;

    public GameObject previousselectedbomb;
    public bool bombUsed;

    [Header("ParticleEffects")]
    public GameObject GlassShatterEffect;
    public GameObject BloodEffect;
    public GameObject ExplosionEffect;
    public GameObject Brickeffects;
    public ParticleSystem burningeffect;
    public int enemiesInScene;

    public bool TrackBomb;

    void OnEnable()
    {
        Bg.sprite = bgs[UnityEngine.Random.Range(0, bgs.Length)];
        enemiesInScene = GameObject.FindGameObjectsWithTag("Zombie").Length;

        // levelBombs is indexed by build index, so entry n holds the stocks for the scene at build
        // index n.
        currentFirstBombs = levelBombs[SceneManager.GetActiveScene().buildIndex].SimpleBomb;
        currentsecondBombs = levelBombs[SceneManager.GetActiveScene().buildIndex].Explosive;
        currentthirdBombs = levelBombs[SceneManager.GetActiveScene().buildIndex].Fire;

        // Holders sit at x = ±2 × orthographicSize and y = 0.7 × orthographicSize; with size 5
        // that is (±10, 3.5), so they keep their place relative to the view height.
        LeftHolder.transform.position = new Vector3(-10 * Camera.main.orthographicSize / 5, 3.5f * Camera.main.orthographicSize / 5, 0f);
        RightHolder.transform.position = new Vector3(10 * Camera.main.orthographicSize / 5, 3.5f * Camera.main.orthographicSize / 5, 0f);
    }
    float LerpTime;
    void Update()
    {
        // Tracking moves only x; every case below returns early while TrackBomb is set, so the
        // eased move never fights it.
        if (TrackBomb)
        {
            thisCamera.position = new Vector3(FindObjectOfType<Bomb>().transform.position.x, thisCamera.position.y, thisCamera.position.z);
        }

        switch (_camerapos)
        {
            case CameraPosition.Left:

                if (TrackBomb)
                    return;

                // moveButtons index i moves to CameraPos[i]: the other two stay shown, and this
                // position's button hides once the camera is within 0.1.
                float distanceToTarget = Vector3.Distance(CameraPos[0], thisCamera.position);
                moveButtons[1].SetActive(true);
                moveButtons[2].SetActive(true);
                if (distanceToTarget > 0.1f)
                {
                    // Lerp by deltaTime × 10 covers that fraction of the remaining gap each frame,
                    // about 1/6 at 60 fps, so the camera slows near the target.
                    thisCamera.position = Vector3.Lerp(thisCamera.position, CameraPos[0], Time.deltaTime*10);
                }
                else
                {
                    moveButtons[0].SetActive(false);
                }
                break;

            case CameraPosition.Center:
                if (TrackBomb)
                    return;

                float distanceToTarget1 = Vector3.Distance(CameraPos[1], thisCamera.position);
                moveButtons[0].SetActive(true);
                moveButtons[2].SetActive(true);
                if (distanceToTarget1 > 0.1f)
                {
                    thisCamera.position = Vector3.Lerp(thisCamera.position, CameraPos[1], Time.deltaTime * 10);
                }
                else
                {
                    moveButtons[1].SetActive(false);
                }
                break;

            case CameraPosition.Right:

                if (TrackBomb)
                    return;

                float distanceToTarget2 = Vector3.Distance(CameraPos[2], thisCamera.position);
                moveButtons[1].SetActive(true);
                moveButtons[0].SetActive(true);
                if (distanceToTarget2 > 0.1f)
                {
                    thisCamera.position = Vector3.Lerp(thisCamera.position, CameraPos[2], Time.deltaTime * 10);
                }
                else
                {
                    moveButtons[2].SetActive(false);
                }

                break;
        }
    }
}
