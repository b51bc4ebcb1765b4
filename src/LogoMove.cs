/*
 * Animates one segment of the main-menu snake logo. Every segment starts at the last logo position
 * and walks backward through MainUIGC.targetpos one point at a time until it reaches its own saved
 * spot, mytargetpos. Because segments are activated in turn, they trail each other along the path.
 */
using UnityEngine;


//This script use for main UI's logo part move
public class LogoMove : MonoBehaviour
{
    public bool ishead;

    [HideInInspector] public Vector3 mytargetpos;
    [HideInInspector] public Vector3 temppos;

    private float tempx;
    private float tempy;

    private int tagindex = 20;
    private void Start()
    {
        temppos = MainUIGC.mgc.targetpos[tagindex];
    }

    void Update()
    {
        if (transform.position != mytargetpos)
        {
            if (ishead)
            {
                // The head turns to face its next point, and horizontal travel wins over vertical
                // when both differ. The rotation is always 0, 180, 90 or -90 degrees around z.
                tempx = (temppos - transform.position).x;
                tempy = (temppos - transform.position).y;
                if (tempx > 0)
                {
                    transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
                }
                else if (tempx < 0)
                {
                    transform.rotation = Quaternion.Euler(new Vector3(0, 0, 180));
                }
                else if (tempy > 0)
                {
                    transform.rotation = Quaternion.Euler(new Vector3(0, 0, 90));
                }
                else if (tempy < 0)
                {
                    transform.rotation = Quaternion.Euler(new Vector3(0, 0, -90));
                }
            }
            transform.position = Vector3.MoveTowards(transform.position, temppos, 25 * Time.deltaTime);
        }
        if (transform.position == temppos)
        {
            // The index floors at 0, so a segment never reads past targetpos[0].
            tagindex = tagindex - 1 > 0 ? tagindex - 1 : 0;
            temppos = MainUIGC.mgc.targetpos[tagindex];
        }

    }
}
