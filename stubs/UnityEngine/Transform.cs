// A plain stand-in for the engine: the transform hierarchy (local pose stored, world pose computed through the parents).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform par;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 lp, ls = Vector3.one;
        Quaternion lr = Quaternion.identity;

        internal Transform() { }

        public Vector3 localPosition { get { return lp; } set { lp = value; } }
        public Quaternion localRotation { get { return lr; } set { lr = value; } }
        public Vector3 localScale { get { return ls; } set { ls = value; } }
        public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return par == null ? lp : par.TransformPoint(lp); }
            set { lp = par == null ? value : par.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return par == null ? lr : par.rotation * lr; }
            set { lr = par == null ? value : Quaternion.Inverse(par.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        /// <summary>
        /// This stub multiplies the scales axis by axis and ignores every rotation, unlike Unity,
        /// whose lossyScale takes rotations into account. The two agree only when parent rotations
        /// are identity or parent scales are uniform.
        /// </summary>
        public Vector3 lossyScale { get { return par == null ? ls : Vector3.Scale(par.lossyScale, ls); } }

        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        // Setting the parent keeps the world pose.
        public Transform parent
        {
            get { return par; }
            set
            {
                Vector3 pos = position, scale = lossyScale;
                Quaternion rot = rotation;
                if (par != null) par.children.Remove(this);
                par = value;
                if (value != null) value.children.Add(this);
                position = pos; rotation = rot;
                ls = value == null ? scale : Div(scale, value.lossyScale);
            }
        }

        public Transform root { get { Transform t = this; while (t.par != null) t = t.par; return t; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        // A direct child by name.
        public Transform Find(string name) { foreach (Transform c in children) if (c.name == name) return c; return null; }
        // Children in sibling order.
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
        public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 d = worldPosition - position;
            if (d != Vector3.zero) rotation = Quaternion.LookRotation(d, worldUp);
        }

        // Euler angles in degrees, about the local axes.
        public void Rotate(float x, float y, float z) { lr = lr * Quaternion.Euler(x, y, z); }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 q = lp + lr * Vector3.Scale(ls, p);
            return par == null ? q : par.TransformPoint(q);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 q = par == null ? p : par.InverseTransformPoint(p);
            return Div(Quaternion.Inverse(lr) * (q - lp), ls);
        }
        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
        public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

        static Vector3 Div(Vector3 a, Vector3 b) { return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z); }
    }
}
