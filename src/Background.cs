/*
 * Scrolls the space backdrop, which is a looping star texture, a warp texture and a white flash,
 * and moves planets that spawn above the screen downward at the same pace. Start waits until
 * Game.I.worldData exists, then launches the planet coroutine. Update reacts to changes of
 * Game.I.warpMode, fades the flash and warp layers, advances the shared texture offset and moves
 * the planets. The coroutine and Update share planetsY, the height of the next planet slot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Background : MonoBehaviour 
{
	public MeshRenderer bgRender;
	public MeshRenderer starsRender;
	public MeshRenderer flashRender;
	public MeshRenderer warpRender;
	Vector2 offset;
	bool warpMode;
	float warpTextureActiveTime;

	public Transform planetsRoot;
	public Transform createPlanetPoint;
	public Transform destroyPlanetPoint;
	Color flashColor = Color.black;

	List<Transform> planets = new List<Transform>();
	IEnumerator Start ()
	{
		while (Game.I.worldData == null)
		{
			yield return null;
		}

		WorldData data = Game.I.worldData;
		bgRender.sharedMaterial = data.bgMaterial;
		offset = starsRender.sharedMaterial.mainTextureOffset;
		warpRender.enabled = false;
		flashRender.enabled = false;

		starsRender.sharedMaterial.color = new Color(1,1,1,1);

		StartCoroutine(PlacePlanets());
	}

	float planetsY;
	IEnumerator PlacePlanets()
	{
		WaitForSeconds delay = new WaitForSeconds(0.5f);
		planetsY = destroyPlanetPoint.position.y;
		while (true)
		{
			// Adds planets 5 units apart until the next slot reaches createPlanetPoint. Update
			// lowers planetsY as the view scrolls, which opens room for more.
			while (planetsY < createPlanetPoint.position.y)
			{
				planetsY = PlacePlanet(planetsY);
			}
			yield return null;	
		}
	}

	float PlacePlanet(float yPos)
	{
		yPos += 5;
		
		float spawnOut = Game.GetDistanceToScreenSide();
		
		float xPos = Random.Range(-spawnOut, spawnOut);
		
		GameObject planet = Game.I.worldData.PlacePlanet(new Vector3(xPos, yPos, 0));
		
		if (planet)
		{
			planets.Add(planet.transform);
		}

		return yPos;
	}

	void Update ()
	{
		if (warpMode != Game.I.warpMode)
		{
			warpMode = Game.I.warpMode;
			if (warpMode)
			{
				flashColor = Color.white;
				flashColor.a = 1;
				if (Shared.options.epilepsyMode==false) flashRender.enabled = true;
				warpRender.enabled = true;
				starsRender.enabled = false;
				warpTextureActiveTime = 1;
				warpRender.sharedMaterial.color = Color.white;
			} else
			{
				starsRender.enabled = true;
				starsRender.sharedMaterial.color = new Color(1,1,1,0);
			}
		}

		if (flashRender.enabled)
		{
			// Alpha falls by one per second, so a flash that starts at 1 lasts about a second.
			flashColor.a -= Time.deltaTime;
			if (flashColor.a < 0.01f)
			{
				flashRender.enabled = false;
			} else
			{
				flashRender.sharedMaterial.color = flashColor;
			}
		}

		// After warp ends, warpTextureActiveTime falls from 1 to 0 over about two seconds, fading
		// the warp texture out and the stars back in.
		if (!Game.I.warpMode)
		if (warpTextureActiveTime > 0)
		{
				warpTextureActiveTime -= Time.deltaTime * 0.5f;
			Color color = Color.white;
			color.a = warpTextureActiveTime;
			warpRender.sharedMaterial.color = color;
			color.a = 1 - color.a;
			starsRender.sharedMaterial.color = color;
			if (warpTextureActiveTime <= 0)
			{
				warpRender.enabled = false;
				warpTextureActiveTime = 0;
			}
		}

		// Scroll speed is 0.05 per second at rest and 2.05 while warpTextureActiveTime is 1. At
		// 0.5 it is 1.05.
		float offsetDelta = Time.deltaTime * (0.05f + warpTextureActiveTime * 2);
		offset.y += offsetDelta;
		// Keeps only the fractional part, so a positive offset stays in [0,1) and the texture
		// wraps.
		offset.y -= (int)offset.y;
		starsRender.sharedMaterial.mainTextureOffset = offset;
		warpRender.sharedMaterial.mainTextureOffset = offset;

		// Planets move 20 world units per unit of texture offset, so they stay in step with the
		// stars.
		planetsY -= offsetDelta * 20;
		planets.RemoveAll((Transform p)=>
		                  {
			// A planet below destroyPlanetPoint is destroyed and removed from the list. Any other
			// planet is moved down.
			if (p.position.y < destroyPlanetPoint.position.y)
			{
				Destroy(p.gameObject);
				return true;
			}
		
			p.position += Vector3.down * offsetDelta * 20;
			return false;
		});
	}

}
