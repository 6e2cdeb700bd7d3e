using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in's scene is shared: one test at a time, each in a new scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One test for each job of shared/jobs.md, then the rules and branches that they rest on.</summary>
public class Jobs
{
    /// <summary>
    /// xUnit makes a new instance for each test, so every test starts from Host.NewScene.
    /// </summary>
    public Jobs() { Host.NewScene(); }

    static readonly Vector3 O = new Vector3();
    static Vector3 V(float x, float y, float z) { return new Vector3(x, y, z); }
    static GameObject Obj(string name, Vector3 at = default(Vector3)) { return Level.Obj(name, at); }
    /// <summary>
    /// Clones the prefab from Level.Player at the given point with no rotation; the cast is needed
    /// because Instantiate returns Object.
    /// </summary>
    static GameObject Player(Vector3 at) { return (GameObject)Object.Instantiate(Level.Player(), at, Quaternion.identity); }
    /// <summary>
    /// These lookups scan every Transform in the scene: Named gives the first match or null, and
    /// Count counts clones that share a name, such as "Player (Clone)".
    /// </summary>
    static Transform[] Objects() { return Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>().ToArray(); }
    static Transform Named(string name) { return Objects().FirstOrDefault(t => t.name == name); }
    static int Count(string name) { return Objects().Count(t => t.name == name); }
    /// <summary>
    /// Compares by distance rather than by exact floats, so frame-stepped motion passes once it
    /// lands within the tolerance; a failure message shows both vectors.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual, float within = 0.01f)
    {
        Assert.True(Vector3.Distance(expected, actual) < within, expected + " != " + actual);
    }

    /// <summary>
    /// Tagged MainCamera and given a Camera, so a component that looks up the main camera finds it;
    /// the click tests put it at the origin with their targets ahead along +z.
    /// </summary>
    static Transform Eye(Vector3 at)
    {
        var eye = Obj("Eye", at);
        eye.tag = "MainCamera";
        eye.AddComponent<Camera>();
        return eye.transform;
    }

    /// <summary>
    /// Level.Box adds the controller together with a box half a unit on each side; LooksAtTarget
    /// starts disabled, and the "bite" and "squish" clips feed the attack and death sounds.
    /// </summary>
    static SpiderController Spider(Vector3 at)
    {
        var go = Obj("Spider", at);
        go.AddComponent<Rigidbody>();
        go.AddComponent<NavMeshAgent>();
        go.AddComponent<Animator>();
        go.AddComponent<AudioSource>();
        go.AddComponent<LooksAtTarget>().enabled = false;
        var spider = Level.Box<SpiderController>(go, V(0.5f, 0.5f, 0.5f));
        spider.attackSounds = Level.Sounds("bite");
        spider.deathSound = Level.Clip("squish");
        return spider;
    }

    [Fact]
    public void AudioCollectionPlaysInTurn()
    {
        var src = Obj("Source").AddComponent<AudioSource>();
        var set = Level.Sounds("a", "b");
        var played = new List<string>();
        // The source is stopped after each play so the next call finds it free; the order a, b, a
        // shows the sequence wrapping to the start after its last clip.
        for (int i = 0; i < 3; i++) { set.PlayNext(src); played.Add(src.clip.name); src.Stop(); }
        Assert.Equal(new[] { "a", "b", "a" }, played);
    }

    [Fact]
    public void AudioCollectionRandomRepeatOffPriorityOneShotAndErrors()
    {
        var src = Obj("Source", V(1, 2, 3)).AddComponent<AudioSource>();
        var random = Level.Sounds("a", "b", "c");
        random.randomize = true;
        string picks = "";
        // Twelve random picks from three clips: the checks that the string differs from the
        // in-order one and contains all three letters fail only by rare chance.
        for (int i = 0; i < 12; i++) { random.PlayNext(src); picks += src.clip.name; src.Stop(); }
        Assert.NotEqual("abcabcabcabc", picks);
        Assert.Equal(3, picks.Distinct().Count());

        var once = Level.Sounds("a", "b");
        once.repeat = false;
        // With repeat off, the collection runs out after its two clips, so the third call leaves
        // the stopped source silent.
        for (int i = 0; i < 3; i++) { src.Stop(); once.PlayNext(src); }
        Assert.False(src.isPlaying);

        src.clip = Level.Clip("busy");
        src.Play();
        // A normal collection leaves a clip that is playing alone, while a high-priority one
        // replaces it.
        Level.Sounds("low").PlayNext(src);
        Assert.Equal("busy", src.clip.name);
        var high = Level.Sounds("high");
        high.highPriority = true;
        high.PlayNext(src);
        Assert.Equal("high", src.clip.name);

        // Passing true plays a one-shot at the source's position, (1, 2, 3). Destroying the source
        // then shows that the one-shot object lives on by itself, and it is gone about a second
        // later.
        high.PlayNext(src, true);
        Object.Destroy(src.gameObject);
        Host.Frame();
        var shot = Named("One shot audio");
        Near(V(1, 2, 3), shot.position);
        Assert.True(shot.audio.isPlaying);
        Host.Run(1.1f);
        Assert.Null(Named("One shot audio"));

        var quiet = Obj("Quiet").AddComponent<AudioSource>();
        // An empty clip array logs an error, and a null source logs a message; neither call may
        // throw, or the test stops here.
        new AudioCollection { clips = new AudioClip[0] }.PlayNext(quiet);
        Level.Sounds("a").PlayNext(null);
        Assert.False(quiet.isPlaying);
        Assert.Contains("Error: Trying to play zero clips!", Host.log);
        Assert.Contains("Got null audio source.", Host.log);
    }

