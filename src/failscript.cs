/*
 * Watches a target's height each frame. Below -3 it shows a warning text; below -30 it clears the
 * text and moves the target back to the start position recorded in Start.
 */
using UnityEngine;

public class failscript : MonoBehaviour
{

    public Transform customer;

    private Vector3 startpos;

    void Start()
    {
        startpos = customer.position;
    }

    void Update()
    {
        if (customer != null)
        {
            if (customer.position.y < -3)
            {
                GetComponent<GUIText>().text = "Uh oh!";
            }
        }

        if (customer != null)
        {
            // A target between -3 and -30 keeps the warning; only past -30 is it reset, so the
            // warning clears as the target returns.
            if (customer.position.y < -30)
            {
                GetComponent<GUIText>().text = "";
                customer.position = startpos;
            }
        }

    }
}
