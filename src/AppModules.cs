/*
 * Builds the app at startup by cloning one prefab per enabled DB module entry, in priority order,
 * and positioning each clone relative to this object's transform. A module is kept when its own
 * platform check passes or one of its implementations does. The supported implementation's prefab
 * is used when there is one. Loading runs in a coroutine that reports progress through
 * initProgress and can yield one frame per module. When the loop ends it clears the per-type
 * component cache and raises OnAllModulesLoaded. GetInstance then searches this object's children
 * for a component type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace Vellatix {
    public class AppModules : MonoBehaviour {
        private static Action _OnAllModulesLoaded;
        public static event Action OnAllModulesLoaded {
            add { _OnAllModulesLoaded += value;}
            remove { _OnAllModulesLoaded -= value;}
        }
        public bool initOnStart;
        public bool asyncInit;
        public bool initLog;

        private static AppModules _instance;
        private static readonly Dictionary<Type, Component> _instanceCache = new Dictionary<Type, Component>();
        
        public static AppModules instance { get { return _instance;} }
        public static float initProgress { get; private set;}
        
        private void Awake() {
            CheckInit(false);
        }

        private void Start() {
            CheckInit(true);
        }

        /// <summary>
        /// Awake and Start both call this, and only the one matching initOnStart continues. For
        /// example, with initOnStart false, the Awake call proceeds and the Start call returns at
        /// once.
        /// </summary>
        private void CheckInit(bool isStart) {
            if (isStart != initOnStart) {
                return;
            }
            
            // Only an object that MonoBehaviourUtils.CheckGlobalInstance accepts into _instance
            // goes on to load modules.
            if (!MonoBehaviourUtils.CheckGlobalInstance(this, ref _instance)) {
                return;
            }

            if (initLog) {
                Debug.Log("Init from " + (isStart ? "Start" : "Awake"));
            }

            StartCoroutine(C_Initialize());
        }
        
        private IEnumerator C_Initialize() {
            initProgress = 0f;
            
            if (initLog) {
                Debug.Log("Init async: " + asyncInit);
            }
            
            // A module is kept when it is enabled and is supported itself or has a supported
            // implementation. The kept modules are then ordered by priority.
            var modules = DB.GetItems<AppModuleInfo>()
                .Where(m => m.enabled && (m.Supported() || m.HasSupportedImplementation()))
                .ToArraySorted(i => i.priority);
            
            if (initLog) {
                Debug.Log("Supported app modules: " + modules.PrintAll());
            }
            
            // Real time measures wall-clock load cost, while Time.time shows how much game time
            // passed when frames were yielded.
            var loadTime = Time.realtimeSinceStartup;
            var initTime = Time.time;
            
            for (var i = 0; i < modules.Length; ++i) {
                var moduleInfo = modules[i];
                var itemTime = Time.realtimeSinceStartup;
                
                // The prefab comes from the first supported implementation when one exists, yet
                // the clone takes the module entry's name.
                var moduleItem = moduleInfo.GetSupportedImplementationOrSelf();
                var prefab = moduleItem.LoadPrefab();
                
                var module = prefab.Clone();
                module.name = moduleInfo.name;
                
                module.transform.ResetPRS(transform);
                
                if (initLog) {
                    Debug.LogFormat("{0} init time: {1:0.00} ms", moduleInfo.name, ElapsedMilliseconds(itemTime));
                }

                initProgress = Mathf.InverseLerp(0, modules.Length, i + 1);
                if (asyncInit) {
                    // Without asyncInit nothing yields, so every module is created inside the
                    // StartCoroutine call itself.
                    yield return 0;
                }
            }
            
            // Results from GetInstance calls made before the modules existed, including cached
            // nulls, are dropped so later lookups search again.
            _instanceCache.Clear();
            initProgress = 1f;
            
            if (initLog) {
                Debug.LogFormat("AppModules init time: {0:0.00} sec", ElapsedSeconds(loadTime));
                Debug.LogFormat("AppModules init game time: {0:0.00} sec", Time.time - initTime);
                Debug.LogFormat("Total GameObjects: {0}", transform.GetComponentsInChildren<Transform>(true).Length);
                Debug.LogFormat("Total Components: {0}", transform.GetComponentsInChildren<Component>(true).Length);
                Debug.LogFormat("Total DB prefabs: {0}", transform.GetComponentsInChildren<DBResource>(true).Length);
            }
            
            _OnAllModulesLoaded.SafeInvoke();
        }

        private static float ElapsedSeconds(float from) {
            return Time.realtimeSinceStartup - from;
        }
        
        private static float ElapsedMilliseconds(float from) {
            return ElapsedSeconds(from) * 1000;
        }

        /// <summary>
        /// The first call for a type searches _instance's children and caches the result, even when
        /// it is null. If _instance is null nothing is cached and null is returned.
        /// </summary>
        public static T GetInstance<T>() where T: Component {
            var type = typeof(T);
            Component component;
            if (!_instanceCache.TryGetValue(type, out component) && _instance != null) {
                component = _instance.GetComponentInChildren<T>();
                _instanceCache.Add(type, component);
            }
            return (T)component;
        }

    }
}
