// Stand-in for the Unity engine: built-in components kept as plain state. There is no physics,
// rendering or audio; contacts reach scripts only through SendMessage from the host.
namespace UnityEngine
{
    public enum RigidbodyType2D
    {
        Dynamic,
        Kinematic
    }

    public enum ForceMode2D
    {
        Force
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public RigidbodyType2D bodyType { get; set; }
        public float gravityScale { get; set; } = 1;
        public bool freezeRotation { get; set; }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
        }

        public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode = ForceMode2D.Force)
        {
        }

        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
        {
        }
    }

    public class PhysicsMaterial2D : Object
    {
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public PhysicsMaterial2D sharedMaterial { get; set; }
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public class CircleCollider2D : Collider2D
    {
    }

    public class PolygonCollider2D : Collider2D
    {
    }

    public class Collision2D
    {
        public Collider2D collider { get; set; }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;

        /// <summary>A blank sprite is one unit square, scaled with the object.</summary>
        public Bounds bounds => new Bounds(transform.position, new Vector3(transform.localScale.x, transform.localScale.y, 0));
    }

    /// <summary>An orthographic camera; its size and pixel dimensions are fields of the stand-in.</summary>
    public class Camera : Behaviour
    {
        /// <summary>
        /// Read-only here and fixed at 5, while Unity lets orthographicSize be set.
        /// </summary>
        public float orthographicSize { get; } = 5;
        /// <summary>
        /// Fixed at 1080 by 1920 in this stub; Unity takes these from the screen or render target.
        /// </summary>
        public int pixelWidth { get; } = 1080;
        public int pixelHeight { get; } = 1920;

        /// <summary>The first enabled, active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (var go in EngineLoop.Objects())
                {
                    var camera = go.GetComponent<Camera>();
                    if (camera != null && camera.enabled && go.activeInHierarchy && go.CompareTag("MainCamera")) return camera;
                }
                return null;
            }
        }

        private float Width => orthographicSize * 2 * pixelWidth / pixelHeight;

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var p = transform.position;
            return new Vector3((position.x - p.x) / Width + 0.5f, (position.y - p.y) / (orthographicSize * 2) + 0.5f, position.z - p.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            var p = transform.position;
            return new Vector3((position.x - 0.5f) * Width + p.x, (position.y - 0.5f) * orthographicSize * 2 + p.y, position.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var v = WorldToViewportPoint(position);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }
    }

    /// <summary>A played clip counts as playing for ClipLength seconds of simulated time.</summary>
    public class Animation : Behaviour
    {
        public const float ClipLength = 0.5f;
        private string _clip;
        private float _end = -1;

        public bool isPlaying => Time.time < _end;

        public bool Play() => Play("");

        /// <summary>
        /// Returns true for any name here, while Unity returns false when the component has no such
        /// clip.
        /// </summary>
        public bool Play(string animation)
        {
            _clip = animation;
            _end = Time.time + ClipLength;
            return true;
        }

        public bool IsPlaying(string name) => isPlaying && _clip == name;

        public void Stop() => _end = -1;
    }

    /// <summary>A played system is alive for Lifetime seconds of simulated time.</summary>
    public class ParticleSystem : Component
    {
        public const float Lifetime = 1f;
        private float _end = -1;
        private bool _forceOverLifetime = true;
        private bool _collision = true;
        private float _bounce = 1;

        public Color startColor { get; set; } = Color.white;

        public ForceOverLifetimeModule forceOverLifetime => new ForceOverLifetimeModule(this);

        public CollisionModule collision => new CollisionModule(this);

        public void Play() => _end = Time.time + Lifetime;

        /// <summary>
        /// withChildren is ignored here; in Unity it also counts the child systems.
        /// </summary>
        public bool IsAlive(bool withChildren) => Time.time < _end;

        /// <summary>A view onto the system, as Unity's modules are: setting a property changes the system.</summary>
        public struct ForceOverLifetimeModule
        {
            private readonly ParticleSystem _system;

            internal ForceOverLifetimeModule(ParticleSystem system)
            {
                _system = system;
            }

            public bool enabled { get { return _system._forceOverLifetime; } set { _system._forceOverLifetime = value; } }
        }

        public struct CollisionModule
        {
            private readonly ParticleSystem _system;

            internal CollisionModule(ParticleSystem system)
            {
                _system = system;
            }

            public bool enabled { get { return _system._collision; } set { _system._collision = value; } }
            public float bounce { get { return _system._bounce; } set { _system._bounce = value; } }
        }
    }

    public class AudioClip : Object
    {
        /// <summary>
        /// Always true in this stub; Unity returns false when the clip's data fails to load.
        /// </summary>
        public bool LoadAudioData() => true;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        public void Play()
        {
        }

        public void PlayOneShot(AudioClip clip)
        {
        }

        public void Stop()
        {
        }
    }
}
