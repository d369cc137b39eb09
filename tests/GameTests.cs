/*
 * Drives the showroom and Level1 through Engine.Frame and asserts on object visibility, button
 * state, sounds, PlayerPrefs and the console log. All engine state is static, so each test begins
 * with Load, which resets prefs, time scale and store answer and rebuilds the scene. For the same
 * reason the tests must not run in parallel. Helpers turn seconds into frames at 60 a second and
 * press only buttons the host could press. Each then steps a frame so the reaction runs.
 */
using System;
using System.IO;
using System.Linq;
using PELDERIXAndroidInApp;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The game's jobs, through the scenes of example/Scenes.cs and the engine stand-in's player loop.
public class GameTests
{
    /// <summary>
    /// Finds the first object with that name, even a hidden one. Shown then checks
    /// activeInHierarchy, so a child of a hidden parent counts as hidden.
    /// </summary>
    static GameObject Obj(string name) => Engine.Objects.First(o => o.name == name);
    static bool Shown(string name) => Obj(name).activeInHierarchy;
    static bool Interactable(string name) => Obj(name).GetComponent<Button>().interactable;
    /// <summary>
    /// isPlaying never resets on its own and no test clears it, so once a sound has played this
    /// stays true for that scene.
    /// </summary>
    static bool Played(string name) => Obj(name).audio.isPlaying;
    static string Text(string name) => Obj(name).GetComponent<Text>().text;
    static float Brake(string wheel) => Obj(wheel).GetComponent<WheelCollider>().brakeTorque;
    static float X => Obj("MC").transform.position.x;

    // A fresh scene: PlayerPrefs cleared, then set as given; time scale 1; the store unpaid.
    static void Load(string level, params (string key, int value)[] prefs)
    {
        Engine.Levels = Scenes.Levels;
        Engine.Build = Scenes.Build;
        Engine.Prefs.Clear();
        foreach (var (key, value) in prefs) PlayerPrefs.SetInt(key, value);
        Time.timeScale = 1;
        // A paid test sets this static flag to true, so every Load resets it.
        AndroidInAppPurchases.AnswerPaidForTests = false;
        Visit(level);
    }

    // The level loads at the end of one frame and starts in the next.
    static void Visit(string level)
    {
        Application.LoadLevel(level);
        // Two frames, since 2/60 s times 60 is 2.
        Wait(2 / 60f);
    }

    static void Wait(float seconds)
    {
        // Rounds to whole frames: 1.1 s is 66 frames and 0.5 s is 30. A time scale of zero still
        // steps frames but advances no game time.
        for (int i = 0; i < Math.Round(seconds * 60); i++) Engine.Frame();
    }

    // Presses a shown, interactable button, as the host does, and runs one frame.
    static void Click(string name)
    {
        Assert.True(Shown(name) && Interactable(name), name + " cannot be pressed");
        Obj(name).GetComponent<Button>().onClick.Invoke();
        Engine.Frame();
    }

    static void Slide(string button)
    {
        Click(button);
        // 1.1 s outlasts the slide, so the tests expect the buttons to be free again afterwards.
        Wait(1.1f);
    }

    static void BuyEachProduct()
    {
        Click("BuyCoins");
        Click("Buy3");
        Click("Buy4");
    }

    static void Press(KeyCode key)
    {
        Engine.Key = key;
        Engine.Frame();
    }

    static void Show(string name)
    {
        Obj(name).SetActive(true);
        Engine.Frame();
    }

    static void Enter(GameObject body)
    {
        // Delivers the trigger straight to the stop's scripts. A body without a Collider sends
        // null.
        Obj("BusStop").SendMessage("OnTriggerEnter", body.GetComponent<Collider>());
        Engine.Frame();
    }

    static string Log(Action act)
    {
        var log = new StringWriter();
        var output = Console.Out;
        Console.SetOut(log);
        // The finally restores the console even when an assertion inside fails, so later tests
        // still print.
        try { act(); }
        finally { Console.SetOut(output); }
        return log.ToString();
    }

