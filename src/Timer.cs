using UnityEngine;
using UnityEngine.UI;
public class Timer : MonoBehaviour
{

    public float timer;
    public Text Timertext;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        timer -= Time.deltaTime;
        // The timer is clamped at zero. GameOver is then called again every frame, because Update
        // still runs when timeScale is 0.
        if (timer <= 0)
        {
            timer = 0;
            GameObject.Find("GameManager").GetComponent<GameManager>().GameOver();
        }

        int displaytime = Mathf.FloorToInt(timer);
        Timertext.text = displaytime.ToString();
    }
}
