// Stand-in for what the Unity player does around the scripts (not a Unity name): the frame loop, scene building
// and loading, the Inspector's serialized fields, coroutines, input, and the device's settings. The example and
// the tests drive the scripts through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace StandIn
{
    public static class Host
    {
        class Routine
        {
            public MonoBehaviour m_pOwner;
            public IEnumerator m_pSteps;
            public float m_fResumeTime;
        }

        static List<GameObject> s_listObjects = new List<GameObject>();
        static List<MonoBehaviour> s_listBehaviours = new List<MonoBehaviour>();
        static List<Object> s_listToDestroy = new List<Object>();
        static List<Routine> s_listRoutines = new List<Routine>();
        static List<AsyncOperation> s_listLoads = new List<AsyncOperation>();
        static List<MonoBehaviour> s_listWaitingForScene;
        static Dictionary<string, Action> s_dicScenes = new Dictionary<string, Action>();
        static HashSet<KeyCode> s_setNextKeys = new HashSet<KeyCode>();
        static Dictionary<Tuple<Type, string>, MethodInfo> s_dicMethods = new Dictionary<Tuple<Type, string>, MethodInfo>();

        /// <summary>
        /// Every line printed by Debug and by the stand-ins, since the last Reset.
        /// </summary>
        public static List<string> Lines = new List<string>();
        public static HashSet<string> InstalledPackages = new HashSet<string>();
        public static string ActiveScene { get; private set; } = string.Empty;
        public static bool Echo = true;

        static Host()
        {
            PersistentDataPath = Path.Combine(Path.GetTempPath(), "unity-stand-in");
        }

        public static string PersistentDataPath
        {
            get { return Application.s_sPersistentDataPath; }
            set
            {
                Directory.CreateDirectory(value);
                Application.s_sPersistentDataPath = value;
                PlayerPrefs.Unload();
            }
        }

        public static string BundleIdentifier
        {
            get { return Application.s_sBundleIdentifier; }
            set { Application.s_sBundleIdentifier = value; }
        }

        public static bool IsDebugBuild
        {
            get { return Debug.isDebugBuild; }
            set { Debug.isDebugBuild = value; }
        }

        public static void SetScreenSize(int nWidth, int nHeight)
        {
            Screen.width = nWidth;
            Screen.height = nHeight;
        }

        public static void Print(string sLine)
        {
            Lines.Add(sLine);
            if (Echo)
                Console.WriteLine(sLine);
        }

        /// <summary>
        /// Registers a scene's builder, for SceneManager's loads.
        /// </summary>
        public static void AddScene(string sName, Action pBuild)
        {
            s_dicScenes[sName] = pBuild;
        }

        /// <summary>
        /// Loads a scene now: what was not kept with DontDestroyOnLoad goes, then the builder makes the scene's
        /// objects and sets their fields as the Inspector would; their Awake and OnEnable run after it.
        /// </summary>
        public static void OpenScene(string sName, Action pBuild = null, bool bIsAdditive = false)
        {
            if (pBuild != null)
                AddScene(sName, pBuild);
            if (!bIsAdditive)
            {
                foreach (GameObject pObject in s_listObjects.ToArray())
                {
                    if (pObject.transform.parent == null && !pObject.m_bIsKeptOnLoad)
                        DestroyNow(pObject);
                }
                ActiveScene = sName;
            }
            Print("SceneManager: loaded " + sName + (bIsAdditive ? " (additive)" : ""));
            Action pBuilder;
            if (!s_dicScenes.TryGetValue(sName, out pBuilder))
                return;
            s_listWaitingForScene = new List<MonoBehaviour>();
            try
            {
                pBuilder();
            }
            finally
            {
                List<MonoBehaviour> listWaiting = s_listWaitingForScene;
                s_listWaitingForScene = null;
                foreach (MonoBehaviour pBehaviour in listWaiting)
                {
                    if (pBehaviour && pBehaviour.gameObject.activeInHierarchy)
                        Wake(pBehaviour);
                }
            }
        }

        /// <summary>
        /// Unloads everything (every object, routine, pending load, key and line) and drops PlayerPrefs' memory.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject pObject in s_listObjects.ToArray())
            {
                if (pObject.transform.parent == null)
                    DestroyNow(pObject);
            }
            s_listToDestroy.Clear();
            s_listRoutines.Clear();
            s_listLoads.Clear();
            s_dicScenes.Clear();
            s_setNextKeys.Clear();
            Input.s_setKeysDown.Clear();
            InstalledPackages.Clear();
            Lines.Clear();
            ActiveScene = string.Empty;
            Time.time = 0;
            PlayerPrefs.Unload();
        }

        public static void PressKey(KeyCode eKey)
        {
            s_setNextKeys.Add(eKey);
        }

        public static GameObject Find(string sName)
        {
            return s_listObjects.FirstOrDefault(o => o.name == sName);
        }

        public static List<Component> Components(GameObject pObject)
        {
            List<Component> list = new List<Component> { pObject.transform };
            list.AddRange(pObject.m_listComponents);
            return list;
        }

        /// <summary>
        /// Clicks the object's Button; an exception in a listener is logged, as Unity's event system does.
        /// </summary>
        public static bool Click(GameObject pObject)
        {
            Button pButton = pObject ? pObject.GetComponent<Button>() : null;
            if (!pButton || !pObject.activeInHierarchy)
                return false;
            Guard(() => pButton.onClick.Invoke());
            return true;
        }

        /// <summary>
        /// Drags across the object from one screen point to another, one drag event a frame.
        /// </summary>
        public static void Drag(GameObject pObject, Vector2 vFrom, Vector2 vTo, int nFrames = 5)
        {
            PointerEventData pData = new PointerEventData { position = vFrom };
            foreach (IBeginDragHandler pHandler in pObject.m_listComponents.OfType<IBeginDragHandler>())
                Guard(() => pHandler.OnBeginDrag(pData));
            for (int i = 1; i <= nFrames; i++)
            {
                RunFrame();
                pData.position = Vector2.LerpUnclamped(vFrom, vTo, (float)i / nFrames);
                foreach (IDragHandler pHandler in pObject.m_listComponents.OfType<IDragHandler>())
                    Guard(() => pHandler.OnDrag(pData));
            }
            RunFrame();
            foreach (IEndDragHandler pHandler in pObject.m_listComponents.OfType<IEndDragHandler>())
                Guard(() => pHandler.OnEndDrag(pData));
        }

        /// <summary>
        /// One frame: keys pressed since the last frame are down, Start runs for new behaviours, then Update,
        /// the coroutines and OnGUI; destroys and scene loads take effect at its end.
        /// </summary>
        public static void RunFrame(float fDeltaTime = 1f / 60f)
        {
            // Unlike Unity, this frame never calls FixedUpdate or LateUpdate, so scripts that rely
            // on those messages do nothing here.
            Time.deltaTime = fDeltaTime;
            Time.time += fDeltaTime;
            Input.s_setKeysDown = s_setNextKeys;
            s_setNextKeys = new HashSet<KeyCode>();

            foreach (MonoBehaviour pBehaviour in s_listBehaviours.ToArray())
            {
                if (IsRunning(pBehaviour) && !pBehaviour.m_bIsStarted)
                {
                    pBehaviour.m_bIsStarted = true;
                    // An IEnumerator Start is only invoked here, and the enumerator it returns is
                    // never stepped, so none of its body runs; Unity runs such a Start as a
                    // coroutine.
                    Call(pBehaviour, "Start");
                }
            }
            CallStarted("Update");
            StepRoutines();
            CallStarted("OnGUI");

            foreach (Object pObject in s_listToDestroy.ToArray())
                DestroyNow(pObject);
            s_listToDestroy.Clear();
            foreach (AsyncOperation pLoad in s_listLoads.ToArray())
            {
                if (!pLoad.allowSceneActivation)
                    continue;
                s_listLoads.Remove(pLoad);
                OpenScene(pLoad.m_sScene, null, pLoad.m_bIsAdditive);
                pLoad.isDone = true;
            }
            Input.s_setKeysDown = new HashSet<KeyCode>();
        }

        public static void RunFrames(int nFrames, float fDeltaTime = 1f / 60f)
        {
            for (int i = 0; i < nFrames; i++)
                RunFrame(fDeltaTime);
        }

        /// <summary>
        /// Runs frames until the condition holds, at most fSeconds of real time (for requests in flight).
        /// </summary>
        public static bool RunUntil(Func<bool> pCondition, float fSeconds = 10f)
        {
            DateTime tEnd = DateTime.Now.AddSeconds(fSeconds);
            while (!pCondition())
            {
                if (DateTime.Now > tEnd)
                    return false;
                RunFrame();
                Thread.Sleep(2);
            }
            return true;
        }

        internal static void Register(GameObject pObject)
        {
            s_listObjects.Add(pObject);
        }

        static Component NewComponent(GameObject pObject, Type pType)
        {
            Component pComponent = (Component)Activator.CreateInstance(pType);
            pComponent.m_pGameObject = pObject;
            pComponent.name = pObject.name;
            pObject.m_listComponents.Add(pComponent);
            if (pComponent is MonoBehaviour pBehaviour)
                s_listBehaviours.Add(pBehaviour);
            return pComponent;
        }

        internal static Component AddComponent(GameObject pObject, Type pType)
        {
            Component pComponent = NewComponent(pObject, pType);
            // Public arrays stay null here, while Unity's serializer gives them an empty array.
            CreateSerializedFields(pComponent);
            MonoBehaviour pBehaviour = pComponent as MonoBehaviour;
            if (pBehaviour != null)
            {
                if (s_listWaitingForScene != null)
                    s_listWaitingForScene.Add(pBehaviour);
                else if (pObject.activeInHierarchy)
                    Wake(pBehaviour);
            }
            return pComponent;
        }

        /// <summary>
        /// As Unity's serializer: null public fields of UnityEvent, List and [Serializable] class types get a value.
        /// </summary>
        static void CreateSerializedFields(Component pComponent)
        {
            foreach (FieldInfo pField in pComponent.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                Type t = pField.FieldType;
                bool bIsList = t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
                bool bIsSerializable = t.IsClass && Attribute.IsDefined(t, typeof(SerializableAttribute)) && t.Assembly != typeof(object).Assembly
                                       && !typeof(Object).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null;
                if (pField.GetValue(pComponent) == null && (typeof(UnityEvent).IsAssignableFrom(t) || bIsList || bIsSerializable))
                    pField.SetValue(pComponent, Activator.CreateInstance(t));
            }
        }

        static void Wake(MonoBehaviour pBehaviour)
        {
            if (!pBehaviour.m_bIsAwake)
            {
                pBehaviour.m_bIsAwake = true;
                Call(pBehaviour, "Awake");
            }
            Call(pBehaviour, "OnEnable");
        }

        static List<GameObject> Hierarchy(GameObject pObject)
        {
            List<GameObject> list = new List<GameObject> { pObject };
            foreach (Transform pChild in pObject.transform.m_listChildren)
                list.AddRange(Hierarchy(pChild.gameObject));
            return list;
        }

        internal static void SetActive(GameObject pObject, bool bActive)
        {
            if (pObject.m_bIsActiveSelf == bActive)
                return;
            List<GameObject> listObjects = Hierarchy(pObject);
            List<bool> listWasActive = listObjects.Select(o => o.activeInHierarchy).ToList();
            pObject.m_bIsActiveSelf = bActive;
            for (int i = 0; i < listObjects.Count; i++)
            {
                if (listObjects[i].activeInHierarchy == listWasActive[i])
                    continue;
                foreach (MonoBehaviour pBehaviour in listObjects[i].m_listComponents.OfType<MonoBehaviour>().ToArray())
                {
                    if (s_listWaitingForScene != null && s_listWaitingForScene.Contains(pBehaviour))
                        continue;
                    if (bActive)
                        Wake(pBehaviour);
                    else if (pBehaviour.m_bIsAwake)
                        Call(pBehaviour, "OnDisable");
                }
            }
        }

        internal static void QueueDestroy(Object pObject)
        {
            s_listToDestroy.Add(pObject);
        }

        static void DestroyNow(Object pObject)
        {
            if (pObject == null)
                return;
            GameObject pGameObject = pObject as GameObject;
            if (pGameObject == null)
            {
                Component pComponent = (Component)pObject;
                DestroyComponent(pComponent);
                pComponent.gameObject.m_listComponents.Remove(pComponent);
                return;
            }
            foreach (Transform pChild in pGameObject.transform.m_listChildren.ToArray())
                DestroyNow(pChild.gameObject);
            foreach (Component pComponent in pGameObject.m_listComponents.ToArray())
                DestroyComponent(pComponent);
            pGameObject.transform.SetParent(null, false);
            pGameObject.transform.m_bIsDestroyed = true;
            pGameObject.m_bIsDestroyed = true;
            s_listObjects.Remove(pGameObject);
        }

        static void DestroyComponent(Component pComponent)
        {
            MonoBehaviour pBehaviour = pComponent as MonoBehaviour;
            if (pBehaviour != null && pBehaviour.m_bIsAwake)
            {
                if (pBehaviour.gameObject.activeInHierarchy)
                    Call(pBehaviour, "OnDisable");
                Call(pBehaviour, "OnDestroy");
            }
            pComponent.m_bIsDestroyed = true;
            s_listBehaviours.Remove(pBehaviour);
        }

        internal static void QueueLoad(AsyncOperation pOperation)
        {
            s_listLoads.Add(pOperation);
        }

        /// <summary>
        /// Copies public fields; a UnityEvent starts empty, and references into the copied hierarchy are remapped.
        /// </summary>
        internal static GameObject Clone(GameObject pOriginal)
        {
            Dictionary<Object, Object> dicCopies = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject pCopy = CloneObject(pOriginal, null, dicCopies);
            pCopy.name = pOriginal.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in dicCopies.Where(p => p.Key is Component).ToArray())
            {
                foreach (FieldInfo pField in pair.Key.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                    pField.SetValue(pair.Value, CopyValue(pField.GetValue(pair.Key), dicCopies));
            }
            if (pCopy.activeInHierarchy)
            {
                // Every behaviour in the copy is woken, including those on children whose own
                // active flag is off; Unity gives no Awake or OnEnable to objects that are
                // inactive in the hierarchy.
                foreach (GameObject pObject in Hierarchy(pCopy))
                {
                    foreach (MonoBehaviour pBehaviour in pObject.m_listComponents.OfType<MonoBehaviour>().ToArray())
                        Wake(pBehaviour);
                }
            }
            return pCopy;
        }

        static GameObject CloneObject(GameObject pOriginal, Transform pParent, Dictionary<Object, Object> dicCopies)
        {
            GameObject pCopy = new GameObject(pOriginal.name);
            pCopy.m_bIsActiveSelf = pOriginal.m_bIsActiveSelf;
            RectTransform pFrom = (RectTransform)pOriginal.transform;
            RectTransform pTo = (RectTransform)pCopy.transform;
            pTo.SetParent(pParent, false);
            pTo.localPosition = pFrom.localPosition;
            pTo.localScale = pFrom.localScale;
            pTo.rotation = pFrom.rotation;
            pTo.sizeDelta = pFrom.sizeDelta;
            dicCopies[pOriginal] = pCopy;
            dicCopies[pFrom] = pTo;
            foreach (Component pComponent in pOriginal.m_listComponents)
                dicCopies[pComponent] = NewComponent(pCopy, pComponent.GetType());
            foreach (Transform pChild in pFrom.m_listChildren)
                CloneObject(pChild.gameObject, pTo, dicCopies);
            return pCopy;
        }

        static object CopyValue(object pValue, Dictionary<Object, Object> dicCopies)
        {
            Object pUnityObject = pValue as Object;
            if (!ReferenceEquals(pUnityObject, null))
                return dicCopies.TryGetValue(pUnityObject, out Object pCopy) ? pCopy : pUnityObject;
            if (pValue is UnityEvent)
                return Activator.CreateInstance(pValue.GetType());
            if (pValue is IList pList && pValue.GetType().IsGenericType)
            {
                IList pListCopy = (IList)Activator.CreateInstance(pValue.GetType());
                foreach (object pItem in pList)
                    pListCopy.Add(CopyValue(pItem, dicCopies));
                return pListCopy;
            }
            // A Serializable class instance or any other reference is returned as is, so the copy
            // shares it with the original, while Unity gives the copy its own instance.
            return pValue;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour pOwner, IEnumerator pSteps)
        {
            if (!pOwner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + pOwner.name + "' is inactive!");
                return null;
            }
            Routine pRoutine = new Routine { m_pOwner = pOwner, m_pSteps = pSteps };
            if (Step(pRoutine))
                s_listRoutines.Add(pRoutine);
            return new Coroutine();
        }

        internal static void StopCoroutines(MonoBehaviour pOwner)
        {
            s_listRoutines.RemoveAll(r => r.m_pOwner == pOwner);
        }

        static bool Step(Routine pRoutine)
        {
            try
            {
                if (!pRoutine.m_pSteps.MoveNext())
                    return false;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return false;
            }
            WaitForSeconds pWait = pRoutine.m_pSteps.Current as WaitForSeconds;
            if (pWait != null)
                pRoutine.m_fResumeTime = Time.time + pWait.m_fSeconds;
            return true;
        }

        static void StepRoutines()
        {
            foreach (Routine pRoutine in s_listRoutines.ToArray())
            {
                if (!pRoutine.m_pOwner || !pRoutine.m_pOwner.gameObject.activeInHierarchy)
                {
                    s_listRoutines.Remove(pRoutine);
                    continue;
                }
                object pWaitingOn = pRoutine.m_pSteps.Current;
                // Only WWW and WaitForSeconds are waited on; any other yielded value, such as a
                // Coroutine or IEnumerator, resumes after one frame, while Unity waits for a
                // yielded coroutine to finish.
                if (pWaitingOn is WWW pRequest && !pRequest.isDone)
                    continue;
                if (pWaitingOn is WaitForSeconds && Time.time < pRoutine.m_fResumeTime)
                    continue;
                if (!Step(pRoutine))
                    s_listRoutines.Remove(pRoutine);
            }
        }

        static bool IsRunning(MonoBehaviour pBehaviour)
        {
            return pBehaviour && pBehaviour.m_bIsAwake && pBehaviour.gameObject.activeInHierarchy;
        }

        static void CallStarted(string sMethod)
        {
            foreach (MonoBehaviour pBehaviour in s_listBehaviours.ToArray())
            {
                if (IsRunning(pBehaviour) && pBehaviour.m_bIsStarted)
                    Call(pBehaviour, sMethod);
            }
        }

        /// <summary>
        /// Calls a message method (public or not, declared on the type or a base) and logs what it throws.
        /// </summary>
        static void Call(MonoBehaviour pBehaviour, string sMethod)
        {
            Tuple<Type, string> pKey = Tuple.Create(pBehaviour.GetType(), sMethod);
            MethodInfo pMethod;
            if (!s_dicMethods.TryGetValue(pKey, out pMethod))
            {
                for (Type t = pKey.Item1; t != typeof(MonoBehaviour) && pMethod == null; t = t.BaseType)
                    pMethod = t.GetMethod(sMethod, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                s_dicMethods[pKey] = pMethod;
            }
            if (pMethod != null)
                Guard(() => pMethod.Invoke(pBehaviour, null));
        }

        static void Guard(Action pAction)
        {
            try
            {
                pAction();
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
