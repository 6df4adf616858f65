/*
 * Shows the header image for two seconds each time Game.I.level changes: it fades in, holds, then
 * fades out and hides.
 */
using UnityEngine;

public class LevelHeaderPanel : MonoBehaviour
{
	UnityEngine.UI.Image image;
	float life;
	int level;
	/// <summary>
	/// Starting at -1 makes the first Update treat the current level as new.
	/// </summary>
	int wasLevel = -1;
	const int totalLife = 8;

	void Start()
	{
		image = GetComponent<UnityEngine.UI.Image>();
		Util.SetAlpha(image, 0);
		image.enabled = false;
	}

	void Update()
	{
		level = Game.I.level;
		if (wasLevel != level)
		{
			wasLevel = level;
			life = totalLife;
			image.enabled = true;
			Util.SetAlpha(image, 0);
		}
		if (life > 0)
		{
			// life drops 4 per second from 8. The image fades in while life falls from 8 to 7
			// (0.25 s), holds until life reaches 1 (1.5 s), then fades out (0.25 s).
			life -= Time.deltaTime * 4;
			float delta = totalLife - life;
			if (delta < 1)
			{
				Util.SetAlpha(image, delta);
			}
			else
				if (life > 1)
			{
				Util.SetAlpha(image, 1);
			}
			else
			{
				Util.SetAlpha(image, life);
			}
			if (life <= 0)
			{
				image.enabled = false;
				Util.SetAlpha(image, 0);
			}
		}
	}
}