    [Fact]
    public void SoundOnTriggerPlaysOnItsOwnSourceElseThePlayers()
    {
        var player = Player(O);
        // Both 4-unit triggers cover the player at the origin, so one frame fires both. The one
        // with its own AudioSource plays there, and the bare one falls back to the player's
        // source.
        var own = Level.Box<SoundOnTrigger>(Obj("Own"), V(4, 4, 4), true);
        own.gameObject.AddComponent<AudioSource>();
        own.sounds = Level.Sounds("own");
        Level.Box<SoundOnTrigger>(Obj("Bare"), V(4, 4, 4), true).sounds = Level.Sounds("bare");
        Host.Frame();
        Assert.Equal("own", own.audio.clip.name);
        Assert.Equal("bare", player.GetComponent<AudioSource>().clip.name);
    }

    [Fact]
    public void PlaySoundOnVelocityWhileTheBodyMoves()
    {
        var body = Obj("Ball").AddComponent<Rigidbody>();
        var src = body.gameObject.AddComponent<AudioSource>();
        src.clip = Level.Clip("roll", 10);
        body.gameObject.AddComponent<PlaySoundOnVelocity>();
        // The body starts at rest, so nothing plays. At speed 1 the ten-second clip starts, and at
        // 0.5 it stops, so the threshold lies above 0.5 and at or below 1.
        Host.Frame();
        Assert.False(src.isPlaying);
        body.velocity = V(1, 0, 0);
        Host.Frame();
        Assert.True(src.isPlaying);
        body.velocity = V(0.5f, 0, 0);
        Host.Frame();
        Assert.False(src.isPlaying);
    }

    [Fact]
    public void IdleBanterEveryThirtySeconds()
    {
        var src = Obj("Guide").AddComponent<AudioSource>();
        src.gameObject.AddComponent<IdleBanter>().sounds = Level.Sounds("one", "two");
        // In 0.1-second steps nothing has played by 29.9 seconds, the first clip has by 30.1, and
        // the second follows 30 seconds later, so the timer repeats and walks the clips in order.
        Host.Run(29.9f, 0.1f);
        Assert.Null(src.clip);
        Host.Run(0.2f, 0.1f);
        Assert.Equal("one", src.clip.name);
        Host.Run(30, 0.1f);
        Assert.Equal("two", src.clip.name);
    }

    [Fact]
    public void FlashFlipsTheLidStrikesAndLightsTwoTimesInThree()
    {
        // The first Flash under the player prefab; the Animator on its parent carries the lid
        // triggers that Host.Triggers records.
        var flash = Player(O).transform.GetComponentsInChildren<Flash>()[0];
        var triggers = Host.Triggers(flash.transform.parent.GetComponent<Animator>());
        // The right mouse button closes the lid and plays the lid clip.
        Host.Press(KeyCode.Mouse1);
        Host.Frame();
        Assert.Equal("closing", triggers.Last());
        Assert.Equal("lid", flash.audio.clip.name);

        // A scroll down and then a scroll up leaves the lid opening; the sparks play, and the
        // flint line appears in the log exactly once.
        Host.Axis("Mouse ScrollWheel", -1);
        Host.Frame();
        Host.Axis("Mouse ScrollWheel", 1);
        Host.Frame();
        Assert.Equal("opening", triggers.Last());
        Assert.True(flash.transform.Find("Sparks").GetComponent<ParticleSystem>().isPlaying);
        Assert.Single(Host.log, "Sparking flint.");

        // Each round strikes with Left Shift and puts the flame out with Right Control, half a
        // second apart. Three hundred strikes at two in three give about 200 lights, with a
        // standard deviation near 8, so the range 170 to 230 leaves room for chance.
        int lit = 0;
        for (int i = 0; i < 300; i++)
        {
            Host.Press(KeyCode.LeftShift);
            Host.Frame(0.5f);
            if (flash.light.enabled) lit++;
            Host.Press(KeyCode.RightControl);
            Host.Frame(0.5f);
            Assert.False(flash.light.enabled);
        }
        Assert.InRange(lit, 170, 230);
    }

    [Fact]
    public void FlashBurnsFuelPlaysEachCueOnceAndKillsItsHolder()
    {
        // Spawning through SpawnPlayer, rather than cloning directly, is the path under test for
        // the holder being destroyed later.
        Obj("Spawn").AddComponent<SpawnPlayer>().playerPrefab = Level.Player();
        Host.Frame();
        var player = GameObject.FindWithTag("Player");
        var flash = player.transform.GetComponentsInChildren<Flash>()[0];
        var flame = flash.transform.Find("LightFlame").GetComponent<ParticleSystem>();
        // Strikes repeat until one lights, because a strike can fail.
        while (!flash.light.enabled) { Host.Press(KeyCode.LeftShift); Host.Frame(0.5f); }
        Assert.True(flame.isPlaying);

        // Each new clip name is recorded once as the fuel drains in 0.1-second frames, until the
        // out-of-gas error is logged. At the half-fuel cue the flame's start speed is 2.5 and the
        // light's intensity about 0.75.
        var cues = new List<string>();
        while (!Host.log.Contains("Error: OutOfGas!!!"))
        {
            Host.Frame(0.1f);
            if (cues.LastOrDefault() == flash.audio.clip.name) continue;
            cues.Add(flash.audio.clip.name);
            if (cues.Last() != "half fuel") continue;
            Assert.Equal(2.5f, flame.startSpeed, 1);
            Assert.InRange(flash.light.intensity, 0.65f, 0.85f);
        }
        // Cues before half fuel are dropped, so only the three fuel warnings must come, in this
        // order.
        Assert.Equal(new[] { "half fuel", "quarter fuel", "no fuel" }, cues.SkipWhile(c => c != "half fuel"));
        // The holder is still alive 5.8 seconds after the error and gone by 6.2, so it dies about
        // six seconds after the fuel runs out.
        Host.Run(5.8f, 0.1f);
        Assert.True(player != null);
        Host.Run(0.4f, 0.1f);
        Assert.True(player == null);
    }

