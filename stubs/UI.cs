// Stand-in for the Unity engine: the UI, event system and scene manager members that the scripts in src/ call.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        internal readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Color color { get; set; } = Color.white;
        public float fillAmount { get; set; } = 1;
        public Sprite sprite { get; set; }
    }

    public class RawImage : Component
    {
        public Color color { get; set; } = Color.white;
    }

    public class Button : Component
    {
        public UnityEvent onClick { get; set; } = new UnityEvent();

        /// <summary>
        /// A clone gets its own empty onClick.
        /// </summary>
        internal override Component Clone()
        {
            Button copy = (Button)base.Clone();
            copy.onClick = new UnityEvent();
            return copy;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();

        public bool IsPointerOverGameObject() => Engine.pointerOverUI;

        public bool IsPointerOverGameObject(int pointerId) => Engine.pointerOverUI;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.activeScene };

        /// <summary>
        /// Loads the scene at the end of the frame; an index with no scene is logged and nothing is loaded.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            if (Engine.scenes.ContainsKey(sceneBuildIndex))
            {
                Engine.sceneToLoad = sceneBuildIndex;
            }
            else
            {
                Debug.Log("Scene with build index " + sceneBuildIndex + " couldn't be loaded");
            }
        }
    }
}
