using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

namespace Launcher.Tests
{
    /// <summary>Builds the status bar's and quick settings' objects as their scenes hold them.</summary>
    public abstract class StatusKit : SceneKit
    {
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
            return go;
        }

        /// <summary>The settings label a hover handler shows: settingsTextTr with its "Text" child.</summary>
        protected static Transform Label(string path)
        {
            Txt(path + "/Text");
            return Make(path).transform;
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