    [Fact]
    public void Browsing_slides_to_each_bus_and_shows_its_state()
    {
        Load("BusSelectionScene");
        Assert.True(Shown("Selected"));
        Slide("Next");
        // 30 is Bus2's x in the scene, and 5000 is its Bus2Val.
        Assert.Equal(30, X);
        Assert.True(Shown("Locked") && Shown("ValueBG") && !Shown("Selected"));
        Assert.Equal("5000", Text("BusValue"));
        Assert.True(Interactable("Unlock") && !Interactable("Select"));
        Slide("Previous");
        Assert.Equal(0, X);
        Assert.True(Shown("Selected") && !Shown("Locked") && !Shown("ValueBG"));
    }

    [Fact]
    public void The_showroom_stops_at_its_ends_and_holds_its_buttons_while_sliding()
    {
        Load("BusSelectionScene");
        Click("Previous");
        Assert.Equal(0, X);
        Assert.False(Played("PrevSound"));
        Click("Next");
        // Checked right after the click frame, while the slide is still under way.
        Assert.False(Interactable("Next") || Interactable("Previous") || Interactable("Unlock") || Interactable("Select"));
        Wait(1.1f);
        Slide("Next");
        Slide("Next");
        Assert.Equal(90, X);
        // A fourth Next at Bus4's x of 90 leaves the view in place and Next still pressable.
        Slide("Next");
        Assert.Equal(90, X);
        Assert.True(Interactable("Next"));
    }

    [Fact]
    public void Buying_a_bus_with_enough_cash_unlocks_it_for_good()
    {
        Load("BusSelectionScene", ("PlayerCash", 6000));
        Slide("Next");
        Click("Unlock");
        // 6000 minus Bus2Val 5000 leaves 1000. The reload by Visit shows that the unlock is kept
        // in PlayerPrefs.
        Assert.Equal(1000, PlayerPrefs.GetInt("PlayerCash"));
        Assert.Equal("1000", Text("Cash"));
        Assert.True(Played("BuySound") && !Shown("Locked") && Interactable("Select") && !Interactable("Unlock"));
        Visit("BusSelectionScene");
        Slide("Next");
        Assert.True(!Shown("Locked") && Interactable("Select"));
    }

    [Fact]
    public void Too_little_cash_shows_the_no_cash_dialog_and_changes_nothing()
    {
        // 4999 is one short of Bus2Val.
        Load("BusSelectionScene", ("PlayerCash", 4999));
        Slide("Next");
        Click("Unlock");
        Assert.True(Shown("NoCashDialog") && !Shown("Buttons") && Played("BuyFailSound"));
        Assert.Equal(4999, PlayerPrefs.GetInt("PlayerCash"));
        Assert.Equal(0, PlayerPrefs.GetInt("Bus2_Unlocked"));
        Click("OK");
        Assert.True(!Shown("NoCashDialog") && Shown("Buttons") && Shown("Locked"));
    }

    [Fact]
    public void Selecting_a_bus_remembers_it_and_it_cannot_be_selected_or_unlocked_again()
    {
        Load("BusSelectionScene", ("Bus2_Unlocked", 1));
        Slide("Next");
        Click("Select");
        Assert.Equal(2, PlayerPrefs.GetInt("SelectedBus"));
        Assert.True(Shown("Selected") && Shown("Play") && Played("SelectSound"));
        Assert.False(Interactable("Select") || Interactable("Unlock"));
    }

    [Fact]
    public void Back_and_escape_go_to_the_menu_and_play_to_the_level_selection()
    {
        Load("BusSelectionScene");
        Click("Back");
        Wait(0.5f);
        Assert.Equal(0, Application.loadedLevel);
        Visit("BusSelectionScene");
        Press(KeyCode.Escape);
        Assert.Equal(0, Application.loadedLevel);
        Visit("BusSelectionScene");
        Click("Play");
        // Play's load is delayed: the scene is still the showroom after 24 frames and the level
        // selection by 36.
        Wait(0.4f);
        Assert.Equal("BusSelectionScene", Application.loadedLevelName);
        Wait(0.2f);
        Assert.Equal("LevelSelectionScene", Application.loadedLevelName);
    }

