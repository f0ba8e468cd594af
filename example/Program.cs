// The start: does the engine's part for the game's scripts on the stand-in (stubs/UnityEngine).
// It builds the four scenes in code, loads Menu, then plays standard input, one line a run of
// frames: an optional count, then key names held and Class.Method buttons called on each frame.
// After each line it prints what the screen would show; the engine's log goes to standard error.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Scenes();
        Engine.Load("Menu");
        Show();
        // Application.quitting is checked before each read, so once a button calls
        // Application.Quit the rest of the input stays unread; the loop also ends at the end of
        // the stream.
        for (string line; !Application.quitting && (line = Console.ReadLine()) != null;)
            if (Play(line))
                Show();
    }

    /// <summary>Registers Menu, Win, Lose and Scene_1 with the stand-in's SceneManager.</summary>
    public static void Scenes()
    {
        // Menu, Win and Lose share one builder, a single object named Canvas carrying CStart, so
        // CStart is the only component in those scenes and the only class whose buttons find a
        // target there.
        foreach (var name in new[] { "Menu", "Win", "Lose" })
            SceneManager.Register(name, () => new GameObject("Canvas").AddComponent<CStart>());
        SceneManager.Register("Scene_1", Scene1);
    }

    static void Scene1()
    {
        // As a trigger of radius 1, the player gets OnTriggerStay on every frame it overlaps a
        // collider of another root, and neither side of such a pair gets collision messages.
        var player = Make("Player", 0, 0, radius: 1);
        player.GetComponent<Collider>().isTrigger = true;
        player.AddComponent<Animator>().state = "Idle";
        var gun1 = Make("Gun_1", 0.3f, 0.5f, player);
        var gun2 = Make("Gun_2", 0.3f, 0.5f, player);
        gun2.SetActive(false);
        var gunshot = new AudioClip { name = "gunshot" };
        // A prefab stays out of the scene's objects; only its clones from Instantiate are counted
        // by the tests and printed by Show.
        var bullet = Make("Bullet", 0, 0, radius: 0.2f, prefab: true);
        bullet.AddComponent<CBullet>();
        var cplayer = player.AddComponent<CPlayer>();
        cplayer.AC = gunshot;
        cplayer.m_Gunt = cplayer.m_gun = gun1;
        cplayer.m_cctv = Make("Main Camera", 0, 15);
        cplayer.m_speed = 3;
        cplayer.m_run = 6;
        cplayer.m_BulletSpeed = 0.3f;
        cplayer.m_BulletNub = 10;
        cplayer.m_Bullet = bullet;
        cplayer.m_Muzzle = Make("Muzzle", 0, 1, player);
        player.AddComponent<CPlayerCollision>().Hand_Left_jnt = Make("Hand_Left_jnt", -0.3f, 0.3f, player);
        var gun = player.AddComponent<CGun>();
        gun.m_gun_1 = gun1;
        gun.m_gun_2 = gun2;
        gun.AC = gunshot;

        var hud = Make("HUD", 0, 0);
        var chp = hud.AddComponent<CHP>();
        chp.m_Hp = Make("Health", 0, 0, hud).AddComponent<Slider>();
        chp.m_Pow = Make("Stamina", 0, 0, hud).AddComponent<Slider>();
        chp.m_Nub = Make("Ammo", 0, 0, hud).AddComponent<Text>();
        chp.m_time = Make("Countdown", 0, 0, hud).AddComponent<Text>();
        chp.m_Minute = 2;
        chp.m_Second = 59;

        var door = Make("Door", 0, -4, radius: 1);
        door.tag = "Door";
        var cdoor = door.AddComponent<CDoor>();
        cdoor.m_Hp = 100;
        cdoor.m_RotatePoint = Make("Hinge", -1, 0, door);
        // Board_Nailed has no radius, so no collider, and sits at the door's centre; the loose
        // Board at (3, 0, 0) can be touched.
        Board(Make("Board_Nailed", 0, 0, door), "Board");
        Board(Make("Board", 3, 0, radius: 0.5f), "Board");
        Make("AmmoBox", -3, 0, radius: 0.5f).AddComponent<CAddBullet>().m_add = 10;
        Make("Crate", 0, 4, radius: 0.5f).AddComponent<CanFind>().m_Prop =
            Board(Make("RoadFlareBundle", 0, 0, radius: 0.3f, prefab: true), "SA_Item_RoadFlareBundle");

        // The zombie's m_player is the scene player's transform; for the prefab zombie that object
        // lies outside the prefab, so Instantiate does not remap it and every clone chases the
        // same player.
        GameObject Zombie(string name, float x, float z, bool prefab)
        {
            var zombie = Make(name, x, z, radius: 0.5f, prefab: prefab);
            zombie.tag = "Monster";
            zombie.AddComponent<Animator>().state = "Zombie_Walk";
            zombie.AddComponent<NavMeshAgent>().speed = 1.5f;
            var czomble = zombie.AddComponent<CZomble>();
            czomble.m_player = player.transform;
            czomble.m_MonsterAtkSpeed = 2;
            return zombie;
        }
        Zombie("Zombie", 0, -30, false);
        var bush = Make("Bush", 30, -30).AddComponent<CBush>();
        bush.m_bush = Zombie("Zombie", 0, 0, true);
        bush.m_time = bush.m_maxtime = 20;
    }

    /// <summary>
    /// SetParent comes before localPosition so x and z are taken relative to the parent, or as
    /// world coordinates without one; a radius of 0 adds no Collider, so the object never takes
    /// part in contacts.
    /// </summary>
    static GameObject Make(string name, float x, float z, GameObject parent = null, float radius = 0, bool prefab = false)
    {
        var g = new GameObject(name, prefab);
        g.transform.SetParent(parent?.transform);
        g.transform.localPosition = new Vector3(x, 0, z);
        if (radius > 0)
            g.AddComponent<Collider>().radius = radius;
        return g;
    }

    static GameObject Board(GameObject g, string propName)
    {
        g.AddComponent<CanUse>().m_PropName = propName;
        g.AddComponent<CBoardValue>();
        return g;
    }

    /// <summary>Plays one line of input; false when a word is unknown and the line is skipped.</summary>
    public static bool Play(string line)
    {
        // A leading integer is the frame count: "20 W" plays 20 frames holding W, an empty line
        // plays one frame with nothing held, and "0" plays none but still prints the screen.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).ToList();
        if (words.Count == 0 || !int.TryParse(words[0], out int count))
            count = 1;
        else
            words.RemoveAt(0);
        var keys = new List<KeyCode>();
        var buttons = new List<MethodInfo>();
        foreach (var word in words)
        {
            var parts = word.Split('.');
            // A button is Class.Method with exactly one dot, the class looked up by its plain name
            // in the game's assembly and the method public with no parameters.
            var button = parts.Length == 2 ? typeof(CPlayer).Assembly.GetType(parts[0])?.GetMethod(parts[1], Type.EmptyTypes) : null;
            // Key names are tried first and must match the enum's case, so "w" is an unknown word.
            if (Enum.GetNames(typeof(KeyCode)).Contains(word))
                keys.Add(Enum.Parse<KeyCode>(word));
            else if (button != null)
                buttons.Add(button);
            else
            {
                Console.WriteLine("unknown word: " + word);
                // The check runs before any frame, so a line with one unknown word plays nothing.
                return false;
            }
        }
        for (int i = 0; i < count; i++)
            Engine.Frame(keys, () => buttons.ForEach(b =>
            {
                // On each frame, between Start and Update, a button is called on the first active
                // component of the method's class; with none active it is skipped without a
                // message.
                var target = UnityEngine.Object.FindObjectOfType(b.ReflectedType);
                if (target)
                    b.Invoke(target, null);
            }));
        return true;
    }

    static void Show()
    {
        Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
        foreach (var g in Engine.Active)
        {
            var line = $"  {g.name} {g.transform.position} yaw {g.transform.eulerAngles.y:0.#}";
            foreach (var component in g.GetComponents<Component>().Where(c => c is not Collider))
                line += $" [{component.GetType().Name}" + string.Concat(component.GetType().GetFields()
                    .Where(f => f.FieldType.IsPrimitive || f.FieldType == typeof(string))
                    .Select(f => $" {f.Name}={f.GetValue(component)}")) + "]";
            Console.WriteLine(line);
        }
    }
}
