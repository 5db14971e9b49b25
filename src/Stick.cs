/*
 * On-screen joystick. A touch that begins over a 2D collider moves the stick to the touch point,
 * shows it and starts tracking. While tracking, each frame it measures the pointer's angle around
 * the stick centre, raises onAngleChanged with that angle minus 90 and keeps the knob inside the
 * radius. A touch ending hides the stick and recentres the knob.
 */
using UnityEngine;
using UnityEngine.UI;

public class Stick : MonoBehaviour
{
    public Image front;
    private bool touch;
    /// <summary>
    /// Knob travel radius, about 10.44% of the screen width.
    /// </summary>
    private float radius;

    public delegate void MethodContainer(float a);
    /// <summary>
    /// Raised without a null check, so at least one subscriber is needed before any touch is
    /// tracked.
    /// </summary>
    public event MethodContainer onAngleChanged;
    // Start is called before the first frame update
    void Start()
    {
        touch = false;
        radius = Screen.width * 0.10443864f;
        GetComponent<CanvasGroup>().alpha = 0;

    }

    public void ResetTouch()
    {
        touch = false;
        front.transform.localPosition = Vector3.zero;
    }

    // Update is called once per frame
    void Update()
    {

        if (Input.touchCount > 0)
        {
            //for mobile
            for (int i = 0; i < Input.touchCount; i++)
            {
                if (Input.GetTouch(i).phase == TouchPhase.Began)
                {
                    // A zero-direction Raycast tests the touch point itself against 2D colliders.
                    RaycastHit2D hit = Physics2D.Raycast(new Vector2(Input.GetTouch(i).position.x, Input.GetTouch(i).position.y), Vector2.zero);
                    if (hit.collider != null)
                    {
                        transform.position = Input.GetTouch(i).position;
                        GetComponent<CanvasGroup>().alpha = 1;
                        touch = true;
                    }
                }
                else if (Input.GetTouch(i).phase == TouchPhase.Ended)
                {
                    GetComponent<CanvasGroup>().alpha = 0;
                    touch = false;
                    front.transform.localPosition = new Vector3(0, 0, 0);
                }
            }
        }
        else
        {
            //for pc
            touch = false;
        }
        // Tracking reads Input.mousePosition rather than the tracked touch.
        if (touch)
        {
            // If the pointer sits exactly on the centre, distance is 0 and the rim values become
            // NaN.
            float distance = Vector3.Distance(Input.mousePosition, front.transform.parent.position);
            float rimY = radius * (Input.mousePosition.y - front.transform.parent.position.y) / distance;
            float rimX = radius * (Input.mousePosition.x - front.transform.parent.position.x) / distance;
            float angle;
            // Gives 0-360 counterclockwise from right. Pointer straight up: 90, so the event gets
            // 0. Straight down: 360 - 90 = 270, so the event gets 180.
            if (rimY > 0)
            {
                angle = Vector2.Angle(Vector2.right, new Vector2(rimX, rimY));
            }
            else
            {
                angle = 360 - Vector2.Angle(Vector2.right, new Vector2(rimX, rimY));
            }
            onAngleChanged(angle - 90);

            // Inside the radius the knob follows the pointer; outside, it is pinned to the rim
            // point in the same direction.
            if (Vector3.Distance(Input.mousePosition, front.transform.parent.position) < radius)
            {
                front.transform.position = Input.mousePosition;
            }
            else
            {
                front.transform.position = new Vector3(rimX, rimY, 0) + front.transform.parent.position;
            }
        }
    }
}
