// Stand-in for the Unity engine's sound, screen text, navigation, animation and physics, not Unity:
// each prints or computes just what the scripts look at.
using System.Collections;
using System.Linq;

namespace UnityEngine {
    public class AudioClip : Object {
        public float length;
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    /// <summary>Prints each sound it plays; isPlaying until the last clip has run its length.</summary>
    public class AudioSource : Behaviour {
        public AudioClip clip;
        public float pitch = 1;
        float playingUntil = -1;

        public bool isPlaying => Time.time < playingUntil;
        public void Play() { PlayOneShot(clip, 1); }
        public void Stop() { playingUntil = -1; }

        public void PlayOneShot(AudioClip clip, float volume) {
            playingUntil = Time.time + clip.length;
            Debug.Log(gameObject.name + ": " + clip.name + " " + volume);
        }
    }

    /// <summary>Prints a changed trigger; its animation event of that name follows next frame.</summary>
    public class Animator : Behaviour {
        string lastTrigger;

        public void SetTrigger(string name) {
            if (name == lastTrigger) return;
            lastTrigger = name;
            Debug.Log(gameObject.name + ": " + name);
            Engine.StartCoroutine(this, animationEvent(name));
        }

        IEnumerator animationEvent(string name) {
            yield return null;
            gameObject.SendMessage(name);
        }
    }

    public class OffMeshLink : Component {
        public Transform startTransform, endTransform;
    }

    public struct OffMeshLinkData {
        public OffMeshLink offMeshLink;
        public Vector3 endPos;
    }

    /// <summary>
    /// Walks straight at its destination in x/z. Near a link's start it is on the link, and crosses
    /// it on the next frame if autoTraverseOffMeshLink is set; else it waits for CompleteOffMeshLink.
    /// </summary>
    public class NavMeshAgent : Behaviour {
        public float speed;
        public bool autoTraverseOffMeshLink = true;
        Vector3? destination;
        OffMeshLink link;
        bool waiting;

        public bool isOnOffMeshLink => link != null;
        public OffMeshLinkData currentOffMeshLinkData =>
            new OffMeshLinkData { offMeshLink = link, endPos = link.endTransform.position };

        public void SetDestination(Vector3 target) { destination = target; }
        public void ResetPath() { destination = null; }
        public void CompleteOffMeshLink() { link = null; waiting = false; }

        void Update() {
            if (link != null) {
                waiting |= !autoTraverseOffMeshLink;
                if (!waiting) {
                    transform.position = link.endTransform.position;
                    link = null;
                }
                return;
            }
            if (destination == null) return;
            Vector3 pos = transform.position, target = destination.Value;
            transform.position = Vector3.MoveTowards(pos, new Vector3(target.x, pos.y, target.z), speed * Time.deltaTime);
            link = FindObjectsOfType<OffMeshLink>()
                .FirstOrDefault(l => Vector3.Distance(l.startTransform.position, transform.position) < .5f);
        }
    }

    public class SphereCollider : Component {
        public float radius = .5f;
    }

    public struct RaycastHit {
        public Transform transform;
    }

    public static class Physics {
        /// <summary>The nearest sphere the segment crosses, leaving out one that holds the start.</summary>
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo) {
            hitInfo = new RaycastHit();
            Vector3 d = end - start;
            float nearest = float.MaxValue;
            foreach (var sphere in Object.FindObjectsOfType<SphereCollider>()) {
                Vector3 centre = sphere.transform.position;
                if (Vector3.Distance(start, centre) <= sphere.radius) continue;
                float t = System.Math.Clamp(Vector3.Dot(centre - start, d) / Vector3.Dot(d, d), 0, 1);
                if (t < nearest && Vector3.Distance(start + d * t, centre) <= sphere.radius) {
                    nearest = t;
                    hitInfo.transform = sphere.transform;
                }
            }
            return hitInfo.transform != null;
        }
    }
}

namespace UnityEngine.UI {
    /// <summary>Stands for the screen: prints what it shows.</summary>
    public class Text : Behaviour {
        public string text {
            set { Debug.Log(gameObject.name + ": " + value); }
        }
    }
}
