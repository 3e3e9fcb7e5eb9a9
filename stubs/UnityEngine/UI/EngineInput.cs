// Stands in for the device's input and the renderer, for the host and tests: Engine.Click delivers
// a pointer press and click as Unity's event system would, Engine.Type enters text in an
// InputField, and Engine.Show prints the active UI as text instead of drawing it.
using System.Collections.Generic;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class Engine
    {
        /// <summary>
        /// Clicks the active object named nameOrPath (or at that path): OnPointerDown and
        /// OnPointerUp go to the nearest object, itself or an ancestor, with such a handler, and
        /// OnPointerClick likewise. False when there is no pointer handler there, or when the click
        /// handlers are only buttons, toggles and the like that are not interactable. A handler's
        /// exception is logged and the others still run, as Unity's event system does.
        /// </summary>
        public static bool Click(string nameOrPath)
        {
            GameObject go = Find(nameOrPath);
            if (go == null)
            {
                return false;
            }
            PointerEventData data = new PointerEventData(EventSystem.current);
            data.button = PointerEventData.InputButton.Left;
            data.clickCount = 1;

            GameObject down = Handling<IPointerDownHandler>(go);
            GameObject click = Handling<IPointerClickHandler>(go);
            if (down == null && click == null)
            {
                return false;
            }
            bool clickable = click == null;
            if (click != null)
            {
                foreach (IPointerClickHandler h in Handlers<IPointerClickHandler>(click))
                {
                    if (!(h is Selectable s) || s.IsInteractable())
                    {
                        clickable = true;
                    }
                }
            }
            data.pointerPress = down ?? click;
            if (down != null)
            {
                foreach (IPointerDownHandler h in Handlers<IPointerDownHandler>(down))
                {
                    Execute(() => h.OnPointerDown(data));
                }
            }
            if (down != null && down.activeInHierarchy)
            {
                foreach (IPointerUpHandler h in Handlers<IPointerUpHandler>(down))
                {
                    Execute(() => h.OnPointerUp(data));
                }
            }
            if (click != null && click.activeInHierarchy)
            {
                foreach (IPointerClickHandler h in Handlers<IPointerClickHandler>(click))
                {
                    Execute(() => h.OnPointerClick(data));
                }
            }
            return clickable;
        }

        static void Execute(System.Action handler)
        {
            try
            {
                handler();
            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
            }
        }

        /// <summary>
        /// Types text into the InputField on the active object: sets its text (onValueChanged when
        /// it changes), then onEndEdit. False when there is no interactable InputField there.
        /// </summary>
        public static bool Type(string nameOrPath, string text)
        {
            GameObject go = Find(nameOrPath);
            InputField field = go == null ? null : go.GetComponent<InputField>();
            if (field == null || !field.IsActive() || !field.IsInteractable())
            {
                return false;
            }
            field.text = text;
            field.onEndEdit.Invoke(field.text);
            return true;
        }

        /// <summary>
        /// One line per active object in hierarchy order: its path, then what its enabled
        /// components show (text in quotes, input="...", toggle on/off, button, clickable,
        /// interactable=false, sprite=NAME, fill=F when not 1).
        /// </summary>
        public static string Show()
        {
            StringBuilder sb = new StringBuilder();
            foreach (GameObject root in Roots())
            {
                Show(root, sb);
            }
            return sb.ToString();
        }

        static void Show(GameObject go, StringBuilder sb)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            sb.Append(Path(go));
            bool clickHandler = false;
            foreach (Component c in go.GetComponents<Component>())
            {
                if (c is Behaviour b && !b.enabled)
                {
                    continue;
                }
                if (c is Text t)
                {
                    sb.Append(" \"").Append(t.text.Replace("\n", "\\n")).Append('"');
                }
                if (c is InputField f)
                {
                    sb.Append(" input=\"").Append(f.text.Replace("\n", "\\n")).Append('"');
                }
                if (c is Toggle tg)
                {
                    sb.Append(tg.isOn ? " toggle=on" : " toggle=off");
                }
                else if (c is Button)
                {
                    sb.Append(" button");
                }
                else if (c is IPointerClickHandler)
                {
                    clickHandler = true;
                }
                if (c is Selectable s && !s.IsInteractable())
                {
                    sb.Append(" interactable=false");
                }
                if (c is Image img)
                {
                    if (img.sprite != null)
                    {
                        sb.Append(" sprite=").Append(img.sprite.name);
                    }
                    if (img.fillAmount != 1f)
                    {
                        sb.Append(" fill=").Append(img.fillAmount.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture));
                    }
                }
            }
            if (clickHandler)
            {
                sb.Append(" clickable");
            }
            sb.Append('\n');
            for (int i = 0; i < go.transform.childCount; i++)
            {
                Show(go.transform.GetChild(i).gameObject, sb);
            }
        }

        /// <summary>
        /// The object itself or its nearest ancestor with an enabled component of type T.
        /// </summary>
        static GameObject Handling<T>(GameObject go) where T : class
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                if (Handlers<T>(t.gameObject).Count > 0)
                {
                    return t.gameObject;
                }
            }
            return null;
        }

        static List<T> Handlers<T>(GameObject go) where T : class
        {
            List<T> list = new List<T>();
            foreach (Component c in go.GetComponents<Component>())
            {
                if (c is T h && (!(c is Behaviour b) || b.isActiveAndEnabled))
                {
                    list.Add(h);
                }
            }
            return list;
        }
    }
}
