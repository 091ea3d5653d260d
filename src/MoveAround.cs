/*
 * Moves the object on an ellipse around the camera. OnEnable takes the start angle from |y| and
 * the horizontal radius from the x offset to the camera. Update advances the angle by speed per
 * second and sets z to 0. OnDisable restores speed and height to their Start values.
 */
using UnityEngine;

public class MoveAround : MonoBehaviour
{

    public float speed;
    public float height;
    private float inspectorSpeed, inspectorHeight, width, angle;

    // Use this for initialization
    void Start()
    {
        inspectorSpeed = speed;
        inspectorHeight = height;

    }

    void OnEnable()
    {
        angle = Mathf.Abs(transform.position.y);
        width = transform.position.x - Camera.main.transform.position.x;

    }

    void OnDisable()
    {
        speed = inspectorSpeed;
        height = inspectorHeight;
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 cameraPos = GameObject.Find("Main Camera").transform.position;

        angle += Time.deltaTime * speed;
        float xVal = Mathf.Cos(angle) * width;
        float yVal = Mathf.Sin(angle) * height;
        float zVal = 0;

        // The object is placed relative to the camera's current position, so it keeps circling it
        // as the camera pans.
        transform.position = new Vector3(cameraPos.x + xVal, cameraPos.y + yVal, zVal);
    }
}
