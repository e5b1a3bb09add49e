using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using GoogleMobileAds.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The host's part: launches the game, runs frames of 1/60 s, turns typed commands into what a
    /// player does, and prints the screen after each command.
    /// </summary>
    public static class Host
    {
        public const float FrameTime = 1f / 60;

        static readonly string[] Panels = { "Title UI", "Mode Select UI", "Phase Select UI", "Buff Selection UI", "Play UI", "Pause UI", "Result UI", "Stick Controller UI" };
        static readonly string[] Scrollbars = { "Size", "Transparent", "Brake", "Sensitivity" };

        public static void Main(string[] args)
        {
            Launch(args.Contains("--android"));
            Console.WriteLine(Describe());
            string line;
            while (!Application.quitRequested && (line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length == 0)
                    continue;
                Console.WriteLine("> " + line.Trim());
                if (!Run(line))
                    Console.WriteLine("unknown command: " + line.Trim());
                Console.WriteLine(Describe());
            }
        }

        /// <summary>A new launch: the first scene, which hands over to GameScene after its delay.</summary>
        public static void Launch(bool android)
        {
            Engine.Reset();
            Application.platform = android ? RuntimePlatform.Android : RuntimePlatform.LinuxPlayer;
            Scenes.Register();
            UnityEngine.SceneManagement.SceneManager.LoadScene("SplashScene");
            Engine.Frame(FrameTime);
        }

        public static void Wait(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0 && !Application.quitRequested; i--)
                Engine.Frame(FrameTime);
        }

        /// <summary>Runs one command, then one frame; false when there is no such command.</summary>
        public static bool Run(string line)
        {
            string[] words = line.Trim().Split(' ', 2);
            string argument = words.Length > 1 ? words[1].Trim() : null;
            float[] numbers = argument?.Split(' ').Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float n) ? n : float.NaN).ToArray();
            switch (words[0])
            {
                case "wait":
                    Wait(numbers[0]);
                    return true;
                case "scrollbar":
                    string name = Scrollbars.FirstOrDefault(s => argument.StartsWith(s, StringComparison.OrdinalIgnoreCase));
                    if (name == null)
                        return false;
                    Scrollbar scrollbar = Scenes.Find(name + " Scrollbar").GetComponent<Scrollbar>();
                    if (scrollbar.interactable)
                    {
                        scrollbar.value = Mathf.Clamp(numbers[1], 0, 1);
                        Button("stickController" + name + "Scrollbar", null);
                    }
                    else
                        Console.WriteLine("the " + name.ToLowerInvariant() + " scrollbar is locked");
                    break;
                case "press":
                case "move":
                    Input.SetPointer(new Vector2(numbers[0], numbers[1]), words[0] == "press" || Input.GetMouseButton(0));
                    break;
                case "release":
                    Input.SetPointer(Input.mousePosition, false);
                    break;
                case "cancel":
                    Input.CancelTouch();
                    break;
                case "tilt":
                    Input.acceleration = new Vector3(numbers[0], numbers[1], 0);
                    break;
                case "back":
                    Input.PressKey(KeyCode.Escape);
                    break;
                case "background":
                case "foreground":
                    Engine.Broadcast("OnApplicationPause", words[0] == "background");
                    break;
                case "hit":
                    Engine.Send(Scenes.Find("Player"), "OnParticleCollision");
                    break;
                default:
                    if (!Button(words[0], argument))
                        return false;
                    break;
            }
            Engine.Frame(FrameTime);
            return true;
        }

        /// <summary>A public method of UIManager or Purchaser, as a button calls it.</summary>
        static bool Button(string method, string argument)
        {
            foreach (MonoBehaviour target in new MonoBehaviour[] { UnityEngine.Object.FindObjectOfType<UIManager>(), UnityEngine.Object.FindObjectOfType<Purchaser>() })
            {
                MethodInfo button = target?.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public);
                ParameterInfo[] parameters = button?.GetParameters();
                if (button == null || parameters.Length > 1 || parameters.Length == 1 && (parameters[0].ParameterType != typeof(string) || argument == null))
                    continue;
                try
                {
                    button.Invoke(target, parameters.Length == 0 ? null : new object[] { argument });
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException);
                }
                return true;
            }
            return false;
        }

        static IEnumerable<GameObject> Children(GameObject parent) => parent.transform.Cast<Transform>().Select(t => t.gameObject);

        static bool Shown(string name) => Scenes.objects.TryGetValue(name, out GameObject o) && o.activeInHierarchy;

        static string Text(string name) => Scenes.Find(name).GetComponent<Text>().text;

        static string F(float value) => value.ToString("0.00", CultureInfo.InvariantCulture);

        static string Colour(Color color) => color.Equals(Color.white) ? "white" : color.Equals(Color.yellow) ? "yellow" : color.ToString();

        /// <summary>The screen: each panel faded in with its texts, the active dot, the player,
        /// the music and the banner.</summary>
        public static string Describe()
        {
            var lines = new List<string> { $"[{Scenes.loaded}, frame {Time.frameCount}]" };
            if (Scenes.loaded != "GameScene")
                return lines[0];
            foreach (string panel in Panels.Where(p => Scenes.Find(p).GetComponent<Animator>().GetBool("FadeIn")))
                lines.Add(panel.Replace(" UI", "").ToLowerInvariant() + " panel" + PanelText(panel));
            if (Scenes.Find("Exit UI").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash("Base Layer.ExitUIFadeInOut"))
                lines.Add("exit notice: press again to quit");
            if (Shown("Self Ad"))
                lines.Add("self-ad panel");
            foreach (GameObject dot in Children(Scenes.Find("Dot Manager")).Where(d => d.activeSelf))
                lines.Add("dot: " + dot.name + string.Concat(Parts(dot)));
            Transform player = Scenes.Find("Player").transform;
            lines.Add($"player: {(Vector2)player.position} scale {F(player.localScale.x)}");
            if (Shown("Stick"))
                lines.Add($"stick: knob {(Vector2)Scenes.Find("Stick").transform.position} base {(Vector2)Scenes.Find("Stick Base").transform.position}");
            int labels = Children(Scenes.Find("Increase Second Text Pooler")).Count(l => l.activeSelf);
            if (labels > 0)
                lines.Add($"+1 labels: {labels}");
            Vector2 camera = Camera.main.transform.position;
            if (camera.x != 0 || camera.y != 0)
                lines.Add("camera: " + camera);
            AudioSource music = Scenes.Find("Sound Manager").GetComponent<AudioSource>();
            lines.Add($"music: {music.clip?.name} ({Scenes.Find("Sound Manager").GetComponent<Animator>().stateName}){(music.mute ? ", muted" : "")}; sound buttons: {Scenes.Find("Title Sound Button").GetComponent<Image>().sprite?.name}");
            lines.Add("banner: " + (BannerClient.current.shown ? "shown" : "hidden") + "; fps: " + GUI.lastLabel);
            return string.Join(Environment.NewLine + "  ", lines);
        }

        static string PanelText(string panel)
        {
            switch (panel)
            {
                case "Title UI":
                    return Shown("Remove Ads Button") ? ": remove-ads button" : "";
                case "Play UI":
                    return $": {Text("Survival Time Text")} s; {Text("Phase Number Text")} {Text("Phase Name Text")}";
                case "Result UI":
                    return $": {Text("Game Over Text")} / {Text("Killed By Text")} / {Text("Result Survival Time Text")} ({Colour(Scenes.Find("Result Survival Time Text").GetComponent<Text>().color)})";
                case "Stick Controller UI":
                    Transform stick = Scenes.Find("Stick Image").transform, stickBase = Scenes.Find("Stick Base Image").transform;
                    return $": {Text("Control Mode Text")}; " + string.Join(", ", Scrollbars.Select(s => Scenes.Find(s + " Scrollbar").GetComponent<Scrollbar>())
                        .Select((s, i) => $"{Scrollbars[i].ToLowerInvariant()} {F(s.value)}{(s.interactable ? "" : " (locked)")}"))
                        + $"; preview {F(stick.localScale.x)} / {F(stickBase.localScale.x)}, alpha {F(Scenes.Find("Stick Image").GetComponent<Image>().color.a)}";
                default:
                    return "";
            }
        }

        /// <summary>The hazard parts shown in a dot.</summary>
        static IEnumerable<string> Parts(GameObject dot)
        {
            foreach (GameObject part in Children(dot).SelectMany(c => Children(c).Prepend(c)).Where(p => p.activeInHierarchy))
            {
                string text = $"; {part.name} at {(Vector2)part.transform.position}";
                if (part.GetComponent<SpriteRenderer>() is SpriteRenderer sprite)
                    text += $" alpha {F(sprite.color.a)}";
                if (part.GetComponent<LineRenderer>() is LineRenderer line)
                    text += $" aim {F(line.GetPosition(1).x)}";
                if (part.GetComponent<ParticleSystem>() is ParticleSystem particles && particles.isPlaying)
                    text += " firing";
                yield return text;
            }
        }
    }
}
