// Stand-in for the Unity engine: the built-in components the scripts use. Nothing is drawn or heard:
// animators record their triggers, audio sources print what they would play, bodies integrate their
// forces without colliders, and the host's touch stands in for the renderer's picking.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        /// <summary>Every trigger set, in order.</summary>
        public List<string> triggers = new List<string>();

        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }
    }

    public class Rigidbody : Component
    {
        const float maxAngularVelocity = 7f;
        public Vector3 velocity = Vector3.zero;
        public Vector3 angularVelocity = Vector3.zero;
        public float drag = 0f;
        public float angularDrag = 0.05f;
        public float mass = 1f;
        public bool useGravity = true;
        public bool isKinematic;

        /// <summary>
        /// There is no board surface, so a body thrown while gravity is on lands at once on a random face:
        /// its roll becomes 0 or 180, standing in for the tumble that collisions give.
        /// </summary>
        public void AddForce(Vector3 force)
        {
            if (isKinematic)
            {
                return;
            }
            velocity = velocity + force / mass * 0.02f;
            if (useGravity)
            {
                Vector3 e = transform.rotation.eulerAngles;
                transform.rotation = Quaternion.Euler(e.x, e.y, Random.Range(0, 2) == 0 ? 0f : 180f);
            }
        }

        public void AddTorque(Vector3 torque)
        {
            if (!isKinematic)
            {
                angularVelocity = angularVelocity + torque * 0.02f;
                if (angularVelocity.magnitude > maxAngularVelocity)
                {
                    angularVelocity = angularVelocity.normalized * maxAngularVelocity;
                }
            }
        }

        internal void Integrate(float dt)
        {
            if (isKinematic || dt <= 0f)
            {
                return;
            }
            transform.position = transform.position + velocity * dt;
            velocity = velocity * Math.Max(0f, 1f - drag * dt);
            float w = angularVelocity.magnitude;
            if (w > 1e-5f)
            {
                transform.rotation = Quaternion.AngleAxis(w * dt * 57.29578f, angularVelocity) * transform.rotation;
            }
            angularVelocity = angularVelocity * Math.Max(0f, 1f - angularDrag * dt);
        }
    }

    public enum ForceMode2D
    {
        Force = 0,
        Impulse = 1
    }

    public class Rigidbody2D : Component
    {
        public Vector3 velocity = Vector3.zero;
        public float angularVelocity;

        public void AddForce(Vector3 force)
        {
            velocity = velocity + force * 0.02f;
        }

        public void AddTorque(float torque, ForceMode2D mode)
        {
            angularVelocity += mode == ForceMode2D.Impulse ? torque : torque * 0.02f;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class CapsuleCollider : Collider
    {
    }

    public class BoxCollider : Collider
    {
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    /// <summary>A named placeholder for art.</summary>
    public class Material : Object
    {
    }

    /// <summary>A named placeholder for art.</summary>
    public class Sprite : Object
    {
    }

    /// <summary>A named placeholder for a sound.</summary>
    public class AudioClip : Object
    {
    }

    /// <summary>Prints what it would play.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        private bool playing;

        public bool isPlaying
        {
            get { return playing; }
        }

        public void Play()
        {
            playing = clip != null;
            if (playing)
            {
                Debug.Log("[sound] " + clip.name + (loop ? " (loop)" : string.Empty));
            }
        }

        public void Stop()
        {
            if (playing)
            {
                Debug.Log("[sound] stop " + clip.name);
            }
            playing = false;
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            if (oneShot != null)
            {
                Debug.Log("[sound] " + oneShot.name);
            }
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.Objects)
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.EnabledFlag && go.activeInHierarchy && go.CompareTag("MainCamera"))
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        /// <summary>A plain top view: one world unit is ten pixels, the origin at the screen's centre.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return new Vector3(400f + position.x * 10f, 300f + position.z * 10f, 0f);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(transform.position, Vector3.forward);
        }
    }

    public static class Input
    {
        public static Vector3 mousePosition
        {
            get { return Engine.touched != null ? Camera.main.WorldToScreenPoint(Engine.touched.transform.position) : Vector3.zero; }
        }

        /// <summary>True for the one frame after the host's touch.</summary>
        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && Engine.touchFrame == Engine.frame;
        }
    }

    public static class Physics
    {
        /// <summary>Hits the object the host touched, standing in for the renderer's picking.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            GameObject go = Engine.touched;
            if (Engine.touchFrame != Engine.frame || go == null || !go.activeInHierarchy)
            {
                return false;
            }
            hitInfo.transform = go.transform;
            hitInfo.collider = go.GetComponent<Collider>();
            hitInfo.point = go.transform.position;
            return true;
        }
    }
}
