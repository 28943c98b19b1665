// Stand-in for the Unity engine (UnityEngine.EventSystems): the host's pointer (mouse). Over a UI object it sends
// the event system's pointer events as Unity's input module would; at a world point it sends OnMouseDown,
// OnMouseUp and (each frame) OnMouseOver to the 2D collider under it.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public static class Pointer
    {
        static GameObject s_Over;
        static bool s_InWorld;
        static PointerEventData s_Press;
        static GameObject s_MouseDown;
        static GameObject s_LastPress;
        static int s_LastPressFrame;
        static int s_ClickCount;

        static Pointer()
        {
            Engine.AfterUpdate += () =>
            {
                if (s_InWorld)
                {
                    Send(WorldTarget(), "OnMouseOver");
                }
            };
            Engine.OnReset += () =>
            {
                s_Over = s_MouseDown = s_LastPress = null;
                s_InWorld = false;
                s_Press = null;
            };
        }

        // The UI object under the pointer, or null.
        public static GameObject Current => s_Over != null ? s_Over : null;

        // Host: the pointer over a UI object (Input.mousePosition = its position, in screen pixels); null: over
        // no UI where it is (the world there).
        public static void Over(GameObject ui)
        {
            Move(ui, ui != null ? ui.transform.position : Input.mousePosition);
        }

        // Host: the pointer at a world point, over no UI.
        public static void At(Vector3 world)
        {
            Camera cam = Camera.main;
            Move(null, cam != null ? cam.WorldToScreenPoint(world) : world);
        }

        // Host: the left button goes down.
        public static void Press()
        {
            Input.SetMouseButton(0, true);
            GameObject over = Current;
            if (over == null)
            {
                s_MouseDown = s_InWorld ? WorldTarget() : null;
                Send(s_MouseDown, "OnMouseDown");
                return;
            }
            RaycastResult hit = new RaycastResult { gameObject = over, screenPosition = Input.mousePosition };
            PointerEventData data = new PointerEventData(EventSystem.current)
            {
                position = Input.mousePosition,
                pressPosition = Input.mousePosition,
                pointerEnter = over,
                rawPointerPress = over,
                pointerCurrentRaycast = hit,
                pointerPressRaycast = hit,
                eligibleForClick = true
            };
            s_Press = data;
            EventSystem es = EventSystem.current;
            if (es != null && ExecuteEvents.GetEventHandler<ISelectHandler>(over) != es.currentSelectedGameObject)
            {
                es.SetSelectedGameObject(null, data);
            }
            GameObject pressed = ExecuteEvents.ExecuteHierarchy(over, data, ExecuteEvents.pointerDownHandler)
                ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
            // Presses on the same object less than 0.3 s (15 frames) apart count up.
            s_ClickCount = pressed == s_LastPress && Time.frameCount - s_LastPressFrame < 15 ? s_ClickCount + 1 : 1;
            s_LastPress = pressed;
            s_LastPressFrame = Time.frameCount;
            data.clickCount = s_ClickCount;
            data.clickTime = Time.time;
            data.pointerPress = pressed;
            data.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(over);
        }

        // Host: the left button goes up: pointer-up, then a click (released over the pressed object, no drag)
        // or a drop on the object under the pointer, then end-drag; OnMouseUp to what got OnMouseDown.
        public static void Release()
        {
            Input.SetMouseButton(0, false);
            PointerEventData data = s_Press;
            s_Press = null;
            if (data != null)
            {
                GameObject over = Current;
                ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
                GameObject clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
                if (data.pointerPress != null && data.pointerPress == clickHandler && data.eligibleForClick)
                {
                    ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerClickHandler);
                }
                else if (data.pointerDrag != null && data.dragging)
                {
                    ExecuteEvents.ExecuteHierarchy(over, data, ExecuteEvents.dropHandler);
                }
                data.eligibleForClick = false;
                data.pointerPress = data.rawPointerPress = null;
                if (data.pointerDrag != null && data.dragging)
                {
                    ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.endDragHandler);
                }
                data.dragging = false;
                data.pointerDrag = null;
            }
            GameObject down = s_MouseDown;
            s_MouseDown = null;
            Send(down, "OnMouseUp");
        }

        // Moves the pointer: exit/enter events, and while pressed over UI, begin-drag and drag.
        static void Move(GameObject ui, Vector3 screen)
        {
            Vector2 before = Input.mousePosition;
            Input.mousePosition = new Vector3(screen.x, screen.y, 0);
            GameObject previous = Current;
            s_Over = ui;
            s_InWorld = ui == null;
            PointerEventData data = s_Press;
            if (previous != ui)
            {
                List<GameObject> from = Chain(previous), to = Chain(ui);
                PointerEventData e = data ?? new PointerEventData(EventSystem.current) { position = Input.mousePosition };
                e.pointerEnter = ui;
                from.FindAll(g => !to.Contains(g)).ForEach(g => ExecuteEvents.Execute(g, e, ExecuteEvents.pointerExitHandler));
                to.FindAll(g => !from.Contains(g)).ForEach(g => ExecuteEvents.Execute(g, e, ExecuteEvents.pointerEnterHandler));
            }
            if (data == null)
            {
                return;
            }
            data.position = Input.mousePosition;
            data.delta = data.position - before;
            data.pointerCurrentRaycast = new RaycastResult { gameObject = ui, screenPosition = data.position };
            if (data.pointerDrag != null && !data.dragging && (data.delta != Vector2.zero || previous != ui))
            {
                ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.beginDragHandler);
                data.dragging = true;
            }
            if (data.dragging)
            {
                if (data.pointerPress != data.pointerDrag)
                {
                    ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
                    data.eligibleForClick = false;
                    data.pointerPress = data.rawPointerPress = null;
                }
                ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.dragHandler);
            }
        }

        static void Send(GameObject go, string message)
        {
            if (go != null)
            {
                go.SendMessage(message, null, SendMessageOptions.DontRequireReceiver);
            }
        }

        static List<GameObject> Chain(GameObject go)
        {
            List<GameObject> chain = new List<GameObject>();
            for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
            {
                chain.Add(t.gameObject);
            }
            return chain;
        }

        // What OnMouse messages go to: the nearest 2D collider under the pointer (its body's object, if any).
        static GameObject WorldTarget()
        {
            Camera cam = Camera.main;
            if (cam == null)
            {
                return null;
            }
            Collider2D best = null;
            foreach (Collider2D c in Physics2D.OverlapPointAll(cam.ScreenToWorldPoint(Input.mousePosition)))
            {
                if (best == null || c.transform.position.z <= best.transform.position.z)
                {
                    best = c;
                }
            }
            if (best == null)
            {
                return null;
            }
            Rigidbody2D body = best.attachedRigidbody;
            return body != null ? body.gameObject : best.gameObject;
        }
    }
}
