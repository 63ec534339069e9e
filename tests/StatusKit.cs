using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

namespace Launcher.Tests
{
    /// <summary>Builds the status bar's and quick settings' objects as their scenes hold them.</summary>
    public abstract class StatusKit : SceneKit
    {
        private static readonly Dictionary<string, GameObject> sRoots = new Dictionary<string, GameObject>();

        protected StatusKit()
        {
            sRoots.Clear();
        }

        /// <summary>As SceneKit's Make, but it also finds the roots held inactive here (GameObject.Find does not).</summary>
        protected static new GameObject Make(string path, params Type[] scripts)
        {
            string root = path.Split('/')[0];
            if (GameObject.Find(root) == null && sRoots.TryGetValue(root, out GameObject hidden) && hidden != null)
            {
                Transform t = hidden.transform;
                foreach (string name in path.Split('/').Skip(1))
                {
                    Transform child = t.Find(name);
                    if (child == null)
                    {
                        child = new GameObject(name).transform;
                        child.SetParent(t);
                    }
                    t = child;
                }
                foreach (Type script in scripts)
                {
                    t.gameObject.AddComponent(script);
                }
                return t.gameObject;
            }
            return SceneKit.Make(path, scripts);
        }

        protected static new T Add<T>(string path) where T : Component
        {
            return Make(path, typeof(T)).GetComponent<T>();
        }

        protected static Sprite NewSprite()
        {
            return Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0f, 0f), 100f);
        }

        protected static Sprite[] NewSprites(int count)
        {
            return Enumerable.Range(0, count).Select(i => NewSprite()).ToArray();
        }

        protected static Image Img(string path)
        {
            return Make(path, typeof(Image)).GetComponent<Image>();
        }

        protected static Text Txt(string path)
        {
            return Make(path, typeof(Text)).GetComponent<Text>();
        }

        /// <summary>A root held inactive, so serialized fields can be set before Awake.</summary>
        protected static GameObject Hidden(string root)
        {
            GameObject go = Make(root);
            go.SetActive(false);
            sRoots[root] = go;
            return go;
        }

        /// <summary>The settings label a hover handler shows: settingsTextTr with its "Text" child.</summary>
        protected static Transform Label(string path)
        {
            Txt(path + "/Text");
            return Make(path).transform;
        }

        /// <summary>Controller3Dof, whose hover sound every settings button plays.</summary>
        protected static void Controllers()
        {
            GameObject root = Hidden("Controllers");
            Controller3Dof c = Add<Controller3Dof>("Controllers/Controller3Dof");
            Set(c, "audioSource", Make("Controllers/Controller3Dof", typeof(AudioSource)).GetComponent<AudioSource>());
            Set(c, "rightHandler", Make("Controllers/Right", typeof(HVRCORE.HVRController)).transform);
            Set(c, "leftHandler", Make("Controllers/Left", typeof(HVRCORE.HVRController)).transform);
            root.SetActive(true);
        }

        protected static int Arg(JavaCall call, int index)
        {
            return System.Convert.ToInt32(call.Args[index]);
        }

        /// <summary>The value of the last usage report of the event.</summary>
        protected static int Reported(string evt)
        {
            return Arg(Sent("requestReportData").Last(c => (string)c.Args[1] == evt), 2);
        }
    }
}
