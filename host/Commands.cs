/*
 * Turns typed lines into actions on the built scene and moves game time on in whole 1/60 s frames.
 * Every lookup goes through ActiveObjects, a parents-first walk that stops at any object whose
 * activeSelf is false. Tap and Drag point Input.mousePosition at the target and send it OnPress
 * and OnClick messages. Look prints one line per widget through Describe.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The typed input: look prints the screen, tap and drag stand in for touches, wait runs frames.
    /// </summary>
    public static class Commands
    {
        public const float FrameTime = 1f / 60;

        /// <summary>
        /// Runs one command, then half a second of frames.
        /// </summary>
        public static void Execute(string line)
        {
            // RemoveEmptyEntries ignores repeated spaces, and a blank line gives no words and
            // returns before any frames run.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return;
            }
            // The key joins the name and the word count, so "drag Card 10 20" becomes "drag/4". A
            // command with the wrong number of arguments falls to the usage line.
            switch (words[0] + "/" + words.Length)
            {
                case "look/1": Look(); break;
                case "tap/2": Tap(words[1]); break;
                case "drag/4": Drag(words[1], Number(words[2]), Number(words[3])); break;
                case "wait/2": Wait(Number(words[1])); break;
                default: Console.WriteLine("commands: look, tap T, drag T X Y, wait S"); break;
            }
            // This also runs after unknown commands and failed finds, so every nonblank line moves
            // time on.
            Wait(0.5f);
        }

        static float Number(string word)
        {
            return float.Parse(word, CultureInfo.InvariantCulture);
        }

        public static void Wait(float seconds)
        {
            // Wait(2) runs Round(2 / (1/60)) = 120 frames; zero or negative seconds run none.
            for (int i = 0; i < Math.Round(seconds / FrameTime); i++)
            {
                MonoBehaviour.RunFrame(FrameTime);
            }
        }

        /// <summary>
        /// The active objects of the scene, parents first.
        /// </summary>
        static IEnumerable<GameObject> ActiveObjects()
        {
            return Scene.Roots.Where(root => root.activeSelf).SelectMany(root => Below(root.transform));
        }

        static IEnumerable<GameObject> Below(Transform transform)
        {
            yield return transform.gameObject;
            foreach (Transform child in transform)
            {
                if (child.gameObject.activeSelf)
                {
                    foreach (GameObject go in Below(child))
                    {
                        yield return go;
                    }
                }
            }
        }

        /// <summary>
        /// #N is an instance id; a name gives the active object of that name created last.
        /// </summary>
        public static GameObject Find(string target)
        {
            // A target matches either "#" plus the instance id or the object's name. Of several
            // matches, the one with the highest instance id is kept.
            GameObject found = ActiveObjects().Where(go => "#" + go.GetInstanceID() == target || go.name == target)
                .OrderBy(go => go.GetInstanceID()).LastOrDefault();
            if (found == null)
            {
                Console.WriteLine("no active object {0}", target);
            }
            return found;
        }

        public static void Tap(string target)
        {
            GameObject go = Find(target);
            if (go == null)
            {
                return;
            }
            // Handlers that read Input.mousePosition see the touch at the object's world position.
            // Press, release, then click are sent in that order.
            Input.mousePosition = go.transform.position;
            go.SendMessage("OnPress", true);
            go.SendMessage("OnPress", false);
            go.SendMessage("OnClick");
        }

        public static void Drag(string target, float x, float y)
        {
            GameObject go = Find(target);
            if (go == null)
            {
                return;
            }
            Input.mousePosition = go.transform.position;
            go.SendMessage("OnPress", true);
            // The pointer moves to x, y while pressed, and one frame runs before the release so
            // per-frame code sees it there. No OnClick is sent.
            Input.mousePosition = new Vector3(x, y, 0);
            MonoBehaviour.RunFrame(FrameTime);
            go.SendMessage("OnPress", false);
        }

        /// <summary>
        /// The stand-in for the screen: a line for each active sprite, label and texture.
        /// </summary>
        public static void Look()
        {
            foreach (GameObject go in ActiveObjects())
            {
                UIWidget widget = go.GetComponent<UIWidget>();
                if (widget != null)
                {
                    Console.WriteLine(Describe(widget));
                }
            }
        }

        static string Describe(UIWidget widget)
        {
            Transform transform = widget.transform;
            string path = widget.name;
            for (Transform parent = transform.parent; parent != null; parent = parent.parent)
            {
                path = parent.name + "/" + path;
            }
            // Label text has its newlines escaped so each widget stays on one output line. Widgets
            // that are neither sprite nor label start with no content.
            string content = widget is UISprite ? ((UISprite)widget).spriteName
                : widget is UILabel ? "\"" + ((UILabel)widget).text.Replace("\n", "\\n") + "\"" : "";
            if (widget is UITexture || widget.color.ToString() != Color.white.ToString())
            {
                content += " " + widget.color;
            }
            // For example, the in-game Score label prints as #N InGame/Score "" (0, 560) while its
            // text is empty, with its world position rounded to whole units.
            string line = string.Format(CultureInfo.InvariantCulture, "#{0} {1} {2} ({3:F0}, {4:F0})",
                widget.gameObject.GetInstanceID(), path, content.Trim(), transform.position.x, transform.position.y);
            for (Transform parent = transform; parent != null; parent = parent.parent)
            {
                UIPanel panel = parent.GetComponent<UIPanel>();
                if (panel != null)
                {
                    line += " depth " + panel.depth;
                    break;
                }
            }
            if (transform.localEulerAngles.z != 0)
            {
                line += string.Format(CultureInfo.InvariantCulture, " rot {0:F0}", transform.localEulerAngles.z);
            }
            // Anchored widgets, such as the in-game Bottom bar, add their bottom anchor's absolute
            // offset.
            if (widget.bottomAnchor.target != null)
            {
                line += " anchor " + widget.bottomAnchor.absolute;
            }
            return line;
        }
    }
}
