/*
 * Lets the player cycle through bus paints, save the chosen index under "BusTexture", and go on to
 * the level picked earlier. NextTexture and PreviousTexture wrap the index and write it to
 * PlayerPrefs at once. Each frame Update paints the bus from the saved value and shows the select
 * button only when that paint's score gate is met: index 0 is free, 1 needs a "TotalScore" of
 * 3000, 2 needs 6000, and any higher index keeps the button hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class BusSelectionManager : MonoBehaviour
{
    public GameObject busBody;
    public Texture[] textureArray;
    int currentIndex;
    public GameObject selectButton;
    
    // Use this for initialization
    void Start()
    {
        // Starts from the stored paint, which Update shows, so the select button follows its lock.
        currentIndex = PlayerPrefs.GetInt("BusTexture");
    }

    // Update is called once per frame
    void Update()
    {
        // Example: index 2 with a total score of 4500 hides the button, so that paint can be
        // previewed but not chosen.
        if(currentIndex==0)
        {
            selectButton.SetActive(true);
        }
        else if(currentIndex==1&&PlayerPrefs.GetInt("TotalScore")<3000 )
        {
            selectButton.SetActive(false);
        }
        else if (currentIndex == 1 && PlayerPrefs.GetInt("TotalScore") >= 3000)
        {
            selectButton.SetActive(true);
        }
        else if (currentIndex == 2 && PlayerPrefs.GetInt("TotalScore") < 6000)
        {
            selectButton.SetActive(false);
        }
        else if (currentIndex == 2 && PlayerPrefs.GetInt("TotalScore") >= 6000)
        {
            selectButton.SetActive(true);
        }
        else
            selectButton.SetActive(false);

       // Reads the saved index rather than the field; the two match because every change to
       // currentIndex is written straight to PlayerPrefs.
       busBody.GetComponent<Renderer>().material.mainTexture= textureArray[PlayerPrefs.GetInt("BusTexture")];
    }

    public void NextTexture()
    {
        // With four textures, index 3 wraps to 0; below that the index steps up by one.
        if (currentIndex < textureArray.Length - 1)
        {
            currentIndex++;
            PlayerPrefs.SetInt("BusTexture", currentIndex);
        }
        else
        {
            currentIndex = 0;
            PlayerPrefs.SetInt("BusTexture", currentIndex);
        }
    }

    public void PreviousTexture()
    {
        // Stepping back from 0 wraps to the last texture, textureArray.Length - 1.
        if (currentIndex >=1)
        {
            currentIndex--;
            PlayerPrefs.SetInt("BusTexture", currentIndex);
        }
        else
        {
            currentIndex = textureArray.Length-1;
            PlayerPrefs.SetInt("BusTexture", currentIndex);
        }
    }

    public void SelectVehicleButton()
    {
        // Loads the scene name that LevelSelectionManager stored under "LevelName" before it
        // opened this scene.
        Application.LoadLevel(PlayerPrefs.GetString("LevelName"));
    }
}
