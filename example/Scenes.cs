// The host's part that Unity's scene files would play: builds the "Menu" and "Prinodex" scenes in code,
// with the components and inspector values src/ needs. Art is a placeholder: a sprite name and a size.
using System.Collections.Generic;
using System.Reflection;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Tilemaps;

public static class Scenes
{
    public const int Ground = 3, PlayerLayer = 6, EnemyLayer = 7, Climbable = 8, Wall = 9, GearLayer = 10, Detection = 11, Bumper = 12;

    /// <summary>The enemies of the loaded level, kept for the status line even once destroyed.</summary>
    public static readonly List<Enemy> Enemies = new List<Enemy>();

    public static void Register()
    {
        Engine.RegisterScene("Menu", BuildMenu);
        Engine.RegisterScene("Prinodex", BuildLevel);
    }

    static LayerMask Mask(params int[] layers)
    {
        int m = 0;
        foreach (var l in layers) m |= 1 << l;
        return m;
    }

    static GameObject Obj(string name, float x, float y, Transform parent = null, int layer = 0, string tag = "Untagged")
    {
        var g = new GameObject(name) { layer = layer, tag = tag };
        g.transform.SetParent(parent);
        g.transform.localPosition = new Vector3(x, y, 0);
        return g;
    }

    static GameObject Prefab(string name, int layer = 0)
    {
        var g = GameObject.Prefab(name);
        g.layer = layer;
        g.AddComponent<SpriteRenderer>();
        return g;
    }

