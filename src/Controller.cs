/*
 * Runs one level of a find-the-objects game. Start reads Level from PlayerPrefs, loads that
 * level's background and ten target sprites, and places each target from coordinates in its sprite
 * name. Update runs a countdown, then turns short taps into 2D raycasts: a hit on a target still
 * shown in the bottom bar hides its icon and reveals the next hidden one, and five taps in a row
 * that hit a collider but no target start a time penalty. The end-of-level coroutines then write
 * score, stars and the next level's unlock flag to PlayerPrefs, and the buttons reload scene 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Controller : MonoBehaviour
{
    public GameObject LevelCompleted, GameOverScreen, PauseScreen, AdPopUpScreen, NotLoaded,CountDownScreen;
    public SpriteRenderer mainBG;
    public GameObject[] obj, UIobj, Star;
    public Sprite StarSprite;
    public GameObject BlackScreen;
    private int foundObj;
    private int wrongTap;
    private bool complete, gameOver, hitTrue,popUp,watchAds,isPause,startGame;

    /// <summary>
    /// Counts down about three seconds, shown as 3, 2, 1 because the value is truncated to an int.
    /// </summary>
    private float countTime = 4f;
    /// <summary>
    /// timer holds the seconds left, and FinalScore assumes it started at 180 when it shows the
    /// elapsed time.
    /// </summary>
    public float timer = 180f, tmpTimer = 180f,HintTimerTmp;
    public float HintTimer = 30f;

    /// <summary>
    /// Target positions in pixels of a 1024 by 768 reference layout, parsed from sprite names in
    /// Start.
    /// </summary>
    private int[] Xpos = new int[10];
    private int[] Ypos = new int[10];
    private int score,levelNo;

    private string minutes, seconds;

    private Sprite[] sp = new Sprite[10];
    private Touch touch;
    private Vector3 tPos;
    float barHeight;

    void Start()
    {

        showAds();
        HintTimerTmp = HintTimer;
        levelNo = PlayerPrefs.GetInt("Level");
        GameObject.Find("LevelNo").GetComponent<Text>().text = "LEVEL : " + levelNo;

        mainBG.sprite = Resources.Load<Sprite>("bg/level" + levelNo);
        // The loop below assumes at least ten sprites, each named like "<x>x<y>". For example, a
        // sprite named 512x384 lands at half the screen width and half the screen height, the
        // centre. A name whose parts are not numbers makes int.Parse throw.
        sp = Resources.LoadAll<Sprite>("display/display " + levelNo);

        for (int i = 0; i < 10; i++)
        {

            string[] arr = sp[i].name.Split('x');
            Xpos[i] = int.Parse(arr[0]);
            Ypos[i] = int.Parse(arr[1]);

            obj[i].GetComponent<SpriteRenderer>().sprite = sp[i];
            // The sprite names measure Y from the top of the layout, while screen Y grows upward,
            // so GetYPosFromTop flips it.
            obj[i].transform.position = ScreenToWorld(GetXPos(Xpos[i]), GetYPosFromTop(Ypos[i]));
            // The collider is added after the sprite is set so it takes the sprite's bounds, and
            // without it the raycast in Update could not hit the target.
            obj[i].AddComponent<BoxCollider2D>();

			// Copies the scale of the object named mainBG so each target is scaled like the
			// background.
			obj[i].transform.localScale = GameObject.Find("mainBG").transform.localScale;

            UIobj[i].GetComponent<Image>().sprite = sp[i];
            // Only bar icons 0 to 4 start visible, and icons 5 to 9 are revealed one at a time as
            // targets are found.
            if (i > 4)
            {
                UIobj[i].SetActive(false);
            }
            
        }
    }

	// Update is called once per frame
	void Update ()
    {
        
            if (countTime >= 1)
            {
                CountDownScreen.SetActive(true);
                countTime -= Time.deltaTime;
                GameObject.Find("CountDown/Count").GetComponent<Text>().text = "" + (int)(countTime);
            }
            else {
                CountDownScreen.SetActive(false);
                startGame = true;
            }

        if (Input.GetMouseButtonDown(0))
        {
            // Integer arithmetic: at a height of 766 pixels the bottom strip is 120 pixels. A
            // press there or while paused returns at once, which also skips this frame's clock
            // update.
            barHeight = Screen.height * 60 / 383;
            if (Input.mousePosition.y < barHeight || isPause)
            {
                return;
            }
        }

        // While the pop-up is open everything below is skipped, so the clock and hint timer stop
        // too.
        if (popUp)
        {
            return;
        }


        if (Input.GetMouseButtonDown(0))
        {
            // The press position is kept so the release can be compared against it in the tap
            // test.
            this.tPos = Input.mousePosition;

            

        }

       

        if (Input.GetMouseButtonUp(0))
        {
            // A tap counts only if the press moved under 2 pixels on both axes, so a drag on either
            // axis is not treated as a tap.
            if (Mathf.Abs(Input.mousePosition.x - this.tPos.x) < 2 && Mathf.Abs(Input.mousePosition.y - this.tPos.y) < 2)
            {
                if (!complete && !gameOver && !isPause && startGame)
                {
                    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    // The ray is cast from the camera along its direction, so it picks the 2D
                    // collider under the pointer.
                    RaycastHit2D ray2d = Physics2D.Raycast(ray.origin, ray.direction, Mathf.Infinity);
                    if (ray2d)
                    {
                        for (int i = 0; i < 10; i++)
                        {
                            // Matches by GameObject name, so the ten objects need distinct names,
                            // and only targets still shown in the bar count, so a found one counts once.
                            if (ray2d.collider.gameObject.name == obj[i].name && UIobj[i].activeInHierarchy && UIobj[i].GetComponent<Image>().enabled)
                            {
                                UIobj[i].GetComponent<Image>().enabled = false;
                                foundObj++;
                                wrongTap = 0;
                                hitTrue = true;
                                obj[i].GetComponent<Animation>().Play("ObjClick");
                                StartCoroutine(WaitForObjClick(i));
                                GameObject.Find("ObjectHitSounds").GetComponent<ClickSound>().Audioplay();
                                // After the first find foundObj is 1, so UIobj[5] appears in the
                                // slot of the icon just hidden. Finds 1 to 5 use up icons 5 to 9,
                                // which keeps the bar filled.
                                if (foundObj < 6)
                                {
                                    UIobj[4 + foundObj].SetActive(true);
                                    UIobj[4 + foundObj].transform.position = UIobj[i].transform.position;
                                }
                            }

                        }

                        // hitTrue is cleared for the next tap. A tap that hit a collider but
                        // matched no target counts as a miss, while a tap that hit nothing counts
                        // as neither.
                        if (hitTrue)
                        {
                            hitTrue = false;
                        }
                        else
                        {
                            wrongTap++;
                        }
                    }

                    // Five misses in a row trigger the penalty, and WaitTimer resets the count
                    // before its first yield so the same streak does not start it again.
                    if (wrongTap > 4)
                    {
                        StartCoroutine("WaitTimer");
                    }
                }
            }
        }


        // The complete flag makes the completion coroutine start only once, and it also stops the
        // clock below.
        if (foundObj == 10 & !complete)
        {
            complete = true;
            StartCoroutine("LevelCompleteMethod");
        }

        // The time penalty can push timer below zero as well as the countdown can.
        if (timer < 0 && !gameOver)
        {
            gameOver = true;
            GameOverMethod();
        }
        else
        {
            if (!gameOver && !complete && startGame)
            {
                timer -= Time.deltaTime;

                // The hint bar shrinks in proportion to the time left, so 15 of 30 seconds gives a
                // fill of 0.5. Once the timer passes zero the image is hidden until HintButton
                // resets it.
                if (HintTimer >= 0)
                {
                    HintTimer -= Time.deltaTime;
                    GameObject.Find("HintTimer").GetComponent<Image>().fillAmount = HintTimer / HintTimerTmp;
                }
                else {
                    GameObject.Find("HintTimer").GetComponent<Image>().enabled = false;
                }
            }



            // Max clamps a negative timer to 00 : 00, and a timer of 125.7 shows "02 : 05".
            minutes = Mathf.Floor(Mathf.Max(timer, 0f) / 60f).ToString("00");
            seconds = Mathf.Floor(Mathf.Max(timer, 0f) % 60).ToString("00");
            GameObject.Find("Clock/Text").GetComponent<Text>().text = minutes + " : " + seconds;

        }



    }

	/// <summary>
	/// Waiting one second lets the ObjClick animation play before the target is hidden, and
	/// HintButton skips targets that are already hidden.
	/// </summary>
	IEnumerator WaitForObjClick(int i){
		
		yield return new WaitForSeconds(1f);

		obj [i].SetActive (false);
	}

    /// <summary>
    /// Blocks the view for two seconds, then takes 5 seconds off the clock unless the level is complete.
    /// </summary>
    IEnumerator WaitTimer() {
        // Reset before the first yield so the taps that follow start a fresh streak.
        wrongTap = 0;
        BlackScreen.SetActive(true);

        yield return new WaitForSeconds(2f);

        if (!complete)
        {
            // The penalty is skipped if the level was completed during the two-second wait.
            timer -= 5;
        }
        BlackScreen.SetActive(false);

    }


    /// <summary>
    /// Waits one second, shows the result panel, unlocks the next level, then awards and animates
    /// the stars.
    /// </summary>
    IEnumerator LevelCompleteMethod()
    {
        yield return new WaitForSeconds(1f);
        GameObject.Find("LevelCompleteSounds").GetComponent<ClickSound>().Audioplay();
        LevelCompleted.SetActive(true);
        FinalScore();
        

        // The unlock key is for Level plus one, which Home reads as LevelLock followed by the
        // level number.
        PlayerPrefs.SetString("LevelLock" + (PlayerPrefs.GetInt("Level") + 1), "yes");
        yield return new WaitForSeconds(1f);

        // With 150 or more seconds left, meaning done within 30 seconds, the level gets 3 stars,
        // from 120 to under 150 it gets 2, and below 120 it gets 1.
        if (timer >= 150)
        {
            PlayerPrefs.SetInt("LevelStar" + PlayerPrefs.GetInt("Level"), 3);
        }
        else if (timer >= 120 && timer < 150)
        {
            PlayerPrefs.SetInt("LevelStar" + PlayerPrefs.GetInt("Level"), 2);
        }
        else
        {
            PlayerPrefs.SetInt("LevelStar" + PlayerPrefs.GetInt("Level"), 1);
        }

		// Star needs at least as many entries as stars awarded, and the stars appear half a second
		// apart.
		for(int i=0 ; i < PlayerPrefs.GetInt("LevelStar" + PlayerPrefs.GetInt("Level")) ; i++){
			Star[i].GetComponent<Image>().sprite = StarSprite;
			Star[i].GetComponent<Animator>().enabled = true;
			yield return new WaitForSeconds(0.5f);
		}
        showAds();

    }

   

    void showAds()
    {
    }


    /// <summary>
    /// On game over the score is 10 per found object. Otherwise it is whole seconds left times
    /// objects found, so 95.4 seconds with all 10 found gives 95 × 10 = 950.
    /// </summary>
    void FinalScore()
    {
        if (gameOver)
        {
            score = 10 * foundObj;
        }
        else
        {
            score = (int)timer * foundObj;

        }

        // The best score is kept per level, under BestScore followed by the level number.
        if (PlayerPrefs.GetInt("BestScore" + PlayerPrefs.GetInt("Level")) < score)
        {
            PlayerPrefs.SetInt("BestScore" + PlayerPrefs.GetInt("Level"), score);
        }

        // Elapsed time is 180 minus timer, so 95.4 seconds left shows "01 : 24".
        GameObject.Find("box/Timer").GetComponent<Text>().text = "TIMER : " + Mathf.Floor((180f - timer) / 60f).ToString("00") + " : " + Mathf.Floor((180f - timer) % 60).ToString("00");
        GameObject.Find("box/Score").GetComponent<Text>().text = "SCORE : " + score;
        GameObject.Find("box/BestScore").GetComponent<Text>().text = "BEST : " + PlayerPrefs.GetInt("BestScore" + PlayerPrefs.GetInt("Level"));
        if (complete)
        {
            GameObject.Find("box/LevelNo").GetComponent<Text>().text = "LEVEL " + PlayerPrefs.GetInt("Level") + " COMPLETED!";

        }

    }


    /// <summary>
    /// Update sets gameOver before calling this, so FinalScore uses the 10-per-object rule.
    /// </summary>
    public void GameOverMethod()
    {
        GameObject.Find("GameOverSounds").GetComponent<ClickSound>().Audioplay();
        GameOverScreen.SetActive(true);

        FinalScore();
        showAds();
    }


    public float GetYPosFromTop(float val)
    {

        // Maps a y measured down from the top of a 768-tall layout to screen pixels measured up
        // from the bottom, so 0 gives Screen.height.
        return Screen.height - Screen.height * val / 768.0f;

    }

    public float GetXPos(float val)
    {

        // Scales an x from the 1024-wide reference layout to the current screen width.
        return Screen.width * val / 1024.0f;
    }

    public float GetYPos(float val)
    {

        return Screen.height * val / 768.0f;
    }

    public Vector3 ScreenToWorld(float x, float y)
    {
        // z of 9 sets the depth from the camera at which the screen point is converted to a world
        // point.
        return Camera.main.ScreenToWorldPoint(new Vector3(x, y, 9));
    }

    public Vector3 WtoS(float x, float y)
    {
        return Camera.main.ScreenToWorldPoint(new Vector3(x, y, 9));
    }

    public void HomeButton() {

        // timeScale is global and outlives the scene, so it is restored in case the game was
        // paused.
        Time.timeScale = 1;
        SceneManager.LoadScene(0);
    }

    public void ReplayButton()
    {
        Time.timeScale = 1;
        // Home.Start reads this flag, clears it and opens the game screen directly instead of the
        // title.
        PlayerPrefs.SetInt("Restart", 1);
        SceneManager.LoadScene(0);
    }

    public void NextButton()
    {
       

        // The number of sprites in Resources/bg serves as the level count, and on the last level
        // Level stays the same.
        if (PlayerPrefs.GetInt("Level") < Resources.LoadAll<Sprite> ("bg").Length)
        {
            PlayerPrefs.SetInt("Level", PlayerPrefs.GetInt("Level") + 1);
            
        }

        PlayerPrefs.SetInt("Restart", 1);
        SceneManager.LoadScene(0);
    }

    
    public void PauseButton() {
        isPause = true;
        PauseScreen.SetActive(true);

        // With timeScale at 0, deltaTime is 0, so the clock freezes and any WaitForSeconds
        // coroutine stalls until ResumeButton.
        Time.timeScale = 0;
    }

    public void ResumeButton()
    {
        isPause = false;
        PauseScreen.SetActive(false);

        Time.timeScale = 1f;
    }

    /// <summary>
    /// Plays the default animation on the first target still active, restarts the hint bar and
    /// stops. If every target is hidden it does nothing.
    /// </summary>
    public void HintButton() {
        for (int i = 0; i < 10; i++)
        {
            if (obj[i].activeInHierarchy)
            {
                obj[i].GetComponent<Animation>().Play();
                HintTimer = HintTimerTmp;
                GameObject.Find("HintTimer").GetComponent<Image>().enabled = true;
                return;
            }
        }

        }

    public void ClosePopUp() {
        AdPopUpScreen.SetActive(false);
        NotLoaded.SetActive(false);

        // Clearing popUp lets Update process input and the clock again.
        popUp = false;

    }

    public void YesButton() {
    }

    IEnumerator WaitForVidAds() {
        yield return new WaitForSeconds(10f);
        AdPopUpScreen.SetActive(true);
        popUp = true;
    }
}
