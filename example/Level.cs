// The start's level: the game's own scripts joined as a scene would join them, with blank
// placeholder art and sound. The tests build their scenes from the same pieces.
using UnityEngine;

public static class Level
{
    /// <summary>
    /// A blank clip: only a name and a length in seconds, and the stub's AudioSource.isPlaying
    /// stays true that long after Play.
    /// </summary>
    public static AudioClip Clip(string name, float length = 1f) { return new AudioClip { name = name, length = length }; }

    public static AudioCollection Sounds(params string[] names)
    {
        // One 1-second clip per name, in order; no names gives an empty array.
        return new AudioCollection { clips = System.Array.ConvertAll(names, n => Clip(n)) };
    }

    /// <summary>A new object at offset from its parent, or at offset in the world.</summary>
    public static GameObject Obj(string name, Vector3 offset, Transform parent = null)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        // Adds offset to the parent's world position in world axes, so a turned parent does not
        // turn it: Camera under a player at the origin lands at (0, 0.8, 0).
        go.transform.position = (parent == null ? new Vector3() : parent.position) + offset;
        return go;
    }

    public static T Box<T>(GameObject go, Vector3 size, bool isTrigger = false) where T : Component, new()
    {
        var box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = isTrigger;
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Builds the player as a template: body, health and fall damage, a camera with mouse look, and
    /// under it the lighter holder and flash. Host.Prefab takes the whole tree out of the scene, so
    /// none of it runs until copied.
    /// </summary>
    public static GameObject Player()
    {
        var player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<Rigidbody>();
        player.AddComponent<AudioSource>();
        var health = Box<Health>(player, new Vector3(1, 2, 1));
        // Kept out of the scene as a template too.
        health.debrisPrefab = Host.Prefab(new GameObject("Debris"));
        health.hurtSounds = Sounds("hurt");
        health.deathSounds = Sounds("death");
        health.deathSounds.highPriority = true;
        player.AddComponent<FallDamage>();

        var cam = Obj("Camera", new Vector3(0, 0.8f, 0), player.transform);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<MouseLook>();
        var holder = Obj("Lighter", new Vector3(0.3f, -0.3f, 0.5f), cam.transform);
        holder.AddComponent<Animator>();
        var flash = Obj("Flash", new Vector3(), holder.transform);
        // Starts unlit; Program strikes the flint until this Light is enabled.
        flash.AddComponent<Light>().enabled = false;
        flash.AddComponent<AudioSource>();
        var lighter = flash.AddComponent<Flash>();
        lighter.sounds = Sounds("flint1", "flint2");
        lighter.lidSounds = Sounds("lid");
        lighter.halfFuel = Clip("half fuel");
        lighter.quartFuel = Clip("quarter fuel");
        lighter.noFuel = Clip("no fuel");
        foreach (var part in new[] { "LightFlame", "LightFlameInner", "Sparks" })
            Obj(part, new Vector3(), flash.transform).AddComponent<ParticleSystem>();
        return Host.Prefab(player);
    }

    /// <summary>
    /// A template with particles and SelfDestruct, kept out of the scene; only the FX object that
    /// holds these stays live.
    /// </summary>
    static GameObject Effect(string name)
    {
        var fx = new GameObject(name);
        fx.AddComponent<ParticleSystem>();
        fx.AddComponent<SelfDestruct>();
        return Host.Prefab(fx);
    }

    public static FX Effects()
    {
        var fx = Obj("FX", new Vector3()).AddComponent<FX>();
        fx.keyPickupFX = Effect("KeyPickupFX");
        fx.openLockFX = Effect("OpenLockFX");
        fx.keyInLockFX = Effect("KeyInLockFX");
        fx.teleportFX = Effect("TeleportFX");
        return fx;
    }

    public static KeyPickup Key(string flag, Vector3 position)
    {
        var key = Obj(flag, position);
        // The rigidbody lets the stub's physics test this key against colliders without one; pairs
        // with none on either side are skipped.
        key.AddComponent<Rigidbody>();
        var pickup = Box<KeyPickup>(key, new Vector3(0.3f, 0.3f, 0.3f));
        pickup.flagName = flag;
        pickup.clip = Clip("key");
        return pickup;
    }

    public static LockConsumeKeys Lock(Vector3 position, Mover door)
    {
        var lk = Obj("Lock", position);
        // A trigger, so the stub's physics sends OnTrigger messages for it, not collisions.
        var consume = Box<LockConsumeKeys>(lk, new Vector3(2, 2, 1), true);
        Transform[] models = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            // For i = 0, 1, 2 the models sit at x -0.3, 0 and 0.3 from the lock; inactive, they
            // are skipped by All and FindObjectsOfType.
            models[i] = Obj("KeyModel" + (i + 1), new Vector3(i * 0.3f - 0.3f, 0, 0), lk.transform).transform;
            models[i].gameObject.AddComponent<MeshRenderer>();
            models[i].gameObject.SetActive(false);
        }
        consume.key1 = models[0];
        consume.key2 = models[1];
        consume.key3 = models[2];
        consume.padlock = Obj("Padlock", new Vector3(0, 0.3f, 0), lk.transform).transform;
        consume.doorMover = door;
        return consume;
    }

    public static Mover Door(Vector3 position)
    {
        var door = Obj("Door", position);
        door.AddComponent<MeshRenderer>();
        door.AddComponent<AudioSource>().clip = Clip("door", 3);
        var mover = door.AddComponent<Mover>();
        mover.targetOffset = new Vector3(0, 3, 0);
        mover.speed = 2;
        mover.locksOpenWhenComplete = true;
        return mover;
    }

    public static void Floor()
    {
        // Centred at y -0.5 with height 1, so the top face lies at y 0.
        Obj("Floor", new Vector3(0, -0.5f, 0)).AddComponent<BoxCollider>().size = new Vector3(40, 1, 40);
    }

    /// <summary>Level 0: the player's spawn, the inventory, the effects, the options, three keys, the lock and the door.</summary>
    public static void Build()
    {
        Floor();
        Obj("Spawn", new Vector3(0, 1, 0)).AddComponent<SpawnPlayer>().playerPrefab = Player();
        Obj("Inventory", new Vector3()).AddComponent<Inventory>();
        Effects();
        var gui = Obj("GUI", new Vector3()).AddComponent<GUIManager>();
        gui.crosshairs = Obj("Crosshairs", new Vector3()).AddComponent<GUITexture>();
        gui.alphaBG = new Texture2D();
        // x = i*4 - 8 gives -4, 0 and 4 for keys 1 to 3, all at z 4, before the lock at z 8.
        for (int i = 1; i <= 3; i++) Key("Key" + i, new Vector3(i * 4 - 8, 1.8f, 4));
        // The door comes first since Lock needs its Mover; it stands one unit behind the lock.
        Lock(new Vector3(0, 1, 8), Door(new Vector3(0, 1.5f, 9)));
    }
}
