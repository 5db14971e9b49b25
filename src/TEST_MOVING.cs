using UnityEngine;

public class TEST_MOVING : MonoBehaviour
{
    private Vector3 startPos;
    private float timer;
    public Vector3 speed;
    private Vector3 prevPos;
    // Start is called before the first frame update
    void Start()
    {
        startPos = transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {
        timer = timer + Time.deltaTime;
        if (timer >= 6)
        {
            timer = 0;
            speed = -speed;
        }
        transform.localPosition = Vector3.Lerp(startPos, startPos + speed * 6, timer / 6f);
        prevPos = transform.localPosition;
    }
}
