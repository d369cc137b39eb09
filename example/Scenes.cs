/*
 * Builds the objects of two levels directly into Engine.Objects, since each new GameObject
 * registers itself there. MainMenu and LevelSelectionScene are in Levels, but Build creates
 * nothing for them, so they load as empty scenes. Each builder creates objects, attaches scripts,
 * then assigns their public fields and hooks buttons to script methods. Any Awake runs inside
 * AddComponent, before these fields are set. Start runs on the first frame after the build, once
 * all wiring is done.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

// The game's scenes, as their scene files would hold them: the objects, their scripts, the wired fields and
// buttons. Engine.Build builds the level of that name when Application.LoadLevel takes effect.
public static class Scenes
{
    /// <summary>
    /// The order gives the level indices: 0 is MainMenu, so LoadLevel(0) and loadedLevel 0 both
    /// mean the menu.
    /// </summary>
    public static readonly string[] Levels = { "MainMenu", "BusSelectionScene", "LevelSelectionScene", "Level1" };

    public static void Build(string level)
    {
        if (level == "BusSelectionScene") BusSelectionScene();
        if (level == "Level1") Level1();
    }

    /// <summary>
    /// SetActive runs after the constructor. A script added to an object built hidden therefore
    /// gets no Awake, and its Start waits until the object is shown.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool shown = true)
    {
        var go = new GameObject(name);
        go.transform.parent = parent?.transform;
        go.SetActive(shown);
        return go;
    }

    /// <summary>
    /// The listener is a plain delegate, so it runs even when the script's own object is hidden, as
    /// with PauseRestart calling the hidden CrashFail's Restart.
    /// </summary>
    static Button Btn(GameObject go, Action onClick)
    {
        var button = go.AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    static Button Btn(string name, GameObject parent, Action onClick) => Btn(Obj(name, parent), onClick);

    static GameObject Sound(string name)
    {
        var go = Obj(name);
        go.AddComponent<AudioSource>();
        return go;
    }

    static void BusSelectionScene()
    {
        var s = Obj("BusSelection").AddComponent<BusSelectionSceneScript>();
        s.Bus2Val = 5000;
        s.Bus3Val = 15000;
        s.Bus4Val = 30000;
        s.isBus2Locked = s.isBus3Locked = s.isBus4Locked = true;
        s.Speed = 30;
        s.MC = Obj("MC");
        var buses = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            buses[i] = Obj("Bus" + (i + 1));
            // The buses sit 30 apart on x, from Bus1 at 0 to Bus4 at 90; the tests expect MC to
            // reach these x values by sliding.
            buses[i].transform.position = new Vector3(30 * i, 0, 0);
        }
        s.Bus1 = buses[0];
        s.Bus2 = buses[1];
        s.Bus3 = buses[2];
        s.Bus4 = buses[3];
        s.OrigTires = Obj("OrigTires");
        var p = s.ButtonsParent = Obj("Buttons");
        s.NextUI = Btn("Next", p, s.Next);
        s.PrevUI = Btn("Previous", p, s.Previous);
        s.Unlock = Btn("Unlock", p, s.UnlockBuy);
        s.Select = Btn("Select", p, s.SelectBus);
        s.Back = Btn("Back", p, s.Back_Button);
        s.LSS_Button = Btn("Play", p, s.LSS).gameObject;
        s.BuyCoinButton = Btn("BuyCoins", p, s.BuyCoins).gameObject;
        s.BuyCar3 = Obj("BuyCar3", p);
        s.Buy3 = Btn("Buy3", s.BuyCar3, s.InAppBuyCar3);
        s.BuyCar4 = Obj("BuyCar4", p);
        s.Buy4 = Btn("Buy4", s.BuyCar4, s.InAppBuyCar4);
        s.PlayerCashText = Obj("Cash", p).AddComponent<Text>();
        s.ValBG = Obj("ValueBG", p);
        s.CurrBusVal = Obj("BusValue", s.ValBG).AddComponent<Text>();
        s.Selected = Obj("Selected", p);
        s.Locked = Obj("Locked", p);
        // Built at the root rather than under Buttons, so it can be shown while Buttons is hidden.
        s.NoCashDialog = Obj("NoCashDialog", null, false);
        Btn("OK", s.NoCashDialog, s.NoCash_OK);
        s.SelectSound = Sound("SelectSound");
        s.NextSound = Sound("NextSound");
        s.PrevSound = Sound("PrevSound");
        s.BuySound = Sound("BuySound");
        s.BuyFailSound = Sound("BuyFailSound");
        s.BackSound = Sound("BackSound");
        s.PlaySound = Sound("PlaySound");
        Sound("Music").AddComponent<AudioScript>();
    }

    static void Level1()
    {
        var main = Obj("Main");
        // The tests check that only a body tagged Bus with a Collider makes the bus stop react; an
        // untagged collider is ignored.
        main.tag = "Bus";
        main.AddComponent<Rigidbody>();
        main.AddComponent<Collider>();
        var mc = Obj("MC");
        var car = main.AddComponent<CarSelectScript>();
        var brake = main.AddComponent<HandBrakeScript>();
        var tires = main.AddComponent<Bus2TireRotation>();
        var bus = main.AddComponent<BusSelectScript>();
        car.MC = mc;
        // Both scripts share each bus. All four buses start hidden, and the tests expect the one
        // named by SelectedBus to be shown.
        bus.Bus1 = car.Bus1 = Obj("Bus1", main, false);
        bus.Bus2 = car.Bus2 = Obj("Bus2", main, false);
        bus.Bus3 = car.Bus3 = Obj("Bus3", main, false);
        bus.Bus4 = car.Bus4 = Obj("Bus4", main, false);
        bus.OriginalTires = Obj("OriginalTires", main);
        bus.Bus4Tires = Obj("Bus4Tires", main, false);
        var smoke = Obj("BusSmoke", main);
        tires.FLW = Obj("WheelFL", main).AddComponent<WheelCollider>();
        tires.FRW = Obj("WheelFR", main).AddComponent<WheelCollider>();
        // Only the rear wheels get the hand brake, and the tire script shares them.
        brake.RLW = tires.RLW = Obj("WheelRL", main).AddComponent<WheelCollider>();
        brake.RRW = tires.RRW = Obj("WheelRR", main).AddComponent<WheelCollider>();
        brake.HandBrakeTorque = 1000;
        tires.FL = Obj("FL", main);
        tires.FR = Obj("FR", main);
        tires.RL = Obj("RL", main);
        tires.RR = Obj("RR", main);
        tires.RotationFactor = 1;

        var cams = mc.AddComponent<CameraScript>();
        cams.Cam1 = Obj("Cam1", mc);
        cams.Cam2 = Obj("Cam2", mc, false);

        var ui = Obj("UIScript").AddComponent<UIScript>();
        var gp = Obj("GP_Controls");
        var carSwitch = Obj("CarSwitch", gp).AddComponent<CarSwitch>();
        // The Button goes on the script's own object, so that one object both shows the control
        // and handles the click.
        Btn(carSwitch.gameObject, carSwitch.CarSwitchClick);
        var camSwitch = Obj("CamSwitch", gp).AddComponent<BusCamSwitch>();
        camSwitch.MC = mc;
        camSwitch.BusSmoke = smoke;
        Btn(camSwitch.gameObject, camSwitch.CamSwitch);
        Btn("Pause", gp, ui.PauseClick);
        ui.PauseMenu = Obj("PauseMenu", null, false);

        var stop = Obj("BusStop");
        stop.AddComponent<Collider>();
        var bs = stop.AddComponent<BusStopScript>();
        bs.Passenger1 = Obj("Passenger1");
        // Disabled, so the passenger stays still until something enables the component; the tests
        // expect that about two seconds after the bus stops.
        bs.Passenger1.AddComponent<SWS.splineMove>().enabled = false;
        bs.Main = main;
        bs.P_Gui = Obj("P_Gui", null, false);
        bs.ParkingP = Obj("ParkingP", bs.P_Gui).AddComponent<Image>();
        bs.PakingCircle = Obj("ParkingCircle", bs.P_Gui).AddComponent<Image>();
        bs.CrossWalk = Obj("CrossWalk");
        // The tests expect a bus that stops here to take this crosswalk's x and z and its
        // 90-degree turn.
        bs.CrossWalk.transform.position = new Vector3(40, 0, 120);
        bs.CrossWalk.transform.eulerAngles = new Vector3(0, 90, 0);
        bs.MapCam = Obj("MapCam");

        Sound("ThankYou");
        Sound("CrashFailSound");
        // Showing this object is what starts CrashFailScript; the pause menu's buttons reuse its
        // Restart and MainMenu.
        var crash = Obj("CrashFail", null, false).AddComponent<CrashFailScript>();
        crash.GP_Controls = gp;
        Btn("Restart", crash.gameObject, crash.Restart);
        Btn("MainMenu", crash.gameObject, crash.MainMenu);
        Btn("PauseRestart", ui.PauseMenu, crash.Restart);
        Btn("PauseMainMenu", ui.PauseMenu, crash.MainMenu);
        Sound("Music").AddComponent<AudioScript>();
    }
}
