// A plain stand-in for the Unity engine, which can't be had here: the event system lists the UI
// graphics under the pointer (their screen rectangles) and sends left clicks to their handlers.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }

        public virtual bool IsActive() => enabled && gameObject.activeInHierarchy;
    }

    public interface IEventSystemHandler { }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class PointerEventData
    {
        public enum InputButton { Left }

        public Vector2 position;
        public InputButton button;

        public PointerEventData(EventSystem eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

        protected override void OnEnable() => current = this;

        /// <summary>The active graphics whose rectangle holds the pointer, topmost (last in the hierarchy) first.</summary>
        public void RaycastAll(PointerEventData eventDataCurrent, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            List<Graphic> graphics = Host.Live<Graphic>();
            for (int i = graphics.Count - 1; i >= 0; i--)
            {
                if (graphics[i].enabled && graphics[i].transform is RectTransform rect && rect.Contains(eventDataCurrent.position))
                {
                    raycastResults.Add(new RaycastResult { gameObject = graphics[i].gameObject });
                }
            }
        }

        /// <summary>On a left release, OnPointerClick to the first handler on the topmost hit or its parents.</summary>
        internal void Process()
        {
            if (!Input.GetMouseButtonUp(0))
            {
                return;
            }
            var data = new PointerEventData(this) { position = Input.mousePosition, button = PointerEventData.InputButton.Left };
            var hits = new List<RaycastResult>();
            RaycastAll(data, hits);
            for (Transform item = hits.Count > 0 ? hits[0].gameObject.transform : null; item != null; item = item.parent)
            {
                IPointerClickHandler handler = item.GetComponent<IPointerClickHandler>();
                if (handler != null)
                {
                    try
                    {
                        handler.OnPointerClick(data);
                    }
                    catch (Exception exception)
                    {
                        Host.Fail(exception);
                    }
                    return;
                }
            }
        }
    }
}
