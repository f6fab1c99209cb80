/*
 * Stand-in for the Unity engine, not Unity's own code: objects, game objects, components,
 * transforms and scripts as plain C# objects, with no rendering and no physics. A transform keeps
 * its Euler angles as they are and its position as an offset from its parent's. Host plays the
 * frames.
 */
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>
        /// This stub casts the original to GameObject, so a component passed here throws
        /// InvalidCastException. Unity also accepts a component, clones its whole game object and
        /// returns the copied component.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            return Instantiate(original, ((GameObject)original).transform.position, ((GameObject)original).transform.rotation);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject clone = ((GameObject)original).Clone();
            clone.name = original.name + "(Clone)";
            clone.transform.localPosition = position;
            clone.transform.rotation = rotation;
            Host.scene.Add(clone);
            Host.Wake(clone);
            return clone;
        }

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            Host.destroyQueue.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject root = target is Component ? ((Component)target).gameObject : (GameObject)target;
            if (Host.scene.Remove(root))
            {
                Host.kept.Add(root);
            }
        }

        internal Object Copy()
        {
            return (Object)MemberwiseClone();
        }

        static bool Alive(Object obj)
        {
            return !ReferenceEquals(obj, null) && !obj.destroyed;
        }

        /// <summary>
        /// A destroyed object compares equal to null.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            return Alive(a) && Alive(b) ? ReferenceEquals(a, b) : !Alive(a) && !Alive(b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Only the very same reference counts as equal here, so a destroyed object's Equals(null)
        /// is false. Unity's Equals uses the same null-aware comparison as ==.
        /// </summary>
        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool started;

        public void Invoke(string methodName, float time)
        {
            Host.Schedule(this, methodName, null, time, 0);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Host.Schedule(this, methodName, null, time, repeatRate);
        }

        /// <summary>
        /// Runs the routine to its first yield now; a WaitForSeconds resumes it that much later,
        /// anything else on the next frame.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Host.Schedule(this, null, routine, 0, 0);
        }
    }

    public class GameObject : Object
    {
        public readonly Transform transform = new Transform();
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf = true;

        internal GameObject(string name)
        {
            this.name = name;
            transform.gameObject = this;
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public Renderer renderer
        {
            get { return GetComponent<Renderer>(); }
        }

        public Collider collider
        {
            get { return GetComponent<Collider>(); }
        }

        public Rigidbody rigidbody
        {
            get { return GetComponent<Rigidbody>(); }
        }

        internal bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component component in components)
            {
                if (component is T)
                {
                    return (T)component;
                }
            }
            return null;
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            Host.Wake(this);
        }

        /// <summary>
        /// The first active object with this name, or at this path below an object with the
        /// path's first name.
        /// </summary>
        public static GameObject Find(string name)
        {
            string[] path = name.Split(new[] { '/' }, 2);
            foreach (GameObject root in Host.Roots())
            {
                GameObject found = Search(root, path);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        static GameObject Search(GameObject gameObject, string[] path)
        {
            if (!gameObject.activeSelf)
            {
                return null;
            }
            if (gameObject.name == path[0])
            {
                Transform found = path.Length == 1 ? gameObject.transform : gameObject.transform.Find(path[1]);
                if (found != null && found.gameObject.activeInHierarchy)
                {
                    return found.gameObject;
                }
            }
            foreach (Transform child in gameObject.transform.children)
            {
                GameObject found = Search(child.gameObject, path);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Copies this object, its components and its children; the copy's scripts have not
        /// woken or started.
        /// </summary>
        internal GameObject Clone()
        {
            GameObject clone = new GameObject(name);
            clone.activeSelf = activeSelf;
            clone.transform.localPosition = transform.localPosition;
            clone.transform.eulerAngles = transform.eulerAngles;
            foreach (Component component in components)
            {
                Component copy = (Component)component.Copy();
                copy.gameObject = clone;
                if (copy is MonoBehaviour)
                {
                    ((MonoBehaviour)copy).awoken = false;
                    ((MonoBehaviour)copy).started = false;
                }
                clone.components.Add(copy);
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Clone().transform.Attach(clone.transform);
            }
            return clone;
        }
    }

    public enum Space
    {
        World,
        Self
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Vector3 eulerAngles;

        /// <summary>
        /// Setting it keeps the world position; a transform without a parent is a root of the
        /// scene.
        /// </summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                if (parentTransform != null)
                {
                    parentTransform.children.Remove(this);
                }
                else
                {
                    Host.scene.Remove(gameObject);
                }
                if (value != null)
                {
                    Attach(value);
                }
                else
                {
                    parentTransform = null;
                    Host.scene.Add(gameObject);
                }
                position = world;
            }
        }

        internal void Attach(Transform newParent)
        {
            parentTransform = newParent;
            newParent.children.Add(this);
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Quaternion rotation
        {
            get { return new Quaternion { eulerAngles = eulerAngles }; }
            set { eulerAngles = value.eulerAngles; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public int GetChildCount()
        {
            return children.Count;
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>
        /// The child at this path of names, active or not.
        /// </summary>
        public Transform Find(string name)
        {
            Transform found = this;
            foreach (string part in name.Split('/'))
            {
                found = found.children.Find(child => child.gameObject.name == part);
                if (found == null)
                {
                    return null;
                }
            }
            return found;
        }

        /// <summary>
        /// This stub adds the angles straight onto the stored Euler angles. Unity composes the new
        /// rotation with the current one, which gives other angles once more than one axis turns.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            eulerAngles += new Vector3(xAngle, yAngle, zAngle);
        }

        /// <summary>
        /// This stub ignores relativeTo, so Space.World turns the object exactly as Space.Self
        /// does. In Unity, Space.World rotates about the world axes.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo)
        {
            Rotate(xAngle, yAngle, zAngle);
        }

        public void Rotate(Vector3 eulers)
        {
            eulerAngles += eulers;
        }
    }
}
