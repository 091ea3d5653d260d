/*
 * Pans the transform vertically by dragging. On press it stores the position and the pointer's
 * viewport point. While the button is held it moves opposite the pointer's vertical offset times
 * panSpeed. On release it snaps back to ±1.495 if the drag ended outside the range -1.5 to 1.5.
 */
using UnityEngine;

public class DragCam : MonoBehaviour
{
    Vector3 oldPos;
    Vector3 panOrigin;
    float panSpeed = 10f;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            oldPos = transform.position;
            panOrigin = Camera.main.ScreenToViewportPoint(Input.mousePosition);

        }


        if (Input.GetMouseButton(0))
        {

            Vector3 pos = Camera.main.ScreenToViewportPoint(Input.mousePosition) - panOrigin;
            // Zeroing x limits the pan to the vertical axis, and a drag of 0.1 viewport height
            // moves the transform 1 unit the other way.
            pos.x = 0;


            // Once y leaves the band, dragging stops moving the transform until release clamps it
            // back.
            if (transform.position.y < 1.5f)
            {
                if (transform.position.y > -1.5f)
                {
                    transform.position = oldPos + -pos * panSpeed;
                }
            }




        }


        if (Input.GetMouseButtonUp(0))
        {

            if (transform.position.y < 1.5f)
            {
                if (transform.position.y > -1.5f)
                {
                    transform.position = transform.position;
                }
                else
                {
                    transform.position = new Vector3(0f, -1.495f, -10f);

                }
            }
            else if (transform.position.y > 1.5f)
            {
                transform.position = new Vector3(0f, 1.495f, -10f);

            }

        }





    }
}
