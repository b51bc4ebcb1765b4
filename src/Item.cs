/*
 * A gift icon spawned by GiftController that flies from its star to targetpos and becomes
 * clickable there. On a click it flies to pos[1] while circling and grants one gold, following the
 * same pattern as Gold with different speeds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Item : MonoBehaviour
{
    public Vector3 targetpos;
    public Vector3[] pos;

    [HideInInspector] public SpriteRenderer mysprite;

    private BoxCollider mybox;
    private AudioSource myaudio;
    private int state = 0;
    private float distance;
    private float currentspeed;
    private float movespeed = 80;
    private void Awake()
    {
        mybox = GetComponent<BoxCollider>();
        myaudio = GetComponent<AudioSource>();
        mysprite = GetComponent<SpriteRenderer>();
    }
    // Start is called before the first frame update
    void Start()
    {
        // currentspeed starts at 0, so the icon holds still at the star for 0.6 seconds until
        // WaitForMove gives it speed 80.
        StartCoroutine(WaitForMove());
    }

    // Update is called once per frame
    void Update()
    {
        distance = Vector3.Distance(transform.position, targetpos);
        transform.position = Vector3.MoveTowards(transform.position, targetpos, currentspeed / distance * Time.deltaTime);
        if (state == 1)
        {
            // Vector3.back makes the icon orbit the opposite way to Gold's Vector3.forward.
            transform.RotateAround(targetpos, Vector3.back, 20 * Time.deltaTime);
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

    IEnumerator WaitForMove()
    {
        yield return new WaitForSeconds(0.6f);
        currentspeed = movespeed;

    }
    private void OnMouseDown()
    {
        myaudio.Play();
        mybox.enabled = false;
        state = 1;
        targetpos = pos[1];
        // Speed doubles for collection; Update destroys the icon and adds one gold once it reaches
        // pos[1].
        currentspeed = movespeed * 2;
    }




}
