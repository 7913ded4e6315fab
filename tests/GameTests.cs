/*
 * Checks rounds, spawning, music, enemy sight and death, link climbing, sounds and the HUD lookup.
 * The engine's object list, coroutines and clock are static, so the constructor clears them before
 * building and redirects the console after. Each test advances simulated time with Engine.Run,
 * then searches the printed lines or queries live objects.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test builds the example's scene anew, runs it on the engine stand-in and reads back what
/// the scripts and stand-ins print. One class, so the tests run one after another.
/// </summary>
public class GameTests {
    readonly StringWriter output = new StringWriter();
    readonly EnemyManager manager;

    public GameTests() {
        // Without this, objects and coroutines from the previous test would keep running and
        // Time.time would not start at zero.
        Engine.Clear();
        manager = Example.BuildScene();
        System.Console.SetOut(output);
    }

    string[] Lines => output.ToString().Split('\n', System.StringSplitOptions.RemoveEmptyEntries);

    [Fact]
    public void RoundsSpawnStrongerEnemiesAndScoreWhenAllAreDead() {
        Engine.Run(25);
        var enemies = Object.FindObjectsOfType<EnemyHealth>();
        Assert.Equal(7, enemies.Length);
        Assert.All(enemies, enemy => Assert.Equal(101f, enemy.currentHealth, .001f));
        Assert.Contains("Message(Clone): Round 1", Lines);
        // A line ending after the colon is the clearing write that the message coroutine makes
        // once its wait is over.
        Assert.Contains("Message(Clone): ", Lines);

        foreach (var enemy in enemies) enemy.currentHealth = 0;
        Engine.Run(3);
        Assert.Contains("Score(Clone): 100", Lines);
        Assert.Contains("Message: Round 2", Lines);
    }

    [Fact]
    public void NoSpawnsWhileThePlayerIsDead() {
        manager.playerHealth.currentHealth = 0;
        Engine.Run(10);
        // The enemy template is inactive and so never found, so an empty result means no clone
        // exists.
        Assert.Empty(Object.FindObjectsOfType<EnemyHealth>());
    }

    [Fact]
    public void LevelMusicResumesAfterTheRoundEndClip() {
        // The round-end clip is 4 s long, so at 3.9 s only it is expected to have played, and by
        // 4.1 s the level music has started.
        Engine.Run(3.9f);
        Assert.Equal(new[] { "RoundEndMusic: RoundEndMusicClip 1" }, Lines.Where(line => line.Contains("Music")));
        Engine.Run(.2f);
        Assert.Equal("LevelMusic: LevelMusicClip 1", Lines.Last(line => line.Contains("Music")));
    }

    [Fact]
    public void EnemiesRunOrScreamOnSightAndStopWhenDead() {
        Engine.Run(25);
        var enemies = Object.FindObjectsOfType<EnemyMovement>();
        Assert.Contains("Zombie sees player", Lines);
        Assert.Contains(enemies, enemy => enemy.GetComponent<NavMeshAgent>().speed == enemy.RunSpeed);
        Assert.Contains("Enemy(Clone): FoundPlayer", Lines);
        Assert.Contains(Lines, line => line.StartsWith("Enemy(Clone): scream "));

        enemies[0].GetComponent<EnemyHealth>().currentHealth = 0;
        Engine.Run(.1f);
        Assert.False(enemies[0].GetComponent<NavMeshAgent>().enabled);
    }

    [Fact]
    public void ARunnerClimbsTheLinkAndWalksOnFromItsEnd() {
        // With only the ground point left, any spawned enemy starts at (0,0,20), below the ledge.
        manager.spawnPoints = new[] { manager.spawnPoints[0] };
        manager.StartSpawnDelay = 1000;
        Engine.Run(25);
        Assert.Equal(new[] { "Enemy(Clone): Climbing", "Enemy(Clone): DoneClimbing" }, Lines.Where(line => line.Contains("Climbing")));
        var climber = Object.FindObjectOfType<EnemyMovement>().transform.position;
        // The link ends at (0,4,2): y of 4 shows the climb happened, and z below 2 shows that the
        // enemy then kept walking toward the player.
        Assert.Equal(4, climber.y);
        Assert.True(climber.z < 2);
    }

    [Fact]
    public void SoundsPlayARandomClipOfTheirArrayAndNothingFromAnEmptyOne() {
        Engine.Run(5.2f);
        var sounds = Object.FindObjectOfType<EnemySounds>();
        // Zeroing the pitch first lets the range check show that PlayScream set a new one; the
        // logged line splits into source, clip name and volume.
        sounds.GetComponent<AudioSource>().pitch = 0;
        output.GetStringBuilder().Clear();
        sounds.PlayScream();
        string[] played = Lines.Single().Split(' ');
        Assert.Equal("scream", played[1]);
        Assert.InRange(float.Parse(played[2]), .5f, 1f);
        Assert.InRange(sounds.GetComponent<AudioSource>().pitch, .75f, 1.5f);

        sounds.HurtClips = new AudioClip[0];
        sounds.PlayHurt();
        sounds.PlayDeath();
        Assert.Single(Lines);
    }

    [Fact]
    public void IdleSoundsCome10To29SecondsApart() {
        manager.StartSpawnDelay = 1000;
        var idleTimes = new System.Collections.Generic.List<float>();
        while (Time.time < 60) {
            Engine.Run(1 / 30f);
            // Both idle clips, groan and growl, begin with "gr", so each new such line marks one
            // idle sound, timed to the 1/30 s step.
            if (Lines.Count(line => line.StartsWith("Enemy(Clone): gr")) > idleTimes.Count) idleTimes.Add(Time.time);
        }
        Assert.True(idleTimes.Count > 2);
        Assert.All(idleTimes.Zip(idleTimes.Skip(1), (a, b) => b - a), gap => Assert.InRange(gap, 10, 29.1f));
    }

    [Fact]
    public void LogsThirtyFramesASecond() {
        Engine.Run(2.1f);
        var rates = Lines.Where(line => line.StartsWith("FPS: ")).Select(line => float.Parse(line.Substring(5)));
        Assert.Equal(2, rates.Count());
        Assert.All(rates, rate => Assert.Equal(30f, rate, .001f));
    }

    [Fact]
    public void HudElementIsPlacedForBothEyesWithoutASecondHudPosition() {
        Engine.Run(.1f);
        // Live objects come in creation order, so the original Message comes first and its clone
        // second.
        var copies = Object.FindObjectsOfType<Text>().Where(text => text.gameObject.name.StartsWith("Message")).ToArray();
        Assert.Equal("Message(Clone)", copies[1].gameObject.name);
        Assert.Equal(499, copies[0].transform.position.x);
        Assert.Equal(1421, copies[1].transform.position.x);
        Assert.All(copies, copy => Assert.Equal(540, copy.transform.position.y));
        Assert.Null(copies[1].GetComponent<HUDPosition>());
    }

    [Fact]
    public void HudRegistryGivesLeftAndRight() {
        Engine.Run(.1f);
        var routine = HUDSingleton.Instance.StartCoroutine<Text[]>(HUDSingleton.Instance.GetComponents<Text>("Score"));
        // The lookup coroutine runs across frames, so Value is read only after another tenth of a
        // second has let it finish.
        Engine.Run(.1f);
        Assert.Equal(new[] { "Score", "Score(Clone)" }, routine.Value.Select(text => text.gameObject.name));
    }

    [Fact]
    public void HudRegistryGivesUpOnAMissingNameAfterThreeSeconds() {
        Engine.Run(.1f);
        HUDSingleton.Instance.StartCoroutine(HUDSingleton.Instance.GetComponents<Text>("Radar"));
        Engine.Run(2.8f);
        Assert.DoesNotContain("ERROR: getUIObjects did not find -> Radar", Lines);
        // The engine catches no script exceptions, so the failed lookup's NullReferenceException
        // escapes Engine.Run between 2.9 and 3.4 s.
        Assert.Throws<System.NullReferenceException>(() => Engine.Run(.5f));
        Assert.Contains("ERROR: getUIObjects did not find -> Radar", Lines);
    }

    [Fact]
    public void HudRejectsARepeatedNameAndASecondSingleton() {
        Engine.Run(.1f);
        Assert.Throws<System.ArgumentException>(() => HUDSingleton.Instance.Register("Score", null, null));
        new GameObject("HUD2").AddComponent<HUDSingleton>();
        // The second HUDSingleton's Awake runs on the next frame, and the exception it raises
        // comes out of Engine.Run.
        Assert.Throws<System.TypeInitializationException>(() => Engine.Run(.1f));
    }
}
