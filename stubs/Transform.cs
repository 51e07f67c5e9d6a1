// Stand-in for Unity's Transform: a parent and child hierarchy with local position, rotation and scale;
// children move and turn with their parent.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Transform : Component
    {
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos, localSc = Vector3.one;
        Quaternion localRot = Quaternion.identity;
        bool dirty = true;
        Vector3 worldPos, worldScale;
        Quaternion worldRot;

        void MarkDirty()
        {
            if (dirty) return;
            dirty = true;
            foreach (var c in children) c.MarkDirty();
        }

        void Refresh()
        {
            if (!dirty) return;
            if (_parent is null) { worldPos = localPos; worldRot = localRot; worldScale = localSc; }
            else
            {
                _parent.Refresh();
                worldRot = _parent.worldRot * localRot;
                worldPos = _parent.worldPos + _parent.worldRot * Vector3.Scale(_parent.worldScale, localPos);
                worldScale = Vector3.Scale(_parent.worldScale, localSc);
            }
            dirty = false;
        }

        public Vector3 localPosition { get => localPos; set { localPos = value; MarkDirtyForce(); } }
        public Quaternion localRotation { get => localRot; set { localRot = value.Normalized(); MarkDirtyForce(); } }
        public Vector3 localScale { get => localSc; set { localSc = value; MarkDirtyForce(); } }
        public Vector3 lossyScale { get { Refresh(); return worldScale; } }

        void MarkDirtyForce() { dirty = false; MarkDirty(); }

        public Vector3 position
        {
            get { Refresh(); return worldPos; }
            set
            {
                if (_parent is null) localPos = value;
                else
                {
                    Vector3 l = Quaternion.Inverse(_parent.rotation) * (value - _parent.position), s = _parent.lossyScale;
                    localPos = new Vector3(l.x / s.x, l.y / s.y, l.z / s.z);
                }
                MarkDirtyForce();
            }
        }

        public Quaternion rotation
        {
            get { Refresh(); return worldRot; }
            set
            {
                localRot = _parent is null ? value.Normalized() : Quaternion.Inverse(_parent.rotation) * value.Normalized();
                MarkDirtyForce();
            }
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Transform parent { get => _parent; set => SetParent(value, true); }
        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// With worldPositionStays true this stub restores only world position and rotation and
        /// leaves localScale as it was. Unity also changes localScale so that the world scale stays
        /// the same.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 p = position;
            Quaternion r = rotation;
            _parent?.children.Remove(this);
            _parent = newParent;
            newParent?.children.Add(this);
            MarkDirtyForce();
            if (worldPositionStays) { position = p; rotation = r; }
        }

        public void Translate(Vector3 translation) => Translate(translation, Space.Self);
        public void Translate(Vector3 translation, Space relativeTo) =>
            position += relativeTo == Space.Self ? rotation * translation : translation;
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z), Space.Self);
        public void Translate(float x, float y, float z, Space relativeTo) => Translate(new Vector3(x, y, z), relativeTo);

        public void Rotate(Vector3 eulers) => localRotation = localRot * Quaternion.Euler(eulers);
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void LookAt(Transform target) => LookAt(target.position);
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 dir = worldPosition - position;
            if (dir != Vector3.zero) rotation = Quaternion.LookRotation(dir, Vector3.up);
        }

        internal override Component CloneState() => new Transform { localPos = localPos, localRot = localRot, localSc = localSc };
    }
}