    [Fact]
    public void HealthHurtsThenDiesLeavingDebrisAndItsSound()
    {
        var crate = Obj("Crate", V(0, 2, 0));
        var src = crate.AddComponent<AudioSource>();
        var health = crate.AddComponent<Health>();
        // With two hit points, one damage leaves 1/2 = 0.5, and the hurt sound plays on the
        // crate's own source.
        health.hitPoints = 2;
        health.hurtSounds = Level.Sounds("ow");
        health.deathSounds = Level.Sounds("crash");
        health.deathSounds.highPriority = true;
        health.debrisPrefab = Host.Prefab(new GameObject("Bits"));
        Host.Frame();
        health.TakeDamage(1);
        Assert.Equal(0.5f, health.getHealthPerc());
        Assert.Equal("ow", src.clip.name);
        health.TakeDamage(1);
        Host.Frame();
        // A destroyed object only equals null through the engine's == operator, which is why these
        // checks use == null instead of Assert.Null.
        Assert.True(crate == null);
        // The debris appears where the crate stood, and the high-priority crash clip plays as a
        // one-shot because the crate's source is gone.
        Near(V(0, 2, 0), Named("Bits (Clone)").position);
        Assert.Equal("crash", Named("One shot audio").audio.clip.name);
    }

    [Fact]
    public void PlayerDeathLeavesDebrisOnTheFloorBelowAndRespawns()
    {
        Level.Floor();
        Obj("Spawn", V(0, 1, 0)).AddComponent<SpawnPlayer>().playerPrefab = Level.Player();
        Host.Frame();
        var player = GameObject.FindWithTag("Player");
        // The player dies five units up at (2, 5, 0), yet the debris lands at (2, 0, 0), the floor
        // beneath it rather than the body's height.
        player.transform.position = V(2, 5, 0);
        player.GetComponent<Health>().TakeDamage(1);
        Host.Frame();
        Assert.True(player == null);
        Near(V(2, 0, 0), Named("Debris (Clone)").position);
        // The respawn waits three seconds: there is no player at 2.9 seconds, and one stands at
        // the spawn point by 3.1.
        Host.Run(2.9f);
        Assert.Null(GameObject.FindWithTag("Player"));
        Host.Run(0.2f);
        Near(V(0, 1, 0), GameObject.FindWithTag("Player").transform.position);
    }

    [Fact]
    public void FallDamageIsImpactSpeedTimesPointThree()
    {
        Level.Floor();
        // The player hits the floor at 10 units a second with 10 hit points: 10 × 0.3 = 3 damage
        // leaves 0.7.
        var player = Player(V(0, 1.5f, 0));
        var health = player.GetComponent<Health>();
        health.hitPoints = 10;
        player.GetComponent<Rigidbody>().velocity = V(0, -10, 0);
        Host.Run(0.1f);
        Assert.Equal(0.7f, health.getHealthPerc(), 3);
    }

    [Fact]
    public void PainAreaHurtsAParentsHealthOnContactAndEveryHalfSecond()
    {
        var crate = Obj("Crate");
        var health = crate.AddComponent<Health>();
        health.hitPoints = 10;
        // The collider and body sit on a child named Handle, so the pain area has to find the
        // Health on the parent.
        Level.Box<Rigidbody>(Level.Obj("Handle", O, crate.transform), V(1, 1, 1));
        // A 2-unit trigger over the 1-unit box. Contact costs 1 of 10 at once (0.9), nothing more
        // by 0.44 seconds, and another 1 by 0.54, so the damage repeats every half second.
        Level.Box<PainArea>(Obj("Spikes"), V(2, 2, 2), true).damage = 1;
        Host.Frame();
        Assert.Equal(0.9f, health.getHealthPerc(), 3);
        Host.Run(0.44f);
        Assert.Equal(0.9f, health.getHealthPerc(), 3);
        Host.Run(0.1f);
        Assert.Equal(0.8f, health.getHealthPerc(), 3);
    }

    [Fact]
    public void SpawnPlayerOnStartAndThreeSecondsAfterRespawn()
    {
        // The first frame spawns at the spawner's position. Respawn then adds a second clone after
        // three seconds and leaves the first in place.
        var spawn = Obj("Spawn", V(1, 2, 3)).AddComponent<SpawnPlayer>();
        spawn.playerPrefab = Level.Player();
        Host.Frame();
        Near(V(1, 2, 3), GameObject.FindWithTag("Player").transform.position);
        spawn.Respawn();
        Host.Run(2.9f);
        Assert.Equal(1, Count("Player (Clone)"));
        Host.Run(0.2f);
        Assert.Equal(2, Count("Player (Clone)"));
    }

    [Fact]
    public void MonitorPlayerHealthShowsTheHealthLeftForFiveSeconds()
    {
        // With four hit points, one damage makes the HUD marker show and scales it to 3/4 = 0.75
        // on x; five seconds later it hides again.
        var health = Player(O).GetComponent<Health>();
        health.hitPoints = 4;
        var marker = Level.Obj("Marker", O, Obj("HUD").transform);
        var shown = marker.AddComponent<MeshRenderer>();
        marker.AddComponent<MonitorPlayerHealth>();
        Host.Frame();
        Assert.False(shown.enabled);
        health.TakeDamage(1);
        Host.Frame();
        Assert.True(shown.enabled);
        Assert.Equal(0.75f, marker.transform.localScale.x);
        Host.Run(5);
        Assert.False(shown.enabled);
    }

