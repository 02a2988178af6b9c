/*
 * Starts loading the scene named by the static levelname on enable, and spins RollingUI at 90
 * degrees per second.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingUi : MonoBehaviour
{

    public GameObject RollingUI;
    public static string levelname;

    private void OnEnable()
    {
        SceneManager.LoadSceneAsync(levelname);
    }

    // Update is called once per frame
    void Update()
    {
        RollingUI.transform.Rotate(0, 0, 90 * Time.deltaTime);
    }
}
