/*
 * Drops a collectible coin to a resting height and lets it be clicked once it arrives. A click
 * flies it to pos[1] while circling, and arrival there adds one gold. state 0 is the drop and
 * state 1 is the collection flight.
 */
using UnityEngine;

public class Gold : MonoBehaviour
{
    public Vector3 targetpos;
    public Vector3[] pos;

    private BoxCollider mybox;
    private AudioSource myaudio;
    private int state = 0;
    private float distance;
    private float currentspeed;
    private float movespeed = 50;
    private void Awake()
    {
        mybox = GetComponent<BoxCollider>();
        myaudio = GetComponent<AudioSource>();
    }
    // Start is called before the first frame update
    void Start()
    {
        // The coin drops straight down: x stays, y comes from pos[0], and z keeps whatever
        // targetpos already held.
        targetpos.x = transform.position.x;
        targetpos.y = pos[0].y;
        currentspeed = movespeed;
    }

    // Update is called once per frame
    void Update()
    {
        distance = Vector3.Distance(transform.position, targetpos);
        // Step length is currentspeed divided by the remaining distance, so motion speeds up near
        // the target. At speed 50 the coin moves 5 units per second when ten units away, and 50
        // units per second when one unit away.
        transform.position = Vector3.MoveTowards(transform.position, targetpos, currentspeed / distance * Time.deltaTime);
        if (state == 1)
        {
            transform.RotateAround(targetpos, Vector3.forward, 20 * Time.deltaTime);
        }
        if (transform.position == targetpos)
        {
            if (state == 0)
            {
                mybox.enabled = true;
            }
            else
            {
                GC.gc.GainGoldMath(1);
                Destroy(gameObject);
            }

        }
    }

    private void OnMouseDown()
    {
        myaudio.Play();
        mybox.enabled = false;
        state = 1;
        targetpos = pos[1];
        currentspeed = movespeed * 3;
    }
    

}
