/*
 * Runs a level's pause, completion, game-over and exit-prompt panels, freezing play with
 * Time.timeScale and showing interstitial ads at those stops. Start finds the four panels by name
 * and hides them, so they must be active in the scene when it runs. The adBool flag lets at most
 * one ad show until Resume, No or a scene reload sets it back to true; Escape, Ads and each shown
 * ad clear it. Update also repaints the Player-tagged object every frame with the bus paint stored
 * under "BusTexture".
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Heyzap;

public class GameManager : MonoBehaviour {

    public GameObject LevelPausedPanel;
    public GameObject LevelCompletePanel;
    public GameObject LevelOverPanel;
    public GameObject ExitConformationPanel;

    public Texture[] carTextures;
    public int txIndex;
    public    bool adBool=true;
    public float timer = 8f; 
    void Start()
    {
        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", false);

        HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS); 

        HZInterstitialAd.Fetch(); 
        adBool = true;
        // timeScale survives scene loads, so without this a level reached from a frozen panel
        // would start stopped.
        Time.timeScale = 1.0f;
        LevelPausedPanel = GameObject.Find("LevelPausedPanel");
        LevelCompletePanel = GameObject.Find("LevelCompletePanel");
        LevelOverPanel = GameObject.Find("LevelOverPanel");
        ExitConformationPanel = GameObject.Find("ExitConformationPanel");

        // GameObject.Find returns only active objects, so the panels are looked up before they are
        // hidden.
        LevelPausedPanel.SetActive(false);
        LevelCompletePanel.SetActive(false);
        LevelOverPanel.SetActive(false);
        ExitConformationPanel.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (adBool == true)
                adBool = false;
            ExitConformationPanel.SetActive(true);
            // Escape opens the exit prompt and freezes play; No closes it and, unless a level panel is open, unfreezes.
            Time.timeScale = 0.0f;
        }
            
        

        txIndex = PlayerPrefs.GetInt("BusTexture");
        // carTextures needs an entry for every paint index that BusSelectionManager can store.
        GameObject.FindGameObjectWithTag("Player").GetComponent<Renderer>().material.mainTexture = carTextures[txIndex];
    }

    public void Pause()
    {
        LevelPausedPanel.SetActive(true);


        // Shows the interstitial only if one is ready; otherwise the pause still happens and
        // adBool stays set.
        if (adBool == true && HZInterstitialAd.IsAvailable())
        {
            HZInterstitialAd.Show();
            adBool = false;
        }

       Time.timeScale = 0.0f;
    }

    public void Resume()
    {
        Time.timeScale = 1.0f;
        LevelPausedPanel.SetActive(false);

        // Fetches the next interstitial so that a later pause or game over has one ready.
        HZInterstitialAd.Fetch();
        adBool = true;
        
    }

    public void Restart()
    {
        Application.LoadLevel(Application.loadedLevel);
    }

    public void NextLevel()
    {
        // Uses the build index, so the levels must be in consecutive order in the build settings.
        Application.LoadLevel(Application.loadedLevel + 1);
    }

    public void MainMenu()
    {
        Application.LoadLevel("MainMenu");
    }

    public void LevelComplete()
    {
       
        

        LevelCompletePanel.SetActive(true);

        // Uses the Unity Ads network, not the interstitial that Pause and GameOver use.
        if (adBool == true  && Advertisement.IsReady())
        {
            Advertisement.Show();
            adBool = false;
        }
        Time.timeScale = 0.0f;
    }

    public void GameOver()
    {
        LevelOverPanel.SetActive(true);
        if (adBool == true)
        {
          // Timer calls GameOver every frame once time runs out, so this fetch repeats until an ad
          // shows and clears adBool.
          HZInterstitialAd.Fetch(); 
          if (HZInterstitialAd.IsAvailable())
          {
            HZInterstitialAd.Show();
            adBool = false;      
          }
        }
        Time.timeScale = 0.0f;
    }


    public void Back()
    {
        // Loads the scene one build index earlier.
        Application.LoadLevel(Application.loadedLevel - 1);
    }

    public void MoreGames()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.busgame");
    }
    public void Ads()
    {
        if (adBool == true)
            adBool = false;
    }

    public void Yes()
    {
        Application.Quit();
    }

    public void No()
    {
        ExitConformationPanel.SetActive(false);
        // Time stays frozen behind a paused or finished level's panel.
        if (!LevelPausedPanel.activeSelf && !LevelCompletePanel.activeSelf && !LevelOverPanel.activeSelf)
            Time.timeScale = 1.0f;
        // Closing the prompt unmutes audio, including a mute set by MainMenu.Sound.
        AudioListener.pause = false;
        adBool = true;
    }
}
