/*
 * Follows a target set by SetupLookAtObj, keeping the offset it had at that call, and can return
 * to its Start position.
 */
using UnityEngine;

public class FollowCamera : MonoBehaviour
{
    public float damping = 5f;
    GameObject target;
    Vector3 offset;

    Vector3 oriPosition;

    void Start()
    {
        oriPosition = transform.position;
        Debug.Log("ori camera pos: " + oriPosition.ToString());
    }

    void LateUpdate()
    {
        if (target == null)
            return;

        if (!target.activeSelf)
            return;

        if (damping > 0)
        {
            Vector3 destination = target.transform.position + offset;
            // Covers deltaTime × damping of the gap each frame (0.08 at 60 fps) while facing the
            // target. Damping of zero or less snaps without turning.
            transform.position = Vector3.Lerp(transform.position, destination, Time.deltaTime * damping);
            transform.LookAt(target.transform.position);
        }
        else
        {
            Vector3 destination = target.transform.position + offset;
            transform.position = destination;
        }
    }

    public void SetupLookAtObj(GameObject obj)
    {
        target = obj;
        offset = transform.position - obj.transform.position;
    }

    // reset the main camera to origin
    public void Reset()
    {
        // The target stays set, so following resumes next frame.
        transform.position = oriPosition;
        transform.rotation = Quaternion.identity;
        transform.localScale = Vector3.one;
    }
}
