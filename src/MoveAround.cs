using UnityEngine;

/// <summary>
/// Orbits an ellipse around the camera; its width comes from the offset at enable time and the
/// starting angle from the height.
/// </summary>
public class MoveAround : MonoBehaviour
{

    public float speed;
    public float height;
    private float s, h, t, width, timeDuration;

    // Use this for initialization
    void Start()
    {
        s = speed;
        h = height;

    }

    void OnEnable()
    {
        timeDuration = Mathf.Abs(transform.position.y);
        width = transform.position.x - Camera.main.transform.position.x;

    }

    /// <summary>
    /// Puts back the inspector speed and height so changes made while active do not last.
    /// </summary>
    void OnDisable()
    {
        speed = s;
        height = h;
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 cameraPos = GameObject.Find("Main Camera").transform.position;

        timeDuration += Time.deltaTime * speed;
        float xVal = Mathf.Cos(timeDuration) * width;
        float yVal = Mathf.Sin(timeDuration) * height;
        float zVal = 0;

        transform.position = new Vector3(cameraPos.x + xVal, cameraPos.y + yVal, zVal);
    }
}
