using UnityEngine;

public class CrashFailScript : MonoBehaviour {

	// Use this for initialization
    public GameObject GP_Controls;
	void Start () 
	{
        GameObject.Find("CrashFailSound").audio.Play();
        PlayerPrefs.SetInt("ChartBoastPart", 1);
        int num = PlayerPrefs.GetInt("Ads");
        if (num == 0)
        {
            PelderixAdSdk.MelrovikAds.getInterestitial("GamePlay");
            print("Admob Interstitial");
            num = num + 1;
            PlayerPrefs.SetInt("Ads", num);
        }
        else if (num == 1)
        {
            PelderixAdSdk.MelrovikAds.getInterestitial("GamePlay1");
            print("CB Interstitial");
            num = num + 1;
            PlayerPrefs.SetInt("Ads", num);
        }
        else if (num == 2)
        {
            PelderixAdSdk.MelrovikAds.getInterestitial("GamePlay2");
            print("HZ Interstitial");
            num = num + 1;
            PlayerPrefs.SetInt("Ads", num);
        }
        else if (num == 3)
        {
            PelderixAdSdk.MelrovikAds.getInterestitial("GamePlay3");
            print("CB Interstitial");
            num = 0;
            PlayerPrefs.SetInt("Ads", num);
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
