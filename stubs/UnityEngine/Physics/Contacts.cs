// Part of the headless Unity engine stand-in: contact messages. Bodies do not move by themselves, but when code
// moves them, colliders whose world boxes meet (one of the two with a rigidbody, their layers not ignoring each
// other) get OnTriggerEnter/Stay/Exit or OnCollisionEnter/Stay/Exit after each fixed step, as in Unity. In 2-D,
// where one of two colliders has a Rigidbody2D and one is a trigger, their boxes meeting in x and y give
// OnTriggerEnter2D/Stay2D/Exit2D (no caller needs 2-D collisions).
using System;
using System.Collections.Generic;

namespace UnityEngine.StandIn
{
    internal static class Contacts
    {
        struct Pair : IEquatable<Pair>
        {
            public Collider A, B;
            public bool Equals(Pair o) { return ReferenceEquals(A, o.A) && ReferenceEquals(B, o.B); }
            public override int GetHashCode() { return A.GetInstanceID() * 397 ^ B.GetInstanceID(); }
        }

        struct Pair2D : IEquatable<Pair2D>
        {
            public Collider2D A, B;
            public bool Equals(Pair2D o) { return ReferenceEquals(A, o.A) && ReferenceEquals(B, o.B); }
            public override int GetHashCode() { return A.GetInstanceID() * 397 ^ B.GetInstanceID(); }
        }

        static HashSet<Pair> s_Touching = new HashSet<Pair>();
        static HashSet<Pair2D> s_Touching2D = new HashSet<Pair2D>();

        static bool Meet(Bounds a, Bounds b)
        {
            Vector3 al = a.min, ah = a.max, bl = b.min, bh = b.max;
            // Only world axis-aligned boxes are compared, so shapes such as two spheres whose
            // boxes overlap only at the corners get contact messages here, though Unity, which
            // tests the real shapes, sends none.
            return al.x <= bh.x && ah.x >= bl.x && al.y <= bh.y && ah.y >= bl.y && al.z <= bh.z && ah.z >= bl.z;
        }

        /// <summary>Runs after FixedUpdate: finds the pairs that touch and sends the enter, stay and exit messages.</summary>
        public static void Step()
        {
            List<Collider> cols = new List<Collider>();
            List<Rigidbody> bodies = new List<Rigidbody>();
            List<Bounds> boxes = new List<Bounds>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.Queryable) continue;
                cols.Add(c);
                bodies.Add(c.attachedRigidbody);
                boxes.Add(c.WorldBounds());
            }
            HashSet<Pair> now = new HashSet<Pair>();
            for (int i = 0; i < cols.Count; i++)
            {
                if (bodies[i] == null) continue;
                for (int j = 0; j < cols.Count; j++)
                {
                    // A pair is kept whenever one side has any rigidbody, so OnCollision messages
                    // go out between a kinematic body and a collider without one; Unity sends
                    // collision messages only when at least one of the two bodies is
                    // non-kinematic.
                    if (i == j || bodies[i] == bodies[j] || (bodies[j] != null && j < i)) continue;
                    if (Physics.GetIgnoreLayerCollision(cols[i].gameObject.layer, cols[j].gameObject.layer)) continue;
                    if (!Meet(boxes[i], boxes[j])) continue;
                    Collider a = cols[i], b = cols[j];
                    now.Add(a.GetInstanceID() < b.GetInstanceID() ? new Pair { A = a, B = b } : new Pair { A = b, B = a });
                }
            }
            HashSet<Pair> before = s_Touching;
            s_Touching = now;
            foreach (Pair p in now) Send(p, before.Contains(p) ? "Stay" : "Enter");
            foreach (Pair p in before)
                if (!now.Contains(p) && !Object.IsNull(p.A) && !Object.IsNull(p.B)) Send(p, "Exit");
            Step2D();
        }

        static void Step2D()
        {
            List<Collider2D> cols = new List<Collider2D>();
            List<Bounds> boxes = new List<Bounds>();
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                if (!c.Queryable) continue;
                cols.Add(c);
                boxes.Add(c.WorldBounds());
            }
            HashSet<Pair2D> now = new HashSet<Pair2D>();
            for (int i = 0; i < cols.Count; i++)
            {
                Rigidbody2D body = cols[i].attachedRigidbody;
                if (body == null) continue;
                for (int j = 0; j < cols.Count; j++)
                {
                    Rigidbody2D other = cols[j].attachedRigidbody;
                    if (i == j || body == other || (other != null && j < i) || (!cols[i].isTrigger && !cols[j].isTrigger)) continue;
                    Vector3 al = boxes[i].min, ah = boxes[i].max, bl = boxes[j].min, bh = boxes[j].max;
                    if (al.x > bh.x || ah.x < bl.x || al.y > bh.y || ah.y < bl.y) continue;
                    Collider2D a = cols[i], b = cols[j];
                    now.Add(a.GetInstanceID() < b.GetInstanceID() ? new Pair2D { A = a, B = b } : new Pair2D { A = b, B = a });
                }
            }
            HashSet<Pair2D> before = s_Touching2D;
            s_Touching2D = now;
            foreach (Pair2D p in now) Send2D(p, before.Contains(p) ? "Stay2D" : "Enter2D");
            foreach (Pair2D p in before)
                if (!now.Contains(p) && !Object.IsNull(p.A) && !Object.IsNull(p.B)) Send2D(p, "Exit2D");
        }

        static void Send2D(Pair2D p, string phase)
        {
            if (!Object.IsNull(p.A) && p.A.gameObject.activeInHierarchy) Messages.Send(p.A.gameObject, "OnTrigger" + phase, p.B);
            if (!Object.IsNull(p.B) && p.B.gameObject.activeInHierarchy) Messages.Send(p.B.gameObject, "OnTrigger" + phase, p.A);
        }

        static void Send(Pair p, string phase)
        {
            bool trigger = p.A.isTrigger || p.B.isTrigger;
            Tell(p.A, p.B, trigger, phase);
            Tell(p.B, p.A, trigger, phase);
        }

        static void Tell(Collider self, Collider other, bool trigger, string phase)
        {
            if (Object.IsNull(self) || !self.gameObject.activeInHierarchy) return;
            object arg = trigger ? (object)other : new Collision { m_Collider = other };
            Messages.Send(self.gameObject, (trigger ? "OnTrigger" : "OnCollision") + phase, arg);
        }

        public static void Reset()
        {
            s_Touching = new HashSet<Pair>();
            s_Touching2D = new HashSet<Pair2D>();
        }
    }
}
