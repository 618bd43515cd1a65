/*
 * Drives the main menu. Start initializes the ad library, shows a banner, disables screen sleep
 * and applies the saved "music" setting (1 on, 0 off, default 1) to the toggle buttons and the
 * global audio volume. It then reads the saved best score and bird count, which Update writes to
 * the labels each frame. btnClick maps button names to loading the "Game" scene, opening store
 * pages, showing or hiding the exit confirmation, quitting, and toggling music, which saves the
 * new setting at once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class menu : MonoBehaviour
{
    public GameObject Exit;
    public GameObject mainMenu;
    public Text highscoreText;
    int highScore;
	public Text higestbirds;
	int highestbird;

	int music;
	bool MusicOnOrOff;
	public GameObject MusicON;
	public GameObject MusicOFF;

    void Awake()
    {
       
    }

    // Use this for initialization
    void Start()
    {
        ConsoliAds.Instance.initialize(true);
        ConsoliAds.Instance.ShowBanner(0);
        neversleep();


		music = PlayerPrefs.GetInt ("music",1);

		if(music == 1)
		{
			MusicOnOrOff = true;
			MusicOFF.SetActive (false);
			MusicON.SetActive (true);
			AudioListener.volume = 1f;
		}
		// A stored value other than 0 or 1 matches neither branch, so the buttons and volume stay
		// as set in the scene.
		if(music == 0)
		{
			MusicOnOrOff = false;
			MusicON.SetActive (false);
			MusicOFF.SetActive (true);
			AudioListener.volume = 0f;
		}


        highScore = PlayerPrefs.GetInt("highscore", 0);
		highestbird = PlayerPrefs.GetInt ("highestbird",0);
		MusicOnOrOff = false;

    }
    void Update()
 {
        highscoreText.text = highScore + string.Empty;
		higestbirds.text = highestbird + string.Empty;
    }

    public void btnClick(string name)
    {

        switch (name)
        {

            case "btnPlay":
            ConsoliAds.Instance.ShowInterstitial(0);
                
            Application.LoadLevel("Game");
                break;

            case "btnRatus":
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.flyingbird");
                break;
            case "btnMoreGame":
                Application.OpenURL("https://play.google.com/store/apps/developer?id=ExampleStudio");
                break;

            case "btnQuit":
                Application.Quit();
                break;

            case "btnexit":
                Exit.SetActive(true);
                mainMenu.SetActive(false);
                break;

            case "btnYes":
                Application.Quit();
                break;

            case "btnNo":
                Exit.SetActive(false);
                mainMenu.SetActive(true);
                break;

		// Pressing the "on" button turns music off: the volume drops to 0 and 0 is stored.
		case "MusicConditionON":
			MusicOnOrOff = true;
			music = 0;
			AudioListener.volume = 0f;
			MusicON.SetActive (false);
			MusicOFF.SetActive (true);
			PlayerPrefs.SetInt ("music",music);
			PlayerPrefs.Save ();
			break;

		// Pressing the "off" button turns music back on and stores 1.
		case "MusicConditionOFF":
			MusicOnOrOff = false;
			music = 1;
			AudioListener.volume = 1f;
			MusicON.SetActive (true);
			MusicOFF.SetActive (false);
			PlayerPrefs.SetInt ("music",music);
			PlayerPrefs.Save ();
			break;
        }
    }


    void neversleep()
    {
        // Sets time back to normal speed, since leaving the game through the pause menu keeps a
        // timeScale of 0.
        Time.timeScale = 1;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }
}
