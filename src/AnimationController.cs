using UnityEngine;

public class AnimationController : MonoBehaviour {

    public static bool childTrigger = false;
    public Transform busDoor;
    public AnimationClip idleAnim;
    public AnimationClip walkAnim;
    public GameObject ChildModel;
    public float walkingSpeed = 3f;
    // Use this for initialization
    void Start() {
        // Requires a scene object named "BusDoor"; if none exists, reading its transform throws.
        busDoor = GameObject.Find("BusDoor").transform;
    }

    // Update is called once per frame
    void Update() {

    }
}
