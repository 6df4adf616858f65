/*
 * A UI Graphic that draws no mesh yet accepts every raycast, giving an invisible touch area.
 */
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Touchable : Graphic
    {
	    public override bool Raycast (Vector2 sp, Camera eventCamera)
	    {
		    return true;
	    }

	    protected override void OnPopulateMesh(VertexHelper vh)
        {
	        vh.Clear();
        }
    }
}