    [Fact]
    public void In_app_purchases_unpaid_change_nothing()
    {
        Load("BusSelectionScene");
        BuyEachProduct();
        // Opening the showroom writes only SelectedBus, and unpaid purchases add no key.
        Assert.Equal(new[] { "SelectedBus" }, Engine.Prefs.Keys);
        Assert.Equal("0", Text("Cash"));
    }

    [Fact]
    public void Each_paid_product_gives_its_goods_and_removes_the_ads()
    {
        Load("BusSelectionScene");
        AndroidInAppPurchases.AnswerPaidForTests = true;
        var log = Log(BuyEachProduct);
        Assert.Equal(25000, PlayerPrefs.GetInt("PlayerCash"));
        Assert.Equal("25000", Text("Cash"));
        Assert.Equal(1, PlayerPrefs.GetInt("Bus3_Unlocked"));
        Assert.Equal(1, PlayerPrefs.GetInt("Bus4_Unlocked"));
        var showroom = Obj("BusSelection").GetComponent<BusSelectionSceneScript>();
        Assert.False(showroom.isBus3Locked || showroom.isBus4Locked);
        // Each of the three products removes the ads once.
        Assert.Equal(3, log.Split(Environment.NewLine).Count(l => l == "Ads: all ads removed"));
    }

    [Fact]
    public void A_level_starts_with_the_chosen_bus_and_no_banners()
    {
        var log = Log(() => Load("Level1", ("SelectedBus", 3)));
        Assert.True(Shown("Bus3") && Shown("OriginalTires"));
        Assert.False(Shown("Bus1") || Shown("Bus2") || Shown("Bus4"));
        Assert.Contains("Ads: banners destroyed", log);
    }

    [Fact]
    public void Bus_number_4_drives_without_the_original_tires()
    {
        Load("Level1");
        // Reloading and stepping one frame leaves the fresh scene built but not started, so
        // BusNumber is set before its scripts' first Start.
        Application.LoadLevel("Level1");
        Engine.Frame();
        Obj("Main").GetComponent<BusSelectScript>().BusNumber = 4;
        Engine.Frame();
        Assert.True(Shown("Bus4"));
        Assert.False(Shown("OriginalTires"));
        Assert.True(Shown("Bus4Tires"));
    }

    [Fact]
    public void Escape_or_the_pause_button_pauses_and_the_pause_menu_leads_out()
    {
        Load("Level1", ("SelectedBus", 1));
        Press(KeyCode.Escape);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("PauseMenu"));
        // Clicked while the time scale is zero. The test expects Restart to set it back to 1, and
        // the reload brings the pause menu back hidden.
        Click("PauseRestart");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("Level1", Application.loadedLevelName);
        Assert.False(Shown("PauseMenu"));
        Click("Pause");
        Assert.Equal(0, Time.timeScale);
        Click("PauseMainMenu");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void Car_switch_shows_the_next_bus()
    {
        Load("Level1", ("SelectedBus", 1));
        var log = Log(() => Click("CarSwitch"));
        Assert.Equal(2, PlayerPrefs.GetInt("SelectedBus"));
        Assert.True(Shown("Bus2") && !Shown("Bus1"));
        // SendMessage prints "no receiver" when no script has the method, so this checks that the
        // click reached one.
        Assert.DoesNotContain("no receiver", log);
    }

    [Fact]
    public void Car_switch_wraps_from_bus_4_to_bus_1()
    {
        // Bus 4 wraps round to bus 1.
        Load("Level1", ("SelectedBus", 4));
        Click("CarSwitch");
        Assert.Equal(1, PlayerPrefs.GetInt("SelectedBus"));
        Assert.True(Shown("Bus1") && !Shown("Bus4"));
    }

    [Fact]
    public void Cam_switch_toggles_the_two_views()
    {
        Load("Level1");
        var log = Log(() => Click("CamSwitch"));
        Assert.True(Shown("Cam2") && !Shown("Cam1"));
        Assert.DoesNotContain("no receiver", log);
        Click("CamSwitch");
        Assert.True(Shown("Cam1") && !Shown("Cam2"));
    }

