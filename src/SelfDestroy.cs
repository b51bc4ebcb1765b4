/*
 * On every enable, either destroys the object after mydelaytime or deactivates it then, so a
 * reused effect rearms each time it is shown.
 */
using UnityEngine;

public class SelfDestroy : MonoBehaviour
{

    public float mydelaytime;
    public bool needdestroy;
    private void OnEnable()
    {
        if (needdestroy)
        {
            Destroy(gameObject, mydelaytime);
        }
        else
        {
            Invoke("SelfActive", mydelaytime);
        }

    }

    private void SelfActive()
    {
        gameObject.SetActive(false);
    }
}
