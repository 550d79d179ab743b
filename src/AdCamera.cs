using UnityEngine;

public class AdCamera : MonoBehaviour
{
    public SimpleTouchPad touchPad;
    public GameObject target;
    public float rotationSpeed = 10f;
    public float speed = 10f;

    private float currentTranslation;
    private Vector3 point;

    void Start()
    {
        // The orbit centre is taken once here, so later movement of the target is not followed.
        point = target.transform.position;
        transform.LookAt(point);
    }

    void FixedUpdate()
    {
        Vector2 direction = touchPad.GetDirection();
        float positionCamera = direction.y * speed;

        // A turn of rotationSpeed degrees happens on every step while the pad is dragged, in the
        // drag's vertical direction; a released pad (a y of 0) does not turn.
        if (positionCamera != 0f)
        {
            currentTranslation = positionCamera;
            transform.RotateAround(point, new Vector3(0f, 1f, 0f), rotationSpeed * (direction.y >= 0f ? 1f : -1f));
        }
    }
}