    /// <summary>
    /// A camera with MouseLook plus a GUIManager holding the crosshairs, shared by the two options
    /// tests.
    /// </summary>
    static MouseLook OptionsScene()
    {
        var look = Eye(O).gameObject.AddComponent<MouseLook>();
        Obj("GUI").AddComponent<GUIManager>().crosshairs = Obj("Crosshairs").AddComponent<GUITexture>();
        return look;
    }

    [Fact]
    public void GuiManagerPausesAndSetsTheOptions()
    {
        // Sound starts on, so the toggle button reads "Sound is: On" on the first pass.
        PlayerPrefs.SetInt("soundEnabled", 1);
        var look = OptionsScene();
        var crosshairs = Object.FindObjectOfType<GUITexture>();
        // The menu is up from the first frame: time stops, and both the crosshairs and the look
        // are off.
        Host.Frame();
        Assert.Equal(0, Time.timeScale);
        Assert.False(crosshairs.enabled || look.enabled);
        Assert.Contains("Instructions", Host.texts);

        // Sliders are numbered by the order the GUI draws them in a pass: the first sets X
        // sensitivity, the second Y.
        Host.Slider(0, 20);
        Host.Slider(1, 5);
        // Clicking the button under its current label toggles sound, and the listener volume
        // follows, 0 when off and 1 when on.
        Host.Click("Sound is: On");
        Host.Frame();
        Assert.Equal(new[] { 20f, 5f }, new[] { look.sensitivityX, look.sensitivityY });
        Assert.Equal(0, AudioListener.volume);
        Host.Click("Sound is: Off");
        Host.Frame();
        Assert.Equal(1, AudioListener.volume);

        for (int i = 0; i < 7; i++) { Host.Click(i < 6 ? "Less" : "More"); Host.Frame(); }
        Host.Frame();
        Assert.Contains("Graphic Level: Fast", Host.texts);
        Host.Click("Quit Game");
        Host.Frame();
        Assert.True(Host.quit);

        Host.Click("Return to Game");
        Host.Run(0.04f);
        Assert.Equal(1, Time.timeScale);
        Assert.True(crosshairs.enabled && look.enabled);
        // With sensitivities 20 and 5 and one unit on each mouse axis, the yaw becomes 20 degrees
        // and the pitch -5, which reads as 355, since pitch runs against mouse Y.
        Host.Axis("Mouse X", 1);
        Host.Axis("Mouse Y", 1);
        Host.Frame();
        Assert.Equal(20, look.transform.rotation.eulerAngles.y, 2);
        Assert.Equal(355, look.transform.rotation.eulerAngles.x, 2);

        // Escape brings the menu back and stops time again.
        Host.Press(KeyCode.Escape);
        Host.Frame();
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void GuiOptionsSavedOnDestroyAreReadBackAfterResetLevel()
    {
        PlayerPrefs.SetInt("soundEnabled", 1);
        // The scene is registered as a level and loaded by index, so Reset Level has a level to
        // load again.
        Host.Level("options", () => OptionsScene());
        Application.LoadLevel(0);
        Host.Frame();
        var gui = Object.FindObjectOfType<GUIManager>();
        Host.Slider(0, 7);
        Host.Click("Sound is: On");
        Host.Frame();
        // Reset Level destroys the manager, which saves its options. The rebuilt scene reads back
        // sensitivity 7 and sound off, and time runs again.
        Host.Click("Reset Level");
        Host.Run(0.04f);
        Assert.True(gui == null);
        Assert.Equal(7, Object.FindObjectOfType<MouseLook>().sensitivityX);
        Assert.Equal(0, PlayerPrefs.GetInt("soundEnabled", 1));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void ClickImpulsePushesABodyWithinThreeUnits()
    {
        // The eye at the origin sees both boxes straight ahead, at 2 and 5 units. Only the near
        // one, within 3 units, gets a push of 3 along z.
        Eye(O);
        var near = Level.Box<Rigidbody>(Obj("Near", V(0, 0, 2)), V(1, 1, 1));
        var far = Level.Box<Rigidbody>(Obj("Far", V(0, 0, 5)), V(1, 1, 1));
        near.gameObject.AddComponent<ClickImpulse>();
        far.gameObject.AddComponent<ClickImpulse>();
        Host.Press(KeyCode.Mouse0);
        Host.Frame();
        Near(V(0, 0, 3), near.velocity);
        Near(O, far.velocity);
    }

    [Fact]
    public void InventoryStartsEveryLevelWithNoKeys()
    {
        // Loading the level again empties the static flags, so keys never carry over from one
        // level to the next.
        Host.Level("keys", () => Obj("Inventory").AddComponent<Inventory>());
        Application.LoadLevel(0);
        Host.Frame();
        Inventory.flags["Key1"] = 1;
        Application.LoadLevel(0);
        Host.Frame();
        Assert.Empty(Inventory.flags);
    }

    [Fact]
    public void KeyPickupTakesTheKeyWithinThreeUnits()
    {
        Eye(O);
        Level.Effects();
        Obj("Inventory").AddComponent<Inventory>();
        var lift = Obj("Lift").AddComponent<Mover>();
        var key = Level.Key("Key2", V(0, 0, 2));
        key.triggerMover = lift;
        var far = Level.Key("Key3", V(0, 0, 5));
        // The click comes a frame after setup. It takes the key two units ahead but not the one
        // five away, plays the key one-shot, places an effect where the key was and removes it,
        // and leaves the lift not resetting.
        Host.Frame();
        Host.Press(KeyCode.Mouse0);
        Host.Frame();
        Assert.Equal(1, Inventory.flags["Key2"]);
        Assert.False(Inventory.flags.ContainsKey("Key3") || lift.isResetting);
        Near(V(0, 0, 2), Named("KeyPickupFX (Clone)").position);
        Assert.Equal("key", Named("One shot audio").audio.clip.name);
        Assert.True(key == null && far != null);
    }

    [Fact]
    public void DisplayWhenPickupShowsTheKeysHeldForFiveSeconds()
    {
        Obj("Inventory").AddComponent<Inventory>();
        var display = Obj("Display").transform;
        var marks = new[] { "Cube", "Cube_001", "Torus" }.Select(n => Level.Obj(n, O, display).AddComponent<MeshRenderer>()).ToArray();
        foreach (var m in marks) m.enabled = false;
        marks[1].gameObject.AddComponent<DisplayWhenPickup>().flagName = "Key2";
        Host.Frame();
        // Setting Key1 alone lights no mark. Setting Key2, the flag this component watches, lights
        // the Cube and Cube_001 marks but not the Torus, and five seconds later a new Key3 still
        // leaves the Torus off.
        Inventory.flags["Key1"] = 1;
        Host.Frame();
        Assert.DoesNotContain(marks, m => m.enabled);
        Inventory.flags["Key2"] = 1;
        Host.Frame();
        Assert.Equal(new[] { true, true, false }, marks.Select(m => m.enabled));
        Host.Run(5);
        Inventory.flags["Key3"] = 1;
        Host.Frame();
        Assert.False(marks[2].enabled);
    }

    /// <summary>
    /// A lock at (0, 1, 8) and a door at (0, 1.5, 9), with the player at (0, 1, 0) outside its
    /// reach. The keys are set after the first frame, once the scene is running.
    /// </summary>
    static LockConsumeKeys LockScene(params string[] keys)
    {
        Level.Effects();
        Obj("Inventory").AddComponent<Inventory>();
        var consume = Level.Lock(V(0, 1, 8), Level.Door(V(0, 1.5f, 9)));
        Player(V(0, 1, 0));
        Host.Frame();
        foreach (var k in keys) Inventory.flags[k] = 1;
        return consume;
    }

    /// <summary>
    /// Moves the player and steps one frame, so the trigger enter and exit messages fire.
    /// </summary>
    static void WalkIn(Vector3 to)
    {
        GameObject.FindWithTag("Player").transform.position = to;
        Host.Frame();
    }

    [Fact]
    public void LockConsumeKeysPlacesThreeKeysAndOpensTheDoor()
    {
        var consume = LockScene("Key1", "Key2", "Key3");
        // With three keys, all three show in the lock, with three insert effects and one open
        // effect. Past two seconds the padlock is gone, and the door ends 3 units above its start,
        // at (0, 4.5, 9).
        WalkIn(V(0, 1, 8));
        Assert.True(consume.key1.gameObject.activeSelf && consume.key2.gameObject.activeSelf && consume.key3.gameObject.activeSelf);
        Assert.Equal(3, Count("KeyInLockFX (Clone)"));
        Assert.Equal(1, Count("OpenLockFX (Clone)"));
        Host.Run(2.1f);
        Assert.True(consume.padlock == null && consume.doorMover.isResetting);
        Host.Run(0.5f);
        Host.Run(2);
        Near(V(0, 4.5f, 9), consume.doorMover.transform.position);
    }

    [Fact]
    public void LockOpensNothingOnTwoKeysAndCountsKeysPlacedBefore()
    {
        // Two keys fill two slots, leave the third empty and keep the padlock. Walking out,
        // holding only Key3 and walking back completes the lock, so keys placed earlier still
        // count.
        var consume = LockScene("Key1", "Key2");
        WalkIn(V(0, 1, 8));
        Assert.False(consume.key3.gameObject.activeSelf);
        Host.Run(3);
        Assert.True(consume.padlock != null && consume.doorMover.isResetting);
        WalkIn(V(0, 1, 0));
        Inventory.flags.Clear();
        Inventory.flags["Key3"] = 1;
        WalkIn(V(0, 1, 8));
        Host.Run(3);
        Assert.True(consume.padlock == null);
        Assert.False(consume.doorMover.isResetting);
    }

    [Fact]
    public void FxSpawnsEachEffectAtAPosition()
    {
        Level.Effects();
        Host.Frame();
        FX.KeyPickup(V(1, 0, 0));
        FX.OpenLock(V(2, 0, 0));
        FX.KeyInLock(V(3, 0, 0));
        FX.Teleport(V(4, 0, 0));
        string[] names = { "KeyPickup", "OpenLock", "KeyInLock", "Teleport" };
        // Each FX call leaves a clone named after its effect at the point it was given, checked
        // here at x = 1 to 4.
        for (int i = 0; i < 4; i++) Near(V(i + 1, 0, 0), Named(names[i] + "FX (Clone)").position);
    }

    [Fact]
    public void MoverSlidesAlongItsOffsetAndBack()
    {
        var mover = Obj("Lift").AddComponent<Mover>();
        Host.Frame();
        // Trigger moves the object six units up in one second, and Reset brings it back to its
        // start in the same time.
        mover.Trigger();
        Host.Run(1);
        Near(V(0, 6, 0), mover.transform.position);
        mover.Reset();
        Host.Run(1);
        Near(O, mover.transform.position);
    }

    [Fact]
    public void MoverAutoResetsLocksOpenSelfDestructsSnapsBackRetriggersAndHums()
    {
        // Five movers, ten units apart: auto resets after one second, locking stays at its end,
        // gone destroys itself, snap jumps back on reset and hums while moving, and again starts
        // on its own and resets after one second.
        var auto = Obj("Auto").AddComponent<Mover>();
        auto.autoResetTime = 1;
        var locking = Obj("Locking", V(10, 0, 0)).AddComponent<Mover>();
        locking.locksOpenWhenComplete = true;
        var gone = Obj("Gone", V(20, 0, 0)).AddComponent<Mover>();
        gone.selfDestructs = true;
        var snap = Obj("Snap", V(30, 0, 0)).AddComponent<Mover>();
        snap.teleportReset = true;
        snap.gameObject.AddComponent<AudioSource>().clip = Level.Clip("hum", 10);
        var again = Obj("Again", V(40, 0, 0)).AddComponent<Mover>();
        again.autoTriggers = true;
        again.autoResetTime = 1;
        Host.Frame();
        foreach (var m in new[] { auto, locking, gone, snap }) m.Trigger();
        // By 0.3 seconds snap hums; by 0.9 it has stopped and gone is destroyed. After that, one
        // frame puts snap back at its start while locking ignores Reset.
        Host.Run(0.3f);
        Assert.True(snap.audio.isPlaying);
        Host.Run(0.6f);
        Assert.False(snap.audio.isPlaying);
        Assert.True(gone == null);
        locking.Reset();
        snap.Reset();
        Host.Frame();
        Near(V(30, 0, 0), snap.transform.position);
        // Both auto-reset movers are resetting by about 1.4 seconds. By 1.9 auto is home, and
        // again is no longer resetting.
        Host.Run(0.5f);
        Assert.True(auto.isResetting && again.isResetting);
        Host.Run(0.5f);
        Near(O, auto.transform.position);
        Near(V(10, 6, 0), locking.transform.position);
        Assert.False(again.isResetting);
    }

    [Fact]
    public void MoverTriggerStartsTheMoverAndSendsItBackOnLeaving()
    {
        var player = Player(V(0, 1, -10));
        var lift = Obj("Lift", V(0, 0, 10)).AddComponent<Mover>();
        var plate = Level.Box<MoverTrigger>(Obj("Plate", V(0, 1, 0)), V(2, 2, 2), true);
        plate.gameObject.AddComponent<AudioSource>();
        plate.sounds = Level.Sounds("click");
        plate.target = lift;
        plate.resetOnExit = true;
        Host.Frame();
        // Stepping on the plate starts the lift and clicks; because resetOnExit is set, stepping
        // off sends the lift back.
        WalkIn(V(0, 1, 0));
        Assert.False(lift.isResetting);
        Assert.Equal("click", plate.audio.clip.name);
        WalkIn(V(0, 1, -10));
        Assert.True(lift.isResetting);
    }

    [Fact]
    public void TeleporterMovesThePlayerFacingAwayWithEffects()
    {
        Level.Effects();
        var player = Player(V(0, 0, -10)).transform;
        Level.Box<Teleporter>(Obj("Pad"), V(2, 2, 2), true).target = Obj("Exit", V(10, 0, 0)).transform;
        Host.Frame();
        // Walking onto the pad moves the player to the exit at (10, 0, 0), turned to yaw 90 so it
        // faces +x, away from the pad, and leaves two teleport effects.
        WalkIn(O);
        Near(V(10, 0, 0), player.position);
        Assert.Equal(90, player.rotation.eulerAngles.y, 1);
        Assert.Equal(2, Count("TeleportFX (Clone)"));
    }

    [Fact]
    public void DisableChessboardDarkensTheBoardWhenDestroyed()
    {
        var board = Obj("Board").AddComponent<MeshRenderer>();
        var spot = Obj("Spot").AddComponent<Light>();
        var teleporter = Obj("Teleporter").AddComponent<Teleporter>();
        var off = Obj("Switch").AddComponent<DisableChessboard>();
        off.chessboard = board.transform;
        off.spotlight = spot;
        off.darkChessboard = new Material();
        Host.Frame();
        // Destroying the switch swaps in the dark material, turns off the spotlight and
        // deactivates the Teleporter's object, which was never assigned to the switch.
        Object.Destroy(off.gameObject);
        Host.Frame();
        Assert.Same(off.darkChessboard, board.material);
        Assert.False(spot.enabled || teleporter.gameObject.activeSelf);
    }

    [Fact]
    public void WinTriggerLoadsTheWinScene()
    {
        Player(O);
        Level.Box<WinTrigger>(Obj("Exit"), V(2, 2, 2), true);
        // The 0.04 seconds span the frame with the trigger and the next one, when the pending load
        // of the win scene takes effect.
        Host.Run(0.04f);
        Assert.Equal("win-scene", Application.loadedLevelName);
    }

    [Fact]
    public void FallAwayBridgeFallsWithinEightUnitsAndGoes()
    {
        var player = Player(V(0, 0, -10));
        var bridge = Obj("Bridge").AddComponent<FallAwayBridge>();
        // Ten units away the bridge stays put. At eight it drops below -4 within a second, and it
        // is destroyed between 4.9 and 5.1 seconds after that.
        Host.Run(1);
        Near(O, bridge.transform.position);
        WalkIn(V(0, 0, -8));
        Host.Run(1);
        Assert.True(bridge.transform.position.y < -4);
        Host.Run(3.9f);
        Assert.True(bridge != null);
        Host.Run(0.2f);
        Assert.True(bridge == null);
    }

    [Fact]
    public void ThwompDropsSixUnitsAndRisesEveryTwoSeconds()
    {
        var block = Obj("Block", V(0, 10, 0));
        var src = block.AddComponent<AudioSource>();
        block.AddComponent<Thwomp>().sounds = Level.Sounds("thud");
        // Still at 10 up to 1.9 seconds, dropped six units to 4 with a thud by 2.9, and back at 10
        // by 4.9, so the block cycles every two seconds.
        Host.Run(1.9f);
        Near(V(0, 10, 0), block.transform.position);
        Assert.Null(src.clip);
        Host.Run(1);
        Near(V(0, 4, 0), block.transform.position);
        Assert.Equal("thud", src.clip.name);
        Host.Run(2);
        Near(V(0, 10, 0), block.transform.position);
    }

    [Fact]
    public void SpiderChasesLeapsBitesAndDiesOfAge()
    {
        // The player starts ten units off with 100 hit points. Within four seconds the spider
        // reaches it, bites and logs the attack; a lifespan of 6 sends the death trigger by 6.1,
        // and the body is gone a second later.
        var health = Player(V(10, 0, 0)).GetComponent<Health>();
        health.hitPoints = 100;
        var spider = Spider(O);
        spider.lifespan = 6;
        Host.Run(4);
        Assert.True(health.getHealthPerc() < 1);
        Assert.Contains("Spider Attack!", Host.log);
        Assert.Equal("bite", spider.audio.clip.name);
        Host.Run(2.1f);
        Assert.Contains("death", Host.Triggers(spider.GetComponent<Animator>()));
        Assert.True(spider != null);
        Host.Run(1);
        Assert.True(spider == null);
    }

    [Fact]
    public void SpiderGoesHomeWhileThePlayerIsOutsideItsZone()
    {
        // The zone is 20 units away and the player starts outside it, so the spider, pushed three
        // units off, walks back to its origin and never bites.
        var zone = Level.Box<PlayerZoneTrigger>(Obj("Zone", V(20, 0, 0)), V(4, 4, 4), true);
        var health = Player(V(2, 0, 0)).GetComponent<Health>();
        var spider = Spider(O);
        spider.playerZone = zone;
        spider.lifespan = 0;
        Host.Frame();
        spider.transform.position = V(-3, 0, 0);
        Host.Run(3);
        Near(O, spider.transform.position);
        Assert.Equal(1, health.getHealthPerc());
        // The player steps out of the zone, still in reach, while the agent is off mid-leap: it goes home.
        WalkIn(V(20, 0, 0));
        while (spider.GetComponent<NavMeshAgent>().enabled) Host.Frame();
        // Three units from the zone's centre is just outside its 4-unit box, which spans x 18 to
        // 22, and within six seconds the spider is home again.
        WalkIn(V(17, 0, 0));
        Host.Run(6);
        Near(O, spider.transform.position);
    }

    [Fact]
    public void PlayerZoneTriggerTellsWhetherThePlayerIsInside()
    {
        var zone = Level.Box<PlayerZoneTrigger>(Obj("Zone"), V(4, 4, 4), true);
        Player(V(10, 0, 0));
        // A crate body also sits inside the zone, so the flag shows that only the player sets it.
        Level.Box<Rigidbody>(Obj("Crate"), V(1, 1, 1));
        Host.Frame();
        Assert.False(zone.playerIsPresent);
        WalkIn(O);
        Assert.True(zone.playerIsPresent);
        WalkIn(V(10, 0, 0));
        Assert.False(zone.playerIsPresent);
    }

    [Fact]
    public void SpiderJarHopsHarderTheCloserThePlayerIs()
    {
        // At six units the jar stays still. At four it hops, and at one it hops higher, so the
        // push grows as the player comes closer.
        Player(V(0, 0, 6));
        var jar = Obj("Jar").AddComponent<Rigidbody>();
        jar.gameObject.AddComponent<SpiderJar>();
        Host.Run(0.5f);
        Near(O, jar.velocity);
        WalkIn(V(0, 0, 4));
        float far = jar.velocity.y;
        jar.velocity = O;
        WalkIn(V(0, 0, 1));
        Host.Run(0.26f);
        Assert.True(jar.velocity.y > far && far > 0);
    }

    [Fact]
    public void JailTriggerTellsWhetherTheSpiderIsInside()
    {
        var jail = Level.Box<JailTrigger>(Obj("Jail"), V(4, 4, 4), true);
        var spider = Level.Box<Rigidbody>(Obj("Spider", V(10, 0, 0)), V(1, 1, 1)).transform;
        jail.spiderTransform = spider;
        // The jail watches the transform assigned to it, here a plain box moved in and out.
        Host.Frame();
        Assert.False(jail.spiderInside);
        spider.position = O;
        Host.Frame();
        Assert.True(jail.spiderInside);
        spider.position = V(10, 0, 0);
        Host.Frame();
        Assert.False(jail.spiderInside);
    }

    [Fact]
    public void LocksJailShutsTheDoorsOnASpiderInside()
    {
        var player = Player(V(0, 0, -10)).transform;
        var spider = Spider(V(20, 0, 0));
        var jail = Level.Box<JailTrigger>(Obj("Jail", V(20, 0, 0)), V(4, 4, 4), true);
        jail.spiderTransform = spider.transform;
        var doors = Level.Box<LocksJail>(Obj("Entry"), V(2, 2, 2), true);
        doors.jailTrigger = jail;
        doors.jailDoor1 = Obj("Door1", V(18, 0, 0)).AddComponent<Mover>();
        doors.jailDoor2 = Obj("Door2", V(22, 0, 0)).AddComponent<Mover>();
        doors.jailDoor1.autoResetTime = doors.jailDoor2.autoResetTime = 3;
        Host.Frame();
        // Passing the entry with the spider jailed shuts both doors and turns the spider's
        // controller and agent off. Even past the doors' three-second auto-reset, neither door
        // resets, and the spider stays put facing the player.
        WalkIn(O);
        Assert.False(doors.jailDoor1.isResetting || doors.jailDoor2.isResetting);
        Assert.False(spider.enabled || spider.GetComponent<NavMeshAgent>().enabled);
        Host.Run(5);
        Assert.False(doors.jailDoor1.isResetting || doors.jailDoor2.isResetting);
        Near(V(20, 0, 0), spider.transform.position);
        Near((player.position - spider.transform.position).normalized, spider.transform.forward);
    }

    [Fact]
    public void LooksAtTargetFacesThePlayerAgainAfterRespawn()
    {
        var spawn = Obj("Spawn", V(0, 0, 10)).AddComponent<SpawnPlayer>();
        spawn.playerPrefab = Level.Player();
        var looker = Obj("Statue").AddComponent<LooksAtTarget>();
        // The statue first faces the player spawned at (0, 0, 10), along +z. After that player is
        // removed and a new one respawns at (10, 0, 0) three seconds later, it turns to +x.
        Host.Frame();
        Near(V(0, 0, 1), looker.transform.forward);
        Object.Destroy(GameObject.FindWithTag("Player"));
        spawn.transform.position = V(10, 0, 0);
        spawn.Respawn();
        Host.Run(3.1f);
        Near(V(1, 0, 0), looker.transform.forward);
    }

    [Fact]
    public void OrbitParentCirclesItsParentFacingIt()
    {
        var moon = Level.Obj("Moon", V(2, 0, 0), Obj("Hub").transform).AddComponent<OrbitParent>();
        // Starting 2 units along +x from its parent at the origin, it is at (0, 0, -2) after three
        // seconds and faces the parent, along +z.
        Host.Run(3);
        Near(V(0, 0, -2), moon.transform.position, 0.05f);
        Near(V(0, 0, 1), moon.transform.forward, 0.05f);
    }

    [Fact]
    public void SpinsAroundTheWorldAxes()
    {
        var top = Obj("Top");
        top.transform.rotation = Quaternion.Euler(V(30, 0, 0));
        top.AddComponent<SpinsAround>();
        // Starting pitched 30 degrees, half a second adds 90 degrees of yaw about the world up
        // axis, 180 degrees a second, so forward matches Euler(30, 90, 0).
        Host.Run(0.5f);
        Near(Quaternion.Euler(V(30, 90, 0)) * V(0, 0, 1), top.transform.forward);
    }

    [Fact]
    public void UnparentLeavesItsParentWithRotationReset()
    {
        var parent = Obj("Parent", V(1, 0, 0));
        parent.transform.rotation = Quaternion.Euler(V(0, 90, 0));
        var child = Level.Obj("Child", V(0, 0, 2), parent.transform);
        child.AddComponent<Unparent>();
        // After one frame the child has no parent, keeps its world position (1, 0, 2), and its
        // rotation is back to identity, facing +z.
        Host.Frame();
        Assert.Null(child.transform.parent);
        Near(V(1, 0, 2), child.transform.position);
        Near(V(0, 0, 1), child.transform.forward);
    }

    [Fact]
    public void RandomImpulseGivesOnePush()
    {
        var body = Obj("Pebble").AddComponent<Rigidbody>();
        body.gameObject.AddComponent<RandomImpulse>();
        // A single frame gives a velocity whose size lies between 1 and 2.
        Host.Frame();
        Assert.InRange(body.velocity.magnitude, 1f, 2f);
    }

    [Fact]
    public void SelfDestructAfterARandomTimeInItsBounds()
    {
        var spark = Obj("Spark").AddComponent<SelfDestruct>();
        // The object is still there at 0.98 seconds and gone by 2.02.
        Host.Run(0.98f);
        Assert.True(spark != null);
        Host.Run(1.04f);
        Assert.True(spark == null);
    }

    [Fact]
    public void ColorWithStringParsesFourParts()
    {
        // Four comma-separated parts map to r, g, b and a, with spaces allowed; given only two
        // parts, the missing channels come out as 1.
        var c = pg_Util.ColorWithString("1, 0.5, 0, 1");
        Assert.Equal(new[] { 1f, 0.5f, 0f, 1f }, new[] { c.r, c.g, c.b, c.a });
        c = pg_Util.ColorWithString("1,0");
        Assert.Equal(new[] { 1f, 0f, 1f, 1f }, new[] { c.r, c.g, c.b, c.a });
    }

    [Fact]
    public void TransformArrayContains()
    {
        Transform a = Obj("A").transform, b = Obj("B").transform;
        Assert.True(PGExtensions.Contains(new[] { a }, a));
        Assert.False(PGExtensions.Contains(new[] { a }, b));
    }

    [Fact]
    public void VersionBridgeAnswersAndSetsActive()
    {
        var go = Obj("Thing");
        // SetActive changes activeSelf, and the queries report major version 4, not Pro, with
        // static batching enabled.
        pbVersionBridge.SetActive(go, false);
        Assert.False(go.activeSelf);
        Assert.True(pbVersionBridge.GetMajorVersion() == 4 && !pbVersionBridge.IsPro() && pbVersionBridge.StaticBatchingEnabled(go));
    }
}
