// Stand-in only (no Unity counterpart): the host's pointer commands, delivered as Unity's input module delivers them.
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine.StandIn
{
    public static class Pointer
    {
        internal static GameObject hovered;
        public static GameObject Hovered => hovered != null ? hovered : null;

        static PointerEventData Data(GameObject go)
        {
            Vector3 m = Input.mousePosition;
            return new PointerEventData(EventSystem.current)
            {
                button = PointerEventData.InputButton.Left, position = m, pointerEnter = Hovered,
                pointerCurrentRaycast = new RaycastResult { gameObject = go, screenPosition = m },
            };
        }

        static List<GameObject> Chain(GameObject go)
        {
            var l = new List<GameObject>();
            for (var t = go != null ? go.transform : null; t != null; t = t.parent) l.Add(t.gameObject);
            return l;
        }

        // Exit on the old objects that the new one is not under, enter on the new ones (each up to the common parent).
        public static void Hover(GameObject go)
        {
            if (go != null && !CanvasGroup.Allows(go, true)) go = null;
            if (go == Hovered) return;
            var old = Chain(Hovered);
            var now = Chain(go);
            var data = Data(go);
            foreach (var o in old) if (!now.Contains(o)) ExecuteEvents.Execute(o, data, ExecuteEvents.pointerExitHandler);
            hovered = go;
            data.pointerEnter = go;
            foreach (var n in now) if (!old.Contains(n)) { data.hovered.Add(n); ExecuteEvents.Execute(n, data, ExecuteEvents.pointerEnterHandler); }
        }

        // Hover, then press and release the left button on the object: selection changes as in Unity,
        // down goes to the first down handler up the hierarchy, click to the first click handler when it is the pressed one.
        public static void Click(GameObject go)
        {
            if (go == null || !go.activeInHierarchy || !CanvasGroup.Allows(go, true)) return;
            Hover(go);
            var es = EventSystem.current;
            var data = Data(go);
            data.pressPosition = data.position;
            data.eligibleForClick = true;
            data.clickCount = 1;
            data.clickTime = Time.unscaledTime;
            data.rawPointerPress = go;
            if (es != null && ExecuteEvents.GetEventHandler<ISelectHandler>(go) != es.currentSelectedGameObject) es.SetSelectedGameObject(null, data);
            var press = ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerDownHandler);
            if (press == null) press = ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
            data.pointerPress = press;
            ExecuteEvents.Execute(press, data, ExecuteEvents.pointerUpHandler);
            if (press != null && press == ExecuteEvents.GetEventHandler<IPointerClickHandler>(go))
                ExecuteEvents.Execute(press, data, ExecuteEvents.pointerClickHandler);
        }

        // The focused InputField (else the selected one, focusing it) gets the text: onValueChanged, then onEndEdit as on Return.
        public static bool Type(string text)
        {
            var f = InputField.focused;
            if (f == null || !f.isFocused || !f.IsActive())
            {
                var sel = EventSystem.current != null ? EventSystem.current.currentSelectedGameObject : null;
                f = sel != null ? sel.GetComponent<InputField>() : null;
            }
            if (f == null) return false;
            try { return f.TypeAndSubmit(text); } // the input module's events: a handler's exception is logged, as ExecuteEvents does
            catch (System.Exception e) { Debug.LogException(e); return true; }
        }
    }
}
