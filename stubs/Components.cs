// Stand-in for the Unity engine, which is the host of these scripts and is not on these machines:
// the components that the scripts use, 2D physics as data with no solver, rendering, particles and
// audio with no output but a log line, and the attributes.
using System;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic }

    public enum ForceMode2D { Force }

    /// <summary>
    /// A Dynamic body moves by its velocity each physics step; nothing else moves it.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public float mass = 1f;

        /// <summary>
        /// Force changes the velocity by force / mass times the physics step.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode) => velocity += force * (Time.fixedDeltaTime / mass);
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D
    {
    }

    public class PointEffector2D : Behaviour
    {
    }

    public class DistanceJoint2D : Behaviour
    {
        public Vector2 connectedAnchor;
    }

    /// <summary>
    /// collider is the part that was hit; gameObject and transform are those of the body that the
    /// part belongs to.
    /// </summary>
    public class Collision2D
    {
        public Collider2D collider;

        public Collision2D(Collider2D part)
        {
            collider = part;
        }

        public GameObject gameObject => collider.GetComponentInParent<Rigidbody2D>()?.gameObject ?? collider.gameObject;
        public Transform transform => gameObject.transform;
    }

    public class LineRenderer : Behaviour
    {
        [SerializeField] Vector3[] positions = new Vector3[0];

        public int positionCount
        {
            get => positions.Length;
            set => Array.Resize(ref positions, value);
        }

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
    }

    public class ParticleSystem : Component
    {
        [SerializeField] float shapeRadius = 1f;
        public int particleCount { get; private set; }

        /// <summary>
        /// Like Unity's, the module is a view: what is written to it is written to the system.
        /// </summary>
        public ShapeModule shape => new ShapeModule(this);
        public void Emit(int count) => particleCount += count;

        public struct ShapeModule
        {
            readonly ParticleSystem system;

            internal ShapeModule(ParticleSystem system)
            {
                this.system = system;
            }

            public float radius
            {
                get => system.shapeRadius;
                set => system.shapeRadius = value;
            }
        }
    }

    /// <summary>
    /// There is no sound device: playing and stopping are logged under the source's object name.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Debug.Log("sound " + name + " plays");
        }

        public void Stop()
        {
            isPlaying = false;
            Debug.Log("sound " + name + " stops");
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        /// <summary>
        /// The first enabled camera on an active object tagged "MainCamera".
        /// </summary>
        public static Camera main =>
            Array.Find(GameObject.FindGameObjectsWithTag("MainCamera"), g => g.GetComponent<Camera>()?.enabled == true)?.GetComponent<Camera>();
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type)
        {
        }
    }
}
