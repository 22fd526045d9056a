// The host's part, as the engine would do it: builds the scenes in code, holds the keys that standard
// input names and runs the frames on the Unity stand-in of stubs/UnityEngine. Art, sounds and clips are
// blank placeholders named for what they are.
// Input: one step a line, a number of frames and the KeyCode names held during them, e.g. "60 Alpha2".
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program {
    /// <summary>
    /// BuildList has to run before LoadScene(0), because a load checks the index against the build
    /// list and only prints an error while the list is empty. LoadScene only records the index, so
    /// the title scene is built during the first Engine.Frame. Each input line replaces the held
    /// keys, and a line with only a count releases them all. A key name that is not a KeyCode, or a
    /// count that is not an integer, throws out of Main. The loop ends when input runs out or once
    /// HasQuit is set, even partway through a step.
    /// </summary>
    public static void Main() {
        BuildList();
        SceneManager.LoadScene(0);
        for (string line; !Engine.HasQuit && (line = Console.ReadLine()) != null;) {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            Engine.Hold(words.Skip(1).Select(Enum.Parse<KeyCode>).ToArray());
            for (int frames = int.Parse(words[0]); frames > 0 && !Engine.HasQuit; frames--) {
                Engine.Frame();
                // At a fixed 1/60 s a frame, this prints every half second: frame 30 prints at
                // 0.50, then frame 60 at 1.00. Each line lists every FakePhysicsActor with its
                // name and position, and then the camera's position.
                if (Time.frameCount % 30 == 0) {
                    var actors = UnityEngine.Object.FindObjectsOfType<FakePhysicsActor>()
                        .Select(a => $" | {a.gameObject.name} {Show(a.transform.position)}{(a.IsDead ? " dead" : "")}");
                    Console.WriteLine($"{Time.time:0.00}{string.Concat(actors)} | camera {Show(Camera.main.transform.position)}");
                }
            }
        }
    }

    private static string Show(Vector3 position) {
        // Only x and y are shown, to two decimals, since every object here has z = 0.
        return $"({position.x:0.00}, {position.y:0.00})";
    }

    public static void BuildList() {
        // List order sets the build indexes: TitleScreen is 0, which Main loads first, Level1 is 1
        // and Credits is 2. LoadScene(string) finds a scene by its name here.
        Engine.Scenes.Add(("TitleScreen", Title));
        Engine.Scenes.Add(("Level1", Level));
        Engine.Scenes.Add(("Credits", Credits));
    }

    private static void Title() {
        Thing("Camera", 0, 0).AddComponent<Camera>();
        new GameObject("Title").AddComponent<TitleScreen>();
        var music = new GameObject("Music");
        // Set writes a field by its name through reflection, so a field name the component lacks
        // throws when the scene is built.
        music.AddComponent<PersistentMusicSource>()
            .Set("m_musicClip", new AudioClip { name = "title music" })
            .Set("m_audioSource", music.AddComponent<AudioSource>());
    }

    private static void Credits() {
        Thing("Camera", 0, 0).AddComponent<Camera>();
        var credits = new GameObject("Credits");
        credits.AddComponent<CreditsScreen>();
        // The Animator starts its "Entry" clip on its first frame. At 60 frames a second, the 3 s
        // clip ends on the 180th frame and then sends OnAnimationFinished to the credits object.
        WithClips(credits, ("Entry", 3, "OnAnimationFinished"));
    }

    /// <summary>
    /// Lane 1: a lever opens the spikes ahead, a boost zone and a zone that hands the speed back, two
    /// short drops, the exit. Lane 2: a timed lever holds the repeating spikes open for a while, a block
    /// to push into a deep gap, the exit. Actor2 passes the spikes only if its key is held.
    /// </summary>
    private static void Level() {
        // Lane 1 stands on y = 0 and lane 2 on y = -3. Each actor's key is its own, so the two
        // lanes can be driven apart.
        Stage();
        Actor("Actor1", 0, 0, KeyCode.Alpha1);
        // The three floors step down by 0.3 at x = 9 and again at x = 10.5, which gives lane 1 its
        // two short drops.
        Floor(-1, 9, 0);
        Floor(9, 10.5f, -0.3f);
        Floor(10.5f, 40, -0.6f);
        // This lever's Animator gets no clips, so a trigger set on it plays nothing and sends no
        // end event.
        Lever<SimpleTrigger>("Lever", 2, 0, Spikes("Spikes", 3.5f, 0, false));
        Zone(4.5f, 0, SpeedModObject.EModType.ConstBoosted);
        Zone(8, 0, SpeedModObject.EModType.None);
        Exit(12, -0.6f);

        Actor("Actor2", 0, -3, KeyCode.Alpha2);
        Floor(-1, 10, -3);
        // The floor from 10 to 11 has its top at -4, a unit below the lane, and this is the gap
        // that the block fills.
        Floor(10, 11, -4);
        Floor(11, 40, -3);
        var spikes = Spikes("Repeating spikes", 6, -3, false);
        // RepeatingSpikes shares the spikes' GameObject and is handed that same TriggeredCollider
        // as its trigger, with a 1.5 s interval.
        var repeating = spikes.gameObject.AddComponent<RepeatingSpikes>().Set("m_interval", 1.5f).Set("m_trigger", spikes);
        // The repeating component becomes m_listener and the spikes themselves go into
        // m_additionalListeners.
        var lever = Lever<TimeoutTrigger>("Timed lever", 2, -3, repeating, spikes);
        lever.Set("m_indicator", lever.gameObject.AddComponent<Image>());
        // The 0.5 s "Switch" clip ends after 30 frames and then sends OnPullAnimFinished.
        // "SwitchBack" sends no event.
        lever.GetComponent<Animator>().AddClip("Switch", 0.5f, "OnPullAnimFinished");
        lever.GetComponent<Animator>().AddClip("SwitchBack", 0.5f, null);
        // The block starts at x = 8.5 on the lane. Its target sits at x = 10.5, on the gap floor
        // whose top is -4, and the gap is exactly as wide as the 1-unit block.
        Block(8.5f, -3, 10.5f, -4);
        Exit(12.5f, -3);
    }

    /// <summary>
    /// What a level holds beside its lanes: the camera, the game controller and the speech bubbles.
    /// </summary>
    public static void Stage() {
        // The camera's y of -1.5 lies midway between the lanes at 0 and -3.
        var camera = Thing("Camera", 10, -1.5f);
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraController>();
        new GameObject("GameController").AddComponent<GameController>()
            .Set("m_levelEndUISuccessPrefab", Panel("Success panel", true))
            .Set("m_levelEndUIFailurePrefab", Panel("Failure panel", false));
        // The bubble is a prefab too. Its components are created on it before it is handed over as
        // m_bubblePrefab.
        var bubble = Engine.Prefab(new GameObject("Bubble"));
        new GameObject("Bubbles").AddComponent<BubbleTextController>()
            .Set("m_bubblePrefab", bubble.AddComponent<SimpleBubbleText>()
                .Set("m_alphaGroup", bubble.AddComponent<CanvasGroup>())
                .Set("m_textToDisplay", bubble.AddComponent<Text>())
                .Set("m_scaleAnimationCurve", AnimationCurve.Linear(0, 0, 1, 1)))
            .Set("m_bubbleTextPool", new[] { "Hurry!", "Wait for me", "Is that a lever?" });
    }

    public static GameObject Thing(string name, float x, float y, string layer = "Default") {
        var thing = new GameObject(name);
        thing.transform.position = new Vector3(x, y, 0);
        // A layer name that is not in LayerMask's list gives -1.
        thing.layer = LayerMask.NameToLayer(layer);
        return thing;
    }

    /// <summary>
    /// The position is the centre of the box collider, so a box spans x ± width/2 and y ± height/2.
    /// </summary>
    public static GameObject Box(string name, float x, float y, float width, float height, string layer) {
        var box = Thing(name, x, y, layer);
        box.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        return box;
    }

    public static void Floor(float left, float right, float top) {
        // The box is 1 unit thick with its top edge at top. For Floor(-1, 9, 0), the centre is (4,
        // -0.5) and the width is 10.
        Box("Ground", (left + right) / 2, top - 0.5f, right - left, 1, LayerNameVendor.c_groundLayer);
    }

    /// <summary>
    /// A clip whose endEvent is null ends without sending anything.
    /// </summary>
    public static Animator WithClips(GameObject owner, params (string name, float length, string endEvent)[] clips) {
        var animator = owner.AddComponent<Animator>();
        foreach (var clip in clips) {
            animator.AddClip(clip.name, clip.length, clip.endEvent);
        }
        return animator;
    }

    private static AudioClip[] Sounds(string name) {
        return new[] { new AudioClip { name = name } };
    }

    public static FakePhysicsActor Actor(string name, float x, float ground, KeyCode key) {
        // The body's centre is half a unit above the ground, so the body rests on the floor.
        var actor = Thing(name, x, ground + 0.5f);
        // The two feet are children 0.2 to either side, placed exactly at ground level. A downward
        // ray from a foot on a floor's top edge meets that floor at distance 0.
        var feet = new[] { -0.2f, 0.2f }.Select(dx => {
            var foot = Thing(name + " foot", x + dx, ground);
            foot.transform.SetParent(actor.transform);
            return foot.transform;
        }).ToArray();
        // The key indicator is a separate object with no parent, so it does not move with the
        // actor.
        var indicator = new GameObject(name + " key");
        // The death particles are a prefab and are not part of the scene when it loads.
        var particles = Engine.Prefab(new GameObject("Death particles"));
        particles.AddComponent<TimerDestroyer>();
        return actor.AddComponent<FakePhysicsActor>()
            .Set("m_animator", WithClips(actor, ("Interact", 1, "OnInterruptingAnimFinished")))
            .Set("m_audioSource", actor.AddComponent<AudioSource>())
            .Set("m_groundedRayOrigin", feet)
            .Set("m_speedModKeyCode", key)
            .Set("m_keyIndicatorUI", indicator.AddComponent<SimpleKeyIndicator>()
                .Set("m_keyIcon", indicator.AddComponent<Image>())
                .Set("m_symbol", indicator.AddComponent<Text>())
                .Set("m_normalSprite", new Sprite { name = "key" })
                .Set("m_pressedSprite", new Sprite { name = "key pressed" })
                .Set("m_inactiveSprite", new Sprite { name = "key disabled" }))
            .Set("m_deathParticles", particles.AddComponent<ParticleSystem>())
            .Set("m_deathSounds", Sounds("death"))
            .Set("m_interactionSounds", Sounds("lever pull"))
            .Set("m_speedBoostSounds", Sounds("boost"));
    }

    public static T Lever<T>(string name, float x, float ground, params SimpleTriggerListener[] listeners) where T : SimpleTrigger, new() {
        // The lever is a thin box on the ActiveTrigger layer, standing on the ground.
        var lever = Box(name, x, ground + 0.5f, 0.2f, 1, LayerNameVendor.c_activeTrigger);
        return lever.AddComponent<T>()
            .Set("m_listener", listeners[0])
            .Set("m_additionalListeners", listeners.Skip(1).ToArray())
            .Set("m_animator", lever.AddComponent<Animator>());
    }

    public static TriggeredCollider Spikes(string name, float x, float ground, bool startOpen) {
        // The spikes are a thin box on the trap layer, and that box is the collider that gets
        // switched on and off.
        var spikes = Box(name, x, ground + 0.5f, 0.2f, 1, LayerNameVendor.c_trap);
        spikes.AddComponent<TriggeredSpikes>();
        return spikes.AddComponent<TriggeredCollider>()
            .Set("m_animator", WithClips(spikes, ("TriggerAnimOn", 0.3f, "OnAnimationFinishedOpen"), ("TriggerAnimOff", 0.3f, "OnAnimationFinishedClose")))
            .Set("m_colliderToDisable", spikes.GetComponent<BoxCollider2D>())
            .Set("m_startOpen", startOpen)
            .Set("m_audioSource", spikes.AddComponent<AudioSource>())
            .Set("m_enableSounds", Sounds("spikes open"))
            .Set("m_disableSounds", Sounds("spikes close"));
    }

    public static void Zone(float x, float ground, SpeedModObject.EModType type) {
        // The zone's name carries its mod type, such as "Speed zone None", which tells the two
        // zones of lane 1 apart.
        Box("Speed zone " + type, x, ground + 0.5f, 0.2f, 1, LayerNameVendor.c_trap).AddComponent<SpeedModObject>().Set("m_modType", type);
    }

    public static MovableObject Block(float x, float ground, float targetX, float targetGround) {
        var block = Box("Block", x, ground + 0.5f, 1, 1, LayerNameVendor.c_trap);
        return block.AddComponent<MovableObject>()
            .Set("m_targetPosition", Thing("Block target", targetX, targetGround + 0.5f).transform)
            .Set("m_animator", block.AddComponent<Animator>());
    }

    public static void Exit(float x, float ground) {
        Box("Exit", x, ground + 0.5f, 0.2f, 1, LayerNameVendor.c_trap).AddComponent<LevelExit>();
    }

    private static LevelEndScreen Panel(string name, bool success) {
        var panel = Engine.Prefab(new GameObject(name));
        return panel.AddComponent<LevelEndScreen>()
            .Set("m_success", success)
            .Set("m_canvas", panel.AddComponent<Canvas>())
            .Set("m_animator", WithClips(panel, ("Entry", 0.5f, "OnAnimationFinished")));
    }
}
