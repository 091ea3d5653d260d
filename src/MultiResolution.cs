/*
 * Scales the sprite to the screen once at Start. With both flags set it stretches to fill the
 * width and the height. With only Xside or only Yside it scales uniformly to match that one
 * dimension. With neither it keeps its scale.
 */
using UnityEngine;

public class MultiResolution: MonoBehaviour
{
    public bool Xside,Yside;

    // Use this for initialization
    void Start()
    {
        ResizeSpriteToScreen();
    }

    void ResizeSpriteToScreen()
    {


        SpriteRenderer sr = GetComponent<SpriteRenderer>();

        var worldScreenHeight = Camera.main.orthographicSize * 2;
        // An orthographic size of 5 at 1920 by 1080 gives a view 10 units high and about 17.78
        // wide.
        var worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;

        if (Xside && Yside)
        {
            transform.localScale = new Vector3(worldScreenWidth / sr.sprite.bounds.size.x,
                                                   worldScreenHeight / sr.sprite.bounds.size.y, 1);
        }
        else if (Xside)
        {
            transform.localScale = new Vector3(worldScreenWidth / sr.sprite.bounds.size.x,
                                                                        worldScreenWidth / sr.sprite.bounds.size.x, 1);

        }
        else if (Yside)
        {
            transform.localScale = new Vector3(worldScreenHeight / sr.sprite.bounds.size.y,
                                       worldScreenHeight / sr.sprite.bounds.size.y, 1);

        }

        // Reparents the object named HiddenObject under mainBG, so it follows the background's
        // transform from here on.
        GameObject.Find("HiddenObject").transform.parent = GameObject.Find("mainBG").transform;

    }
}
