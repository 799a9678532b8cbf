/*
 * Runs a bus stop. When the Player-tagged bus enters this trigger, it switches to the secondary
 * camera, adds 100 to ScoreSystem.score and pins the bus in place while four child models walk to
 * the object named "BusDoor". ChildModel plays a legacy Animation and the others are driven by
 * Animator flags. Once ChildModel is within 1 unit of the door, all four children and this stop
 * are destroyed, and the same frame releases the bus and restores the main camera. Leaving the
 * trigger early clears busReached, but childTrigger stays set, so the walk carries on.
 */
using UnityEngine;

public class PassengerSystem : MonoBehaviour
{

    public Animator kidsAnim;
    public bool busReached; 
    public bool childReached;
    public bool childTrigger;
    public GameObject MainCamera;
    public GameObject SecondaryCamera;
    public GameObject ChildModel;
    public GameObject ChildModel1;
    public GameObject ChildModel2;
    public GameObject ChildModel3;
    public Transform BusDoor;
    public AnimationClip idleAnim;
    public AnimationClip walkAnim;
    public float walkingSpeed = 3f;

    void Start()
    {
        // Looked up by name, so the camera object must be called "MainCamera" and be active at
        // start.
        MainCamera = GameObject.Find("MainCamera"); 
        BusDoor = GameObject.Find("BusDoor").transform;
        SecondaryCamera.SetActive(false);
    }


    void Update()
    {

        if (childTrigger == true)
        {
            ChildModel.GetComponent<Animation>().Play(walkAnim.name);
            ChildModel1.GetComponent<Animator>().SetBool("Idle", false);
            ChildModel1.GetComponent<Animator>().SetBool("Walk", true);
            ChildModel2.GetComponent<Animator>().SetBool("Idle", false);
            ChildModel2.GetComponent<Animator>().SetBool("Walk", true);
            ChildModel3.GetComponent<Animator>().SetBool("Idle", false);
            ChildModel3.GetComponent<Animator>().SetBool("Walk", true);
            // Only ChildModel's distance decides arrival; the other three move at a fixed speed of
            // 1 and may still be short of the door when all four are removed.
            float distance = Vector3.Distance(ChildModel.transform.position, BusDoor.transform.position);
            if (distance > 1f)
            {
                Quaternion lookRotation = Quaternion.LookRotation(BusDoor.transform.position - ChildModel.transform.position);
                // Slerp clamps t, so at 60 fps t is about 0.83 and most of the turn happens in one
                // frame; at 50 fps or slower the turn completes at once.
                ChildModel.transform.rotation = Quaternion.Slerp(ChildModel.transform.rotation, lookRotation, Time.deltaTime * 50);
                // Moves at most walkingSpeed units per second; with the default of 3, a 4-unit gap
                // closes to the 1-unit stop radius in one second.
                ChildModel.transform.position = Vector3.MoveTowards(ChildModel.transform.position, BusDoor.transform.position, Time.deltaTime * walkingSpeed);

                ChildModel1.transform.rotation = Quaternion.Slerp(ChildModel1.transform.rotation, lookRotation, Time.deltaTime * 50);
                ChildModel1.transform.position = Vector3.MoveTowards(ChildModel1.transform.position, BusDoor.transform.position, Time.deltaTime * 1);

                ChildModel2.transform.rotation = Quaternion.Slerp(ChildModel2.transform.rotation, lookRotation, Time.deltaTime * 50);
                ChildModel2.transform.position = Vector3.MoveTowards(ChildModel2.transform.position, BusDoor.transform.position, Time.deltaTime * 1);

                ChildModel3.transform.rotation = Quaternion.Slerp(ChildModel3.transform.rotation, lookRotation, Time.deltaTime * 50);
                ChildModel3.transform.position = Vector3.MoveTowards(ChildModel3.transform.position, BusDoor.transform.position, Time.deltaTime * 1);

            }
            if (distance < 1f)
            {
                childReached = true;
                Destroy(ChildModel);
                Destroy(ChildModel1);
                Destroy(ChildModel2);
                Destroy(ChildModel3);
                // Destroy takes effect at the end of the frame, so the childReached block below
                // still runs once to release the bus and cameras.
                Destroy(this.gameObject);
            }
        }

        if (busReached == true)
        {
            childTrigger = true;
            GameObject Player = GameObject.FindGameObjectWithTag("Player");
            // Freezing all three position axes holds the bus still while passengers board;
            // rotation stays free.
            Player.GetComponent<Rigidbody>().constraints = (RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ);    
        }

        if (childReached)
        {
            GameObject Player = GameObject.FindGameObjectWithTag("Player");
            // None clears every constraint, including any the bus had before the stop.
            Player.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
            MainCamera.SetActive(true);
            SecondaryCamera.SetActive(false);
        }


    }


    void OnTriggerEnter(Collider Obj)
    {
        if (Obj.gameObject.tag == "Player")
        {
            MainCamera.SetActive(false);
            SecondaryCamera.SetActive(true);
            busReached = true;
            // Each new entry into the trigger adds another 100.
            ScoreSystem.score += 100;
        }
    }

    void OnTriggerExit(Collider Obj)
    {
        if (Obj.tag == "Player")
            busReached = false;
    }
}
