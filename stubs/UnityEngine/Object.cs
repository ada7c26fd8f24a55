// Stand-in for the Unity engine (UnityEngine): objects, components, transforms and behaviours.
// Their life cycle (Awake, OnEnable, Start, Update, OnGUI, OnDisable, OnDestroy) is run by StandIn.Host.
using System;
using System.Collections;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool m_bIsDestroyed;

        // A destroyed object compares equal to null and is false, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool bANull = IsNull(a);
            bool bBNull = IsNull(b);
            if (bANull || bBNull)
                return bANull && bBNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object o)
        {
            return base.Equals(o);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name;
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.m_bIsDestroyed;
        }

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            Host.QueueDestroy(obj);
        }

        public static void DestroyObject(Object obj)
        {
            Destroy(obj);
        }

        /// <summary>
        /// On a child this marks its whole root as kept; Unity only warns and keeps nothing when
        /// the object is not a root.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject pObject = obj as GameObject ?? ((Component)obj).gameObject;
            pObject.transform.root.gameObject.m_bIsKeptOnLoad = true;
        }

        /// <summary>
        /// Copies a GameObject with its components and children; references inside the copy point at the copy.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)(Object)Host.Clone((GameObject)(Object)original);
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> m_listComponents = new List<Component>();
        internal bool m_bIsActiveSelf = true;
        internal bool m_bIsKeptOnLoad;
        RectTransform m_pTransform;

        public GameObject(string sName = "New Game Object")
        {
            name = sName;
            m_pTransform = new RectTransform();
            m_pTransform.m_pGameObject = this;
            Host.Register(this);
        }

        public Transform transform
        {
            get { return m_pTransform; }
        }

        public bool activeSelf
        {
            get { return m_bIsActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get { return m_bIsActiveSelf && (m_pTransform.parent == null || m_pTransform.parent.gameObject.activeInHierarchy); }
        }

        public bool active
        {
            get { return activeInHierarchy; }
        }

        public void SetActive(bool bActive)
        {
            Host.SetActive(this, bActive);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)Host.AddComponent(this, typeof(T));
        }

        public T GetComponent<T>()
        {
            if (m_pTransform is T pTransform)
                return pTransform;
            foreach (Component pComponent in m_listComponents)
            {
                if (pComponent is T pFound && !pComponent.m_bIsDestroyed)
                    return pFound;
            }
            return default(T);
        }
    }

    public class Component : Object
    {
        internal GameObject m_pGameObject;

        public GameObject gameObject
        {
            get { return m_pGameObject; }
        }

        public Transform transform
        {
            get { return m_pGameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return m_pGameObject.GetComponent<T>();
        }
    }

    /// <summary>
    /// Unlike Unity, this behaviour has no enabled flag, so it can only be turned off by
    /// deactivating its GameObject.
    /// </summary>
    public class MonoBehaviour : Component
    {
        internal bool m_bIsAwake;
        internal bool m_bIsStarted;

        /// <summary>
        /// Runs the routine to its first yield now, then a step a frame: after null one frame, after
        /// WaitForSeconds its time, after WWW until it is done.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Host.StartCoroutine(this, routine);
        }

        public void StopAllCoroutines()
        {
            Host.StopCoroutines(this);
        }
    }

    public sealed class Coroutine
    {
    }

    /// <summary>
    /// Positions ignore rotation and scale: a child's position is its parent's plus its local position.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform m_pParent;
        internal List<Transform> m_listChildren = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;

        public Transform parent
        {
            get { return m_pParent; }
        }

        public Transform root
        {
            get { return m_pParent == null ? this : m_pParent.root; }
        }

        public Vector3 position
        {
            get { return m_pParent == null ? localPosition : m_pParent.position + localPosition; }
            set { localPosition = m_pParent == null ? value : value - m_pParent.position; }
        }

        public int childCount
        {
            get { return m_listChildren.Count; }
        }

        public Transform GetChild(int nIndex)
        {
            return m_listChildren[nIndex];
        }

        /// <summary>
        /// The same parent again keeps the sibling index.
        /// </summary>
        public void SetParent(Transform pParent, bool bWorldPositionStays = true)
        {
            if (pParent == m_pParent)
                return;
            Vector3 vPosition = position;
            if (m_pParent != null)
                m_pParent.m_listChildren.Remove(this);
            m_pParent = pParent;
            if (pParent != null)
                pParent.m_listChildren.Add(this);
            if (bWorldPositionStays)
                position = vPosition;
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        public void SetSiblingIndex(int nIndex)
        {
            // A root transform keeps its place here; Unity reorders root objects within their
            // scene.
            if (m_pParent == null)
                return;
            List<Transform> listSiblings = m_pParent.m_listChildren;
            listSiblings.Remove(this);
            listSiblings.Insert(Math.Clamp(nIndex, 0, listSiblings.Count), this);
        }

        public IEnumerator GetEnumerator()
        {
            return new List<Transform>(m_listChildren).GetEnumerator();
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }
}
