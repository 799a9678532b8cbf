/*
 * Drives the main menu: a timed loading screen, a sound toggle, the level-selection panel and ads
 * from two networks. Start sets up a Google Mobile Ads interstitial and StartApp. Update shows
 * that interstitial on the first frame it reports loaded, and adBool keeps it to one showing per
 * visit. Play shows a StartApp ad before opening level selection only if the interstitial has not
 * already cleared adBool.
 */
using UnityEngine;
using GoogleMobileAds.Api;
public class MainMenu : MonoBehaviour
{
	public GameObject LoadingScreen;
	public GameObject soundOnButton;
	public GameObject soundOffButton;
	public GameObject LevelSelectionPanel;
    
	public bool mute;
    private InterstitialAd interstitial;
	public float timer = 8f;
	
    private string adUnitId = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";

    public bool adBool=true;
    void Start()
    {

     // Restores normal time, since a level's panel can leave timeScale at 0 when it returns here.
     Time.timeScale = 1.0f;

    LoadingScreen.SetActive(true);
    interstitial = new InterstitialAd(adUnitId);
    AdRequest request = new AdRequest.Builder().Build();
    interstitial.LoadAd(request);

    adBool = true;
    // The mute outlasts scene loads, so the buttons show the current state.
    mute = AudioListener.pause;


    // Found before either button is hidden, because GameObject.Find skips inactive objects.
    soundOnButton = GameObject.Find("SoundOnButton");
    soundOffButton = GameObject.Find("SoundOffButton");
    soundOnButton.SetActive(!mute);
    soundOffButton.SetActive(mute);
    LevelSelectionPanel.SetActive(false);


    StartApp.StartAppWrapper.init();        
    StartApp.StartAppWrapper.loadAd();      
    }

    void Update()
    {
        // Example: with timer 8, the loading screen hides on the first frame after about eight
        // seconds of scaled time.
        timer -= Time.deltaTime;

        if (adBool == true && interstitial.IsLoaded())
        {
            interstitial.Show();
            adBool = false;
        }
	
        if(timer <= 0)
        {
            LoadingScreen.SetActive(false);
        }
    }


    public void Play()
    {
 
		if(adBool==true)
		{
			adBool = false;
			StartApp.StartAppWrapper.showAd();
			StartApp.StartAppWrapper.loadAd();    
		}
      LevelSelectionPanel.SetActive(true);
    }

	public void Sound()
    { 
		// The mute lives in AudioListener.pause, which GameManager.No also clears.
		mute = !mute;

		if (mute == true)
        {          
			AudioListener.pause = true;
            soundOnButton.SetActive(false);
            soundOffButton.SetActive(true);
        }
		if (mute == false)
        {          
			AudioListener.pause = false;
            soundOnButton.SetActive(true);
            soundOffButton.SetActive(false);
        }
    }

    void OnDestroy()
    {
        // Each visit to the menu makes its own interstitial; it goes with the menu.
        interstitial.Destroy();
    }

    public void RateUs()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.busgame");
    }
    public void MoreGames()
    {
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.busgame");
    }
}
