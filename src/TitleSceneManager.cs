/*
 * Controls the title screen: it sets a 960×540 windowed resolution on wake, shows the fade object
 * when F is pressed, and offers button handlers that load GameScene, wipe all PlayerPrefs or quit.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TitleSceneManager : MonoBehaviour
{
    public DOTweenAnimation fade;

    private void Awake()
    {
        Screen.SetResolution(960, 540, false);
    }
    private void Update()
    {

        if (Input.GetKeyDown(KeyCode.F))
        {
            fade.gameObject.SetActive(true);
            Debug.Log("F키 눌림");
        }
    }
    public void StartGame()
    {
        SceneManager.LoadScene("GameScene");
    }

    public void DataAllDelete()
    {
        PlayerPrefs.DeleteAll();
    }
    public void QuitGame()
    {
        Application.Quit();
    }
}
