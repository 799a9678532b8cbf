using UnityEngine;
using UnityEngine.UI;

public class ScoreSystem : MonoBehaviour {

    public Text scoreText;
    public static int  score=0;
    public bool totalScore = true;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // When set, shows the saved total across levels; otherwise shows the current static run
        // score.
        if (totalScore == true)
            scoreText.text = PlayerPrefs.GetInt("TotalScore").ToString();

        else
            scoreText.text = score.ToString();
	}
}
