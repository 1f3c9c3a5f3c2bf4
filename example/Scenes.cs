/*
 * Registers two scenes with the host, and each is built in code only when Host.Load runs it.
 * Tutorial is a single object carrying a Tutorial behaviour. MainScene wires a GameController to
 * an inactive player template, four join panels, an end screen, nine rooms, seven objectives with
 * their drop areas, stairs, a door, a win area and a timer. Small helpers each make a GameObject
 * at a world position and add one kind of component, and the fields set here are the links the
 * behaviours read once they wake.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes, built in code as the editor would have laid them out.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Nothing is built here: the scene methods run only when Host.Load is called with their name,
    /// and registering a name again replaces its builder.
    /// </summary>
    public static void Register()
    {
        Host.Register("Tutorial", () => new GameObject("Tutorial").AddComponent<Tutorial>());
        Host.Register("MainScene", MainScene);
    }

    /// <summary>
    /// The position is set after parenting, so x and y are world coordinates whatever the parent's
    /// position; a null parent leaves the object at the root.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, string tag = "Untagged")
    {
        var made = new GameObject(name) { tag = tag };
        made.transform.parent = parent?.transform;
        made.transform.position = new Vector3(x, y, 0);
        return made;
    }

    /// <summary>
    /// The sprite carries only a name, which is what Program.Screen prints for it; no image is
    /// loaded.
    /// </summary>
    static Sprite Art(string name)
    {
        return new Sprite { name = name };
    }

    /// <summary>
    /// The collider's trigger flag decides whether scripted contacts reach this object as OnTrigger
    /// or OnCollision messages.
    /// </summary>
    static Collider2D Body(GameObject on, bool isTrigger = false)
    {
        var collider = on.AddComponent<Collider2D>();
        collider.isTrigger = isTrigger;
        return collider;
    }

    /// <summary>
    /// The sprite is named after the object. An inactive object stays out of Find,
    /// FindObjectsOfType and the frame loop until something activates it.
    /// </summary>
    static GameObject Shown(string name, GameObject parent, bool active = true, float x = 0, float y = 0)
    {
        var shown = Make(name, parent, x, y);
        shown.AddComponent<SpriteRenderer>().sprite = Art(name);
        shown.SetActive(active);
        return shown;
    }

    static Image Picture(string name, GameObject parent, bool active = true)
    {
        var picture = Make(name, parent).AddComponent<Image>();
        picture.gameObject.SetActive(active);
        return picture;
    }

    static Text Label(string name, GameObject parent)
    {
        return Make(name, parent).AddComponent<Text>();
    }

    /// <summary>
    /// Each area is a root-level trigger at (x, 0) whose two sprites are named after it with "Text"
    /// and "Done" appended, and toDrop names the item it takes.
    /// </summary>
    static PickableArea Area(string name, GameObject toDrop, float x)
    {
        var area = Make(name, null, x, 0).AddComponent<PickableArea>();
        Body(area.gameObject, true);
        area.toDrop = toDrop;
        area.text = Art(name + "Text");
        area.deadText = Art(name + "Done");
        return area;
    }

    static void MainScene()
    {
        var gameController = Make("GameController").AddComponent<GameController>();
        gameController.taskNumber = 7;
        gameController.timer = 200;

        // With this parent inactive, the Player template and all its children stay out of searches
        // and the frame loop; an Instantiate clone of the template becomes an active root.
        var prefabs = Make("Prefabs");
        prefabs.SetActive(false);
        var prefab = Make("Player", prefabs, tag: "Player");
        prefab.AddComponent<SpriteRenderer>();
        prefab.AddComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
        Body(prefab);
        var controller = prefab.AddComponent<PlayerController>();
        controller.speed = 5;
        controller.jumpForce = 300;
        var player = prefab.AddComponent<Player>();
        player.objectivesCopy = new List<GameObject>();
        player.slowMalus = Shown("SlowMalus", prefab, false);
        player.smallMalus = Shown("SmallMalus", prefab, false);
        player.revertMalus = Shown("RevertMalus", prefab, false);
        player.teleportMalus = Shown("TeleportMalus", prefab, false);
        // Slider is active itself but is hidden while MiniGameUI, its inactive parent, stays off.
        player.slider = Shown("Slider", Shown("MiniGameUI", Make("UI", prefab), false));

        var joinCanvas = Make("JoinCanvas");
        gameController.canvas = joinCanvas.AddComponent<Canvas>();
        joinCanvas.AddComponent<PlayerToControllerAssigner>();
        gameController.panels = new PlayerPanel[4];
        // Panels are numbered 1 to 4 while i runs 0 to 3, so Panel3 has playerNumber 3 and
        // playerPosition (2, 0, 0); every panel points at the same template PlayerController.
        for (int i = 0; i < 4; i++)
        {
            var panel = Picture("Panel" + (i + 1), joinCanvas).gameObject.AddComponent<PlayerPanel>();
            panel.playerNumber = i + 1;
            panel.player = controller;
            panel.playerPosition = new Vector3(i, 0, 0);
            panel.taskPlace1 = Make("Task1", panel.gameObject).AddComponent<Task>();
            panel.taskPlace2 = Make("Task2", panel.gameObject).AddComponent<Task>();
            panel.taskPlace3 = Make("Task3", panel.gameObject).AddComponent<Task>();
            foreach (var task in new[] { panel.taskPlace1, panel.taskPlace2, panel.taskPlace3 })
            {
                task.gameObject.AddComponent<SpriteRenderer>();
            }
            gameController.panels[i] = panel;
        }

        gameController.source = Make("Source");
        gameController.source.SetActive(false);
        var endCanvas = Make("EndCanvas");
        gameController.endGameCanvas = endCanvas.AddComponent<Canvas>();
        gameController.imageGotOut = Picture("GotOut", endCanvas, false);
        gameController.expiredTime = Picture("ExpiredTime", endCanvas, false);
        gameController.P1 = Picture("P1", endCanvas);
        gameController.P1score = Label("P1score", endCanvas);
        gameController.P2 = Picture("P2", endCanvas);
        gameController.P2score = Label("P2score", endCanvas);
        gameController.P3 = Picture("P3", endCanvas);
        gameController.P3score = Label("P3score", endCanvas);
        gameController.P4 = Picture("P4", endCanvas);
        gameController.P4score = Label("P4score", endCanvas);
        // The canvas is switched off only after its children are made. GotOut and ExpiredTime are
        // also off one by one, so turning the canvas on shows P1 to P4 and their scores but not
        // those two.
        endCanvas.SetActive(false);

        // Rooms form a 3 by 3 grid, 6 apart in x and 4 apart in y: Room5 (i = 4) is at (6, 4) and
        // Room9 (i = 8) at (12, 8).
        gameController.Rooms = new GameObject[9];
        for (int i = 0; i < 9; i++)
        {
            gameController.Rooms[i] = Make("Room" + (i + 1), null, i % 3 * 6, i / 3 * 4);
        }

        // Each objective's x is its index in the list, at y 1: Lamp to Sink are 0 to 3, and Doggo,
        // Cup and Book are 4 to 6. The areas below use these indices, so reordering the names
        // breaks them.
        var objectives = new List<GameObject>();
        foreach (var name in new[] { "Lamp", "Piano", "Radio", "Sink" })
        {
            var minigame = Shown(name, null, true, objectives.Count, 1);
            var usable = minigame.AddComponent<Usable>();
            usable.text = Art(name + "Text");
            usable.deadText = Art(name + "Done");
            minigame.AddComponent<MinigameRepeat>();
            minigame.AddComponent<Animator>();
            Body(minigame, true);
            objectives.Add(minigame);
        }
        foreach (var name in new[] { "Doggo", "Cup", "Book" })
        {
            var item = Shown(name, null, true, objectives.Count, 1);
            var pickable = item.AddComponent<Pickable>();
            pickable.text = Art(name + "Text");
            pickable.deadText = Art(name + "Done");
            pickable.respawnTime = 3;
            Body(item, true);
            objectives.Add(item);
        }
        gameController.objectives = objectives.ToArray();
        // Both doggo areas take the Doggo object, and only these two are stored on the controller;
        // the cup and book areas are reached only through the scene.
        gameController.doggoHouse = Area("DoggoHouse", objectives[4], 10);
        gameController.doggoPoop = Area("DoggoPoop", objectives[4], 11);
        Area("CupArea", objectives[5], 12);
        Area("BookArea", objectives[6], 13);

        Body(Make("Floor", tag: "Pavimento"));
        // preStairs gets the PreStair collider returned by Body, not its GameObject.
        var preStairs = Body(Make("PreStair", null, 2, 4, "PreScala"));
        var stair = Make("Stair", null, 2, 2, "Stairs");
        stair.AddComponent<Stair>().preStairs = preStairs;
        Body(stair);
        var door = Make("Door", null, 14, 0);
        Body(door);
        door.AddComponent<OpenEscapeDoor>();
        // The door is a solid collider at x 14, and the win area is a trigger just past it at x
        // 15.
        var winArea = Make("WinArea", null, 15, 0).AddComponent<WinArea>();
        Body(winArea.gameObject, true);
        winArea.gameController = gameController;
        var timer = Make("Timer", null, 0, 9).AddComponent<Timer>();
        timer.gameController = gameController;
        // The bar is placed at world (0, 9), the same point as the Timer, and only its
        // SpriteRenderer is handed to the timer.
        timer.barra = Shown("Bar", timer.gameObject, true, 0, 9).GetComponent<SpriteRenderer>();
    }
}
