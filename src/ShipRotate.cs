/*
 * Turns this transform toward a target z-angle at DefaultHeroTurnSpeed degrees per second. The
 * target comes from Stick's onAngleChanged event or from the turn helpers. In bath types t1 and t2
 * it also counter-rotates innerObject and copies the rotation onto both engines. It shows
 * toRightArrow only while the facing is at least 60 degrees away from world right, and toggles it
 * once at each crossing.
 */
using Firebase;
using UnityEngine;

public class ShipRotate : MonoBehaviour
{
    public Stick stick;
    [SerializeField]
    private Transform innerObject;
    private Quaternion targetRotation;

    [SerializeField]
    private CanvasGroupSwitcher toRightArrow;
    private float rotationSpeed;
    private bool isTurnedRight = false;

    // Start is called before the first frame update
    void Start()
    {
        rotationSpeed = GameGlobalParams.DefaultHeroTurnSpeed;
        stick.onAngleChanged += changeAngle;
    }

    // Update is called once per frame
    void Update()
    {
        // RotateTowards lands exactly on the target, so the equality test stops further work once
        // the turn is done.
        if (targetRotation.eulerAngles.z != transform.rotation.eulerAngles.z)
        {
            // Step is capped at deltaTime * rotationSpeed degrees; at 180 deg/s and 0.02 s per
            // frame, that is 3.6 degrees.
            transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRotation, Time.deltaTime * rotationSpeed);
            if (DebuggingState.CurrentBathType == DebuggingState.BathType.t1 || DebuggingState.CurrentBathType == DebuggingState.BathType.t2)
            {
                // Negating the parent's angles keeps innerObject's world orientation fixed while
                // the ship turns.
                innerObject.localEulerAngles = -transform.localEulerAngles;
                DebuggingState.Engines[0].transform.localEulerAngles = transform.localEulerAngles;
                DebuggingState.Engines[1].transform.localEulerAngles = transform.localEulerAngles;
            }
            // Unsigned angle, 0-180, between the facing and world right.
            float angle = Vector3.Angle(transform.up, Vector3.right);
            // The flag makes SetActive run only when the angle crosses 60, not every frame; true
            // means the ship is within 60 degrees of right and the arrow is hidden.
            if (isTurnedRight)
            {
                if (angle >= 60)
                {
                    isTurnedRight = false;
                    toRightArrow.SetActive(true);
                }
            }
            else
            {
                if (angle < 60)
                {
                    toRightArrow.SetActive(false);
                    isTurnedRight = true;
                }
            }
        }
    }

    private void changeAngle(float angle_)
    {
        // Replaces z and keeps the current y. Stick has already subtracted 90, so 0 means pointing
        // up.
        targetRotation.eulerAngles = new Vector3(0, targetRotation.eulerAngles.y, angle_);
    }
    public void turn180()
    {
        targetRotation.eulerAngles = new Vector3(0, 0, 180);
    }
    public void turn0()
    {
        targetRotation.eulerAngles = new Vector3(0, 0, 0);
    }
    public void instantlyTurn(float angle)
    {
        // Resets the target too, so Update does not turn the ship back.
        transform.eulerAngles = new Vector3(0, 0, angle);
        targetRotation.eulerAngles = transform.eulerAngles;
    }
}
