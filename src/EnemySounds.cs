/*
 * Plays randomized enemy sounds through this object's AudioSource. Each public Play method hands
 * its clip array to playRandom, which picks a random clip, volume and pitch. Update keeps calling
 * PlayIdle, so idle clips fill the silence on their own schedule.
 */
using UnityEngine;

public class EnemySounds : MonoBehaviour {
    public AudioClip[] ScreamClips;
    public AudioClip[] DeathClips;
    public AudioClip[] HurtClips;
    public AudioClip[] IdleClips;
    public AudioClip[] AttackClips;

    private float randomTimeToNextSound = 0;
    private AudioSource enemyAudio;

    // Use this for initialization
    void Start () {
        enemyAudio = GetComponent<AudioSource> ();
	}
	
	// Update is called once per frame
	void Update () {
        PlayIdle();
	}

    public void PlayScream() {
        playRandom(ScreamClips);
    }

    public void PlayDeath() {
        playRandom(DeathClips);
    }

    public void PlayHurt() {
        playRandom(HurtClips);
    }

    public void PlayIdle() {
        // An idle clip starts only when the source is silent and the wait set after the previous
        // idle clip has passed; with randomTimeToNextSound at 0 this can happen on the first
        // frame.
        if (!enemyAudio.isPlaying && Time.time > randomTimeToNextSound) {
            playRandom(IdleClips);
            // The integer overload of Random.Range excludes its maximum, so the next idle sound
            // waits 10 to 29 whole seconds.
            randomTimeToNextSound = Time.time + Random.Range(10, 30);
        }
    }

    public void PlayAttack() {
        playRandom(AttackClips);
    }

    /// <summary>
    /// A null or empty array plays nothing.
    /// </summary>
    private void playRandom(AudioClip[] src, float volLowRange = .5f, float volHighRange = 1f, float lowPitchRange = .75f, float highPitchRange = 1.5f) {
        if (src != null && src.Length > 0) {
            float vol = Random.Range(volLowRange, volHighRange);
            float pitch = Random.Range(lowPitchRange, highPitchRange);
            AudioClip clip = src[Random.Range(0, src.Length)];

            // The pitch is written to the shared source, so it stays until the next call sets it.
            enemyAudio.pitch = pitch;
            enemyAudio.PlayOneShot(clip, vol);
        }
    }
}
