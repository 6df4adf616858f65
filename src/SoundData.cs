using UnityEngine;

[CreateAssetMenu(fileName = "SoundData", menuName = "Game/SoundData")]
public class SoundData : ScriptableObject {

	static SoundData _i;
	public static SoundData I
	{
		get
		{
			// If the load finds nothing, _i stays null, so the next access calls Resources.Load
			// again.
			if (_i == null)
			{
				_i = Resources.Load("Audio/Sounds/SoundData") as SoundData;
			}
			return _i;
		}
	}	

	public void Init()
	{
	   
	}

	public AudioClip blackHole;
	public AudioClip blockExplosion;
	public AudioClip blockNearby;
	public AudioClip buy;
	public AudioClip click;
	public AudioClip coin;
	public AudioClip collision;
	public AudioClip coundownDigits;
	public AudioClip coundownStart;
	public AudioClip death;
	public AudioClip gameOver;
	public AudioClip mirror;
	public AudioClip nextLevel;
	public AudioClip play;
	public AudioClip score;
	public AudioClip shield;
	public AudioClip star1;
	public AudioClip star2;
	public AudioClip star3;
	public AudioClip upgrade;
	public AudioClip warp;
	public AudioClip warpBlackhole;

	public AudioClip ufo;
	public AudioClip asteroids;
}
