/*
 * Drives the level-complete screen. Start marks ads as disabled if RemoveADS is 1. Otherwise it
 * counts completions in admobCounter and requests an interstitial, which Update shows once it has
 * loaded. Start also moves lastLevel to the next level, or schedules GameOver on the final one. It
 * reveals the stars earned and totals the stars across all levels. The navigation handlers depend
 * on lastLevel having already been advanced.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;

public class SuccessController : MonoBehaviour {



	public GameObject[] stars;
	public ParticleSystem[] effects;

	int levelStar;

	public Text txtLevel;
	public Text txtStars;
    public int totalLevels;
	int totalStars;
	int currentStars;

    private InterstitialAd interstitial;

    bool isShowInit;
    bool isLastLevel;
    int isAdsRemoved;

    public Animator animator;




// Use this for initialization
void Start () {

        isAdsRemoved = PlayerPrefs.GetInt("RemoveADS");





        if (isAdsRemoved == 1)
        {
            isShowInit = true;
        }
        else
        {
            isShowInit = false;

            // Example: a counter of 3 becomes 4, which is over 3, so an ad is requested. After
            // showInt resets it to 1, three more completions are needed before the next request.
            PlayerPrefs.SetInt("admobCounter", PlayerPrefs.GetInt("admobCounter") + 1);
            if (PlayerPrefs.GetInt("admobCounter") > 3)
            {

                RequestInterstitial();

            }

        }

		txtLevel.text = "Level " + PlayerPrefs.GetInt("lastLevel") + "/" + totalLevels;

		// This is read before lastLevel is advanced, so it is the star count of the level just
		// finished.
		levelStar = PlayerPrefs.GetInt ("LevelStar" + PlayerPrefs.GetInt ("lastLevel"));





        // With 20 levels, finishing level 20 leaves lastLevel at 20 and goes to GameOver;
        // finishing level 7 sets it to 8.
        if (PlayerPrefs.GetInt("lastLevel") == totalLevels)
		{
            isLastLevel = true;
            Invoke("loadGameOver", 2f);



		}
		else
		{
				PlayerPrefs.SetInt ("lastLevel", 	PlayerPrefs.GetInt ("lastLevel") + 1);

		}




	for (int x = 0; x < stars.Length; x++)
	{
		stars [x].SetActive (false);
	}

	StartCoroutine (loadStars (0.5f));



    calculateTotalStars();


	}

    private void Update()
    {
        // This polls every frame until the ad loads. isShowInit then blocks further shows, and it
        // also blocks shows when ads are removed.
        if (PlayerPrefs.GetInt("admobCounter") > 3)
        {
            if (isShowInit == false)
            {
                showInt();

            }

        


        }
    }
    private void calculateTotalStars()
    {
        totalStars = totalLevels * 3;
        
        // Sums keys LevelStar1 through LevelStarN, where missing keys count as 0. With 10 levels
        // the total reads, for example, "17/30".
        for (int x = 1; x <= totalLevels; x++)
        {


            currentStars = currentStars + PlayerPrefs.GetInt("LevelStar" + x);
        }
        txtStars.text = currentStars + "/" + totalStars;
    }


	IEnumerator loadStars(float delay)
	{

			// levelStar must not exceed the lengths of stars or effects. Stars appear with their
			// effect every 0.5 seconds.
			for (int i = 0; i < levelStar; i++)
			{

				effects [i].Play ();

				StartCoroutine (playEffect(0.5f, stars[i]));
			
				yield return new WaitForSeconds (delay);
			}
		

	}

	IEnumerator playEffect(float delay, GameObject star)
	{
		star.SetActive (true);
		yield return new WaitForSeconds (delay);

	}




	public void nextLevel()
    {
        animator.SetTrigger("FadeOut");

        // The 0.8-second delay lets the FadeOut animation play before the next level loads.
        Invoke("OnFadeComplete", 0.8f);


    }

	void loadGameOver()
    {
        animator.SetTrigger("FadeOut");
        SceneManager.LoadSceneAsync("GameOver");
	}

    public void OnFadeComplete()
    {
        int level = PlayerPrefs.GetInt("lastLevel");
        SceneManager.LoadSceneAsync("Level" + level);
    }






    public void playAgain()
    {
        int level = PlayerPrefs.GetInt("lastLevel");
        // Start already advanced lastLevel, so finishing level 5 leaves 6 and replay loads Level5.
        // On the final level it was not advanced.
        if (!isLastLevel)
        {
            level--;
        }
        SceneManager.LoadSceneAsync("Level" + level);
    }
    public void loadHome()
    {
        SceneManager.LoadSceneAsync("home");
    }


    public void loadFirstLevel()
    {
        PlayerPrefs.SetInt("lastLevel", 1);
        int level = PlayerPrefs.GetInt("lastLevel");
        SceneManager.LoadSceneAsync("Level" + level);
    }




    public void loadLevels()
    {
        SceneManager.LoadSceneAsync("Levels");
    }


	
    private void RequestInterstitial()
    {


        string AdUnitId = "YOUR_AD_UNIT_ID";
        

        // Initialize an InterstitialAd.
        this.interstitial = new InterstitialAd(AdUnitId);
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder()
            .Build();


        // Load the interstitial with the request.
        this.interstitial.LoadAd(request);



    }


    public void showInt()
    {
        if (this.interstitial.IsLoaded())
        {
            this.interstitial.Show();

            isShowInit = true;

            // Resetting the counter to 1 spaces out later ads.
            PlayerPrefs.SetInt("admobCounter", 1);

        }
    }

}
