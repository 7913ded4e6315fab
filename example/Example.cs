/*
 * Creates the game's one scene in code: global and viewer objects, a HUD with Message and Score
 * text elements, a tagged player on the ledge, a climb link, an inactive enemy template, and an
 * enemy manager handed the player's health, that template and two spawn points. Main builds it and
 * lets the engine run thirty simulated seconds, while the tests call BuildScene themselves after
 * clearing the engine.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: builds the one scene that Unity's scene file would hold and runs its frames.
/// </summary>
public static class Example {
    /// <summary>
    /// Player on a ledge 4 m up; enemies spawn 20 m out, on the ledge or below it, where they climb
    /// an off-mesh link tagged "ClimbUp". Returns the scene's EnemyManager.
    /// </summary>
    public static EnemyManager BuildScene() {
        // A fixed seed makes every build draw the same random sequence, so runs of the scene
        // repeat.
        Random.InitState(1);
        new GameObject("Global").AddComponent<Global>();
        new GameObject("GvrViewer").AddComponent<GvrViewer>();

        var hud = new GameObject("HUD");
        hud.AddComponent<HUDSingleton>();
        hud.AddComponent<UIMessageSingleton>();
        hud.AddComponent<UIScoreSingleton>();
        foreach (var name in new[] { "Message", "Score" }) {
            var element = new GameObject(name);
            element.transform.parent = hud.transform;
            element.AddComponent<RectTransform>().rect = new Rect { width = 400, height = 100 };
            element.AddComponent<Text>();
            var position = element.AddComponent<HUDPosition>();
            position.X = .5f;
            position.Y = name == "Message" ? .5f : .9f;
            position.HorizontalHandle = HorizontalHandle.Center;
            position.VerticalHandle = VerticalHandle.Center;
        }

        // The tag lets the player be found with FindGameObjectWithTag, and the sphere collider,
        // radius .5 by default, lets a Physics.Linecast hit it.
        var player = new GameObject("Player");
        player.tag = "Player";
        player.transform.position = new Vector3(0, 4, 0);
        var playerHealth = player.AddComponent<PlayerHealth>();
        player.AddComponent<SphereCollider>();

        // An agent latches onto this link once it comes within .5 m of (0,0,3), and crossing it
        // puts the agent at (0,4,2), on the ledge.
        var link = new GameObject("ClimbUpLink");
        link.tag = "ClimbUp";
        var offMeshLink = link.AddComponent<OffMeshLink>();
        offMeshLink.startTransform = Point("LinkStart", new Vector3(0, 0, 3));
        offMeshLink.endTransform = Point("LinkEnd", new Vector3(0, 4, 2));

        var enemy = new GameObject("Enemy");
        // While inactive, the template gets no Awake, Start or Update and is skipped by
        // FindObjectsOfType and FindGameObjectWithTag.
        enemy.SetActive(false);
        enemy.AddComponent<EnemyHealth>();
        enemy.AddComponent<NavMeshAgent>();
        enemy.AddComponent<Animator>();
        enemy.AddComponent<AudioSource>();
        var sounds = enemy.AddComponent<EnemySounds>();
        sounds.ScreamClips = new[] { new AudioClip("scream", 2) };
        sounds.IdleClips = new[] { new AudioClip("groan", 2), new AudioClip("growl", 3) };
        enemy.AddComponent<EnemyMovement>();
        enemy.AddComponent<SphereCollider>();

        var manager = new GameObject("EnemyManager").AddComponent<EnemyManager>();
        foreach (var music in new[] { "RoundEndMusic", "LevelMusic" }) {
            var child = new GameObject(music);
            child.transform.parent = manager.transform;
            // Round-end music lasts 4 s and level music 120 s; these lengths decide how long each
            // source reports isPlaying after Play.
            child.AddComponent<AudioSource>().clip = new AudioClip(music + "Clip", music == "LevelMusic" ? 120 : 4);
        }
        manager.playerHealth = playerHealth;
        manager.enemies = new[] { enemy };
        manager.spawnPoints = new[] { Point("GroundSpawn", new Vector3(0, 0, 20)), Point("LedgeSpawn", new Vector3(20, 4, 0)) };
        return manager;
    }

    static Transform Point(string name, Vector3 position) {
        var point = new GameObject(name);
        point.transform.position = position;
        return point.transform;
    }

    static void Main() {
        BuildScene();
        Engine.Run(30);
    }
}
