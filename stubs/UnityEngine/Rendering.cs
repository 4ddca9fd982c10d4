// Stand-in for the Unity engine's Camera, Renderer/MeshRenderer, Sprite and NavMeshAgent: they keep their
// settings; nothing is drawn. The agent moves straight toward its destination (no navigation mesh).
namespace UnityEngine
{
    public struct Vector4
    {
        public float x, y, z, w;

        public Vector4(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;

        // The first enabled Camera, on an object active in hierarchy, tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (Camera cam in Object.FindObjectsOfType<Camera>())
                {
                    if (cam.enabled && cam.gameObject.activeInHierarchy && cam.CompareTag("MainCamera"))
                    {
                        return cam;
                    }
                }
                return null;
            }
        }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int lightmapIndex { get; set; } = -1;
        public Vector4 lightmapScaleOffset { get; set; } = new Vector4(1f, 1f, 0f, 0f);
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Sprite : Object
    {
        public static Sprite Create(string name)
        {
            return new Sprite { name = name };
        }
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120f;
        public float stoppingDistance { get; set; }
        public bool updatePosition { get; set; } = true;
        public bool updateRotation { get; set; } = true;
        public bool hasPath { get; private set; }
        Vector3 target;

        public Vector3 destination
        {
            get { return hasPath ? target : transform.position; }
            set { SetDestination(value); }
        }

        public bool SetDestination(Vector3 target)
        {
            // Unlike Unity, whose agent computes a path on the navigation mesh and can return
            // false, this stub always succeeds and sets the path at once.
            this.target = target;
            hasPath = true;
            return true;
        }

        public void ResetPath()
        {
            hasPath = false;
        }

        // Toward the destination at speed; zero once within stoppingDistance.
        public Vector3 desiredVelocity
        {
            get
            {
                if (!hasPath || speed <= 0f)
                {
                    return Vector3.zero;
                }
                Vector3 to = target - transform.position;
                float d = to.magnitude;
                if (d <= stoppingDistance || d <= 1e-5f)
                {
                    return Vector3.zero;
                }
                return to / d * speed;
            }
        }

        internal override void EngineUpdate()
        {
            Vector3 v = desiredVelocity;
            if (v == Vector3.zero)
            {
                return;
            }
            Vector3 pos = transform.position;
            if (updatePosition)
            {
                transform.position = Vector3.MoveTowards(pos, target, speed * Time.deltaTime);
            }
            Vector3 flat = new Vector3(v.x, 0f, v.z);
            if (updateRotation && flat.magnitude > 1e-5f)
            {
                // Unlike Unity, which turns the agent at angularSpeed, this stub snaps the agent
                // to face its heading and never reads angularSpeed.
                transform.rotation = Quaternion.LookRotation(flat);
            }
        }
    }
}
