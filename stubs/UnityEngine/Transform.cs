// A plain stand-in for the Unity engine: transforms, whose world values go through their parents.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

    public class Transform : Component, IEnumerable {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent {
            get { return parentTransform; }
            set {
                Vector3 p = position;
                Quaternion r = rotation;
                SetParentLocal(value);
                position = p;
                rotation = r;
                gameObject.AwakeTree();
            }
        }

        internal void SetParentLocal(Transform value) {
            if ((object)parentTransform != null)
                parentTransform.children.Remove(this);
            parentTransform = value;
            if ((object)value != null)
                value.children.Add(this);
        }

        Vector3 lossyScale {
            get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
        }

        public Vector3 position {
            get {
                if (parentTransform == null)
                    return localPosition;
                return parentTransform.position + parentTransform.rotation * Vector3.Scale(parentTransform.lossyScale, localPosition);
            }
            set {
                if (parentTransform == null) {
                    localPosition = value;
                    return;
                }
                Vector3 s = parentTransform.lossyScale;
                Vector3 p = Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
                localPosition = new Vector3(Div(p.x, s.x), Div(p.y, s.y), Div(p.z, s.z));
            }
        }

        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        public Quaternion rotation {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 localEulerAngles {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 forward {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }

        public void LookAt(Vector3 worldPosition) {
            Vector3 dir = worldPosition - position;
            if (dir.sqrMagnitude > 1e-10f)
                rotation = Quaternion.LookRotation(dir);
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        /// <summary>
        /// Only direct children match, by exact name. Unity's Find also follows a path such as
        /// "A/B".
        /// </summary>
        public Transform Find(string name) {
            foreach (Transform child in children)
                if (child.name == name)
                    return child;
            return null;
        }

        public Transform FindChild(string name) { return Find(name); }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
    }
}
