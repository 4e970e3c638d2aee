/*
 * Spawns a meteor just outside one screen edge, gives it a random size, and pushes it across the
 * screen with a random force. It destroys the meteor once it leaves the padded camera bounds or
 * touches an object tagged Player. A spawner calls PreInit for a diagonal path or FireByEdge for a
 * straight one. Both rescale the meteor, rebuild the edge bounds through SetupBoarder, and pick a
 * start point with GetRandomValue. Update recomputes the bounds every frame through InScreen, and
 * a meteor placed exactly on a boundary counts as inside.
 */
using UnityEngine;

public class MeteorController : MonoBehaviour
{
    /// <summary>
    /// Padded screen edges in world units, filled by SetupBoarder and read by the launch methods
    /// and InScreen.
    /// </summary>
    private float left;
    private float top;
    private float right;
    private float bottom;

    public float smoothing = 6f;

    //the colliders
    private Collider2D mCollider;

    /// <summary>
    /// Mean launch force; each launch draws a float uniformly between force - range and force +
    /// range, so the defaults give 20 to 60.
    /// </summary>
    public float force = 40;
    public float range = 20;

    /// <summary>
    /// Smallest scale per axis; adding |Random.value - 0.5| gives each axis its own scale between
    /// 0.4 and 0.9.
    /// </summary>
    readonly float baseSize = 0.4f;
    
    // Use this for initialization
    void Start()
    {
        mCollider = GetComponent<Collider2D>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!InScreen())
        {
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Collider and body are switched off first because Destroy only takes effect at the end of
        // the frame, so no further contacts fire in the meantime.
        if (other.transform.CompareTag("Player"))
        {
            mCollider.enabled = false;
            GetComponent<Rigidbody2D>().Sleep();
            PlaySound();
            Destroy(gameObject);
        }
    }

    void OnTriggerStay2D(Collider2D other)
    {
    }

    void OnTriggerExit2D(Collider2D other)
    {
    }

