// The start: plays Unity's part for the game's scripts from a console. It builds each scene in code,
// as the game's Unity scenes hold it, and reads one line a frame from standard input (see README.md).
using System;
using System.Linq;
using Stubs;
using UnityEditor;
using UnityEngine;
using UnityEngine.UI;
using static System.FormattableString;

/// <summary>
/// Every helper here is public so the tests can build the same objects and scenes through a static
/// import of Program.
/// </summary>
public static class Program
{
    // Assets, shared by every scene.
    static readonly WeaponStats sword = Weapon("Sword", 10, 0.5f, 2, 5, "A short blade, quick to swing.", new Sprite { name = "Sword" });
    /// <summary>
    /// Cost 25 and attack speed 1.5, which the shop texts and the shop's cooldown test read back;
    /// it has no image.
    /// </summary>
    static readonly WeaponStats axe = Weapon("Axe", 25, 1.5f, 4, 8, "A heavy blade, slow and hard-hitting.", null);
    /// <summary>
    /// No shop offers it: Arena gives it only to the player's own Collisions.
    /// </summary>
    static readonly WeaponStats fists = Weapon("Fists", 0, 1f, 1, 2, "The enemy's bare hands.", null);

    public static void Main(string[] args)
    {
        // Clears objects, queued messages and held keys left from an earlier run, which matters
        // when a test calls Main after other tests; Reset also sets build to null, so build is
        // assigned after it.
        Engine.Reset();
        // Lets Engine.Load rebuild a scene by name when a script asks SceneManager for one.
        Engine.build = Build;
        Engine.scene = args.Length > 0 ? args[0] : "mainScene1";
        // Built directly rather than through Engine.Load, so the first scene's behaviours get no
        // OnLevelWasLoaded call; their Start runs in the first frame.
        Build(Engine.scene);
        string line;
        // One line is one frame, and the end of input ends the program.
        while ((line = Console.ReadLine()) != null)
        {
            // Kept to report a scene change, which Engine.Step makes at the end of a frame in
            // which a script asked for a load.
            string scene = Engine.scene;
            bool done;
            // A bad number in a put line throws FormatException and is handled like an unknown
            // line, so no frame is stepped.
            try { done = Frame(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)); }
            catch (FormatException) { done = false; }
            if (!done)
            {
                Console.WriteLine("skipped: " + line);
                continue;
            }
            // The new scene's objects are printed right after, so the listing shows the freshly
            // built scene.
            if (Engine.scene != scene) Console.WriteLine("scene " + Engine.scene);
            foreach (GameObject o in Engine.objects) Print(o);
        }
    }

    // One frame from one typed line; false when the line names no object or command.
    static bool Frame(string[] w)
    {
        // Commands that take no keys step a frame with none held, which also releases any key held
        // in the frame before.
        string[] keys = new string[0];
        switch (w.FirstOrDefault())
        {
            // The first name gets the message and the second is the other party; words after the
            // two names are keys held in the same frame, as in stay BlacksmithDoor Player f.
            case "enter": case "stay": case "exit": case "touch":
                GameObject a = Find(w, 1), b = Find(w, 2);
                if (!a || !b) return false;
                // A touch passes a Collision2D naming b; the trigger messages pass b's Collider2D
                // instead, which is null when b has none.
                if (w[0] == "touch") Engine.Send(a, "OnCollisionEnter2D", new Collision2D { gameObject = b });
                else Engine.Send(a, w[0] == "enter" ? "OnTriggerEnter2D" : w[0] == "stay" ? "OnTriggerStay2D" : "OnTriggerExit2D", b.GetComponent<Collider2D>());
                keys = w.Skip(3).ToArray();
                break;
            case "put":
                GameObject p = Find(w, 1);
                // Needs x and y; a fifth word is a rotation in degrees about z, and without it the
                // rotation resets to none.
                if (!p || w.Length < 4) return false;
                p.transform.position = new Vector3(float.Parse(w[2]), float.Parse(w[3]), 0);
                p.transform.rotation = Quaternion.Euler(0, 0, w.Length > 4 ? float.Parse(w[4]) : 0);
                break;
            case "click":
                GameObject button = Find(w, 1);
                if (!button) return false;
                Engine.Send(button, "OnClick");
                break;
            case "menu":
                // The rest of the line, joined with single spaces, is the menu path, such as
                // Assets/Create/New Weapon; the selected asset's type, name and path are printed
                // after it runs.
                if (!MenuItem.Run(string.Join(" ", w.Skip(1)))) return false;
                Console.WriteLine(Selection.activeObject.GetType().Name + " " + Selection.activeObject.name + " at " + AssetDatabase.GetAssetPath(Selection.activeObject));
                break;
            default:
                // Any other line is only keys, so an empty line is a frame with nothing held.
                keys = w;
                break;
        }
        KeyCode[] held = new KeyCode[keys.Length];
        for (int i = 0; i < keys.Length; i++)
            if (!Enum.TryParse(keys[i], true, out held[i]) && !Enum.TryParse(keys[i] + "Arrow", true, out held[i])) return false;
        Engine.Step(held);
        return true;
    }

    /// <summary>
    /// Null when the line is too short or no object in the running scene has that name.
    /// </summary>
    static GameObject Find(string[] w, int i) => i < w.Length ? GameObject.Find(w[i]) : null;

    static void Print(GameObject o)
    {
        Rigidbody2D body = o.GetComponent<Rigidbody2D>();
        Camera cam = o.GetComponent<Camera>();
        Text text = o.GetComponent<Text>();
        SpriteRenderer sprite = o.GetComponent<SpriteRenderer>();
        Animator animator = o.GetComponent<Animator>();
        // Objects with none of these, such as doors and spawn points, are left out of the listing.
        if (!body && !cam && !text && !sprite) return;
        Transform t = o.transform;
        // Invariant formatting keeps the decimal point a dot whatever the machine's culture; only
        // the x scale is shown.
        string s = Invariant($"{o.name} at {t.position} rotation {t.rotation.eulerAngles} scale {t.localScale.x}");
        if (body) s += " velocity " + body.velocity;
        // Parameters come out sorted by name, since the Animator stub keeps them in a
        // SortedDictionary.
        if (animator) s += string.Concat(animator.parameters.Select(p => Invariant($" {p.Key}={p.Value}")));
        if (text) s += " text \"" + text.text + "\"";
        if (sprite) s += " sprite " + (sprite.sprite ? sprite.sprite.name : "none");
        if (cam) s += Invariant($" size {cam.orthographicSize}");
        Console.WriteLine(s);
    }

    public static WeaponStats Weapon(string name, int cost, float attackSpeed, int damageMin, int damageMax, string description, Sprite image)
    {
        WeaponStats w = ScriptableObject.CreateInstance<WeaponStats>();
        // The asset name and the weapon name are the same string.
        w.name = w.weaponName = name;
        w.cost = cost;
        w.attackSpeed = attackSpeed;
        w.damageMin = damageMin;
        w.damageMax = damageMax;
        w.weaponDescription = description;
        w.image = image;
        return w;
    }

    // Each scene holds only the objects, tags and inspector values that the scripts read.
    public static void Build(string scene)
    {
        // An unknown name builds nothing and leaves an empty scene; Church holds only a ShopMenu
        // that leads back to the town.
        if (scene == "mainScene1") Town();
        if (scene == "Blacksmith") Shop();
        if (scene == "Arena") Arena();
        if (scene == "Church") Exit();
    }

    /// <summary>
    /// Doors at x -6, 0 and 6 and spawn points at the same x one row below match index for index,
    /// so spawn 1 is in front of the Blacksmith door.
    /// </summary>
    static void Town()
    {
        GameObject player = Body("Player", "Player", 0, -3);
        Engine.Set(player.AddComponent<PlayerMovement>(), "speed", 3f);
        PlayerHealth health = player.AddComponent<PlayerHealth>();
        Follow(player);
        Text doorText = Make("DoorText").AddComponent<Text>();
        Transform[] spawns = Spawns(-6, 6, -1);
        // The player's health respawns through the church door, which Door returns.
        Engine.Set(health, "spawn", Door("ChurchDoor", "Church", -6, "Church", player, spawns, doorText));
        Door("BlacksmithDoor", "Blacksmith", 0, "Blacksmith", player, spawns, doorText);
        Door("ArenaDoor", "Arena", 6, "Arena", player, spawns, doorText);
    }

    /// <summary>
    /// The shop player has no collider and no movement script, only the ArenaCombatControl the
    /// buttons equip, plus a body and an animator.
    /// </summary>
    static void Shop()
    {
        GameObject player = Make("Player");
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Animator>();
        ArenaCombatControl control = player.AddComponent<ArenaCombatControl>();
        control.weapons = new[] { sword, axe };
        for (int i = 0; i < control.weapons.Length; i++)
        {
            // Button i shows weapons[i] through its own Name, Description and Cost texts.
            WeaponShopButton button = Make("Button" + i).AddComponent<WeaponShopButton>();
            button.characterLook = control;
            button.weaponNumber = i;
            button.wepName = Make("Name" + i).AddComponent<Text>();
            button.description = Make("Description" + i).AddComponent<Text>();
            button.cost = Make("Cost" + i).AddComponent<Text>();
        }
        // The shop also gets the exit, so F leads back to the town.
        Exit();
    }

    static void Exit() => Make("Exit").AddComponent<ShopMenu>().sceneName = "mainScene1";

    static void Arena()
    {
        GameObject player = Body("Player", "Player", -2, 0);
        ArenaCombatControl control = player.AddComponent<ArenaCombatControl>();
        Engine.Set(control, "speed", 3f);
        control.weapons = new[] { sword, axe };
        player.AddComponent<Collisions>().weapons = new[] { fists };
        PlayerHealth health = player.AddComponent<PlayerHealth>();
        health.health = 5;
        GameObject enemy = Body("Enemy", "Enemy", 1, 0);
        enemy.AddComponent<EnemyAI>();
        // The enemy's Collisions shares the player's very array, not a copy, so replacing an
        // element changes both.
        enemy.AddComponent<Collisions>().weapons = control.weapons;
        // Tagged ground, the tag the jump test needs a collision with before W lifts the player.
        Make("Ground", "ground", 0, -1).AddComponent<Collider2D>();
        GameObject weapon = Make("Weapon", "Weapon", -1.5f, 0);
        weapon.AddComponent<SpriteRenderer>();
        // The sword is shown first; its Sprite has a name, so Print reports sprite Sword.
        weapon.AddComponent<CurrentWeapon>().currentWeapon = sword;
        weapon.AddComponent<Collisions>();
        Follow(player);
        // The arena's door leads back to the town, with spawn points at x -4, -3 and -2 on the
        // ground row.
        Engine.Set(health, "spawn", Door("Door", "Arena", -5, "mainScene1", player, Spawns(-4, 1, 0), Make("DoorText").AddComponent<Text>()));
    }

    /// <summary>
    /// The constructor adds the object to Engine.objects, so it is in the running scene and
    /// findable by name at once.
    /// </summary>
    public static GameObject Make(string name, string tag = "Untagged", float x = 0, float y = 0)
    {
        GameObject o = new GameObject(name) { tag = tag };
        o.transform.position = new Vector3(x, y, 0);
        return o;
    }

    /// <summary>
    /// A movable actor with a body, an animator and a collider, the parts Print and the trigger
    /// commands look for.
    /// </summary>
    public static GameObject Body(string name, string tag = "Untagged", float x = 0, float y = 0)
    {
        GameObject o = Make(name, tag, x, y);
        o.AddComponent<Rigidbody2D>();
        o.AddComponent<Animator>();
        o.AddComponent<Collider2D>();
        return o;
    }

    static void Follow(GameObject target)
    {
        // Tagged MainCamera, and it follows the target through CameraMovement.
        GameObject cam = Make("Camera", "MainCamera");
        cam.AddComponent<Camera>();
        cam.AddComponent<CameraMovement>().follow = target.transform;
    }

    /// <summary>
    /// Three points from x in steps of dx at height y: Spawns(-6, 6, -1) gives x -6, 0 and 6.
    /// </summary>
    public static Transform[] Spawns(float x, float dx, float y) =>
        Enumerable.Range(0, 3).Select(i => Make("Spawn" + i, "Untagged", x + i * dx, y).transform).ToArray();

    public static EnterDoor Door(string name, string tag, float x, string sceneName, GameObject player, Transform[] spawns, Text doorText)
    {
        // Each door sits at height 1 and gets a collider, so a trigger command can pass it.
        GameObject o = Make(name, tag, x, 1);
        o.AddComponent<Collider2D>();
        EnterDoor door = o.AddComponent<EnterDoor>();
        door.sceneName = sceneName;
        door.player = player;
        door.spawnPoint = spawns;
        door.doorText = doorText;
        return door;
    }
}