    /// <summary>Adds a component and sets its fields by name, private ones too, as the inspector would.</summary>
    static T Add<T>(GameObject g, params object[] fields) where T : Component, new()
    {
        var c = g.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2)
        {
            FieldInfo f = null;
            for (var t = typeof(T); f == null; t = t.BaseType)
                f = t.GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            f.SetValue(c, fields[i + 1]);
        }
        return c;
    }

    static BoxCollider2D Box(GameObject g, float w, float h, bool trigger = false, float ox = 0, float oy = 0) =>
        Add<BoxCollider2D>(g, "size", new Vector2(w, h), "isTrigger", trigger, "offset", new Vector2(ox, oy));

    static Animator Anim(GameObject g, params string[] states)
    {
        var a = g.AddComponent<Animator>();
        foreach (var s in states) a.AddState(s, 1f);
        return a;
    }

    static void BuildMenu()
    {
        var canvas = Obj("Canvas", 0, 0);
        var buttons = new List<GameObject>();
        foreach (var name in new[] { "Play", "Credits", "Exit" })
        {
            var b = Obj(name, 0, 0, canvas.transform);
            Anim(b, "ButtonIdle", "ButtonLeft", "ButtonRight");
            b.AddComponent<MenuButton>();
            buttons.Add(b);
        }
        var credits = Obj("CreditsPanel", 0, 0, canvas.transform);
        Anim(credits, "CreditsHidden", "Credits", "CreditsUp");
        var back = Obj("Back", 0, 0, canvas.transform);
        back.AddComponent<MenuButton>();
        back.SetActive(false);
        Add<MenuButton>(canvas, "buttonList", buttons, "credits", credits, "back", back);
    }

    static void BuildLevel()
    {
        // Ground, walls and ceilings: static solids.
        Box(Obj("Ground", 50, -1, layer: Ground), 140, 2);
        Box(Obj("LeftWall", -16, 5, layer: Wall), 2, 10);
        Box(Obj("RightWall", 121, 5, layer: Wall), 2, 10);
        Box(Obj("Roof", 7, 4.5f, layer: Wall), 6, 1);
        Box(Obj("ClimbableCeiling", 15, 3.5f, layer: Climbable), 6, 1);
        Box(Obj("VentWall", 38, 5, layer: Wall), 1, 10);
        Box(Obj("GardenCeiling", 88, 5.5f, layer: Ground), 10, 1);
        Box(Obj("Rock", 86, 0.3f, layer: Wall), 0.6f, 0.6f, trigger: true);
        foreach (var (x, y) in new[] { (23.5f, 2f), (32.5f, 2f), (43.5f, 0.5f), (54.5f, 0.5f) })
            Box(Obj("Bumper", x, y, layer: Bumper), 0.5f, 1, trigger: true);

        var wwise = Obj("WwiseManager", 0, 0);
        var manager = wwise.AddComponent<WwiseManager>();
        foreach (var f in typeof(WwiseManager).GetFields())
        {
            if (f.FieldType == typeof(AK.Wwise.Event)) f.SetValue(manager, new AK.Wwise.Event(f.Name));
            if (f.FieldType == typeof(AK.Wwise.RTPC)) f.SetValue(manager, new AK.Wwise.RTPC(f.Name));
        }
        Box(Add<RoomReverb>(Obj("SmallRoom", -3, 2), "roomSize", 1).gameObject, 26, 6, trigger: true);
        Box(Add<RoomReverb>(Obj("LargeHall", 41, 2), "roomSize", 4).gameObject, 62, 6, trigger: true);

        // Prefabs.
        var spark = Prefab("Spark");
        var plant = Prefab("Plant");
        Add<Plant>(plant, "plants", new List<Sprite> { new Sprite("Fern"), new Sprite("Flower"), new Sprite("Grass") });
        var tree = Prefab("Tree");
        var wrench = Prefab("Wrench");
        var gear = Prefab("Gear", GearLayer);
        Add<Gear>(gear, "speed", 10f, "detectionRadius", 0.25f, "wallLayer", Mask(Ground, Wall, Climbable), "enemyLayer", Mask(EnemyLayer), "maxBounces", 5, "particles", spark);
        Add<CircleCollider2D>(gear, "radius", 0.25f, "isTrigger", true);

        // The player: a root that moves, and a body tagged Player.
        var player = Obj("Player", 0, 0.5f);
        var rb = player.AddComponent<Rigidbody2D>();
        var body = Obj("PlayerBody", 0, 0, player.transform, PlayerLayer, "Player");
        Box(body, 0.8f, 1);
        body.AddComponent<SpriteRenderer>().size = new Vector2(0.8f, 1);
        body.AddComponent<Animator>()
            .AddState("Idle", 1, true).AddState("Run", 0.5f, true, "isRunning", false, (0.1f, "PlayFootStepSound"), (0.35f, "PlayFootStepSound"))
            .AddState("Climb", 0.6f, true, "isClimbing", false, (0f, "PlayClimb")).AddState("JumpOff", 0.2f, false, null, true, (0f, "PlayJump"))
            .AddState("JumpRise", 0.3f).AddState("JumpFall", 0.3f).AddState("JumpImpact", 0.2f, false, null, true, (0f, "PlayFallImpact")).AddState("Throw", 0.3f, false, null, true);
        body.AddComponent<PlayerSound>();
        var orbit = Obj("OrbitPoint", 0, 0, player.transform);
        var marker = Obj("ThrowArea", 1, 0, player.transform);
        var cam = Obj("Main Camera", 0, 0, player.transform, tag: "MainCamera");
        cam.transform.localPosition = new Vector3(0, 0, -10);
        cam.AddComponent<Camera>();
        var prompt = Obj("EPrompt", 0, 1.5f, player.transform, tag: "E");
        Anim(prompt, "EHidden", "EUp", "EDown");
        Add<PlantTrailSpawner>(Obj("PlantTrail", 0, 0, player.transform), "plantPrefab", plant, "spawnDistance", 2f);
        Add<PlayerController>(player, "rb", rb, "moveSpeed", 5f, "slowModifier", 0.5f, "climbableMask", Mask(Climbable), "groundLayer", Mask(Ground),
            "throwArea", marker, "orbitPoint", orbit.transform, "gear", gear, "playerBody", body);

        // Checkpoint, weapon pickup and vents.
        var origin = Obj("OriginSpawnPoint", 0, 0.5f);
        var respawn = Obj("RespawnManager", 3, 1.5f);
        Box(respawn, 1, 3, trigger: true);
        respawn.AddComponent<Animator>().AddState("Clear", 1).AddState("VignetteFadeIn", 1, false, null, true, (0.5f, "MovePlayerToCheckpoint"), (0.5f, "ResetEnemies"));
        respawn.AddComponent<RespawnManager>();

        var spawner = Obj("WeaponSpawner", 7, 1);
        Box(spawner, 2, 2, trigger: true);
        spawner.AddComponent<SpriteRenderer>().sharedMaterial = new Material("PickupPrompt");
        Add<WeaponSpawner>(spawner, "dropList", new List<GameObject> { wrench });

        var ventMaterial = new Material("VentPrompt");
        var ventA = Obj("VentA", 36, 0.5f);
        var ventB = Obj("VentB", 40, 0.5f);
        foreach (var v in new[] { ventA, ventB })
        {
            Box(v, 1, 1, trigger: true);
            var sr = v.AddComponent<SpriteRenderer>();
            sr.sharedMaterial = ventMaterial;
            v.AddComponent<Animator>().AddState("Closed", 1).AddState("Vent", 0.5f, false, null, true);
        }
        var a = Add<Vent>(ventA, "canTeleportShader", ventA.GetComponent<SpriteRenderer>());
        Add<Vent>(ventB, "canTeleportShader", ventB.GetComponent<SpriteRenderer>(), "teleportToVent", a);
        a.teleportToVent = ventB.GetComponent<Vent>();

        // Enemies: child 0 is the detection box, whose child 0 is the light; the root holds the kill range.
        GameObject Enemy(string name, float x, float y, float coneX, float coneY, float w, float h, float kill, params string[] states)
        {
            var e = Obj(name, x, y, layer: EnemyLayer);
            var box = Obj("DetectionBox", 0, 0.5f, e.transform, Detection);
            Box(box, w, h, true, coneX, coneY);
            Add<EnemyDetectionBox>(box, "detectionLayer", Mask(PlayerLayer, Ground, Wall));
            Obj("Light", 0, 0, box.transform);
            if (kill > 0) Add<CircleCollider2D>(e, "radius", kill, "isTrigger", true);
            e.AddComponent<SpriteRenderer>();
            var an = e.AddComponent<Animator>();
            foreach (var s in states) an.AddState(s.Split(':')[0], float.Parse(s.Split(':')[1], System.Globalization.CultureInfo.InvariantCulture));
            return e;
        }
        var driver = Enemy("Driver", 49, 0.5f, -2.5f, 0, 3, 2, 1, "Drive:1", "Death2:1");
        Add<Rigidbody2D>(driver, "gravityScale", 0f);
        var m = Add<MoveEnemy>(driver, "detectionLayer", Mask(Bumper), "moveSpeed", 2f, "rayDistance", 1f, "particles", spark, "particleSpawn", driver.transform);

        var drone = Enemy("Drone", 28, 2, -2.5f, -1f, 3, 2, 1.2f, "Fly:1", "DeathUp:1.2", "DeathDown:1.2");
        Add<Rigidbody2D>(drone, "gravityScale", 0f);
        var pivot = Obj("Pivot", 0, 0, drone.transform);
        var d = Add<DroneEnemy>(drone, "detectionLayer", Mask(Bumper), "moveSpeed", 1.5f, "rayDistance", 1f, "pivot", pivot, "particleSpawn", drone.transform, "particle", spark);

        var probe = Enemy("Probe", 60, 0.5f, 2.5f, 0, 3, 2, 1, "Watch:1", "Death:1");
        var p = Add<ProbeEnemy>(probe, "Particle", spark, "particleSpawn", probe.transform);

        var camera = Enemy("SecurityCamera", 66, 8, 0, -2, 1.5f, 3, 0, "Watch:1");
        Enemies.Clear();
        Enemies.AddRange(new Enemy[] { m, d, p, camera.AddComponent<CameraEnemy>() });

        // The door, the respawn point that grows behind it, and the garden.
        var door = Obj("Door", 72, 5);
        Box(door, 1, 10);
        door.AddComponent<Animator>().AddState("Closed", 1).AddState("Open", 1, false, "roomCleared");
        Add<Door>(door, "requiredEnemies", new List<Enemy> { m, d, p });

        Add<RespawnPointManager>(Obj("RespawnPointManager", 78, 1), "originSpawnPoint", origin.transform, "groundLayer", Mask(Ground), "treePrefab", tree,
            "rings", new List<RingSetting> { new RingSetting { minRange = 1, maxRange = 3, steps = 2, plant = plant }, new RingSetting { minRange = 3, maxRange = 5, steps = 2, plant = plant } });

        var tilemap = Obj("Tilemap", 0, 0).AddComponent<Tilemap>();
        Add<PlantTest>(Obj("PlantTest", 88, 2), "verticalSearchRange", 3f, "tilemap", tilemap, "bigPlantPrefab", plant, "mediumPlantPrefab", plant, "smallPlantPrefab", plant,
            "centerTreePrefab", tree, "groundLayer", Mask(Ground), "obstacleLayer", Mask(Wall), "rings", new[] {
                new RingSettings { spawnCount = 6 }, new RingSettings { spawnCount = 6, minRadius = 3, maxRadius = 4.5f, minScale = 0.3f, maxScale = 0.5f, plantSize = PlantSize.Small } });

        var far = Obj("FarHills", 0, 3);
        far.AddComponent<SpriteRenderer>().size = new Vector2(30, 10);
        var near = Obj("NearTrees", 0, 1);
        near.AddComponent<SpriteRenderer>().size = new Vector2(20, 6);
        Add<InfiniteParallax>(Obj("Parallax", 0, 0), "layers", new[] {
            new InfiniteParallax.ParallaxLayer { layer = far.transform, parallaxStrength = 0.9f },
            new InfiniteParallax.ParallaxLayer { layer = near.transform, parallaxStrength = 0.5f } });
    }
}
