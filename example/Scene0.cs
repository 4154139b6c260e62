// The host's part of scene 0: the Unity scene rebuilt from blank placeholder objects (no meshes, no art),
// and the frames, taps and status line that the example and the tests share.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

/// <summary>
/// Builds scene 0 and drives it for the example and the tests: Tap and Wait advance whole 0.02 s
/// frames, and Status reads the result back.
/// </summary>
public static class Scene0
{
    // The car (speed 10, turning 200 degrees a second) tapped every 2 s from Play turns onto each next road,
    // and reaches the finish 1.5 s after its last tap.
    const float First = 23, Corner = 21, Width = 8;

    /// <summary>
    /// Each name must be a public GameObject field of GameManager, reached by reflection; this
    /// order is the order ShownPanels reports.
    /// </summary>
    public static readonly string[] Panels = { "mainMenu", "settings", "carSelector", "gameCompleteUI", "loading", "gameOverUI", "mainCanvas", "carContainer", "menu", "explosion" };

    public static GameManager Game => GameObject.FindGameObjectWithTag("Game Manager").GetComponent<GameManager>();

    /// <summary>
    /// Fields are all set before the first Engine.Frame, where scripts get Start, so callers load
    /// the scene and then run one frame.
    /// </summary>
    public static void Build()
    {
        var manager = Make("Game Manager", null, Vector3.zero, "Game Manager");
        manager.AddComponent<AudioSource>();
        var game = manager.AddComponent<GameManager>();
        foreach (var panel in Panels)
        {
            typeof(GameManager).GetField(panel).SetValue(game, new GameObject(panel));
        }
        game.currentLevelText = new GameObject("currentLevelText").AddComponent<Text>();
        game.level = new GameObject("level").AddComponent<Slider>();
        game.soundToggle = new GameObject("soundToggle").AddComponent<Toggle>();
        game.levels = new GameObject[16];
        game.levelLength = new float[16];
        for (int i = 0; i < 16; i++)
        {
            var road = game.levels[i] = new GameObject("Level " + (i + 1));
            // Level 1 has 2 legs, levels 2 and 3 have 3, and level 16 has 10.
            int legs = 2 + (i + 1) / 2;
            var corner = new Vector3(0, 0, -5);
            var along = Vector3.forward;
            for (int j = 0; j < legs; j++)
            {
                along = j % 2 == 0 ? Vector3.forward : Vector3.right;
                // Legs are 28 long from z = -5, then 21, and the last is 30: on level 1 the roads
                // run from (0, 0, -5) to (0, 0, 23), then on to (30, 0, 23).
                var next = corner + along * (j == 0 ? First + 5 : j < legs - 1 ? Corner : 30);
                var length = next - corner;
                // Widening both axes by Width makes roads 8 across and runs each 4 past its ends,
                // so consecutive legs overlap at the corner.
                Box("Road", road, (corner + next) * 0.5f, new Vector3(length.x + Width, 1, length.z + Width), "Ground");
                if (j < legs - 1)
                {
                    corner = next;
                }
            }
            // A slab 1 thick along the road, 15 into the last leg; on level 1 it is centred at
            // (15, 1, 23).
            var finish = Box("Finish Point", road, corner + along * 15 + Vector3.up, new Vector3(Width, 4, Width) - along * (Width - 1), "Finish Point");
            finish.isTrigger = true;
            finish.gameObject.AddComponent<FinishPoint>();
            // The reciprocal of the seconds from Play to the finish: level 1 takes 2 × 1 + 1.5 =
            // 3.5 s, giving about 0.286.
            game.levelLength[i] = 1 / (2 * (legs - 1) + 1.5f);
        }
        Box("Under the roads", null, new Vector3(0, -3, 0), new Vector3(1000, 1, 1000));
        var cars = new GameObject("Car prefabs");
        // Inactive, so neither prefab runs scripts or is found by tag; a clone made by Instantiate
        // is a root and is active.
        cars.SetActive(false);
        game.playerManager = new GameObject("Player Manager");
        game.playerManager.AddComponent<PlayerManager>().players = new[] { Car(cars, "Car 0"), Car(cars, "Car 1") };
        new GameObject("UIData").AddComponent<UIData>();
    }

    static GameObject Car(GameObject prefabs, string name)
    {
        var car = Box(name, prefabs, Vector3.up, new Vector3(1, 1, 2), "Player").gameObject;
        car.AddComponent<Animator>();
        // Kinematic keeps gravity off, while having a body lets its box raise trigger events.
        car.AddComponent<Rigidbody>().isKinematic = true;
        var script = car.AddComponent<LastPlayerScript>();
        script.carBase = Make("carBase", car, Vector3.up);
        script.chasis = Make("chasis", car, Vector3.up);
        script.frontLeftWheel = Make("frontLeftWheel", car, Vector3.up);
        script.frontRightWheel = Make("frontRightWheel", car, Vector3.up);
        return car;
    }

    static GameObject Make(string name, GameObject parent, Vector3 position, string tag = "Untagged")
    {
        var made = new GameObject(name) { tag = tag };
        made.transform.parent = parent?.transform;
        made.transform.position = position;
        return made;
    }

    static BoxCollider Box(string name, GameObject parent, Vector3 position, Vector3 size, string tag = "Untagged")
    {
        var box = Make(name, parent, position, tag).AddComponent<BoxCollider>();
        box.size = size;
        return box;
    }

    public static void Wait(float seconds)
    {
        // Wait(1) runs 50 frames, Wait(0.5) runs 25, and anything under 0.01 s runs none.
        for (int frames = (int)Math.Round(seconds / Time.deltaTime); frames > 0; frames--)
        {
            Engine.Frame();
        }
    }

    public static void Tap()
    {
        // Engine.Frame clears click at its end, so only one frame sees the press.
        Input.click = true;
        Engine.Frame();
    }

    public static string ShownPanels()
    {
        var game = Game;
        return string.Join(" ", Panels.Where(p => ((GameObject)typeof(GameManager).GetField(p).GetValue(game)).activeSelf));
    }

    public static string Status()
    {
        var game = Game;
        var player = GameObject.FindGameObjectWithTag("Player");
        var car = player?.GetComponent<LastPlayerScript>();
        var carText = car == null ? "no car" : $"car {car.transform.position} heading {car.transform.eulerAngles.y:F0} speed {car.speed} gameOver {car.gameOver}";
        return $"panels: {ShownPanels()} | level {game.currentLevelText.text} | progress {game.level.value:F2} | {carText} | Sound {PlayerPrefs.GetInt("Sound")} | ads {Advertisement.shown}";
    }
}
