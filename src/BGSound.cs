/*
 * The first instance becomes the shared instance, starts the AudioSource on the object named
 * BGSounds and survives scene loads, while any later copy destroys itself. Every frame it mutes
 * its own AudioSource unless the stored Sound setting is "On".
 */
using UnityEngine;

public class BGSound : MonoBehaviour
{

    public static BGSound instance;
    // Use this for initialization
    void Awake()
    {
        if (!instance)
        {
            instance = this;
            GameObject.Find("BGSounds").GetComponent<AudioSource>().Play();
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (PlayerPrefs.GetString("Sound") == "On")
        {
            gameObject.GetComponent<AudioSource>().mute = false;
        }
        else {
            gameObject.GetComponent<AudioSource>().mute = true;
        }

    }

}
