using UnityEngine;

public class GameOverCollider : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Only objects tagged Player count, and the hit is only written to the log.
    /// </summary>
    void OnTriggerEnter(Collider Car)
    {
        if (Car.tag == "Player")
            Debug.Log("LevelOver");
    }
}
