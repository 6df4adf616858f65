/*
 * Turns horizontal drags into HorizontalSlider item switches. Deltas accumulate after OnBeginDrag,
 * and once the sum passes 20 units in either direction the slider moves one item and the state
 * resets, so each new switch needs a new drag start.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIHSEventTrigger : MonoBehaviour 
{
	private HorizontalSlider hs;
	private bool beginDrag;
	private float accumulatedDelta;

	void Start()
	{
		hs = GetComponent<HorizontalSlider>();
	}
	
	public void OnBeginDrag(PointerEventData eventData)
	{
		beginDrag = true;
	}

	public void OnMouseUp()
	{
		accumulatedDelta = 0f;
		beginDrag = false;
	}

	public void OnDrag(PointerEventData e)
	{
		if (beginDrag)
		{
			accumulatedDelta += e.delta.x;
			// A rightward drag of 8, 8 and 6 sums to 22 and switches to the previous item (-1); a
			// leftward drag moves forward (+1).
			if (accumulatedDelta > 20f)
			{
				hs.SwitchItem(-1);
				// Resetting clears beginDrag, so further OnDrag calls in the same gesture are
				// ignored.
				OnMouseUp();
			}

			if (accumulatedDelta < -20f)
			{
				hs.SwitchItem(1);
				OnMouseUp();
			}
		}
	}
}
