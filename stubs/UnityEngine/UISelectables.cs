// Stand-in for Unity's UI controls (UnityEngine.UI): Selectable, Button, Toggle, ToggleGroup, Dropdown and ScrollRect.
// The host calls OnPointerClick / the drag handlers; a control reacts when active and interactable (its own
// flag and every CanvasGroup above it). Nothing raycasts or draws. Not Unity's code.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [Serializable]
    public struct SpriteState
    {
        public Sprite highlightedSprite;
        public Sprite pressedSprite;
        public Sprite disabledSprite;
    }

    public class Selectable : UIBehaviour
    {
        public enum Transition
        {
            None,
            ColorTint,
            SpriteSwap,
            Animation
        }

        private bool m_Interactable = true;
        private Transition m_Transition = Transition.ColorTint;
        private SpriteState m_SpriteState;
        private Graphic m_TargetGraphic;

        public bool interactable
        {
            get { return m_Interactable; }
            // Unity's setter also updates the state transition and clears the selection when the
            // control turns non-interactable; this stub only stores the flag.
            set { m_Interactable = value; }
        }

        public Transition transition
        {
            get { return m_Transition; }
            set { m_Transition = value; }
        }

        public SpriteState spriteState
        {
            get { return m_SpriteState; }
            set { m_SpriteState = value; }
        }

        // Unity takes the Graphic on the same GameObject when none was set.
        public Graphic targetGraphic
        {
            get
            {
                if (m_TargetGraphic == null)
                    m_TargetGraphic = GetComponent<Graphic>();
                return m_TargetGraphic;
            }
            set { m_TargetGraphic = value; }
        }

        public Image image
        {
            get { return targetGraphic as Image; }
            set { targetGraphic = value; }
        }

        // False when the control or any enabled CanvasGroup on it or above it is not interactable.
        public virtual bool IsInteractable()
        {
            if (!m_Interactable)
                return false;
            // The walk always goes up to the root; Unity stops at a CanvasGroup with
            // ignoreParentGroups set, which this stub's CanvasGroup does not have.
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup[] groups = t.GetComponents<CanvasGroup>();
                for (int i = 0; i < groups.Length; i++)
                {
                    if (groups[i].enabled && !groups[i].interactable)
                        return false;
                }
            }
            return true;
        }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
                return;
            Press();
        }

        private void Press()
        {
            if (!IsActive() || !IsInteractable())
                return;
            m_OnClick.Invoke();
        }
    }

    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        public ToggleEvent onValueChanged = new ToggleEvent();

        private bool m_IsOn;
        private ToggleGroup m_Group;

        // Setting a different value fires onValueChanged, also from code. In an active group, a
        // toggle turned on turns the group's others off; one turned off stays on when it was the
        // group's last and the group does not allow switching off.
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value)
                    return;
                m_IsOn = value;
                if (m_Group != null && m_Group.isActiveAndEnabled && IsActive())
                {
                    if (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff))
                    {
                        m_IsOn = true;
                        m_Group.NotifyToggleOn(this);
                    }
                }
                onValueChanged.Invoke(m_IsOn);
            }
        }

        // The group the toggle belongs to while it is enabled (set in the inspector).
        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                if (m_Group != null)
                    m_Group.UnregisterToggle(this);
                m_Group = value;
                // Unlike Unity, giving the group to a toggle that is already on does not turn the
                // group's other toggles off.
                if (m_Group != null && IsActive())
                    m_Group.RegisterToggle(this);
            }
        }

        void OnEnable()
        {
            // Unity also turns the group's other toggles off here when this toggle is on; this
            // stub only registers it.
            if (m_Group != null)
                m_Group.RegisterToggle(this);
        }

        void OnDisable()
        {
            if (m_Group != null)
                m_Group.UnregisterToggle(this);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
                return;
            if (!IsActive() || !IsInteractable())
                return;
            isOn = !isOn;
        }
    }

    // The enabled toggles that point at this group; at most one of them is on.
    public class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff;

        [NonSerialized] private List<Toggle> m_Toggles = new List<Toggle>();

        internal void RegisterToggle(Toggle toggle)
        {
            if (!m_Toggles.Contains(toggle))
                m_Toggles.Add(toggle);
        }

        internal void UnregisterToggle(Toggle toggle)
        {
            m_Toggles.Remove(toggle);
        }

        internal void NotifyToggleOn(Toggle toggle)
        {
            // Unity throws when the toggle is not registered in the group; this stub has no such
            // check.
            foreach (Toggle other in m_Toggles.ToArray())
            {
                if (other != toggle)
                    other.isOn = false;
            }
        }

        internal bool AnyTogglesOn()
        {
            return m_Toggles.Exists(t => t.isOn);
        }
    }

    /// <summary>
    /// Empty here: Unity's Dropdown has options, value and onValueChanged, and this stub keeps only
    /// what Selectable gives.
    /// </summary>
    public class Dropdown : Selectable
    {
    }

    // Content moves with the drag (one screen pixel per unit of the view's space) and is clamped to the
    // view; there is no inertia or elastic spring. Normalized positions follow Unity's formulas over the
    // content's bounds in the view's space. onValueChanged fires in LateUpdate when those bounds changed.
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        public RectTransform content;
        public bool horizontal = true;
        public bool vertical = true;
        public RectTransform viewport;
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();

        private Vector2 m_PointerStartCursor;
        private Vector3 m_ContentStartPosition;
        private bool m_Dragging;
        private bool m_HasPrevData;
        private Rect m_PrevViewBounds;
        private Rect m_PrevContentBounds;

        private RectTransform viewRect
        {
            get { return viewport != null ? viewport : (RectTransform)transform; }
        }

        public override bool IsActive()
        {
            return base.IsActive() && content != null;
        }

        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
        }

        public float horizontalNormalizedPosition
        {
            get { return GetNormalizedPosition(0); }
            set { SetNormalizedPosition(value, 0); }
        }

        public float verticalNormalizedPosition
        {
            get { return GetNormalizedPosition(1); }
            set { SetNormalizedPosition(value, 1); }
        }

        // Only drag and clamp move the content here, so there is no velocity to stop.
        public void StopMovement()
        {
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
                return;
            if (!IsActive())
                return;
            m_PointerStartCursor = eventData.position;
            m_ContentStartPosition = content.localPosition;
            m_Dragging = true;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging)
                return;
            if (eventData.button != PointerEventData.InputButton.Left)
                return;
            if (!IsActive())
                return;

            Vector2 pointerDelta = eventData.position - m_PointerStartCursor;
            Vector3 position = content.localPosition;
            if (horizontal)
                position.x = m_ContentStartPosition.x + pointerDelta.x;
            if (vertical)
                position.y = m_ContentStartPosition.y + pointerDelta.y;

            Vector2 offset = CalculateOffset(new Vector2(position.x - content.localPosition.x, position.y - content.localPosition.y));
            position.x += offset.x;
            position.y += offset.y;
            content.localPosition = position;
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
                return;
            m_Dragging = false;
        }

        void OnEnable()
        {
            m_HasPrevData = false;
        }

        void OnDisable()
        {
            m_Dragging = false;
        }

        void LateUpdate()
        {
            if (content == null)
                return;
            Rect viewBounds = viewRect.rect;
            Rect contentBounds = GetContentBounds();
            if (!m_HasPrevData)
            {
                UpdatePrevData(viewBounds, contentBounds);
                return;
            }
            if (!viewBounds.Equals(m_PrevViewBounds) || !contentBounds.Equals(m_PrevContentBounds))
            {
                onValueChanged.Invoke(normalizedPosition);
                UpdatePrevData(viewBounds, contentBounds);
            }
        }

        private void UpdatePrevData(Rect viewBounds, Rect contentBounds)
        {
            m_PrevViewBounds = viewBounds;
            m_PrevContentBounds = contentBounds;
            m_HasPrevData = true;
        }

        // The content's rect in the view's local space. As in Unity, an axis where the content is
        // smaller than the view counts as view-sized, grown around the content's pivot.
        private Rect GetContentBounds()
        {
            Rect view = viewRect.rect;
            Rect r = content.rect;
            Vector3 min = viewRect.InverseTransformPoint(content.TransformPoint(new Vector3(r.x, r.y, 0f)));
            Vector3 max = viewRect.InverseTransformPoint(content.TransformPoint(new Vector3(r.x + r.width, r.y + r.height, 0f)));
            Rect bounds = new Rect(min.x, min.y, max.x - min.x, max.y - min.y);

            float excessX = view.width - bounds.width;
            if (excessX > 0f)
            {
                bounds.x -= excessX * content.pivot.x;
                bounds.width = view.width;
            }
            float excessY = view.height - bounds.height;
            if (excessY > 0f)
            {
                bounds.y -= excessY * content.pivot.y;
                bounds.height = view.height;
            }
            return bounds;
        }

        private float GetNormalizedPosition(int axis)
        {
            Rect view = viewRect.rect;
            Rect bounds = GetContentBounds();
            float viewMin = axis == 0 ? view.x : view.y;
            float viewSize = axis == 0 ? view.width : view.height;
            float contentMin = axis == 0 ? bounds.x : bounds.y;
            float contentSize = axis == 0 ? bounds.width : bounds.height;

            if (contentSize <= viewSize)
                return (viewMin > contentMin) ? 1f : 0f;
            return (viewMin - contentMin) / (contentSize - viewSize);
        }

        private void SetNormalizedPosition(float value, int axis)
        {
            Rect view = viewRect.rect;
            Rect bounds = GetContentBounds();
            float viewMin = axis == 0 ? view.x : view.y;
            float viewSize = axis == 0 ? view.width : view.height;
            float contentMin = axis == 0 ? bounds.x : bounds.y;
            float contentSize = axis == 0 ? bounds.width : bounds.height;

            float hiddenLength = contentSize - viewSize;
            float contentBoundsMinPosition = viewMin - value * hiddenLength;
            Vector3 localPosition = content.localPosition;
            // Unity skips the move when it is 0.01 or less; this stub applies any change, however
            // small.
            if (axis == 0)
                localPosition.x += contentBoundsMinPosition - contentMin;
            else
                localPosition.y += contentBoundsMinPosition - contentMin;
            content.localPosition = localPosition;
        }

        // How far the content must be pushed back, after moving by delta, to stay over the view.
        private Vector2 CalculateOffset(Vector2 delta)
        {
            Rect view = viewRect.rect;
            Rect bounds = GetContentBounds();
            Vector2 offset = Vector2.zero;
            if (horizontal)
            {
                float min = bounds.x + delta.x;
                float max = min + bounds.width;
                if (min > view.x)
                    offset.x = view.x - min;
                else if (max < view.x + view.width)
                    offset.x = view.x + view.width - max;
            }
            if (vertical)
            {
                float min = bounds.y + delta.y;
                float max = min + bounds.height;
                if (min > view.y)
                    offset.y = view.y - min;
                else if (max < view.y + view.height)
                    offset.y = view.y + view.height - max;
            }
            return offset;
        }
    }
}
