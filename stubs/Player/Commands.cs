// The start: the commands that drive the Player (server, click, input, drag, wait, dump, quit), run between frames.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Player
{
    // Lines are queued from any thread and run on the loop's thread between frames, in order; "wait" holds back the rest.
    public class Commands
    {
        public const float FrameTime = 1f / 30f;
        const int DragSteps = 5;

        readonly TextWriter m_Out;
        readonly GameServer m_Server;
        readonly ConcurrentQueue<string> m_Queue = new ConcurrentQueue<string>();
        volatile bool m_InputEnded;
        float m_WaitUntil = float.MinValue;

        public Commands(TextWriter output, GameServer server)
        {
            m_Out = output;
            m_Server = server;
        }

        public bool QuitRequested { get; private set; }

        public bool Waiting => Time.unscaledTime < m_WaitUntil;

        // True once the input has ended and every queued command, waits included, has run.
        public bool Finished => m_InputEnded && m_Queue.IsEmpty && !Waiting;

        public void Enqueue(string line) => m_Queue.Enqueue(line);

        public void EndInput() => m_InputEnded = true;

        public void RunPending()
        {
            while (!QuitRequested && !Waiting && m_Queue.TryDequeue(out string line)) Execute(line);
        }

        public void Execute(string line)
        {
            if (line == null) return;
            string body = line.TrimEnd('\r', '\n').TrimStart();
            if (body.Trim().Length == 0 || body.StartsWith("#", StringComparison.Ordinal)) return;
            int space = body.IndexOf(' ');
            string verb = space < 0 ? body : body.Substring(0, space);
            string rest = space < 0 ? string.Empty : body.Substring(space + 1);
            try
            {
                switch (verb)
                {
                    case "server":
                        Server(rest);
                        break;
                    case "click":
                        Click(Unquote(rest.Trim()));
                        break;
                    case "input":
                        Input(rest);
                        break;
                    case "drag":
                        Drag(rest);
                        break;
                    case "wait":
                        Wait(rest.Trim());
                        break;
                    case "dump":
                        Dump(Unquote(rest.Trim()));
                        break;
                    case "drop":
                        m_Server?.Drop();
                        break;
                    case "background":
                        if (TryParseFloat(rest.Trim(), out float away)) PlayerLoop.Background(away);
                        else m_Out.WriteLine("usage: background SECONDS");
                        break;
                    case "push":
                        Push(rest);
                        break;
                    case "quit":
                        QuitRequested = true;
                        break;
                    default:
                        m_Out.WriteLine("unknown command: " + body);
                        break;
                }
            }
            catch (Exception e)
            {
                m_Out.WriteLine("error: " + e);
            }
        }

        // "push token TOKEN" or "push message TEXT": the push service's stand-in delivers it.
        void Push(string rest)
        {
            int space = rest.IndexOf(' ');
            string kind = space < 0 ? rest : rest.Substring(0, space);
            string value = space < 0 ? string.Empty : rest.Substring(space + 1);
            if (kind == "token") Firebase.Messaging.FirebaseMessaging.DeliverToken(value);
            else if (kind == "message") Firebase.Messaging.FirebaseMessaging.DeliverMessage("push", value);
            else m_Out.WriteLine("usage: push token TOKEN | push message TEXT");
        }

        void Wait(string seconds)
        {
            if (!TryParseFloat(seconds, out float s))
            {
                m_Out.WriteLine("usage: wait SECONDS");
                return;
            }
            m_WaitUntil = Time.unscaledTime + s - FrameTime * 0.01f;
        }

        void Server(string json)
        {
            if (json.Trim().Length == 0)
            {
                m_Out.WriteLine("usage: server JSON");
                return;
            }
            if (m_Server == null || m_Server.Send(json) == 0) m_Out.WriteLine("no client connected");
        }

        // Scene objects --------------------------------------------------------------------------

        // The root objects in scene order, those kept by DontDestroyOnLoad included.
        public static List<GameObject> Roots() => new List<GameObject>(PlayerLoop.RootObjects());

        // The object at "Root/Child/...": the first segment names a root object, the rest is found with Transform.Find.
        public static GameObject Find(string path)
        {
            string trimmed = path.Trim('/');
            int slash = trimmed.IndexOf('/');
            string rootName = slash < 0 ? trimmed : trimmed.Substring(0, slash);
            GameObject inactive = null;
            foreach (GameObject root in Roots())
            {
                if (root.name != rootName) continue;
                Transform t = slash < 0 ? root.transform : root.transform.Find(trimmed.Substring(slash + 1));
                if (t == null) continue;
                if (t.gameObject.activeInHierarchy) return t.gameObject;
                if (inactive == null) inactive = t.gameObject;
            }
            return inactive;
        }

        GameObject Resolve(string path)
        {
            GameObject go = path.Length == 0 ? null : Find(path);
            if (go == null)
            {
                m_Out.WriteLine("not found: " + path);
                return null;
            }
            if (!go.activeInHierarchy)
            {
                m_Out.WriteLine("inactive: " + path);
                return null;
            }
            return go;
        }

        // Pointer input, the way the engine's input module sends it ------------------------------

        void Click(string path)
        {
            GameObject go = Resolve(path);
            if (go == null) return;
            PointerEventData data = Press(go);
            Release(data, go);
        }

        void Drag(string rest)
        {
            string[] parts = rest.Trim().Split(' ');
            if (parts.Length < 3 || !TryParseFloat(parts[parts.Length - 2], out float dx) || !TryParseFloat(parts[parts.Length - 1], out float dy))
            {
                m_Out.WriteLine("usage: drag PATH DX DY");
                return;
            }
            var total = new Vector2(dx, dy);
            string path = Unquote(string.Join(" ", parts, 0, parts.Length - 2).Trim());
            GameObject go = Resolve(path);
            if (go == null) return;
            PointerEventData data = Press(go);
            Vector2 step = total / DragSteps;
            for (int i = 0; i < DragSteps; i++)
            {
                Touch(data.position + step, step, TouchPhase.Moved);
                PlayerLoop.Step(FrameTime);
                data.position += step;
                data.delta = step;
                Hover(data);
                if (data.pointerDrag == null) continue;
                // Unlike Unity's input module, which starts a drag only after the pointer has
                // moved past EventSystem.pixelDragThreshold when useDragThreshold is set, this
                // begins the drag on the first step whatever its size: "drag PATH 10 0" begins
                // after a 2-unit step.
                if (!data.dragging)
                {
                    ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.beginDragHandler);
                    data.dragging = true;
                }
                if (data.pointerPress != data.pointerDrag)
                {
                    ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
                    data.eligibleForClick = false;
                    data.pointerPress = null;
                    data.rawPointerPress = null;
                }
                ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.dragHandler);
            }
            PlayerLoop.Step(FrameTime);
            data.delta = Vector2.zero;
            // The pointer has moved off the object: no click on release.
            Release(data, null);
        }

        static PointerEventData Press(GameObject go)
        {
            Vector3 p = go.transform.position;
            var data = new PointerEventData(EventSystem.current)
            {
                position = new Vector2(p.x, p.y),
                delta = Vector2.zero,
                button = PointerEventData.InputButton.Left,
                eligibleForClick = true,
                useDragThreshold = true,
                dragging = false,
                clickCount = 1,
                clickTime = Time.unscaledTime
            };
            data.pressPosition = data.position;
            // Unlike Unity's input module, which raycasts the screen point to choose the pressed
            // object, this press goes straight to the named object at its transform position, so
            // the object gets the press even if another graphic covers it or it is not a raycast
            // target.
            data.pointerCurrentRaycast = new RaycastResult { gameObject = go, worldPosition = p, screenPosition = data.position };
            data.pointerPressRaycast = data.pointerCurrentRaycast;
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerEnterHandler);
                data.hovered.Add(t.gameObject);
            }
            data.pointerEnter = go;
            GameObject pressed = ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerDownHandler);
            if (pressed == null) pressed = ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
            data.pointerPress = pressed;
            data.rawPointerPress = go;
            data.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(go);
            if (data.pointerDrag != null) ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.initializePotentialDrag);
            Touch(data.position, Vector2.zero, TouchPhase.Began);
            return data;
        }

        // The finger on the screen as the engine's Input reports it, for code that reads touches in Update.
        static void Touch(Vector2 position, Vector2 delta, TouchPhase phase)
        {
            UnityEngine.Input.SetTouches(new Touch { fingerId = 0, position = position, deltaPosition = delta, phase = phase, tapCount = 1 });
        }

        // The pointer moved over another object: the objects it left get pointer exit, the ones it entered pointer enter.
        static void Hover(PointerEventData data)
        {
            GameObject over = RaycastTop(data.position);
            if (over == data.pointerEnter) return;
            var chain = new List<GameObject>();
            for (Transform t = over != null ? over.transform : null; t != null; t = t.parent) chain.Add(t.gameObject);
            foreach (GameObject left in data.hovered.ToArray())
            {
                if (chain.Contains(left)) continue;
                if (left != null) ExecuteEvents.Execute(left, data, ExecuteEvents.pointerExitHandler);
                data.hovered.Remove(left);
            }
            for (int i = chain.Count - 1; i >= 0; i--)
            {
                if (data.hovered.Contains(chain[i])) continue;
                ExecuteEvents.Execute(chain[i], data, ExecuteEvents.pointerEnterHandler);
                data.hovered.Add(chain[i]);
            }
            data.pointerEnter = over;
            data.pointerCurrentRaycast = new RaycastResult { gameObject = over, screenPosition = data.position };
        }

        // The topmost active raycast target under a point: the last one drawn, in hierarchy order.
        static GameObject RaycastTop(Vector2 point)
        {
            GameObject top = null;
            foreach (GameObject root in Roots())
            {
                if (!root.activeInHierarchy) continue;
                foreach (Graphic g in root.GetComponentsInChildren<Graphic>())
                {
                    // Unity's GraphicRaycaster also orders hits by canvas sorting and depth and
                    // respects CanvasGroup blocksRaycasts. Here only hierarchy order among enabled
                    // raycast targets counts, and the last match found wins.
                    if (g.enabled && g.raycastTarget && g.rectTransform != null && RectTransformUtility.RectangleContainsScreenPoint(g.rectTransform, point)) top = g.gameObject;
                }
            }
            return top;
        }

        static void Release(PointerEventData data, GameObject over)
        {
            Touch(data.position, Vector2.zero, TouchPhase.Ended);
            ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
            GameObject clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
            if (data.pointerPress != null && data.pointerPress == clickHandler && data.eligibleForClick)
            {
                ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerClickHandler);
            }
            data.eligibleForClick = false;
            data.pointerPress = null;
            data.rawPointerPress = null;
            // When a drag ends, Unity's input module sends the drop event up the hierarchy of the
            // object under the pointer before it sends end drag. No drop event is sent here.
            if (data.pointerDrag != null && data.dragging) ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.endDragHandler);
            data.dragging = false;
            data.pointerDrag = null;
            ExecuteEvents.ExecuteHierarchy(data.pointerEnter, data, ExecuteEvents.pointerExitHandler);
            data.pointerEnter = null;
            data.hovered.Clear();
        }

        void Input(string rest)
        {
            string path;
            string text;
            string r = rest.TrimStart();
            if (r.StartsWith("\"", StringComparison.Ordinal) && r.IndexOf('"', 1) > 0)
            {
                int close = r.IndexOf('"', 1);
                path = r.Substring(1, close - 1);
                text = r.Substring(close + 1);
                if (text.StartsWith(" ", StringComparison.Ordinal)) text = text.Substring(1);
            }
            else
            {
                int space = r.IndexOf(' ');
                path = space < 0 ? r : r.Substring(0, space);
                text = space < 0 ? string.Empty : r.Substring(space + 1);
            }
            GameObject go = Resolve(path);
            if (go == null) return;
            InputField field = go.GetComponentInParent<InputField>();
            if (field == null)
            {
                m_Out.WriteLine("no input field: " + path);
                return;
            }
            field.ActivateInputField();
            field.text = text;
            field.DeactivateInputField();
        }

        // Dump -----------------------------------------------------------------------------------

        void Dump(string path)
        {
            var sb = new StringBuilder();
            if (path.Length == 0)
            {
                foreach (GameObject root in Roots()) DumpObject(root.transform, 0, sb);
            }
            else
            {
                GameObject go = Resolve(path);
                if (go == null) return;
                DumpObject(go.transform, 0, sb);
            }
            m_Out.Write(sb.ToString());
        }

        static void DumpObject(Transform t, int depth, StringBuilder sb)
        {
            if (!t.gameObject.activeInHierarchy) return;
            sb.Append(' ', depth * 2).Append(t.name).Append(Describe(t.gameObject)).Append('\n');
            for (int i = 0; i < t.childCount; i++) DumpObject(t.GetChild(i), depth + 1, sb);
        }

        // What an object shows: its text, sprite, toggle and slider state, input text, button, sound, canvas fit.
        public static string Describe(GameObject go)
        {
            var sb = new StringBuilder();
            Vector3 p = go.transform.localPosition;
            if (p.x != 0f || p.y != 0f) sb.Append(" pos=(").Append(Number(p.x)).Append(',').Append(Number(p.y)).Append(')');
            foreach (Component c in go.GetComponents<Component>())
            {
                if (c is Behaviour b && !b.enabled) continue;
                switch (c)
                {
                    case Text text:
                        sb.Append(" text=\"").Append(Escape(text.text)).Append('"');
                        break;
                    case Image image:
                        Sprite sprite = image.overrideSprite;
                        sb.Append(" sprite=").Append(sprite != null ? sprite.name : "none");
                        break;
                    case Toggle toggle:
                        sb.Append(" isOn=").Append(toggle.isOn ? "true" : "false");
                        break;
                    case Slider slider:
                        sb.Append(" value=").Append(slider.value.ToString(CultureInfo.InvariantCulture));
                        break;
                    case InputField input:
                        sb.Append(" input=\"").Append(Escape(input.text)).Append('"');
                        break;
                    case Button button:
                        sb.Append(" button").Append(button.interactable ? string.Empty : " (not interactable)");
                        break;
                    case AudioSource audio:
                        sb.Append(" audio=").Append(audio.clip != null ? audio.clip.name : "none");
                        if (audio.isPlaying) sb.Append(" playing");
                        if (audio.loop) sb.Append(" loop");
                        if (audio.mute) sb.Append(" muted");
                        break;
                    case CanvasScaler scaler:
                        sb.Append(" match=").Append(Number(scaler.matchWidthOrHeight));
                        break;
                }
            }
            return sb.ToString();
        }

        static string Number(float f) => f.ToString("0.##", CultureInfo.InvariantCulture);

        static string Escape(string s)
        {
            if (s == null) return string.Empty;
            return s.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\r", "\\r").Replace("\n", "\\n").Replace("\t", "\\t");
        }

        static string Unquote(string s)
        {
            return s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"' ? s.Substring(1, s.Length - 2) : s;
        }

        static bool TryParseFloat(string s, out float value) => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }
}
