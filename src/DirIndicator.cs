/*
 * Turns this object about its z axis toward angles sent through Bubble.smoothRotateTo, subscribing
 * only while enabled.
 */
using UnityEngine;

public class DirIndicator : MonoBehaviour
{
    public float damping = 10f;
    bool bRot;

    float desiredRot;

    void OnEnable()
    {
        Bubble.smoothRotateTo += SetupDesiredRot;
    }

    void OnDisable()
    {
        Bubble.smoothRotateTo -= SetupDesiredRot;
    }

    void Update()
    {
        if (bRot)
        {
            // Eases with t = deltaTime × damping, about 0.17 per frame at 60 fps, until within 6
            // degrees.
            if (Mathf.Abs(desiredRot - transform.rotation.eulerAngles.z) > 6f)
            {
                Quaternion to = Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, desiredRot);

                transform.rotation = Quaternion.Lerp(transform.rotation, to, Time.deltaTime * damping);
            }
            else
            {
                // The final snap also zeroes x and y rotation.
                transform.rotation = Quaternion.Euler(0, 0, desiredRot);
                bRot = false;
            }
        }
    }

    void SetupDesiredRot(float toAngle)
    {
        bRot = true;
        desiredRot = toAngle;
    }
}
