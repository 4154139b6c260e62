// Stand-in for Unity's UI and scene manager: the widgets keep their values, nothing is drawn.
// A scene is built by the builder that the host registers under its index in SceneManager.scenes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }

    public class Slider : MonoBehaviour
    {
        float current;

        public float value { get => current; set => current = Mathf.Clamp01(value); }
    }

    public class Toggle : MonoBehaviour
    {
        public bool isOn = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static Dictionary<int, Action> scenes = new Dictionary<int, Action>();

        /// <summary>
        /// This loads at once. Unity finishes LoadScene in the next frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            GameObject.scene.ToList().ForEach(Object.Destroy);
            scenes[sceneBuildIndex]();
        }
    }
}
