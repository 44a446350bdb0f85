/*
 * Starts or stops this object's AudioSource from the saved "musicoff" preference, and lets a
 * button toggle that preference while swapping the button's sprite. The other methods are button
 * handlers that load the level-select or tutorial scene or open an external page.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Settings : MonoBehaviour {

    public Button btnMusic;
    public Sprite on, off;
    public bool isHome;

    AudioSource audioSource;


	// Use this for initialization
	void Start () {

        audioSource = GetComponent<AudioSource>();
        // A missing key reads as 0, so music plays by default.
        if (PlayerPrefs.GetInt("musicoff") == 1)
        {
            audioSource.Stop();
            // Home screens skip the sprite update here, so btnMusic need not be set there for
            // Start to work.
            if (isHome == false)
            {
                btnMusic.image.sprite = on;
            }
          
        }
        else
        {
            audioSource.Play();
            if (isHome == false)
            {
                btnMusic.image.sprite = off;
            }
          
        }
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void musicOnOff()
    {
        if (PlayerPrefs.GetInt("musicoff") == 0)
        {

            PlayerPrefs.SetInt("musicoff", 1);
            // While music is off the button shows the `on` sprite, and the reverse when it is on.
            btnMusic.image.sprite = on;
            audioSource.Stop();

        }
        else
        {
            PlayerPrefs.SetInt("musicoff", 0);
            btnMusic.image.sprite = off;
            audioSource.Play();

           
        }

        
    }
    public void loadLevels()
    {
        SceneManager.LoadSceneAsync("Levels");
    }
    public void loadTutorial()
    {
        SceneManager.LoadSceneAsync("Tutorial");
    }

    public void likeGame()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.solderia.dradrop");
    }

}