    /// <summary>
    /// Converts the viewport corners at the meteor's depth to world edges, widened by half the
    /// sprite width so a meteor centred on the line sits just off screen.
    /// </summary>
    void SetupBoarder()
    {
        var dist = (transform.position - Camera.main.transform.position).z;

        //extend the screen bounds by half the meteor size
        var sizeOfMeteor = GetComponent<SpriteRenderer>().bounds.size.x / 2.0f;
        left = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, dist)).x - sizeOfMeteor;
        right = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, dist)).x + sizeOfMeteor;
        top = Camera.main.ViewportToWorldPoint(new Vector3(0, 1, dist)).y + sizeOfMeteor;
        bottom = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, dist)).y - sizeOfMeteor;
    }

    bool InScreen()
    {
        //calculate screen bound
        SetupBoarder();
        // Any coordinate past a padded edge counts as off screen, so Update destroys the meteor on
        // the next frame it is outside.
        var position = transform.position;
        if (position.x < left || position.x > right)
            return false;
        if (position.y < bottom || position.y > top)
            return false;
        return true;
    }

    //show meteor from a border of screen
    public void PreInit(int whichBorder, int direction)
    {
        transform.localScale = new Vector3(baseSize + Mathf.Abs(Random.value - 0.5f),
            baseSize + Mathf.Abs(Random.value - 0.5f), 1);
        SetupBoarder();

        var currForce = Random.Range(force - range, force + range);
        // Any positive direction maps to 1; zero or a negative value maps to -1.
        float dirValue = direction > 0 ? 1 : -1;

        Debug.Log("bottom, top:" + bottom + ", " + top);
        // Borders 0 to 3 are left, right, top and bottom, and the force has equal components:
        // border 1 with currForce 30 and direction -1 pushes (-30, -30), down and to the left at
        // 45 degrees, and the sprite turns -135 degrees to match. Any other border value leaves
        // the position and velocity unchanged.
        switch (whichBorder)
        {
            case 0:
                transform.position = new Vector3(left, GetRandomValue(0));
                transform.Rotate(0, 0, (dirValue > 0) ? 45 : -45);
                GetComponent<Rigidbody2D>().AddForce(new Vector2(currForce, currForce * dirValue));
                break;
            case 1:
                transform.position = new Vector3(right, GetRandomValue(1));
                transform.Rotate(0, 0, (dirValue > 0) ? 135 : -135);
                GetComponent<Rigidbody2D>().AddForce(new Vector2(-currForce, currForce * dirValue));
                break;
            case 2:
                transform.position = new Vector3(GetRandomValue(2), top);
                transform.Rotate(0, 0, (dirValue > 0) ? -45 : -135);
                GetComponent<Rigidbody2D>().AddForce(new Vector2(currForce * dirValue, -currForce));
                break;
            case 3:
                transform.position = new Vector3(GetRandomValue(3), bottom);
                transform.Rotate(0, 0, (dirValue > 0) ? 45 : 135);
                GetComponent<Rigidbody2D>().AddForce(new Vector2(currForce * dirValue, currForce));

                break;
        }
    }

    /// <summary>
    /// Spawns the same way as PreInit, but the force points straight across the screen,
    /// perpendicular to the chosen edge.
    /// </summary>
    public void FireByEdge(int whichBorder)
    {
        transform.localScale = new Vector3(baseSize + Mathf.Abs(Random.value - 0.5f),
            baseSize + Mathf.Abs(Random.value - 0.5f), 1);

        SetupBoarder();
        var currForce = Random.Range(force - range, force + range);
        switch (whichBorder)
        {
            case 0:
                transform.position = new Vector3(left, GetRandomValue(0));
                transform.Rotate(0, 0, 0);
                GetComponent<Rigidbody2D>().AddForce(new Vector2(currForce, 0));
                break;
            case 1:
                transform.position = new Vector3(right, GetRandomValue(1));
                transform.Rotate(0, 0, -180);
                GetComponent<Rigidbody2D>().AddForce(new Vector2(-currForce, 0));
                break;
            case 2:
                transform.position = new Vector3(GetRandomValue(2), top);
                transform.Rotate(0, 0, -90);
                GetComponent<Rigidbody2D>().AddForce(new Vector2(0, -currForce));
                break;
            case 3:
                transform.position = new Vector3(GetRandomValue(3), bottom);
                transform.Rotate(0, 0, 90);
                GetComponent<Rigidbody2D>().AddForce(new Vector2(0, currForce));
                break;
        }
    }

    /// <summary>
    /// Last slot and border chosen, kept across launches of this meteor so that two consecutive
    /// picks on the same border differ.
    /// </summary>
    int prevRandomNum = -1;
    int prevBorder = -1;

    /// <summary>
    /// Picks one of several evenly spaced slots along the edge. Sides use 5 heights (bottom plus 0
    /// to 80 percent of the height), and top and bottom use 10 x positions (left plus 0 to 90
    /// percent of the width). The loop redraws while both slot and border match the previous call,
    /// so slot 3 on border 0 cannot come up twice in a row on border 0.
    /// </summary>
    float GetRandomValue(int whichBorder)
    {
        var randomNum = 0;
        if (whichBorder < 2)
        {
            do
            {
                randomNum = Random.Range(0, 5);
            }
            while (randomNum == prevRandomNum && prevBorder == whichBorder);
            prevBorder = whichBorder;
            prevRandomNum = randomNum;
            return bottom + (top - bottom) * 0.20f * randomNum;
        }
        do
        {
            randomNum = Random.Range(0, 10);
        }
        while (randomNum == prevRandomNum && prevBorder == whichBorder);
        prevBorder = whichBorder;
        prevRandomNum = randomNum;
        return left + (right - left) * 0.1f * randomNum;
    }

    void PlaySound()
    {
    }

}
