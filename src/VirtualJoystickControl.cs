/*
 * Turns drags into a direction of length at most 1, pointing from the joystick's position to the
 * pointer, and resets it to zero when the drag ends.
 */
using UnityEngine;
using UnityEngine.EventSystems;

// 虚拟摇杆控制
public class VirtualJoystickControl : MonoBehaviour, IDragHandler, IEndDragHandler
{
    [HideInInspector]
    public Vector2 direction; // 摇杆方向（长度不超过1）

    // 拖拽时：从摇杆位置指向拖拽点
    public void OnDrag(PointerEventData eventData)
    {
        direction = Vector2.ClampMagnitude(eventData.position - (Vector2)transform.position, 1f);
    }

    // 拖拽结束时归零
    public void OnEndDrag(PointerEventData eventData)
    {
        direction = Vector2.zero;
    }

}
