/*
 * Turns the player's ball to face the direction of a pointer drag. The drag start is stored as a
 * world point on the UI rectangle under the pointer, and each drag update turns the offset from
 * that point into a yaw applied to Player_t.
 */
using UnityEngine;
using UnityEngine.EventSystems;

// Custom Scripts
public class PlayerEvent : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler,IDragHandler,IEndDragHandler {

	private Vector3 startPoint;
	public Transform Player_t;

	public void OnPointerDown(PointerEventData eventData)
	{
	}

	public void OnPointerUp(PointerEventData eventData)
	{
	}

	public void OnBeginDrag(PointerEventData eventData)
	{



		startPoint = PositionWithEventData(eventData);
	}

	public void OnDrag(PointerEventData eventData)
	{
		DoRotate(PositionWithEventData(eventData) - startPoint);

	}

	public void OnEndDrag(PointerEventData eventData)
	{

	}


	public Vector3 PositionWithEventData(PointerEventData eventData)
	{
		if (eventData.pointerEnter != null && eventData.pointerEnter.transform as RectTransform != null)
		{
			RectTransform rect = eventData.pointerEnter.transform as RectTransform;
			Vector3 globalMousePos;
			if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rect, eventData.position, eventData.pressEventCamera, out globalMousePos))
			{
			}
			return globalMousePos;
		}
		return Vector3.zero;
	}

	public void DoRotate(Vector3 d)
	{
		// A zero y offset returns early, so purely sideways drags leave the rotation unchanged and
		// x/y never divides by zero.
		if (d.y.Equals(0))
			return;
		// Adding 180 for negative y covers every direction, e.g. d = (1, -1): atan(-1) = -45°,
		// plus 180 gives 135°.
		float angle = Mathf.Atan(d.x/d.y) * Mathf.Rad2Deg;
		if (d.y < 0)
			angle += 180f;
		
		Player_t.rotation = Quaternion.Euler(0,angle,0);

}
}
