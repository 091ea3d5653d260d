/*
 * Plays an effect on demand through Audioplay and each frame mutes its AudioSource unless the
 * Sound preference is "On". On Awake it stores "On" when the preference is empty, so a first
 * launch starts unmuted.
 */
using UnityEngine;

public class ClickSound : MonoBehaviour {

	// Use this for initialization
	void Awake () {

        if (PlayerPrefs.GetString("Sound") == string.Empty)
        {
            PlayerPrefs.SetString("Sound", "On");
        }

    }
	
	// Update is called once per frame
	void Update () {
        if (PlayerPrefs.GetString("Sound") == "On")
        {
            gameObject.GetComponent<AudioSource>().mute = false;
        }
        else {
            gameObject.GetComponent<AudioSource>().mute = true;
        }

    }


    public void Audioplay() {
        gameObject.GetComponent<AudioSource>().Play();
    }
}
