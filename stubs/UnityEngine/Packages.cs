// A plain stand-in for the Unity packages that src/ uses (UGUI, the Input System, URP's volumes,
// scene management), written for this project; it is not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        Action calls;
        public void AddListener(Action call) => calls += call;
        public void Invoke() => calls?.Invoke();
    }

    public class UnityEvent<T>
    {
        Action<T> calls;
        public void AddListener(Action<T> call) => calls += call;
        public void Invoke(T value) => calls?.Invoke(value);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Image : Graphic { }

    public class RawImage : Graphic { }

    public class Text : Graphic
    {
        public string text { get; set; }
    }

    public class Selectable : MonoBehaviour { }

    public class Button : Selectable
    {
        public UnityEvent onClick { get; } = new UnityEvent();
    }

    public class Slider : Selectable
    {
        float current;
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;
        public UnityEvent<float> onValueChanged { get; } = new UnityEvent<float>();

        // Clamped to the range; a change is announced to the listeners.
        public float value
        {
            get => current;
            set
            {
                value = Mathf.Clamp(value, minValue, maxValue);
                if (value == current) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        /// <summary>
        /// One fixed instance that can't be replaced, unlike Unity, where current can be set and is
        /// null when the scene has no EventSystem.
        /// </summary>
        public static EventSystem current { get; } = new EventSystem();
        public GameObject currentSelectedGameObject { get; private set; }
        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
    }
}

namespace UnityEngine.InputSystem
{
    public class InputActionMap
    {
        internal static readonly List<InputActionMap> all = new List<InputActionMap>();
        internal readonly List<InputAction> actions = new List<InputAction>();

        /// <summary>
        /// The name is ignored in this stub, unlike the Input System, which keeps it as the map's
        /// name.
        /// </summary>
        public InputActionMap(string name) => all.Add(this);

        public InputAction AddAction(string name)
        {
            var action = new InputAction(name);
            actions.Add(action);
            return action;
        }

        public void Enable() => actions.ForEach(a => a.Enable());
        public void Disable() => actions.ForEach(a => a.Disable());
    }

    public class InputAction
    {
        Vector2 value;
        int performedFrame = -1;

        public InputAction(string name) => this.name = name;

        public string name { get; }
        public bool enabled { get; private set; }
        public event Action<CallbackContext> performed, canceled;

        // Performed input counts for the frame that follows it.
        public bool triggered => enabled && performedFrame == Time.frameCount;

        public void Enable() => enabled = true;

        public void Disable()
        {
            enabled = false;
            value = default;
        }

        /// <summary>
        /// Only a Vector2 read returns the stored value here; any other type gives default, where
        /// the Input System reads the bound control or throws on a type mismatch.
        /// </summary>
        public T ReadValue<T>() where T : struct => (object)value is T t ? t : default;

        // The host's part: a device performs or releases the action; a disabled action does nothing.
        internal void Perform(Vector2 value)
        {
            if (!enabled) return;
            this.value = value;
            performedFrame = Time.frameCount + 1;
            performed?.Invoke(new CallbackContext(this));
        }

        internal void Release()
        {
            if (!enabled) return;
            value = default;
            canceled?.Invoke(new CallbackContext(this));
        }

        public struct CallbackContext
        {
            readonly InputAction action;
            internal CallbackContext(InputAction action) => this.action = action;
            public T ReadValue<T>() where T : struct => action.ReadValue<T>();
        }
    }
}

namespace UnityEngine.InputSystem.UI
{
    public class InputSystemUIInputModule { }
}

namespace UnityEngine.Rendering
{
    public class Volume : MonoBehaviour
    {
        public VolumeProfile profile;
    }

    public class VolumeComponent { }

    public class VolumeProfile
    {
        readonly List<VolumeComponent> components = new List<VolumeComponent>();

        /// <summary>
        /// Duplicates are allowed in this stub, unlike URP, whose Add throws when the profile
        /// already holds that component type.
        /// </summary>
        public T Add<T>() where T : VolumeComponent, new()
        {
            var component = new T();
            components.Add(component);
            return component;
        }

        public bool TryGet<T>(out T component) where T : VolumeComponent
        {
            component = components.OfType<T>().FirstOrDefault();
            return component != null;
        }

        public override string ToString() => string.Join(", ", components);
    }

    /// <summary>
    /// No range is kept here, so Override stores any value, unlike URP, where this parameter clamps
    /// to its min and max.
    /// </summary>
    public class ClampedFloatParameter
    {
        public float value;
        public bool overrideState;

        public void Override(float x)
        {
            overrideState = true;
            value = x;
        }
    }
}

namespace UnityEngine.Rendering.Universal
{
    public class Vignette : VolumeComponent
    {
        public ClampedFloatParameter intensity = new ClampedFloatParameter();
        public override string ToString() => $"Vignette intensity {intensity.value:0.##}";
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    /// <summary>Loads from the build list that the host registers, at the end of the frame.</summary>
    public static class SceneManager
    {
        internal static Scene active;
        internal static int? pending;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex >= 0 && sceneBuildIndex < Host.scenes.Count) pending = sceneBuildIndex;
            else Debug.LogError($"Scene with build index {sceneBuildIndex} couldn't be loaded: it is not in the build list.");
        }

        public static void LoadScene(string sceneName)
        {
            int index = Host.scenes.FindIndex(s => s.name == sceneName);
            if (index >= 0) LoadScene(index);
            else Debug.LogError($"Scene '{sceneName}' couldn't be loaded: it is not in the build list.");
        }
    }
}
