/*
 * Runs when the crash-fail screen starts: it plays the crash sound, sets the ChartBoastPart flag,
 * shows one interstitial ad chosen by the saved Ads counter and hides the gameplay controls. Its
 * two buttons reset the time scale, then reload the level or load scene 0.
 */
using UnityEngine;

public class CrashFailScript : MonoBehaviour {

	// Use this for initialization
    public GameObject GP_Controls;
	void Start () 
	{
        GameObject.Find("CrashFailSound").audio.Play();
        PlayerPrefs.SetInt("ChartBoastPart", 1);
        // Ads cycles 0, 1, 2, 3 and back to 0, one placement per crash. Any other stored value
        // matches no branch, so no ad is requested and the counter stays as it is.
        int nextAd = PlayerPrefs.GetInt("Ads");
        if (nextAd == 0)
        {
            PelderixAdSdk.MelrovikAds.getInterestitial("GamePlay");
            print("Admob Interstitial");
            nextAd = nextAd + 1;
            PlayerPrefs.SetInt("Ads", nextAd);
        }
        else if (nextAd == 1)
        {
            PelderixAdSdk.MelrovikAds.getInterestitial("GamePlay1");
            print("CB Interstitial");
            nextAd = nextAd + 1;
            PlayerPrefs.SetInt("Ads", nextAd);
        }
        else if (nextAd == 2)
        {
            PelderixAdSdk.MelrovikAds.getInterestitial("GamePlay2");
            print("HZ Interstitial");
            nextAd = nextAd + 1;
            PlayerPrefs.SetInt("Ads", nextAd);
        }
        else if (nextAd == 3)
        {
            PelderixAdSdk.MelrovikAds.getInterestitial("GamePlay3");
            print("CB Interstitial");
            nextAd = 0;
            PlayerPrefs.SetInt("Ads", nextAd);
        }

	GP_Controls.SetActive(false);
	}
	
	void Awake () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{

	}
    public void Restart()
    {
        Time.timeScale = 1;
        Application.LoadLevel(Application.loadedLevel);
    }
    public void MainMenu()
    {
        Time.timeScale = 1;
        Application.LoadLevel(0);
    }
}
