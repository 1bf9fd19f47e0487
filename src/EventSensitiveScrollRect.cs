/*
 * Keeps the selected child of a vertical ScrollRect's content inside the viewport. Each frame,
 * Update forwards the current selection to OnUpdateSelected. That method compares the item's
 * vertical extent with the visible range and, only when the item sticks out, scrolls just far
 * enough to show it plus a margin.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class EventSensitiveScrollRect : MonoBehaviour, IUpdateSelectedHandler
{
    /// <summary>
    /// This is the extra room left beyond the item, as a fraction of the item's own height.
    /// </summary>
    [SerializeField] private static float SCROLL_MARGIN = 0.3f;
    private ScrollRect sr;

    public void Awake()
    {
        sr = gameObject.GetComponent<ScrollRect>();
    }

    /// <summary>
    /// Update-selected events reach only the selected item, not this parent, so while an item is
    /// selected it is handed on here each frame.
    /// </summary>
    public void Update()
    {
        var selected = EventSystem.current.currentSelectedGameObject;
        // Only direct children of the content are tracked, because their local y is in the
        // content's space.
        if (selected != null && selected.transform.parent == sr.content)
        {
            OnUpdateSelected(new BaseEventData(EventSystem.current));
        }
    }

    public void OnUpdateSelected(BaseEventData  eventData)
    {
        var contentHeight = sr.content.rect.height;
        var viewHeight = sr.viewport.rect.height;
        
        var selectedObjectCenter = eventData.selectedObject.transform.localPosition.y;
        var selectedObjectTop = selectedObjectCenter + eventData.selectedObject.GetComponent<RectTransform>().rect.height / 2f;
        var selectedObjectBottom = selectedObjectCenter - eventData.selectedObject.GetComponent<RectTransform>().rect.height / 2f;
        
        // This is the visible range in content-local y. With content 1000, view 300 and normalized
        // y 1, it spans -300 to 0. At normalized y 0 it spans -1000 to -700.
        var curTop = (contentHeight - viewHeight) * sr.normalizedPosition.y - contentHeight;
        var curBottom = curTop + viewHeight;

        float newTop;
        
        if (selectedObjectTop > curBottom)
        {
            newTop = selectedObjectTop - viewHeight + eventData.selectedObject.GetComponent<RectTransform>().rect.height * SCROLL_MARGIN;
        }
        else if (selectedObjectBottom < curTop)
        {
            newTop = selectedObjectBottom - eventData.selectedObject.GetComponent<RectTransform>().rect.height * SCROLL_MARGIN;
        }
        else
        {
            return;
        }

        // This inverts the curTop formula. The clamp keeps the view inside the scroll range, and x
        // is always reset to 0.
        var normalizedPosition = (newTop + contentHeight) / (contentHeight - viewHeight);
        sr.normalizedPosition = new Vector2(0f, Mathf.Clamp01(normalizedPosition));
    }
}
