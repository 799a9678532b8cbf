/*
 * Shows which levels are unlocked on the level-select screen and records the player's pick. Each
 * frame Update hides the lock image for level N+1 when PlayerPrefs key "Level0N" is 1, a flag
 * PassengerDrop sets when level N is finished; level 1 has no lock. Each LevelNN button stores its
 * scene name under "LevelName" and opens the BusSelection scene, whose select button then loads
 * the stored level.
 */
using UnityEngine;

public class LevelSelectionManager : MonoBehaviour {

    /// <summary>
    /// Lock images are named for the level they cover, so image 2 sits over level 2 and follows the
    /// Level01 flag.
    /// </summary>
    public GameObject LevelLockImage2;
    public GameObject LevelLockImage3;
    public GameObject LevelLockImage4;
    public GameObject LevelLockImage5;
    public GameObject LevelLockImage6;
    public GameObject LevelLockImage7;
    public GameObject LevelLockImage8;
    public GameObject LevelLockImage9;
    public GameObject LevelLockImage10;

    // Use this for initialization
    void Start()
    {


    }

    // Update is called once per frame
    void Update()
    {
        // An unset key reads as 0, so on a fresh install every lock from level 2 to 10 is shown.
        if (PlayerPrefs.GetInt("Level01") == 1)
        {
            LevelLockImage2.SetActive(false);
        }
        else
            LevelLockImage2.SetActive(true);

        if (PlayerPrefs.GetInt("Level02") == 1)
        {
            LevelLockImage3.SetActive(false);
        }
        else
            LevelLockImage3.SetActive(true);

        if (PlayerPrefs.GetInt("Level03") == 1)
        {
            LevelLockImage4.SetActive(false);
        }
        else
            LevelLockImage4.SetActive(true);
        // level 4

        if (PlayerPrefs.GetInt("Level04") == 1)
        {
            LevelLockImage5.SetActive(false);
        }
        else
            LevelLockImage5.SetActive(true);
        //level5
        if (PlayerPrefs.GetInt("Level05") == 1)
        {
            LevelLockImage6.SetActive(false);
        }
        else
            LevelLockImage6.SetActive(true);
        // level 6

        if (PlayerPrefs.GetInt("Level06") == 1)
        {
            LevelLockImage7.SetActive(false);
        }
        else
            LevelLockImage7.SetActive(true);
        //level7

        if (PlayerPrefs.GetInt("Level07") == 1)
        {
            LevelLockImage8.SetActive(false);
        }
        else
            LevelLockImage8.SetActive(true);
        //level8

        if (PlayerPrefs.GetInt("Level08") == 1)
        {
            LevelLockImage9.SetActive(false);
        }
        else
            LevelLockImage9.SetActive(true);

        //level9

        if (PlayerPrefs.GetInt("Level09") == 1)
        {
            // Finishing Level09 unlocks Level10, the last level with a lock image.
            LevelLockImage10.SetActive(false);
        }
        else
            LevelLockImage10.SetActive(true);
    }

    /// <summary>
    /// The stored name must match a scene name exactly, because BusSelectionManager passes it
    /// straight to Application.LoadLevel.
    /// </summary>
    public void Level01()
    {
        PlayerPrefs.SetString("LevelName", "Level01");
        Application.LoadLevel("BusSelection");
    }
    public void Level02()
    {
        PlayerPrefs.SetString("LevelName", "Level02");
        Application.LoadLevel("BusSelection");
    }
    public void Level03()
    {
        PlayerPrefs.SetString("LevelName", "Level03");
        Application.LoadLevel("BusSelection");
    }

    public void Level04()
    {
        PlayerPrefs.SetString("LevelName", "Level04");
        Application.LoadLevel("BusSelection");

    }

    public void Level05()
    {
        PlayerPrefs.SetString("LevelName", "Level05");
        Application.LoadLevel("BusSelection");
    }

    public void Level06()
    {
        PlayerPrefs.SetString("LevelName", "Level06");
        Application.LoadLevel("BusSelection");
    }

    public void Level07()
    {
        PlayerPrefs.SetString("LevelName", "Level07");
        Application.LoadLevel("BusSelection");
    }
    public void Level08()
    {
        PlayerPrefs.SetString("LevelName", "Level08");
        Application.LoadLevel("BusSelection");
    }

    public void Level09()
    {
        PlayerPrefs.SetString("LevelName", "Level09");
        Application.LoadLevel("BusSelection");
    }

    public void Level10()
    {
        PlayerPrefs.SetString("LevelName", "Level10");
        Application.LoadLevel("BusSelection");
    }
}