    [Fact]
    public void Tires_turn_and_steer_with_their_wheel_colliders()
    {
        Load("Level1");
        foreach (var wheel in Engine.Objects.SelectMany(o => o.components).OfType<WheelCollider>())
        {
            wheel.rpm = 60;
            wheel.steerAngle = 20;
        }
        Engine.Frame();
        // 6 degrees is 60 rpm, which is 360 degrees a second, over one frame of 1/60 s.
        Assert.Equal(6, Obj("FL").transform.localEulerAngles.x, 3);
        Assert.Equal(10, Obj("FL").transform.localEulerAngles.y, 3);
        Assert.Equal(6, Obj("RR").transform.localEulerAngles.x, 3);
    }

    [Fact]
    public void A_bus_stop_holds_the_bus_while_the_passenger_walks_in()
    {
        Load("Level1", ("SelectedBus", 1));
        var log = Log(() => Enter(Obj("Main")));
        // The crosswalk's x and z with the bus raised to 0.25, turned to its 90 degrees, while the
        // rear brakes hold HandBrakeTorque.
        Assert.Equal("(40, 0.25, 120)", Obj("Main").transform.position.ToString());
        Assert.Equal(90, Obj("Main").transform.eulerAngles.y);
        Assert.True(Shown("P_Gui"));
        Assert.Equal(1000, Brake("WheelRL"));
        Assert.Equal(1000, Brake("WheelRR"));
        Assert.DoesNotContain("no receiver", log);
        // Timeline after entry: the gauge is hidden and the brakes are off by 1.9 s, the walk is
        // enabled by 2.1 s, and by 4.6 s the thank-you has played and the passenger is hidden.
        Wait(1.9f);
        Assert.False(Shown("P_Gui"));
        Assert.Equal(0, Brake("WheelRL"));
        var walk = Obj("Passenger1").GetComponent<SWS.splineMove>();
        Assert.False(walk.enabled);
        Wait(0.2f);
        Assert.True(walk.enabled);
        Wait(2.5f);
        Assert.True(Played("ThankYou") && !Shown("Passenger1"));
    }

    [Fact]
    public void Only_the_bus_and_only_its_first_entry_pick_up_a_passenger()
    {
        Load("Level1");
        // MapCam is untagged, so its entry must be ignored, and so must Main's second entry after
        // the first stop has ended.
        var body = Obj("MapCam");
        body.AddComponent<Collider>();
        Enter(body);
        Assert.False(Shown("P_Gui"));
        Enter(Obj("Main"));
        Wait(5);
        Enter(Obj("Main"));
        Assert.False(Shown("P_Gui"));
        Assert.Equal(0, Brake("WheelRL"));
    }

    [Fact]
    public void A_crash_fails_the_level_and_restart_reloads_it_at_time_scale_1()
    {
        Load("Level1");
        var log = Log(() => Show("CrashFail"));
        Assert.True(Played("CrashFailSound") && !Shown("GP_Controls"));
        Assert.Contains("Ads: interstitial GamePlay" + Environment.NewLine, log);
        // Zeroed by hand so the test can show that Restart restores it.
        Time.timeScale = 0;
        Click("Restart");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("Level1", Application.loadedLevelName);
        Assert.False(Shown("CrashFail"));
    }

    [Fact]
    public void Crash_interstitials_take_turns_and_come_round_again()
    {
        Load("Level1");
        var log = Log(() =>
        {
            for (int i = 0; i < 5; i++)
            {
                Show("CrashFail");
                Click("Restart");
                // The extra frame runs the reloaded scene's Start before the next crash. The
                // interstitial names cycle through four and return to the first, although each
                // restart rebuilds every object.
                Engine.Frame();
            }
        });
        var asked = log.Split(Environment.NewLine).Where(l => l.StartsWith("Ads: interstitial ")).Select(l => l.Substring(18));
        Assert.Equal(new[] { "GamePlay", "GamePlay1", "GamePlay2", "GamePlay3", "GamePlay" }, asked);
    }

    [Fact]
    public void Menu_music_stays_in_the_showroom_and_leaves_a_level()
    {
        Load("BusSelectionScene");
        Assert.Contains(Engine.Objects, o => o.name == "Music");
        Load("Level1");
        // Level1 builds a Music object too, so its absence means it was removed during the two
        // load frames.
        Assert.DoesNotContain(Engine.Objects, o => o.name == "Music");
    }
}
