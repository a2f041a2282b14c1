using UnityEngine;

/// <summary>
/// Drag and drop on a widget, driven by NGUI's OnDrag and OnPress messages: the first drag starts
/// it, every drag moves it, and lifting the press releases it.
/// </summary>
public class SUIDragDropItem : MonoBehaviour
{
    public event System.Action DragStartEvent;
    public event System.Action DragMoveEvent;
    public event System.Action DragReleaseEvent;

    private bool mDragging = false;

    void OnDrag(Vector2 delta)
    {
        if (!mDragging)
        {
            mDragging = true;
            if (DragStartEvent != null)
            {
                DragStartEvent();
            }
        }
        if (DragMoveEvent != null)
        {
            DragMoveEvent();
        }
    }

    void OnPress(bool isPressed)
    {
        if (isPressed || !mDragging)
        {
            return;
        }
        mDragging = false;
        if (DragReleaseEvent != null)
        {
            DragReleaseEvent();
        }
    }
}
