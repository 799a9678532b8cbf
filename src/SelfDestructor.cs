using UnityEngine;

public class SelfDestructor : MonoBehaviour {

    public static bool destruct=false;
	// Use this for initialization
	void Start () {
        // The flag is static, so setting it once destroys every SelfDestructor. Start clears it
        // for the new scene.
        destruct = false;
	}
	
	// Update is called once per frame
	void Update () {
	
        if(destruct==true)
        Destroy(this.gameObject);
	}
}
