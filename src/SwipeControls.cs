/*
 * Receives UI pointer events and keeps the latest touch as a world position with z zeroed, plus a
 * pressed flag, for other code to read through the static I.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SwipeControls : EventTrigger 
{
	public static SwipeControls I;
	private Touchable touchable;

	public bool isActive { get { return touchable.raycastTarget; } }

	void Awake () 
	{
		I = this;

		touchable = GetComponent<Touchable>();
	}

	public Vector3 pos;
	public bool pressed;

	public override void  OnPointerDown (PointerEventData eventData)
	{
		pressed = true;
		UpdateTouchPosition (eventData);
	}

	public override void  OnDrag (PointerEventData eventData)
	{
		UpdateTouchPosition (eventData);
	}

	public override void  OnPointerUp (PointerEventData eventData)
	{
		pressed = false;
	}

	private void UpdateTouchPosition(PointerEventData e)
	{
		pos = Camera.main.ScreenToWorldPoint(e.position);
		pos.z = 0;
	}

	void Update()
	{
		// Raycasts on the Touchable, and so these pointer events, are enabled only while controls
		// type 2 is chosen.
		touchable.raycastTarget = Shared.options.controlsType == 2;
	}
}
