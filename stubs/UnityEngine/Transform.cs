// Stand-in for the Unity engine (UnityEngine): transforms, world values from the parent chain.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component
    {
        internal Transform par;
        internal List<Transform> kids = new List<Transform>();
        public Vector3 localPosition, localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent { get => par; set => SetParent(value); }

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            if (ReferenceEquals(p, par)) return;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            bool was = gameObject.activeInHierarchy;
            par?.kids.Remove(this);
            par = p;
            par?.kids.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                localScale = par is null ? ws : Div(ws, par.lossyScale);
            }
            bool now = gameObject.activeInHierarchy;
            if (was && !now) gameObject.Sleep();
            else if (now && !was && PlayerLoop.hold == 0) gameObject.Wake(true);
        }

        public Vector3 position
        {
            get => par is null ? localPosition : par.TransformPoint(localPosition);
            set => localPosition = par is null ? value : par.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => par is null ? localRotation : par.rotation * localRotation;
            set => localRotation = par is null ? value : Quaternion.Inverse(par.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { set => localRotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => par is null ? localScale : Vector3.Scale(par.lossyScale, localScale);
        public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }
        public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            var q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) localRotation = localRotation * q;
            else rotation = q * rotation;
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void Translate(Vector3 translation, Space relativeTo = Space.Self) =>
            position += relativeTo == Space.Self ? rotation * translation : translation;

        public int childCount => kids.Count;
        public Transform GetChild(int index) => kids[index];

        public Vector3 TransformPoint(Vector3 p)
        {
            var v = localRotation * Vector3.Scale(localScale, p) + localPosition;
            return par is null ? v : par.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (!(par is null)) p = par.InverseTransformPoint(p);
            return Div(Quaternion.Inverse(localRotation) * (p - localPosition), localScale);
        }

        static float D(float a, float b) => b == 0 ? 0 : a / b;
        static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(D(a.x, b.x), D(a.y, b.y), D(a.z, b.z));
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        /// <summary>
        /// anchoredPosition is simply the local position, and the offsets assume a centred pivot
        /// with both anchors at one point. Anchors and the parent's rect therefore play no part,
        /// unlike Unity.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        public Vector2 offsetMin
        {
            get => anchoredPosition - sizeDelta * 0.5f;
            set => Set(value, offsetMax);
        }

        public Vector2 offsetMax
        {
            get => anchoredPosition + sizeDelta * 0.5f;
            set => Set(offsetMin, value);
        }

        void Set(Vector2 min, Vector2 max)
        {
            sizeDelta = max - min;
            anchoredPosition = (min + max) * 0.5f;
        }
    }
}
