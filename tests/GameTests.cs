using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Stubs;
using UnityEditor;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Program;

// The stand-in's state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so this reset runs before every one of them.
    /// </summary>
    public GameTests()
    {
        Engine.Reset();
        Engine.scene = "Arena";
    }

    /// <summary>
    /// The idle frames release Space, so the press that follows is a fresh GetKeyDown.
    /// </summary>
    static bool AttacksAfter(int idleFrames, Animator animator)
    {
        for (int i = 0; i < idleFrames; i++) Engine.Step();
        Engine.Step(KeyCode.Space);
        return animator.GetBool("attack");
    }

    // A press attacks; another 0.1 s before the cooldown ends is refused, and one 0.1 s after it attacks.
    static void AssertCooldown(Animator animator, float seconds)
    {
        // For 0.5 s at 0.1 s a frame, frames is 5: a first press, then a press 4 frames later (0.4
        // s) that must fail, then one 6 frames after the first (0.6 s) that must succeed, so the
        // refused press does not restart the wait.
        int frames = (int)Math.Round(seconds / Time.deltaTime);
        Assert.True(AttacksAfter(1, animator));
        Assert.False(AttacksAfter(frames - 2, animator));
        Assert.True(AttacksAfter(1, animator));
    }

    /// <summary>
    /// Throws NullReferenceException when no object has that name.
    /// </summary>
    static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    [Fact]
    public void ArenaControlsRunAttackBlockAndJump()
    {
        GameObject player = Body("Player");
        ArenaCombatControl control = player.AddComponent<ArenaCombatControl>();
        Engine.Set(control, "speed", 3f);
        // An attack speed of 0.5, which the cooldown check below reads back as 0.5 s.
        control.weapons = new[] { Weapon(null, 0, 0.5f, 1, 2, null, null) };
        Rigidbody2D body = player.GetComponent<Rigidbody2D>();
        Animator animator = player.GetComponent<Animator>();
        // A vertical speed set beforehand shows that walking sets x to speed times the axis and
        // leaves y alone.
        body.velocity = new Vector2(0, 2);

        Engine.Step(KeyCode.RightArrow);
        Assert.Equal(new Vector2(3, 2), body.velocity);
        Assert.Equal(1f, animator.GetFloat("speed"));
        Engine.Step(KeyCode.LeftArrow);
        Engine.Step(KeyCode.LeftArrow);
        Assert.Equal(-1f, player.transform.localScale.x);

        AssertCooldown(animator, 0.5f);

        Engine.Step(KeyCode.E, KeyCode.RightArrow);
        // Holding E stops the body even with RightArrow held; two frames after E is let go,
        // walking is back at 3.
        Engine.Step(KeyCode.E, KeyCode.RightArrow);
        Assert.Equal(Vector2.zero, body.velocity);
        Engine.Step(KeyCode.RightArrow);
        Engine.Step(KeyCode.RightArrow);
        Assert.Equal(3f, body.velocity.x);

        // A collision with an untagged wall gives no jump; only one with an object tagged ground
        // lets W set an upward speed of 6.
        Engine.Send(player, "OnCollisionEnter2D", new Collision2D { gameObject = Make("Wall") });
        Engine.Step(KeyCode.W);
        Assert.Equal(0f, body.velocity.y);
        Engine.Send(player, "OnCollisionEnter2D", new Collision2D { gameObject = Make("Ground", "ground") });
        // An empty frame releases W, so the next W is a fresh press.
        Engine.Step();
        Engine.Step(KeyCode.W);
        Assert.Equal(6f, body.velocity.y);
        Engine.Step();
        Engine.Step(KeyCode.W);
        // The stub has no gravity, so the 6 would stay after any jump; the check is that a second
        // press adds nothing to it.
        Assert.Equal(6f, body.velocity.y);
    }

    [Fact]
    public void TownWalkingUsesBothAxesAndAFixedCooldown()
    {
        GameObject player = Body("Player");
        Engine.Set(player.AddComponent<PlayerMovement>(), "speed", 3f);
        // Both axes at speed 3 give (3, -3), and the animator's speed is 2, where one arrow in the
        // arena gave 1.
        Engine.Step(KeyCode.RightArrow, KeyCode.DownArrow);
        Assert.Equal(new Vector2(3, -3), player.GetComponent<Rigidbody2D>().velocity);
        Assert.Equal(2f, player.GetComponent<Animator>().GetFloat("speed"));
        // The town player holds no weapon, and its cooldown is checked at a fixed 1 s.
        AssertCooldown(player.GetComponent<Animator>(), 1.0f);
    }

    [Fact]
    public void CameraSizesToTheScreenAndFollows()
    {
        GameObject camera = Make("Camera");
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraMovement>().follow = Make("Player", "Player", 10).transform;
        Engine.Step();
        // 5.4 with the stub's Screen.height of 1080; in one frame the camera has moved 1 of the 10
        // units toward the player.
        Assert.Equal(5.4f, camera.GetComponent<Camera>().orthographicSize, 4);
        Assert.Equal(1f, camera.transform.position.x, 4);
    }

    [Fact]
    public void TriggersDamageUntilDeath()
    {
        GameObject Target(string tag, int damage)
        {
            GameObject o = Make(tag, tag);
            // Damage runs from damage to damage + 1, on a weapon named after the object's own tag.
            o.AddComponent<Collisions>().weapons = new[] { Weapon(tag, 0, 1, damage, damage + 1, null, null) };
            return o;
        }
        GameObject enemy = Target("Enemy", 5), weapon = Target("Weapon", 5), player = Target("Player", 3);
        Collider2D hit = Make("Hit").AddComponent<Collider2D>();
        for (int i = 1; i <= 4; i++)
        {
            // Each round every target takes one hit from an untagged collider.
            foreach (GameObject o in new[] { enemy, weapon, player }) Engine.Send(o, "OnTriggerEnter2D", hit);
            Engine.Step();
            // The enemy is gone after the second round and the weapon after the fourth; messages
            // to a destroyed object are dropped, since its behaviours no longer count as alive.
            Assert.Equal(i < 2, (bool)enemy);
            Assert.Equal(i < 4, (bool)weapon);
            // The player's loss asks for the town in the fourth round; with build null only the
            // scene name changes.
            Assert.Equal(i < 4 ? "Arena" : "mainScene1", Engine.scene);
        }
    }

    [Fact]
    public void NewWeaponMenuItemMakesASelectedAsset()
    {
        // Found by reflection among the loaded assemblies; the asset is kept in the in-memory
        // AssetDatabase stub.
        Assert.True(MenuItem.Run("Assets/Create/New Weapon"));
        WeaponStats weapon = Assert.IsType<WeaponStats>(Selection.activeObject);
        Assert.Equal("Assets/NewWeapon.asset", AssetDatabase.GetAssetPath(weapon));
    }

    [Fact]
    public void CurrentWeaponShowsItsImage()
    {
        Sprite image = new Sprite { name = "Sword" };
        GameObject o = Make("Weapon");
        SpriteRenderer renderer = o.AddComponent<SpriteRenderer>();
        CurrentWeapon current = o.AddComponent<CurrentWeapon>();
        current.currentWeapon = Weapon("Sword", 0, 1, 1, 2, null, image);
        Engine.Step();
        Assert.Same(image, renderer.sprite);

        StringWriter log = new StringWriter();
        // Captures Debug.Log, which the stub writes to the console.
        Console.SetOut(log);
        current.currentWeapon = Weapon("Axe", 0, 1, 1, 2, null, null);
        Engine.Step();
        // A null image leaves the last sprite in place, and the log holds NULL.
        Assert.Same(image, renderer.sprite);
        Assert.Contains("NULL", log.ToString());
    }

    [Fact]
    public void DecisionTreeGoesLeftOnTrueAndRunsLeafActionsInOrder()
    {
        List<string> done = new List<string>();
        DecisionTree left = new DecisionTree(), right = new DecisionTree(), root = new DecisionTree();
        left.setAction(() => done.Add("left 1"));
        left.setAction(() => done.Add("left 2"));
        right.setAction(() => done.Add("right"));
        bool answer = true;
        root.setDecision(() => answer);
        root.setLeft(left);
        root.setRight(right);
        // True at the root runs the left leaf's two actions in the order they were set; false then
        // runs the right leaf.
        root.search();
        answer = false;
        root.search();
        Assert.Equal(new[] { "left 1", "left 2", "right" }, done);
    }

    [Fact]
    public void EnemyApproachesAttacksAndFlees()
    {
        GameObject player = Make("Player", "Player");
        GameObject enemy = Body("Enemy", "Enemy", 3);
        EnemyAI ai = enemy.AddComponent<EnemyAI>();
        Rigidbody2D body = enemy.GetComponent<Rigidbody2D>();
        Animator animator = enemy.GetComponent<Animator>();
        // From x 3 the enemy closes 0.1 on the player at 0 and turns 180 degrees about y; with the
        // player at 10 it steps back to 3 facing the other way.
        Engine.Step();
        Assert.Equal(2.9f, enemy.transform.position.x, 4);
        Assert.Equal(180f, enemy.transform.rotation.eulerAngles.y, 4);
        player.transform.position = new Vector3(10, 0, 0);
        Engine.Step();
        Assert.Equal(3f, enemy.transform.position.x, 4);
        Assert.Equal(Quaternion.identity, enemy.transform.rotation);

        player.transform.position = new Vector3(4, 0, 0);
        body.velocity = new Vector2(5, 5);
        // At a distance of 1 the enemy attacks and its body stops.
        Engine.Step();
        Assert.True(animator.GetBool("attack"));
        Assert.Equal(Vector2.zero, body.velocity);

        HashSet<Vector2> fled = new HashSet<Vector2>();
        for (int i = 0; i < 60; i++)
        {
            // The velocity is set again before each pressed frame, so each outcome starts from (5,
            // 5); the empty frame after it releases Space.
            body.velocity = new Vector2(5, 5);
            Engine.Step(KeyCode.Space);
            fled.Add(body.velocity);
            Engine.Step();
        }
        // In 60 tries all three outcomes appear: (0, 0), (4, 15) or an unchanged (5, 5); the
        // position stays at 3 because the stub never moves a body by its velocity.
        Assert.Equal(new[] { Vector2.zero, new Vector2(4, 15), new Vector2(5, 5) }.ToHashSet(), fled);
        Assert.Equal(3f, enemy.transform.position.x, 4);

        // About a quarter of 10000 calls return false, within 2300 to 2700.
        Assert.InRange(Enumerable.Range(0, 10000).Count(_ => !ai.randomDecision75()), 2300, 2700);
    }

    [Fact]
    public void DoorsShowTheirTextAndLeadToTheirSpawnPoint()
    {
        // The town, with the doors alone to place the player after a load.
        void Town()
        {
            Build("mainScene1");
            UnityEngine.Object.Destroy(Find<PlayerHealth>("Player"));
        }
        // Every load rebuilds this town whatever name is asked for, so the Blacksmith load below
        // lands in a town again.
        Engine.build = _ => Town();
        Town();
        Collider2D player = Find<Collider2D>("Player"), stone = Make("Stone").AddComponent<Collider2D>();
        Text doorText = Find<Text>("DoorText");
        GameObject church = GameObject.Find("ChurchDoor"), blacksmith = GameObject.Find("BlacksmithDoor");

        // After an untagged stone enters the arena door, spawnPointIndex is 2 and no prompt shows.
        Engine.Send(GameObject.Find("ArenaDoor"), "OnTriggerEnter2D", stone);
        Engine.Step();
        Assert.Equal(2, EnterDoor.spawnPointIndex);
        Assert.Null(doorText.text);
        // The player at the church door sets index 0 and the prompt; leaving it empties the text.
        Engine.Send(church, "OnTriggerEnter2D", player);
        Engine.Step();
        Assert.Equal(0, EnterDoor.spawnPointIndex);
        Assert.Equal("Press [F] to Enter", doorText.text);
        Engine.Send(church, "OnTriggerExit2D", player);
        Engine.Step();
        Assert.Equal("", doorText.text);

        Engine.Send(blacksmith, "OnTriggerEnter2D", player);
        Engine.Step();
        Engine.Send(blacksmith, "OnTriggerStay2D", player);
        // F during a stay at the Blacksmith door loads a scene named Blacksmith, built as the
        // town, with the player on Spawn1 in front of that door.
        Engine.Step(KeyCode.F);
        Assert.Equal("Blacksmith", Engine.scene);
        Assert.Equal(GameObject.Find("Spawn1").transform.position, GameObject.Find("Player").transform.position);
    }

    [Fact]
    public void EnemyHitsCostHealthAndZeroRespawnsOnce()
    {
        // Spawn points at x 10, 20 and 30 and index 1, so a respawn should put the player at 20.
        GameObject player = Make("Player", "Player");
        PlayerHealth health = player.AddComponent<PlayerHealth>();
        health.health = 2;
        Engine.Set(health, "spawn", Door("Door", "Arena", 0, "mainScene1", player, Spawns(10, 10, 0), null));
        EnterDoor.spawnPointIndex = 1;
        Collider2D enemy = Make("Enemy", "Enemy").AddComponent<Collider2D>(), stone = Make("Stone").AddComponent<Collider2D>();
        // The untagged stone does no harm; the two enemy hits take the 2 health to zero.
        foreach (Collider2D hit in new[] { stone, enemy, enemy })
        {
            Engine.Send(player, "OnTriggerEnter2D", hit);
            Engine.Step();
        }
        Assert.Equal(20f, player.transform.position.x);
        // The respawn moves the player to Spawn1 and resets health to 100.
        Assert.Equal(100f, health.health);
        player.transform.position = new Vector3(50, 0, 0);
        // Another frame leaves a moved player where it is: the respawn happened once.
        Engine.Step();
        Assert.Equal(50f, player.transform.position.x);
    }

    [Fact]
    public void ShopMenuLeavesOnF()
    {
        Make("Exit").AddComponent<ShopMenu>().sceneName = "mainScene1";
        // Without F the scene stays Arena; F loads the town, and with build null only the name
        // changes.
        Engine.Step();
        Assert.Equal("Arena", Engine.scene);
        Engine.Step(KeyCode.F);
        Assert.Equal("mainScene1", Engine.scene);
    }

    [Fact]
    public void ShopButtonShowsItsWeaponAndEquipsIt()
    {
        // With Build as the builder, Load makes the shop, and the first Step runs the Starts that
        // fill the texts.
        Engine.build = Build;
        Engine.Load("Blacksmith");
        Engine.Step();
        Assert.Equal(new[] { "Axe", "A heavy blade, slow and hard-hitting.", "25" },
            new[] { "Name1", "Description1", "Cost1" }.Select(name => Find<Text>(name).text));

        Engine.Send(GameObject.Find("Button1"), "OnClick");
        Engine.Step();
        // Clicking the second button equips weapon 1, the axe, whose attack speed of 1.5 sets the
        // cooldown.
        Assert.Equal(1, Find<ArenaCombatControl>("Player").currentWeapon);
        AssertCooldown(Find<Animator>("Player"), 1.5f);
    }

    [Fact]
    public void ExampleWalksIntoTheBlacksmithAndBack()
    {
        // Enter, then stay with F, loads the shop; the empty line releases F, so the last f is a
        // fresh press, which the shop's exit turns into a load of the town.
        Console.SetIn(new StringReader("enter BlacksmithDoor Player\nstay BlacksmithDoor Player f\n\nf\n"));
        // Silences the listing printed after every frame.
        Console.SetOut(new StringWriter());
        Program.Main(new string[0]);
        Assert.Equal("mainScene1", Engine.scene);
        // Back in the rebuilt town the player stands on Spawn1, the point in front of the
        // Blacksmith door it left by.
        Assert.Equal(GameObject.Find("Spawn1").transform.position, GameObject.Find("Player").transform.position);
    }
}
