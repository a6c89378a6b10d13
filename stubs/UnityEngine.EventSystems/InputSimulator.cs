// Stands in for the EventSystem's input module: player/ and tests/ click or drag a named object, and the
// pointer events go where Unity's would (the nearest handler on the object or its parents, in screen space).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public static class InputSimulator
    {
        // Drag moves the pointer in this many steps, a frame after each.
        public const int DragSteps = 5;

        // The screen point at the centre of the object's rect (world position + screen centre).
        public static Vector2 ScreenPointOf(GameObject go)
        {
            RectTransform rt = go.transform as RectTransform;
            Vector3 world = go.transform.position;
            if (rt != null)
            {
                Vector3[] c = new Vector3[4];
                rt.GetWorldCorners(c);
                world = (c[0] + c[2]) * 0.5f;
            }
            return RectTransformUtility.WorldToScreenPoint(null, world);
        }

        // PointerDown, PointerUp and PointerClick as one tap on the object. False if the object is
        // inactive, covered by another raycast target, not a raycast target itself, or nothing took it.
        public static bool Click(GameObject go)
        {
            Vector2 point;
            if (!CanHit(go, out point))
            {
                return false;
            }
            PointerEventData data = NewData(point);
            EngineLoop.SetPointer(point, true);
            bool handled = Press(go, data);
            EngineLoop.SetPointer(point, false);
            handled |= Release(go, data);
            return handled;
        }

        // A drag from the object's centre by delta (screen pixels): PointerDown, BeginDrag, Drag in
        // DragSteps steps (the pointer moves and a frame runs after each, so Update code reading
        // Input.mousePosition follows it), EndDrag, PointerUp, and PointerClick as Unity sends it (the
        // pressed object takes clicks, was not handed over to another drag handler, and is still under
        // the pointer). False if the object can't be hit or no handler took any of it.
        public static bool Drag(GameObject go, Vector2 delta)
        {
            Vector2 point;
            if (!CanHit(go, out point))
            {
                return false;
            }
            PointerEventData data = NewData(point);
            EngineLoop.SetPointer(point, true);
            bool handled = Press(go, data);
            data.pointerDrag = GetEventHandler<IDragHandler>(go);
            EngineLoop.Frame();
            if (data.pointerDrag != null)
            {
                if (data.pointerPress != null && data.pointerPress != data.pointerDrag)
                {
                    Execute<IPointerUpHandler>(data.pointerPress, h => h.OnPointerUp(data));
                    data.eligibleForClick = false;
                    data.pointerPress = null;
                }
                handled |= Execute<IBeginDragHandler>(data.pointerDrag, h => h.OnBeginDrag(data));
            }
            Vector2 step = delta / DragSteps;
            for (int i = 0; i < DragSteps; i++)
            {
                data.position += step;
                data.delta = step;
                EngineLoop.SetPointer(data.position, true);
                if (data.pointerDrag != null)
                {
                    handled |= Execute<IDragHandler>(data.pointerDrag, h => h.OnDrag(data));
                }
                EngineLoop.Frame();
            }
            data.delta = Vector2.zero;
            if (data.pointerDrag != null)
            {
                handled |= Execute<IEndDragHandler>(data.pointerDrag, h => h.OnEndDrag(data));
            }
            RectTransform rt = go.transform as RectTransform;
            data.eligibleForClick &= rt == null || RectTransformUtility.RectangleContainsScreenPoint(rt, data.position, null);
            EngineLoop.SetPointer(data.position, false);
            handled |= Release(go, data);
            return handled;
        }

        // The object itself or its nearest parent with an active handler of type T.
        public static GameObject GetEventHandler<T>(GameObject go) where T : IEventSystemHandler
        {
            for (Transform t = go == null ? null : go.transform; t != null; t = t.parent)
            {
                if (Handlers<T>(t.gameObject).Any())
                {
                    return t.gameObject;
                }
            }
            return null;
        }

        private static PointerEventData NewData(Vector2 point)
        {
            return new PointerEventData(EventSystem.current)
            {
                position = point,
                button = PointerEventData.InputButton.Left,
                eligibleForClick = true,
            };
        }

        private static bool Press(GameObject go, PointerEventData data)
        {
            data.pointerPress = GetEventHandler<IPointerDownHandler>(go);
            if (data.pointerPress != null)
            {
                Execute<IPointerDownHandler>(data.pointerPress, h => h.OnPointerDown(data));
                return true;
            }
            // no down handler: the click handler becomes the pressed object, as in Unity
            data.pointerPress = GetEventHandler<IPointerClickHandler>(go);
            return false;
        }

        private static bool Release(GameObject go, PointerEventData data)
        {
            bool handled = false;
            if (data.pointerPress != null)
            {
                handled |= Execute<IPointerUpHandler>(data.pointerPress, h => h.OnPointerUp(data));
                GameObject clickTarget = GetEventHandler<IPointerClickHandler>(go);
                if (data.eligibleForClick && clickTarget != null && clickTarget == data.pointerPress)
                {
                    handled |= Execute<IPointerClickHandler>(clickTarget, h => h.OnPointerClick(data));
                }
            }
            data.pointerPress = null;
            data.eligibleForClick = false;
            return handled;
        }

        // The components of go handling T that take events now (active and enabled).
        private static IEnumerable<T> Handlers<T>(GameObject go)
        {
            if (go == null || !go.activeInHierarchy)
            {
                return Enumerable.Empty<T>();
            }
            return go.GetComponents<Component>().Where(c => c is T && (!(c is Behaviour b) || b.isActiveAndEnabled)).Cast<T>();
        }

        private static bool Execute<T>(GameObject go, Action<T> call) where T : IEventSystemHandler
        {
            bool any = false;
            foreach (T h in Handlers<T>(go).ToArray())
            {
                // a handler may disable its neighbours or the object itself
                if (h is Behaviour b && !b.isActiveAndEnabled)
                {
                    continue;
                }
                call(h);
                // a button that is not interactable takes the event but does nothing
                any |= !(h is Selectable s) || s.IsInteractable();
            }
            return any;
        }

        // Whether a pointer at the object's centre reaches it: it is active; if it has graphics, one of them
        // (or a child's) takes raycasts; and no raycast target drawn over it (later in the hierarchy) covers the point.
        private static bool CanHit(GameObject go, out Vector2 point)
        {
            point = Vector2.zero;
            if (go == null || !go.activeInHierarchy)
            {
                Debug.Log("InputSimulator: " + (go == null ? "null" : go.name) + " is not active in the hierarchy");
                return false;
            }
            point = ScreenPointOf(go);
            Graphic[] own = go.GetComponents<Graphic>();
            if (own.Length > 0 && !own.Any(g => g.IsActive() && g.raycastTarget))
            {
                Vector2 p = point;
                if (!go.GetComponentsInChildren<Graphic>().Any(g => g.gameObject != go && g.Raycast(p)))
                {
                    Debug.Log("InputSimulator: " + go.name + " takes no raycasts");
                    return false;
                }
            }
            List<GameObject> order = new List<GameObject>();
            foreach (GameObject root in EngineLoop.AllObjects.Where(o => o.transform.parent == null && o.activeInHierarchy))
            {
                Walk(root.transform, order);
            }
            int last = order.IndexOf(go);
            if (last < 0)
            {
                return true;
            }
            while (last + 1 < order.Count && order[last + 1].transform.IsChildOf(go.transform))
            {
                last++;
            }
            for (int i = order.Count - 1; i > last; i--)
            {
                foreach (Graphic g in order[i].GetComponents<Graphic>())
                {
                    if (g.Raycast(point))
                    {
                        Debug.Log("InputSimulator: " + go.name + " is covered by " + g.name);
                        return false;
                    }
                }
            }
            return true;
        }

        // Active objects in drawing order (parents before children, siblings in order).
        private static void Walk(Transform t, List<GameObject> order)
        {
            order.Add(t.gameObject);
            for (int i = 0; i < t.childCount; i++)
            {
                Transform c = t.GetChild(i);
                if (c.gameObject.activeSelf)
                {
                    Walk(c, order);
                }
            }
        }
    }
}
