using UnityEngine;

/// <summary>
/// Walks toward the player, then screams or runs once the player is seen. Climbs off-mesh links
/// tagged "ClimbUp" by moving itself.
/// </summary>
public class EnemyMovement : MonoBehaviour {
    public float RunSpeed = 1.5f;
    public float WalkSpeed = 1f;
    public float VisionRange = 15;

    Transform player; // Reference to the player's position.
    NavMeshAgent nav; // Reference to the nav mesh agent.
    Animator anim;
    EnemySounds sounds;
    EnemyHealth health;
    bool foundPlayer;
    bool running;
    bool climbing;
    bool standingUp;

    float ClimbSpeed = 1f;

    bool walking = true;

    bool isScreamer;
    // Use this for initialization
    void Start() { }

    void Awake() {

        // Set up references.
        player = GameObject.FindGameObjectWithTag("Player").transform;
        nav = GetComponent<NavMeshAgent>();
        anim = GetComponent<Animator>();
        sounds = GetComponent<EnemySounds>();
        health = GetComponent<EnemyHealth>();

        // Decided once per instance: about 35% scream on sight instead of running.
        isScreamer = (Random.value < .35f);

        Reset();
    }

    public void Reset() {
        foundPlayer = false;
        running = false;
        walking = true;
        nav.speed = WalkSpeed;
        standingUp = false;
        climbing = false;

        nav.ResetPath();
        nav.autoTraverseOffMeshLink = true;
    }

    void Update() {
        // A dead enemy turns off its agent and skips all movement from then on.
        if (health.IsDead) {
            nav.enabled = false;
            return;
        }

        bool playerSpotted = false;
        RaycastHit hit;
        // Line of sight needs the first collider hit to be the player itself. Only a scream sets
        // foundPlayer and ends these checks.
        if (!foundPlayer && Physics.Linecast(transform.position, player.position, out hit)) {
            playerSpotted = hit.transform == player;
        }

        if (playerSpotted && Vector3.Distance(transform.position, player.position) < VisionRange) {
            Debug.Log("Zombie sees player");

            if (isScreamer) {
                startScream();
            } else {
                StartRunning();
            }
        }

        // After a scream neither flag is set, so this block no longer steers the agent.
        if (running || walking) {
            if (nav.enabled) {
                // Set the destination of the nav mesh agent to the player.
                nav.SetDestination(player.position);

                // handle climbing
                if (nav.isOnOffMeshLink) {
                    OffMeshLinkData linkData = nav.currentOffMeshLinkData;
                    // Links with other tags are left to the agent's automatic traversal.
                    bool isClimbUp = linkData.offMeshLink.tag == "ClimbUp";
                    if (!climbing && isClimbUp) {
                        // every good game dev can so easily
                        // stop the nav mesh, but keep the offmeshlink
                        // position it themselves, and animate climb up
                        // during that.
                        nav.autoTraverseOffMeshLink = false;
                        nav.speed = ClimbSpeed;

                        anim.SetTrigger("Climbing");
                        climbing = true;
                    }

                    if (climbing) {
                        // UPDATE YAW
                        Vector3 pos = transform.position;
                        transform.LookAt(new Vector3(linkData.endPos.x, pos.y, linkData.endPos.z), Vector3.up);

                        // UPDATE HEIGHT
                        transform.position = Vector3.MoveTowards(pos, new Vector3(pos.x, linkData.endPos.y, pos.z), ClimbSpeed * Time.deltaTime);
                    }

                    if (climbing && !standingUp) {
                        float remainingDist = linkData.endPos.y - transform.position.y;
                        // standingUp makes this trigger fire once per climb.
                        if (remainingDist < 3.3) { // This magic number is from start/end position
                            anim.SetTrigger("DoneClimbing");
                            standingUp = true;
                        }
                    }
                }
            }
        }
    }

    void startScream() {
        foundPlayer = true;

        anim.SetTrigger("FoundPlayer");
        walking = false;

        sounds.PlayScream();
    }

    void StartRunning() {
        nav.speed = RunSpeed;
        anim.SetTrigger("Running");
        running = true;
        walking = false;
    }

    /// <summary>
    /// Snaps to the link's end, completes the link and restores walking speed and automatic traversal.
    /// </summary>
    void DoneClimbing() {
        transform.position =  nav.currentOffMeshLinkData.endPos;
        nav.CompleteOffMeshLink();
        Reset();
    }
}
