/*
 * Scene switcher that finds JScene components under its own object on Awake, keys them by
 * GameObject name and keeps only one active at a time. ChangeScene deactivates the current scene,
 * activates the target and records it as JScene.Current, which the target's OnEnable also sets.
 * Start switches to StartScene when a subclass has set it.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using UnityEngine;
using Zensator;

namespace Zensator
{
    public class JSceneManager : MonoBehaviour
    {
        public static JSceneManager Instance;
        
        public IDictionary<string, JScene> Scenes { get { return _scenes; } }
        public JScene ActiveScene { get { return JScene.Current; } set { JScene.Current = value; } }
        public JScene StartScene { get { return _startScene; } }

        /// <summary>
        /// Keys are GameObject names, so scenes sharing a name overwrite one another and the last
        /// one found wins.
        /// </summary>
        public IDictionary<string, JScene> _scenes = new Dictionary<string, JScene>();
        protected JScene _startScene = null;

        public void Awake()
        {
            Instance = this;

            collect_scenes();
        }

        public virtual void Start()
        {
            if ( StartScene != null )
            {
                _ = ChangeScene(StartScene).WrapErrors();
            }
        }

        public void AddScene(JScene scene)
        {
            _scenes[scene.Name] = scene;
        }

        public void RemoveScene(JScene scene)
        {
            if (null == scene)
                return;

            _scenes.TryRemove(scene.Name);
            Destroy(scene.gameObject);
        }

        public JScene FindScene(string key)
        {
            JScene scene;
            _scenes.TryGetValue(key, out scene);
            return scene;
        }

        public JScene GetFirstScene()
        {
            return _scenes.Values.FirstOrDefault();
        }

        protected void collect_scenes()
        {
            // Passing true includes inactive children, so scenes deactivated in the editor are
            // still found.
            var scenes = GetComponentsInChildren<JScene>(true);
            foreach (var scene in scenes)
            {
                AddScene(scene);
            }

            foreach (var scene in _scenes.Values)
            {
                // Every found scene except StartScene is deactivated. When StartScene is null, all
                // of them are.
                if (StartScene != scene)
                    scene.gameObject.SetActive(false);

            }
        }

        public async Task<bool> ChangeScene(
            string scene_name,
            System.Action fun_changed = null,
            System.Action<float> fun_progress = null,
            bool use_fade = false)
        {
            return await ChangeScene(FindScene(scene_name),
                fun_changed, fun_progress, use_fade);
        }

        public async Task<bool> ChangeScene<T>(
            System.Action fun_changed = null,
            System.Action<float> fun_progress = null,
            bool use_fade = false) where T : JScene
        {
            // Looks the scene up by class name, so this finds only scenes whose GameObject is
            // named after their type.
            return await ChangeScene(typeof(T).Name,
              fun_changed, fun_progress, use_fade);
        }

        public async Task<bool> ChangeScene(
            JScene scene,
            System.Action fun_changed = null,
            System.Action<float> fun_progress = null,
            bool use_fade = false)
        {
            // A name that FindScene cannot resolve arrives here as null, and it is logged as an
            // error.
            if (null == scene)
            {
                JLogger.WriteError($"NULL scene");
                return false;
            }

            // Asking for the scene that is already active re-activates its object and returns
            // false, without calling fun_changed.
            if (ActiveScene == scene)
            {
                ActiveScene.gameObject.SetActive(true);
                return false;
            }

            // Deactivating first runs the old scene's OnDisable before the new scene's OnEnable.
            if (ActiveScene != null)
                ActiveScene.gameObject.SetActive(false);
            ActiveScene = scene;
            if (scene != null)
                scene.gameObject.SetActive(true);

            // This is the only path that returns true, after a real switch.
            fun_changed?.Invoke();
            return true;
        }
    }
}
