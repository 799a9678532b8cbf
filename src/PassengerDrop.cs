/*
 * Finishes a level when the Player-tagged vehicle enters this trigger. It sets the current scene's
 * "LevelNN" key to 1, which unlocks the next level on the selection screen. It adds this run's
 * ScoreSystem.score to the saved "TotalScore" that gates bus paints, then opens the level-complete
 * panel through the object named GameManager.
 */
using UnityEngine;

public class PassengerDrop : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


    void OnTriggerEnter(Collider Obj)
    {
        if (Obj.gameObject.tag == "Player")
        {


            if (Application.loadedLevelName == "Level01")
                PlayerPrefs.SetInt("Level01", 1);
            if (Application.loadedLevelName == "Level02")
                PlayerPrefs.SetInt("Level02", 1);
            if (Application.loadedLevelName == "Level03")
                PlayerPrefs.SetInt("Level03", 1);
            if (Application.loadedLevelName == "Level04")
                PlayerPrefs.SetInt("Level04", 1);
            if (Application.loadedLevelName == "Level05")
                PlayerPrefs.SetInt("Level05", 1);
            if (Application.loadedLevelName == "Level06")
                PlayerPrefs.SetInt("Level06", 1);
            if (Application.loadedLevelName == "Level07")
                PlayerPrefs.SetInt("Level07", 1);
            if (Application.loadedLevelName == "Level08")
                PlayerPrefs.SetInt("Level08", 1);
            if (Application.loadedLevelName == "Level09")
                PlayerPrefs.SetInt("Level09", 1);
            if (Application.loadedLevelName == "Level10")
                PlayerPrefs.SetInt("Level10", 1);

            // Example: a stored total of 2950 plus a run score of 100 gives 3050, enough for the
            // second paint.
            PlayerPrefs.SetInt("TotalScore", PlayerPrefs.GetInt("TotalScore") + ScoreSystem.score);

            GameObject.Find("GameManager").GetComponent<GameManager>().LevelComplete();

        }
    }
}
