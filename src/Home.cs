/*
 * Drives the home scene's menus and stored settings. Start unlocks level 1, seeds the Sound and
 * first-run Hint preferences and syncs the sound buttons. It then either opens the game screen
 * directly, when the Restart flag is set, or starts the looping title animation. The play button
 * leads after a short delay to level selection, where CheckForAvailability shows locks and earned
 * stars for a 10 by 10 grid. Choosing an unlocked level stores it in Level and switches to the
 * game screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Home : MonoBehaviour
{

    public GameObject HomeMain, GameScreen, HomeScreen, LevelSelect, ExitScreen;
    public GameObject SoundOff, SoundOn;
    bool once;
    bool leave;
    public Sprite star;
    Animation anim;
    // Use this for initialization
    void Start()
    {
        Time.timeScale = 1;
        PlayerPrefs.SetString("LevelLock1", "yes");

        // Runs on first launch only, because once stays 1 afterwards and the Hint count is seeded
        // to 5 just that one time.
        if (PlayerPrefs.GetInt("once") == 0)
        {
            PlayerPrefs.SetInt("once", 1);
            PlayerPrefs.SetInt("Hint", 5);
        }

        if (PlayerPrefs.GetString("Sound") == string.Empty)
        {
            PlayerPrefs.SetString("Sound", "On");
        }
        

        // Each branch rewrites the same stored value and shows the matching object, SoundOn for
        // "On" and SoundOff for "Off".
        if (PlayerPrefs.GetString("Sound") == "On" )
        {
            SoundOffButton();
        }
        else
        {
            SoundOnButton();
        }


        if (PlayerPrefs.GetInt("Restart") == 1) {
            // The flag is cleared before use so the next normal start shows the title screen.
            PlayerPrefs.SetInt("Restart", 0);
            RestartGame();
        }
        else
        {
            StartCoroutine("startAnim");
        }

        // Keeps the device screen from sleeping during play.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }
    
    /// <summary>
    /// Started by name in Start so that StopCoroutine("startAnim") in WaitForPlay can stop it.
    /// After 3 seconds it loops forever, playing gameText1 on HomeScreen children 0 to 4 half a
    /// second apart with a 1-second pause between rounds.
    /// </summary>
    IEnumerator startAnim() {
        yield return new WaitForSeconds(3f);
        while (true)
        {
            yield return new WaitForSeconds(1f);

            for (int i = 0; i <= 4; i++)
            {
                yield return new WaitForSeconds(0.5f);
                if (GameObject.Find("HomeScreen").transform.GetChild(i) && GameObject.Find("HomeScreen"))
                {
                    GameObject.Find("HomeScreen").transform.GetChild(i).GetComponent<Animation>().Play("gameText1");
                }
            }
        }
    }

    public void SoundOffButton() {

        PlayerPrefs.SetString("Sound", "On");
        SoundOff.SetActive(false);
        SoundOn.SetActive(true);
    }

    public void SoundOnButton()
    {
        PlayerPrefs.SetString("Sound", "Off");

        SoundOff.SetActive(true);
        SoundOn.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

        if (Input.GetKeyDown(KeyCode.Escape) && HomeScreen.activeInHierarchy) {
            ExitScreen.SetActive(true);
        }


    }

    public void yesButtonExit() {
        Application.Quit();
    }

    public void GoTo_LevelSelect() {

        StartCoroutine("WaitForPlay");
       
    }

    IEnumerator WaitForPlay()
    {
        GameObject.Find("playButton").GetComponent<Animation>().Play("ButtonClick");
        StopCoroutine("startAnim");
        yield return new WaitForSeconds(0.5f);
        LevelSelect.SetActive(true);
        HomeScreen.SetActive(false);
        CheckForAvailability();
    }

    public void GoTo_SelectedLevel(int level) {
        
            GameObject.Find("ClickSounds").GetComponent<ClickSound>().Audioplay();

            StartCoroutine(WaitForLevel(level));
        

    }

    IEnumerator WaitForLevel(int level)
    {
        // A locked level does nothing beyond the click sound played by the caller.
        if (PlayerPrefs.GetString("LevelLock" + level) == "yes")
        {
            yield return new WaitForSeconds(0.5f);

            // Controller.Start reads Level to choose which background and targets to load.
            PlayerPrefs.SetInt("Level", level);
            GameScreen.SetActive(true);
            HomeMain.SetActive(false);
        }

    }

    void RestartGame() {
        HomeMain.SetActive(false);
        GameScreen.SetActive(true);
    }

    public void RateButton() {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.hiddenobjects");

    }

    public void Game1()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.findgame");

    }

    public void Game2()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.spotgame");

    }

    public void MoreButton()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=ExampleStudio&hl=en");

    }

    public void HomeButton() {
        SceneManager.LoadScene(0);
    }


    public void CheckForAvailability() {
        int levelNo = 1;
        // Page i and slot j map to level (i − 1) × 10 + j, so page 2, slot 3 is level 13, found at
        // Container/2/3.
        for (int i = 1; i <= 10; i++)
        {
            for (int j = 1; j <= 10; j++)
            {

                if (PlayerPrefs.GetString("LevelLock" + levelNo) != "yes")
                {
                    GameObject.Find("Container/" + i + "/" + j +"/lock").GetComponent<Image>().enabled = true;
                }
                else
                {
                    GameObject.Find("Container/" + i + "/" + j + "/lock").GetComponent<Image>().enabled = false;
                }

                // Sets the earned sprite on star1 up to the stored count, and stars above that
                // count are not changed here.
                for (int k = 1; k <= PlayerPrefs.GetInt("LevelStar" + levelNo); k++) {
                    GameObject.Find("Container/" + i + "/" + j + "/star" + k).GetComponent<Image>().sprite = star;
                }

                levelNo++;
            }
        }
    }

}
