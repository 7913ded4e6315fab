using UnityEngine;

/// <summary>
/// Runs endless rounds. Each round raises the enemy count and enemy health and shortens the spawn
/// delay, all compounding from the Start values.
/// </summary>
public class EnemyManager : BaseComponent {
    public PlayerHealth playerHealth; // Reference to the player's heatlh.
    public GameObject[] enemies; // EnemyPool to instantiate.
    public Transform[] spawnPoints; // List of spawn points
    public float StartSpawnDelay = 3f;
    public int StartEnemies = 5;
    public float RoundEnemyCountMultiplier = 1.4f;
    public float RoundEnemyHealthMultiplier = .01f;
    public float RoundSpawnDelayMultiplier = .92f;

    public float TimeBetweenRounds = 5f;

    public float SpawnRadius = 1.5f;

    private int round = 0;
    private int spawnedThisRound = 0;
    private float maxEnemiesThisRound;
    private float spawnDelay;
    private AudioSource roundEndMusic;
    private AudioSource levelMusic;
    private EnemyHealth[] spawnedEnemies;
    // Use this for initialization
    void Start() {
        roundEndMusic = GetGameObjectInChildren("RoundEndMusic").GetComponent<AudioSource>();
        levelMusic = GetGameObjectInChildren("LevelMusic").GetComponent<AudioSource>();

        maxEnemiesThisRound = StartEnemies;
        spawnDelay = StartSpawnDelay;

        NextRound();
    }

    /// <summary>
    /// The multipliers apply before the first round too, so round 1 has 5 × 1.4 = 7 enemies and a 3
    /// × 0.92 = 2.76 s delay.
    /// </summary>
    private void NextRound() {
        // stop spawning
        CancelInvoke("Spawn");

        // music
        StartCoroutine(playMusic());

        // reset counter
        spawnedThisRound = 0;
        round++;

        // increase difficulty
        maxEnemiesThisRound = maxEnemiesThisRound * RoundEnemyCountMultiplier;
        // The limit stays fractional, so the array is rounded up. A limit of 9.8 still allows ten
        // spawns (0 to 9 are below 9.8), and ceil gives ten slots.
        spawnedEnemies = new EnemyHealth[(int)System.Math.Ceiling(maxEnemiesThisRound)];

        spawnDelay = spawnDelay * RoundSpawnDelayMultiplier;

        // display
        UIMessageSingleton.Instance.Round(round, TimeBetweenRounds);

        // start spawning after X seconds, with updated delay
        InvokeRepeating("Spawn", TimeBetweenRounds, spawnDelay);
    }

    private System.Collections.IEnumerator playMusic() {
        levelMusic.Stop();
        roundEndMusic.Stop();
        roundEndMusic.Play();
        // Level music resumes only after the round-end clip has played once.
        yield return new WaitForSeconds(roundEndMusic.clip.length);
        levelMusic.Play();
    }

    void Spawn() {
        // If the player has no health left...
        if (playerHealth.currentHealth <= 0f) {
            // ... exit the function.
            return;
        }

        // Only enemies spawned so far are checked. The round also ends if all of them die before
        // the limit is reached. The end is noticed on the next Spawn tick.
        if (spawnedThisRound > 0) {
            bool allDead = true;
            for (int i = 0; i < spawnedThisRound; i++) {
                allDead &= spawnedEnemies[i].IsDead;
            }
            if (allDead) {
                UIScoreSingleton.Instance.Score += 100;

                NextRound();
                return;
            }
        }

        if (spawnedThisRound < maxEnemiesThisRound) {
            // Find a random index between zero and one less than the number of spawn points.
            int spawnPointIndex = Random.Range(0, spawnPoints.Length);

            // Find a random index between zero and one less than the number of enemies.
            int zombieIndex = Random.Range(0, enemies.Length);

            Vector3 position = spawnPoints[spawnPointIndex].position;
            // Jitter on x and z only, within ±SpawnRadius; height stays at the spawn point.
            position.x += Random.Range(SpawnRadius * -1, SpawnRadius);
            position.z += Random.Range(SpawnRadius * -1, SpawnRadius);

            GameObject enemy = Instantiate(enemies[zombieIndex], position, spawnPoints[spawnPointIndex].rotation) as GameObject;
            var enemyHealth = enemy.GetComponent<EnemyHealth>();

            // Round bonus
            enemyHealth.startingHealth *= 1 + (round * RoundEnemyHealthMultiplier);
            enemyHealth.currentHealth = enemyHealth.startingHealth;

            spawnedEnemies[spawnedThisRound] = enemyHealth;
            spawnedThisRound++;
        }
    }
}
