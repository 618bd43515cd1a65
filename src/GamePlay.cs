/*
 * Runs the in-game HUD and the flow of a session. Start resets the shared Global flags and health,
 * reads the saved counters and high score from PlayerPrefs, and pauses time behind the tutorial
 * screen until the tutorial has been dismissed once. Each frame, Update copies Global score, bird
 * count and health into the UI and saves any new best bird count. On the first frame it sees
 * Global.isGameOver, it spawns the death effect, removes the player, and schedules GameOver and an
 * ad two and three seconds later. GameOver saves a beaten high score and swaps the playing UI for
 * the game-over panel, while btnClick maps named button presses to pause, resume, restart, menu
 * and tutorial actions.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using UnityEngine.UI;


public class GamePlay : MonoBehaviour 
{

	public GameObject gameOverPanel;
	public GameObject gameOn;
	public Slider heatlbar;
	public GameObject gamePause;
	public Text score;
	public Text Birdcount;

	private GameObject player;
	public GameObject deadPartical;
    private int HighScore;
    public Text HihgScoreText;
	public GameObject achivedScoreNote;
	/// <summary>
	/// Loaded from "GameOverTurn" and only ever raised from 0 to 1, on the first game over.
	/// </summary>
	int gameOverCount;
	public GameObject tutorial_Screen;
	/// <summary>
	/// Counts tutorial dismissals made with btnContinue; while it is 0, Start shows the tutorial
	/// and freezes time.
	/// </summary>
	int gameRunCount;

	// congo msg
	public Text congoScoreText;
	public Text TotalbirdText;

	/// <summary>
	/// Keeps the death branch in Update to a single pass per scene load; only Start clears it.
	/// </summary>
	bool isRun;
	bool scoreAchive;
    // Use this for initialization
    void Start () 
	{
		gameOverCount = PlayerPrefs.GetInt ("GameOverTurn", 0);
		gameRunCount = PlayerPrefs.GetInt ("gameRunCount",0);
		Global.isGameOver = false;
		Global.isPause = false;
		isRun = false;
		Global.Health = 100f;
        score.text = Global.score + string.Empty;
		Time.timeScale = 1;
		Birdcount.text = Global.totalbird + string.Empty;
        HighScore = PlayerPrefs.GetInt("highscore", 0);
       	HihgScoreText.text = HighScore + string.Empty;

		if (gameRunCount <= 0) 
		{
			tutorial_Screen.SetActive(true);
			Global.isPause = true;
			Time.timeScale = 0;
		}
		else 
		{
			tutorial_Screen.SetActive(false);
			Global.isPause = false;
			Time.timeScale = 1;
		}

	}
	void HideNote()
	{
		achivedScoreNote.SetActive (false);
	}
	void Congomessage()
	{
		scoreAchive = true;
		achivedScoreNote.SetActive (true);
	}
	// Update is called once per frame
	void Update () 
	{
		//new high socre congo msg
        if(Global.score > HighScore && scoreAchive == false && Global.isGameOver)
		{
              // HighScore still holds the saved best here, because GameOver only raises it two
              // seconds after the game ends.
              Invoke ("Congomessage", 1f);
		}

		//heat bar update
       heatlbar.value = Global.Health;

		//player death condition
       if(Global.isGameOver == true && isRun == false)
		{
			if (gameOverCount <= 0) 
			{
				gameOverCount ++;
				PlayerPrefs.SetInt ("GameOverTurn",gameOverCount);
			}
			isRun = true;
			Invoke("GameOver", 2f);
			Invoke ("showAdd", 3f);

			// The particle is placed at the "Player" object, but the "parentPlayer" object is the
			// one destroyed below.
			GameObject playerObject = GameObject.FindGameObjectWithTag("Player");
            GameObject particle = Instantiate(deadPartical, playerObject.transform.position, Quaternion.identity);

            // The two-second lifetime matches the delay before GameOver shows the panel.
            Destroy(particle, 2f);

           
			player = GameObject.FindGameObjectWithTag("parentPlayer");
            Destroy(player);
		

		}
       
		score.text= Global.score + string.Empty;
		Birdcount.text = Global.totalbird + string.Empty;

		// Read back from PlayerPrefs every frame. For example, with 12 saved and totalbird at 15,
		// the branch writes 15 and the label below shows 15.
		int higestbirdcollect = PlayerPrefs.GetInt ("highestbird", 0);


		//higest bird collect 
		if (Global.totalbird > higestbirdcollect) 
		{
			print ("birds save");
			higestbirdcollect = Global.totalbird;
			PlayerPrefs.SetInt ("highestbird",higestbirdcollect);
			PlayerPrefs.Save ();
		}

		//congomsg

		congoScoreText.text = Global.score + string.Empty;
		TotalbirdText.text = higestbirdcollect + string.Empty;
		
     }
    void GameOver()
    {
		// Compares against the HighScore value read in Start, so the score is saved only when it
		// beats the stored best.
		if (Global.score > HighScore) 
		{
			
            HighScore = Global.score;
			HihgScoreText.text = HighScore + string.Empty;
            PlayerPrefs.SetInt("highscore", HighScore);
			PlayerPrefs.Save ();
		}
		
		gameOverPanel.SetActive (true);
		gameOn.SetActive (false);
    }
	void showAdd()
	{
		ConsoliAds.Instance.ShowInterstitial(0);
	}
	public void btnClick(string name)
	{
		switch (name) 
		{

		case "btnPause": 

			ConsoliAds.Instance.ShowInterstitial(1);
			gamePause.SetActive (true);
			gameOn.SetActive (false);
			// A timeScale of 0 also halts pending Invoke calls and WaitForSeconds waits until
			// btnResume sets it back to 1.
			Time.timeScale = 0;
            Global.isPause = true;
			
			break;
		case "btnBackToMenu": 
			
				ConsoliAds.Instance.ShowInterstitial(0);
			
			gameOverPanel.SetActive (false);
			gamePause.SetActive (false);
			Application.LoadLevel ("Menu");
            Global.isGameOver = false;
            

            break;
		case "btnRestart": 
			
				ConsoliAds.Instance.ShowInterstitial(0);
			
			gamePause.SetActive (false);
			gameOn.SetActive (true);
			Global.isPause = false;
			// Reloading the current scene runs Start again, which resets the Global flags, health
			// and timeScale.
			Application.LoadLevel (Application.loadedLevel);
            Global.isGameOver = false;
            break;
		case "btnResume":
			gamePause.SetActive (false);
			gameOn.SetActive (true);
			Global.isPause = false;
			Time.timeScale = 1;
			
			break;
		case "GameOverbtnResume":
			gameOverPanel.SetActive (false);
			gameOn.SetActive (true);
			Global.isPause = false;
			Time.timeScale = 1;
			Application.LoadLevel (Application.loadedLevel);
			break;
		case "btnContinue": 
			ConsoliAds.Instance.ShowInterstitial(0);
			tutorial_Screen.SetActive (false);
			Global.isPause = false;
			Time.timeScale = 1;
			// Once this count is above 0, later calls to Start skip the tutorial.
			gameRunCount++;
			PlayerPrefs.SetInt ("gameRunCount",gameRunCount);
			PlayerPrefs.Save ();
			break;
		case "btncongomsg":
			HideNote ();
			break;


		case "btnInfo":
			tutorial_Screen.SetActive(true);
			Global.isPause = true;
			Time.timeScale = 0;
			break;
		}
	}

}
