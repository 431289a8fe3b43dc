// Stand-in for the Unity engine's built-in components (UnityEngine, UnityEngine.AI): camera, audio, animator,
// 3D text, canvas, sphere colliders with raycasts, sprites and the navigation agent. Nothing is rendered; sounds
// and what they do are printed.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Component
    {
        public float fieldOfView = 60f;
        public float orthographicSize = 5f;

        public static Camera main => (Camera)Engine.Find(c => c is Camera && c.CompareTag("MainCamera"));
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        double startAt = -1, endAt;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            startAt = -1;
            isPlaying = true;
            endAt = Engine.time + clip.length;
            Engine.Print("Sound: " + clip.name);
        }

        public void PlayDelayed(float delay) => startAt = Engine.time + delay;

        public void Pause()
        {
            isPlaying = false;
            Engine.Print("Sound paused: " + clip.name);
        }

        void Update()
        {
            if (startAt >= 0 && Engine.time >= startAt) Play();
            else if (isPlaying && !loop && Engine.time >= endAt) isPlaying = false;
        }
    }

    public class Animator : Component
    {
        internal string state = "";

        /// <summary>
        /// This stub only records the state name and ignores the layer and normalizedTime. Unity
        /// starts the state on that layer at that point of its timeline.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = 0f) => state = stateName;
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = new Color(1f, 1f, 1f, 1f);
        public int fontSize;
    }

    public class Canvas : Component
    {
    }

    public class Sprite : Object
    {
    }

    public class Collider : Component
    {
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        // Nearest active sphere along the ray; a ray that starts inside a sphere passes through it.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            float nearest = maxDistance;
            foreach (SphereCollider sphere in Engine.Components().OfType<SphereCollider>())
            {
                // Unity scales a sphere collider's centre and radius by its transform's scale.
                // This stub ignores scale and tests only SphereColliders.
                Vector3 toOrigin = origin - (sphere.transform.position + sphere.transform.rotation * sphere.center);
                float b = Vector3.Dot(toOrigin, d), c = Vector3.Dot(toOrigin, toOrigin) - sphere.radius * sphere.radius;
                if (c <= 0f || b * b - c < 0f) continue;
                float distance = -b - System.MathF.Sqrt(b * b - c);
                if (distance < 0f || distance > nearest) continue;
                nearest = distance;
                hitInfo.collider = sphere;
            }
            return hitInfo.collider != null;
        }
    }
}

namespace UnityEngine.AI
{
    // Walks straight to the destination at its speed and stops on it.
    public class NavMeshAgent : Component
    {
        internal float speed = 3.5f;
        Vector3? destination;

        public bool SetDestination(Vector3 target)
        {
            // This stub always returns true. Unity returns false when the destination cannot be
            // requested, for example with no NavMesh.
            destination = target;
            return true;
        }

        void Update()
        {
            if (destination == null) return;
            Vector3 target = destination.Value, position = transform.position;
            float step = speed * Time.deltaTime;
            if (Vector3.Distance(position, target) <= step)
            {
                transform.position = target;
                destination = null;
            }
            else
            {
                transform.position = position + (target - position).normalized * step;
            }
        }
    }
}
