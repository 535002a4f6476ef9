// Stand-in for the Unity engine, written for this project since Unity can't run here: 2D physics
// components as plain data holders. There is no physics engine: a simulated Dynamic Rigidbody2D moves by
// its velocity and gravity each fixed step; contacts and triggers are delivered by UnityHost.Contact/Trigger.
using System;

namespace UnityEngine
{
    public enum RigidbodyType2D
    {
        Dynamic = 0,
        Kinematic = 1
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        public bool simulated = true;
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;

        private bool moving;
        private Vector2 moveTarget;

        public bool isKinematic
        {
            get { return bodyType == RigidbodyType2D.Kinematic; }
            set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        }

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        // Lands on the next fixed step.
        public void MovePosition(Vector2 target)
        {
            moveTarget = target;
            moving = true;
        }

        // One fixed step: a pending MovePosition lands (and is the step's whole move); else a Dynamic
        // body takes velocity += gravity * gravityScale * dt, then position += velocity * dt.
        // Kinematic bodies move only by MovePosition; rotation is not simulated.
        private void FixedUpdate()
        {
            if (!simulated)
            {
                return;
            }
            float dt = Time.fixedDeltaTime;
            if (moving)
            {
                moving = false;
                position = moveTarget;
                return;
            }
            if (bodyType != RigidbodyType2D.Dynamic)
            {
                return;
            }
            velocity += Physics2D.gravity * gravityScale * dt;
            position += velocity * dt;
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = new Vector2[0];

        // One path: path 0 is points.
        public Vector2[] GetPath(int index)
        {
            if (index != 0)
            {
                throw new ArgumentOutOfRangeException("index");
            }
            return (Vector2[])points.Clone();
        }
    }

    // A contact as one side sees it: gameObject and collider are the other side's.
    public class Collision2D
    {
        private readonly GameObject other;
        private readonly Collider2D otherCollider;

        internal Collision2D(GameObject other, Collider2D otherCollider)
        {
            this.other = other;
            this.otherCollider = otherCollider;
        }

        public GameObject gameObject
        {
            get { return other; }
        }

        public Transform transform
        {
            get { return other.transform; }
        }

        public Collider2D collider
        {
            get { return otherCollider; }
        }
    }

    public static partial class UnityHost
    {
        // OnCollisionEnter2D(Collision2D) to a's components (the collision names b and b's Collider2D),
        // then to b's (naming a).
        public static void Contact(GameObject a, GameObject b)
        {
            Collide(a, b, "OnCollisionEnter2D");
        }

        // OnTriggerEnter2D(Collider2D) to a's components with b's collider, then to b's with a's.
        public static void Trigger(GameObject a, GameObject b)
        {
            Collider2D ca = ColliderOf(a);
            Collider2D cb = ColliderOf(b);
            a.SendMessage("OnTriggerEnter2D", cb, SendMessageOptions.DontRequireReceiver);
            b.SendMessage("OnTriggerEnter2D", ca, SendMessageOptions.DontRequireReceiver);
        }

        private static void Collide(GameObject a, GameObject b, string message)
        {
            Collider2D ca = ColliderOf(a);
            Collider2D cb = ColliderOf(b);
            a.SendMessage(message, new Collision2D(b, cb), SendMessageOptions.DontRequireReceiver);
            b.SendMessage(message, new Collision2D(a, ca), SendMessageOptions.DontRequireReceiver);
        }

        // An object without a Collider2D (scene content not written) gets a blank BoxCollider2D first.
        private static Collider2D ColliderOf(GameObject go)
        {
            Collider2D c = OwnComponent<Collider2D>(go);
            if (c == null)
            {
                c = go.AddComponent<BoxCollider2D>();
            }
            return c;
        }
    }
}
