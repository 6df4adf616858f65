/*
 * Full-screen flash that, unless epilepsy mode is on, starts fully opaque and fades out over a
 * quarter second. It uses unscaled time, so the time scale does not slow the fade.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelFlash : UIInitDisabled
{
	Image image;
	float alpha;


	public override void OnInit()
	{
		gameObject.SetActive(false);
	}


	public void Execute()
	{
		if (!Shared.options.epilepsyMode)
		{
			gameObject.SetActive(true);
			alpha = 1f;
		}
	}


	void Start()
	{
		image = GetComponent<Image>();
	}


	void Update()
	{
		Util.SetAlpha(image, alpha);

		alpha -= Time.unscaledDeltaTime * 4f;

		if (alpha <= 0f)
			gameObject.SetActive(false);
	}
}
