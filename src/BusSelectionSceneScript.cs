/*
 * Runs the bus selection screen: the camera object MC slides along x in 30-unit steps between four
 * bus spots at 0, 30, 60 and 90. When a slide ends, BusMechanics snaps MC to the nearest spot,
 * records the bus in view in CurrBus and calls the matching UI_Options method to set the badges,
 * price and buttons. Unlocks are paid from PlayerCash or by in-app purchase, and both are saved in
 * PlayerPrefs under the PlayerCash, BusN_Unlocked and SelectedBus keys, which Start reads back.
 * Play and Back load another scene after a half-second wait.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using PELDERIXAndroidInApp;

public class BusSelectionSceneScript : MonoBehaviour, IinAppPurchaseEvents
{
    public GameObject Bus1;
    public GameObject Bus2;
    public GameObject Bus3;
    public GameObject Bus4;

    public int BuyCoinsVal;
    public GameObject ButtonsParent;
    public GameObject NoCashDialog;

    public GameObject CurrBus;
    public GameObject SelectedBus;
    public float BusNumber;

    /// <summary>
    /// The inspector values are the default lock state; BusUnlockCheck can only clear them from
    /// saved unlock flags and never sets them.
    /// </summary>
    public bool isBus2Locked;
    public bool isBus3Locked;
    public bool isBus4Locked;

    /// <summary>
    /// Cash prices for buses 2 to 4. They are written into CurrBusVal when MC stops at that bus and
    /// checked against PlayerCash in UnlockBuy.
    /// </summary>
    public int Bus2Val;
    public int Bus3Val;
    public int Bus4Val;

    public GameObject OrigTires;

    public GameObject MC;
    public Button NextUI;
    public Button PrevUI;
    public GameObject BuyCoinButton;
    public GameObject BuyCar3, BuyCar4;
    public Button Buy3, Buy4;
    public Button Unlock, Select, Back;
    public Text PlayerCashText;

    public Text CurrBusVal;
    public GameObject ValBG, Selected, Locked;

    public bool MoveRight, MoveLeft;
    public float Speed;

    /// <summary>
    /// X position of MC when the current slide began; a slide stops once MC is 30 units past it in
    /// the chosen direction.
    /// </summary>
    public float CurrentPosX;

    public GameObject SelectSound, NextSound, PrevSound, BuySound, BuyFailSound, BackSound, PlaySound;
    public GameObject LSS_Button;
    /// <summary>
    /// Local copy of the saved cash, shown each frame in PlayerCashText; UnlockBuy and
    /// PurchaseSuccessful write every change back to the PlayerCash key.
    /// </summary>
    public int PlayerCash;
    public int NewCashVal;

    void Start()
    {
        // Locks are cleared before BusMechanics runs below, so the first UI_Options call already
        // shows bought buses as unlocked.
        BusUnlockCheck();
        PlayerCash = PlayerPrefs.GetInt("PlayerCash");
        print(PlayerCash);
        BusNumber = PlayerPrefs.GetInt("SelectedBus");
        // A missing key reads as 0, so a first run stores bus 1 as the default and then reads it
        // back.
        if (BusNumber == 0)
        {
            PlayerPrefs.SetInt("SelectedBus", 1);
        }
        BusNumber = PlayerPrefs.GetInt("SelectedBus");
        if (BusNumber == 1)
        {
            SelectedBus = Bus1;
        }
        if (BusNumber == 2)
        {
            SelectedBus = Bus2;
        }
        if (BusNumber == 3)
        {
            SelectedBus = Bus3;
        }
        if (BusNumber == 4)
        {
            SelectedBus = Bus4;
        }
        CurrentPosX = MC.transform.position.x;
        // Snaps MC to the spot it starts at and sets up the buttons for that bus.
        BusMechanics();
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.LoadLevel(0);
        }
        PlayerCashText.text = PlayerCash + "";
        // The selection is read from PlayerPrefs again every frame. A stored number outside 1 to 4
        // matches no branch and leaves SelectedBus as it was.
        BusNumber = PlayerPrefs.GetInt("SelectedBus");
        if (BusNumber == 1)
        {
            SelectedBus = Bus1;
        }
        if (BusNumber == 2)
        {
            SelectedBus = Bus2;
        }
        if (BusNumber == 3)
        {
            SelectedBus = Bus3;
        }
        if (BusNumber == 4)
        {
            SelectedBus = Bus4;
        }

        // The button to the level selection is shown only while SelectedBus is set.
        if(SelectedBus == null)
        {
            LSS_Button.SetActive(false);
        }
        else
        {
            LSS_Button.SetActive(true);
        }

        // Moves MC right at Speed units a second until it reaches CurrentPosX + 30. It then turns
        // the buttons back on, and BusMechanics snaps any overshoot: starting from 0, a frame that
        // ends at 30.4 stops the slide, and the snap puts MC at exactly 30.
        if(MoveRight)
        {
            if(MC.transform.position.x < CurrentPosX + 30)
            {
                MC.transform.Translate(Vector3.right * Time.deltaTime * Speed);
                if (MoveRight)
                {
                    if (MC.transform.position.x >= CurrentPosX + 30)
                    {
                        MoveRight = false;
                        NextUI.interactable = true;
                        PrevUI.interactable = true;
                        Unlock.interactable = true;
                        Select.interactable = true;
                        BusMechanics();
                    }
                }
            }
        }
        // Mirror of the right slide, stopping at CurrentPosX - 30.
        if(MoveLeft)
        {
            if (MC.transform.position.x > CurrentPosX - 30)
            {
                MC.transform.Translate(Vector3.left * Time.deltaTime * Speed);
                if (MoveLeft)
                {
                    if (MC.transform.position.x <= CurrentPosX - 30)
                    {
                        MoveLeft = false;
                        NextUI.interactable = true;
                        PrevUI.interactable = true;
                        Unlock.interactable = true;
                        Select.interactable = true;
                        BusMechanics();
                    }
                }
            }
        }
       
    }

    /// <summary>
    /// Starts a slide to the next bus unless MC is already at 90, the last spot. All buttons are
    /// locked until the slide ends, and Buy3 and Buy4 stay off unless UI_Options3 or UI_Options4
    /// turns them back on for a locked bus.
    /// </summary>
    public void Next()
    {
        if(MC.transform.position.x < 90)
        {
            NextSound.audio.Play();
            CurrentPosX = MC.transform.position.x;
            MoveRight = true;
            MoveLeft = false;
            NextUI.interactable = false;
            PrevUI.interactable = false;
            Unlock.interactable = false;
            Select.interactable = false;
            Buy3.interactable = false;
            Buy4.interactable = false;
        }
    }
    /// <summary>
    /// Same as Next toward lower x; it is refused once MC is at the first spot, 0.
    /// </summary>
    public void Previous()
    {
        if (MC.transform.position.x > 0)
        {
            PrevSound.audio.Play();
            CurrentPosX = MC.transform.position.x;
            MoveLeft = true;
            MoveRight = false;
            NextUI.interactable = false;
            PrevUI.interactable = false;
            Unlock.interactable = false;
            Select.interactable = false;
            Buy3.interactable = false;
            Buy4.interactable = false;
        }
    }

    /// <summary>
    /// Bus 1 has no lock or price, so it shows either the Selected badge or an active Select
    /// button.
    /// </summary>
    void UI_Options1()
    {
        CurrBusVal.GetComponent<Text>().enabled = false;
        ValBG.SetActive(false);
        if (CurrBus == SelectedBus)
        {
            Selected.SetActive(true);
            Locked.SetActive(false);
            Select.interactable = false;
            Unlock.interactable = false;
        }
        else
        {
            Locked.SetActive(false);    Selected.SetActive(false);
            Select.interactable = true;
            Unlock.interactable = false;
        }
    }
    /// <summary>
    /// Bus 2 can only be unlocked with cash, so unlike buses 3 and 4 it has no in-app buy button to
    /// toggle.
    /// </summary>
    void UI_Options2()
    {
        if(CurrBus == SelectedBus)
        {
            CurrBusVal.GetComponent<Text>().enabled = false;
            ValBG.SetActive(false);
            Selected.SetActive(true);
            Locked.SetActive(false);
            Select.interactable = false;
            Unlock.interactable = false;
        }
        else
        {
            print("UI2, else");
            Selected.SetActive(false);
            if (isBus2Locked)
            {
                CurrBusVal.GetComponent<Text>().enabled = true;
                ValBG.SetActive(true);
                Selected.SetActive(false);
                Locked.SetActive(true);
                Select.interactable = false;
                Unlock.interactable = true;
            }
            else
            {
                CurrBusVal.GetComponent<Text>().enabled = false;
                ValBG.SetActive(false);
                Selected.SetActive(false);
                Locked.SetActive(false);
                Unlock.interactable = false;
                Select.interactable = true;
            }
        }
    }
    /// <summary>
    /// A locked bus 3 offers both Unlock, for cash, and Buy3, for an in-app purchase; an unlocked
    /// bus 3 that is not selected offers only Select.
    /// </summary>
    void UI_Options3()
    {
        if (CurrBus == SelectedBus)
        {
            CurrBusVal.GetComponent<Text>().enabled = false;
            ValBG.SetActive(false);
            Selected.SetActive(true);
            Locked.SetActive(false);
            Select.interactable = false;
            Unlock.interactable = false;
        }
        else
        {
            print("UI3, else");
            Selected.SetActive(false);
            if (isBus3Locked)
            {
                CurrBusVal.GetComponent<Text>().enabled = true;
                ValBG.SetActive(true);
                Selected.SetActive(false);
                Locked.SetActive(true);
                Select.interactable = false;
                Unlock.interactable = true;
                Buy3.interactable = true;
            }
            else
            {
                CurrBusVal.GetComponent<Text>().enabled = false;
                ValBG.SetActive(false);
                Selected.SetActive(false);
                Locked.SetActive(false);
                Unlock.interactable = false;
                Select.interactable = true;
                Buy3.interactable = false;
            }
        }
    }
    /// <summary>
    /// Same as UI_Options3, for bus 4 and Buy4.
    /// </summary>
    void UI_Options4()
    {
        if (CurrBus == SelectedBus)
        {
            CurrBusVal.GetComponent<Text>().enabled = false;
            ValBG.SetActive(false);
            Selected.SetActive(true);
            Locked.SetActive(false);
            Select.interactable = false;
            Unlock.interactable = false;
        }
        else
        {
            print("UI4, else");
            Selected.SetActive(false);
            if (isBus4Locked)
            {
                CurrBusVal.GetComponent<Text>().enabled = true;
                ValBG.SetActive(true);
                Selected.SetActive(false);
                Locked.SetActive(true);
                Select.interactable = false;
                Unlock.interactable = true;
                Buy4.interactable = true;
            }
            else
            {
                CurrBusVal.GetComponent<Text>().enabled = false;
                ValBG.SetActive(false);
                Selected.SetActive(false);
                Locked.SetActive(false);
                Unlock.interactable = false;
                Select.interactable = true;
                Buy4.interactable = false;
            }
        }
    }

    /// <summary>
    /// Maps the x of MC to a bus spot using windows around 0, 30, 60 and 90 (-5 to 5, 27 to 35, 57
    /// to 65, 87 to 95). It snaps MC onto that spot and refreshes the bus's price and buttons. An x
    /// outside every window changes nothing and leaves CurrBus on the previous bus.
    /// </summary>
    void BusMechanics()
    {
        CurrentPosX = MC.transform.position.x;
        if(CurrentPosX > -5 && CurrentPosX < 5)
        {
            MC.transform.position = new Vector3(0, MC.transform.position.y, MC.transform.position.z);
            CurrBus = Bus1;
            UI_Options1();
        }
        
        if (CurrentPosX > 27 && CurrentPosX < 35)
        {
            MC.transform.position = new Vector3(30, MC.transform.position.y, MC.transform.position.z);
            CurrBusVal.text = Bus2Val + "";
            CurrBus = Bus2;
            UI_Options2();
        }
        if (CurrentPosX > 57 && CurrentPosX < 65)
        {
            MC.transform.position = new Vector3(60, MC.transform.position.y, MC.transform.position.z);
            CurrBusVal.text = Bus3Val + "";
            CurrBus = Bus3;
            UI_Options3();
        }
        if (CurrentPosX > 87 && CurrentPosX < 95)
        {
            MC.transform.position = new Vector3(90, MC.transform.position.y, MC.transform.position.z);
            CurrBusVal.text = Bus4Val + "";
            CurrBus = Bus4;
            UI_Options4();
        }
    }
    /// <summary>
    /// Spends cash on the bus in view. A price equal to the cash is allowed, so 5000 cash buys a
    /// 5000 bus and leaves 0. Too little cash hides the buttons and shows NoCashDialog until
    /// NoCash_OK brings them back. A purchase saves the new cash and the BusN_Unlocked flag that
    /// BusUnlockCheck reads in later sessions. With Bus1 in view, nothing happens.
    /// </summary>
    public void UnlockBuy()
    {
        

        if (CurrBus == Bus2)
        {
            if (Bus2Val > PlayerCash)
            {
                print("Not enough Cash");
                ButtonsParent.SetActive(false);
                NoCashDialog.SetActive(true);
                BuyFailSound.audio.Play();
            }
            else
            {
                PlayerCash = PlayerCash - Bus2Val;
                print("New Player Cash Val: " + PlayerCash);
                PlayerPrefs.SetInt("PlayerCash", PlayerCash);
                print("New Player Cash PP Val: " + PlayerPrefs.GetInt("PlayerCash"));
                isBus2Locked = false;
                PlayerPrefs.SetInt("Bus2_Unlocked", 1);
                UI_Options2();
                BuySound.audio.Play();
            }
        }
        if (CurrBus == Bus3)
        {
            if (Bus3Val > PlayerCash)
            {
                print("Not enough Cash");
                ButtonsParent.SetActive(false);
                NoCashDialog.SetActive(true);
                BuyFailSound.audio.Play();
            }
            else
            {
                PlayerCash = PlayerCash - Bus3Val;
                PlayerPrefs.SetInt("PlayerCash", PlayerCash);
                isBus3Locked = false;
                PlayerPrefs.SetInt("Bus3_Unlocked", 1);
                UI_Options3();
                BuySound.audio.Play();
            }
        }
        if (CurrBus == Bus4)
        {
            if (Bus4Val > PlayerCash)
            {
                print("Not enough Cash");
                ButtonsParent.SetActive(false);
                NoCashDialog.SetActive(true);
                BuyFailSound.audio.Play();
            }
            else
            {
                PlayerCash = PlayerCash - Bus4Val;
                PlayerPrefs.SetInt("PlayerCash", PlayerCash);
                isBus4Locked = false;
                PlayerPrefs.SetInt("Bus4_Unlocked", 1);
                UI_Options4();
                BuySound.audio.Play();
            }
        }
    }

    /// <summary>
    /// Saves the number of the bus in view as the selection. The UI_Options methods disable the
    /// Select button while that bus is locked or already selected.
    /// </summary>
    public void SelectBus()
    {
        SelectSound.audio.Play();
        if(CurrBus == Bus1)
        {
            PlayerPrefs.SetInt("SelectedBus", 1);
            SelectedBus = Bus1;
            UI_Options1();
        }
        if(CurrBus == Bus2)
        {
            PlayerPrefs.SetInt("SelectedBus", 2);
            SelectedBus = Bus2;
            UI_Options2();
        }
        if(CurrBus == Bus3)
        {
            PlayerPrefs.SetInt("SelectedBus", 3);
            SelectedBus = Bus3;
            UI_Options3();
        }
        if(CurrBus == Bus4)
        {
            PlayerPrefs.SetInt("SelectedBus", 4);
            SelectedBus = Bus4;
            UI_Options4();
        }
    }
    
    /// <summary>
    /// Only a stored 1 clears a lock, so missing keys keep the inspector defaults.
    /// </summary>
    void BusUnlockCheck()
    {
        if (PlayerPrefs.GetInt("Bus2_Unlocked") == 1)
        {
            isBus2Locked = false;

        }
        if (PlayerPrefs.GetInt("Bus3_Unlocked") == 1)
        {
            isBus3Locked = false;

        }
        if (PlayerPrefs.GetInt("Bus4_Unlocked") == 1)
        {
            isBus4Locked = false;

        }
    }

    /// <summary>
    /// Closes the not-enough-cash dialog and brings back the buttons that UnlockBuy hid.
    /// </summary>
    public void NoCash_OK()
    {
        NoCashDialog.SetActive(false);
        ButtonsParent.SetActive(true);
    }

    /// <summary>
    /// The scene change waits 0.5 s in BackDelay, so the back sound starts before scene index 0
    /// loads.
    /// </summary>
    public void Back_Button()
    {
        BackSound.audio.Play();
        StartCoroutine(BackDelay());
    }
    IEnumerator BackDelay()
    {
        yield return new WaitForSeconds(0.5f);
        Application.LoadLevel(0);
    }
    /// <summary>
    /// Plays the start sound, then loads the scene named LevelSelectionScene after the same 0.5 s
    /// wait.
    /// </summary>
    public void LSS()
    {
        PlaySound.audio.Play();
        StartCoroutine(PlayDelay());
    }
    IEnumerator PlayDelay()
    {
        yield return new WaitForSeconds(0.5f);
        Application.LoadLevel("LevelSelectionScene");
    }

    /// <summary>
    /// Callback for completed in-app purchases, matched by product id. The coins product reads the
    /// saved cash again and adds 25000, so 1200 becomes 26200, and it sets the PurchaseSuccessBro
    /// flag. The bus 3 and bus 4 products unlock that bus the same way the cash path does. All
    /// three also call removeAllAds, and an unknown id does nothing.
    /// </summary>
    public void PurchaseSuccessful(string Id)
    {
        if (Id == "com.vg.mountaintour.driverbus.craft.coins")
        {
            PelderixAdSdk.MelrovikAds.removeAllAds();
            PlayerCash = PlayerPrefs.GetInt("PlayerCash");
            NewCashVal = PlayerCash + 25000;
            PlayerPrefs.SetInt("PlayerCash", NewCashVal);
            PlayerCash = NewCashVal;
            PlayerPrefs.SetInt("PurchaseSuccessBro", 1);
            BuySound.audio.Play();
        }

        if (Id == "com.vg.mountaintour.driverbus.craft.buycar3")
        {
            PelderixAdSdk.MelrovikAds.removeAllAds();
            PlayerPrefs.SetInt("Bus3_Unlocked", 1);
            isBus3Locked = false;
            UI_Options3();
            BuySound.audio.Play();
        }

        if (Id == "com.vg.mountaintour.driverbus.craft.buycar4")
        {
            PelderixAdSdk.MelrovikAds.removeAllAds();
            PlayerPrefs.SetInt("Bus4_Unlocked", 1);
            isBus4Locked = false;
            UI_Options4();
            BuySound.audio.Play();
        }
    }

    /// <summary>
    /// The three buy buttons start a purchase of their product through handlerIAPItem, which passes
    /// this object as the receiver of purchase events.
    /// </summary>
    public void BuyCoins()
    {
        handlerIAPItem("com.vg.mountaintour.driverbus.craft.coins");
    }
    public void InAppBuyCar3()
    {
        handlerIAPItem("com.vg.mountaintour.driverbus.craft.buycar3");
    }
    public void InAppBuyCar4()
    {
        handlerIAPItem("com.vg.mountaintour.driverbus.craft.buycar4");
    }
    public void handlerIAPItem(string id)
    {
        AndroidInAppPurchases.PurchaseItem(id, this);
    }
}
