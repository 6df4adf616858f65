/*
 * Runs an enemy UFO. After Begin, the AI coroutine spawns it off screen, waits for Unpause, flies
 * it in, attacks with a laser or homing drones, then shows a spinning target the player can tap.
 * Shield collisions go through TryToDie, and taps go through CheckPlayerTouched and then Update;
 * both set the killed flag, which AI turns into a lost life or a respawn. Online, the server runs
 * AI and streams its position, while clients follow through TeleportToPosition, SyncPosition and
 * UpdateClient.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class UFO : Entity
{
    public static UFO I = null;

	public enum Mode
	{
		Bounce,
		Laser,
	    Children
	}

	public SpriteRenderer target;
	public SpriteRenderer visual;
	public BoxCollider2D actionsRect;
	public GameObject alertUIContainer;
	public SpriteRenderer laser;
	public ParticleSystem attackBeginParticles;
	public GameObject childSource;

	private Vector3 dir = Vector3.zero;
	private bool killed = false;
	private float immortalTime = 0;
	private Mode mode = Mode.Bounce;
	public Sprite[] visualSequence;
	private Sound sound;
	private int lifes = 3;
	public UFOLaser ufoLaser;
    /// <summary>
    /// Static, so the mode rotation carries over across UFO instances.
    /// </summary>
    private static int modeIndex = 0;

	/// <summary>
	/// Loops visualSequence forever at 0.04 s per frame.
	/// </summary>
	IEnumerator UpdateVisualSequence()
	{
		var interval = new WaitForSeconds(0.04f);
		
		while(true)
		{
			for(int i = 0; i < visualSequence.Length; i++)
			{
				visual.sprite = visualSequence[i];
				yield return interval;
			}
		}
	}

	void Awake()
	{
		I = this;
		childSource.SetActive(false);
	}

	void Start()
	{
		laser.gameObject.SetActive(false);
		attackBeginParticles.Stop();
		alertUIContainer.SetActive(false);
		target.gameObject.SetActive(false);

		dir.x = (UnityEngine.Random.value < 0.5f) ? 1 : -1;
		dir.y = (UnityEngine.Random.value < 0.5f) ? 1 : -1;
        dir.Normalize();
        mode = Mode.Children;
        GotoInitialPosition();

		StartCoroutine(UpdateVisualSequence());
	}

	/// <summary>
	/// Bounce starts at a random point heading diagonally down, while Laser and Children start at
	/// the rect's vertical center heading sideways. Stepping back 10 units makes the UFO fly in
	/// from outside: heading (1, 0) from x = 2 starts it at x = -8.
	/// </summary>
	void GotoInitialPosition()
	{
		switch(mode)
		{
		case Mode.Bounce:
			transform.position = GetRandomPointInActionsRect();
			dir.x = (UnityEngine.Random.value < 0.5f) ? -1 : 1;
			dir.y = -1;
			dir.Normalize();
			break;
		case Mode.Laser:
                case Mode.Children:
			var pos = GetRandomPointInActionsRect();
			pos.y = actionsRect.bounds.center.y;
			transform.position = pos;
			dir.x = (UnityEngine.Random.value < 0.5f) ? -1 : 1;
			dir.y = 0;
			dir.Normalize();
			break;
		}

		transform.position -= dir * 10;
	}

    /// <summary>
    /// Worlds up to 1 get only Laser, world 2 adds Children, and world 3 and up add Bounce.
    /// </summary>
    List<Mode> GetModesForLevel()
    {
        var result = new List<Mode>();
        result.Add(Mode.Laser);
        if (Game.I.currentWorldId > 1)
        {
            result.Add(Mode.Children);
        }
        if (Game.I.currentWorldId > 2)
        {
            result.Add(Mode.Bounce);
        }
        return result;
    }

    /// <summary>
    /// Picks round robin rather than at random: modeIndex wraps to 0 once it passes the end, so
    /// [Laser, Children] yields Laser, Children, Laser.
    /// </summary>
    void SetRandomMode()
    {
        var modes = GetModesForLevel();
        
        if (modeIndex > (modes.Count - 1))
        {
            modeIndex = 0;
        }
        mode = modes[modeIndex];
        modeIndex++;
    }

	/// <summary>
	/// The active server sends its position to clients and runs AI with a 0.1 s position sync.
	/// Offline or timed-out games run AI locally.
	/// </summary>
	public void Begin()
	{
        StartCoroutine(ImmortalLoop());

        if (NetworkGame.isActiveServer)
        {
            NetworkGame.TeleportUFOToPosition(transform.position);	
            StartCoroutine(AI());
            StartCoroutine(UpdateServerCoroutine());
        }
        
        if (!Game.I.onlineMode || NetworkGame.I.disconnectedByTimout)
        {
                StartCoroutine(AI());
        }
	}

	IEnumerator UpdateServerCoroutine()
	{
		var syncInterval = new WaitForSeconds(0.1f);

		while(true)
		{
            yield return syncInterval;
            NetworkGame.SyncUFOPosition(transform.position);
		}
	}

	bool paused = true;

	/// <summary>
	/// The gates run in order: never in world 0, nothing if already running, not below level 6
	/// during a UniverceQuake, and never below level 5. Past them, each call has a 50% chance to
	/// release the AI wait.
	/// </summary>
	public void Unpause()
	{
		if (Game.I.currentWorldId == 0)
		{
			return;
		}

		if (!paused)
		{
			return;
		}

		if (Game.I.level < 6 && UniverceQuake.I.active)
		{
			return;
		}

		if (Game.I.level < 5)
		{
			return;
		}

		if (UnityEngine.Random.value < 0.5f)
		{
			paused = false;
		}
	}

	/// <summary>
	/// On the client side, this snaps to the server's position and routes Update through
	/// UpdateClient.
	/// </summary>
	public void TeleportToPosition(Vector3 pos)
	{
        nextPosition = pos;
        transform.position = pos;
        if (updateCallback != UpdateClient)
        {
            updateCallback = UpdateClient;
        }
	}

	public bool isActive { get { return !paused; } }

	/// <summary>
	/// killed starts true so the first pass runs the spawn setup: 2 lives, the next mode, an
	/// off-screen start, and paused. Each cycle then flies 4 s in Bounce or 2 s otherwise, keeps
	/// flying until inside actionsRect, attacks, shows the target and settles any kill.
	/// </summary>
	IEnumerator AI()
	{
		killed = true;
		
		while(true)
		{
			if (killed)
			{
				lifes = 2;
                SetRandomMode();
				GotoInitialPosition();

                NetworkGame.TeleportUFOToPosition(transform.position);

				paused = true;
			}

			while(paused)
			{
				yield return null;
			}

			// killed is still true only on a fresh spawn, so the alert shows once per spawn.
			if (killed)
			{
                NetworkGame.UFODisplayAlertMessage();
				yield return DisplayAlertMessage();
			}

			killed = false;

			var time = 4.0f;

			if (mode == Mode.Laser || mode == Mode.Children)
			{
				time = 2;
			}

			while(time > 0)
			{
				UpdateMovement();
				time -= Time.deltaTime;
				yield return null;

				if (killed)
				{
					break;
				}
			}

			while(!IsInActionsRect())
			{
				UpdateMovement();
				yield return null;

				if (killed)
				{
					break;
				}
			}

			if (!killed)
			{
				if (mode == Mode.Laser)
				{
                    NetworkGame.UFOLaserShot();
                    yield return LaserShot();
				}

				if (mode == Mode.Children)
				{
                    NetworkGame.UFOChildrenShot();
				    yield return ChildrenShot();
				}

                NetworkGame.UFOBeginTargetState();
				yield return TargetState();
			}

			// With no lives left, a distortion marks the death and killed stays true, so the next
			// pass respawns. Otherwise the UFO turns immortal, loses a life and fights on.
			if (killed)
			{
				if (lifes < 1)
                {
                    DropDistortion.Add(Camera.main.WorldToScreenPoint(transform.position));
				}
                else
                {
                    SetImmortal();
					lifes -= 1;
					killed = false;
				}
			}

			yield return null;
		}
	}

	/// <summary>
	/// Ten 0.2 s toggles, each with a sound, give about 2 s of blinking; the alert always ends
	/// hidden.
	/// </summary>
	public IEnumerator DisplayAlertMessage()
	{
		alertUIContainer.SetActive(true);
	
		for(int i = 0; i < 10; i++)
		{
            SoundData.I.score.Play();
			yield return new WaitForSeconds(0.2f);
			alertUIContainer.SetActive(!alertUIContainer.activeSelf);
		}

		alertUIContainer.SetActive(false);
	}

	public IEnumerator TargetState()
	{
        SoundData.I.upgrade.Play();
        target.gameObject.SetActive(true);
		// An a of 0 gives scale 3 and an a of 1 gives scale 1, so the target shrinks onto the UFO;
		// taps count during the fade too.
		yield return Util.FadeIn(4, (a) =>
	    {
	        target.SetAlpha(a);
	        target.transform.localScale = Vector3.one * (3f - a * 2f);
	        FingerHelp.I.Show(transform);
            CheckPlayerTouched(); 
	    });

		// The target then spins at 200 degrees a second for 2 s, or until killed.
		var time = 2.0f;

		while(time > 0)
		{
			FingerHelp.I.Show(transform);
            CheckPlayerTouched();    
			if (killed)
			{
				break;
			}

			target.transform.rotation *= Quaternion.AngleAxis(Time.deltaTime * 200f, Vector3.forward);
			time -= Time.deltaTime;
			yield return null;
		}

		target.gameObject.SetActive(false);

	    ResetClientKilledState();
	}

    /// <summary>
    /// Only an online client that is neither the server nor timed out clears killed here.
    /// </summary>
    private void ResetClientKilledState()
    {
        if (Game.I.onlineMode && !NetworkGame.isServer && !NetworkGame.I.disconnectedByTimout)
        {
            killed = false;
        }
    }

	/// <summary>
	/// After a 1 s charge the laser fires. The callback kills the unshielded, active player within
	/// 0.5 units of the UFO's x, and after a timeout disconnect it tests the opponent the same way.
	/// </summary>
	public IEnumerator LaserShot()
	{
		attackBeginParticles.Play();
		yield return new WaitForSeconds(1);
		attackBeginParticles.Stop();
		laser.gameObject.SetActive(true);
        SoundData.I.blockExplosion.Play();
        yield return ufoLaser.Fire(() =>
	    {
            if (!ShieldVisual.I.active && PlayerShip.I.gameObject.activeSelf)
            {
                var dist = Mathf.Abs(PlayerShip.I.transform.position.x - transform.position.x);

                if (dist < 0.5f)
                {
                    Game.I.KillPlayer();
                }

                if (NetworkGame.I.disconnectedByTimout)
                {
                    if (PlayerShip.networkOpponent != null)
                    {
                        dist = Mathf.Abs(PlayerShip.networkOpponent.transform.position.x - transform.position.x);
                        if (dist < 0.5f)
                        {
                            Bot.I.OnDeath();
                        }
                    }
                }
            }
	    });
		laser.gameObject.SetActive(false);
	}

    public IEnumerator ChildrenShot()
    {
        attackBeginParticles.Play();
        yield return new WaitForSeconds(1);
        attackBeginParticles.Stop();

        // Three drones spawn at the UFO 0.2 s apart, each made active because the template is
        // hidden.
        for (int i = 0; i < 3; i++)
        {
            var cgo = Util.CloneNoParent(childSource);
            cgo.transform.position = transform.position;
            cgo.SetActive(true);
            yield return new WaitForSeconds(0.2f);
        }
    }

	/// <summary>
	/// Ignored while immortal. With a shield up, the UFO takes the hit and tells the network;
	/// without one, the player dies.
	/// </summary>
	public override void OnPlayerCollide()
	{
		if (immortalTime > 0)
		{
			return;
		}

		if (ShieldVisual.I.active)
		{
            NetworkGame.UFOTouched();
			TryToDie();
		}
        else
        {
            Game.I.KillPlayer();
        }
	}

	/// <summary>
	/// Applies the same rule using the opponent's shield and the bot, with no network message.
	/// </summary>
	public override void OnBotCollide()
	{
		if (immortalTime > 0)
		{
			return;
		}

		if (OpponentShield.I.active)
		{
			TryToDie();
		}
        else
        {
            Bot.I.OnDeath();
        }
	}

	/// <summary>
	/// From the spawn value of 2, the first two hits each cost a life and turn the UFO upward; the
	/// third sets killed.
	/// </summary>
	void TryToDie()
	{
		if (lifes < 1)
		{
			killed = true;
		}
		else
		{
			lifes -= 1;
			dir.y = Mathf.Abs(dir.y);
		}
	}

	public void SetImmortal()
	{
		immortalTime = 2;
	}

	/// <summary>
	/// Each 0.1 s toggle subtracts 0.1, so SetImmortal's 2 gives about 20 blinks; once done, the
	/// sprite is kept visible.
	/// </summary>
	IEnumerator ImmortalLoop()
	{	
		while(true)
		{	
			if (immortalTime > 0)
			{
				immortalTime -= 0.1f;
				visual.enabled = !visual.enabled;
				yield return new WaitForSeconds(0.1f);
			}
			else
			{
				visual.enabled = true;
			}
			
			yield return null;
		}
	}

	Vector3 GetRandomPointInActionsRect()
	{
		var b = actionsRect.bounds;
		var ex = b.extents.x;
		var ey = b.extents.y;
		
		return b.center + new Vector3(UnityEngine.Random.Range(-ex, ex), UnityEngine.Random.Range(-ey, ey), 0);
	}

	bool IsInActionsRect()
	{
		var b = actionsRect.bounds;
		var pos = transform.position;
		// z is flattened to the box center so only x and y decide Contains.
		pos.z = b.center.z;
		return b.Contains(pos);
	}

    [NonSerialized]
    public Transform whoIsTouched = null;
    /// <summary>
    /// A click within 1 world unit of the UFO this frame, with z ignored, reports the touch and
    /// records the player ship; Update then acts on it.
    /// </summary>
    void CheckPlayerTouched()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Vector3 p1 = transform.position;
            Vector3 p2 = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            p2.z = p1.z;
            var dist = (p2 - p1).magnitude;
            
            if (dist < 1)
            {
                NetworkGame.UFOTouched();
                whoIsTouched = PlayerShip.I.transform;
                Shared.data.ufoFingerShowTimes = 1;
            }
        }
    }

	void UpdateMovement()
	{
		switch(mode)
		{
		case Mode.Bounce:
            case Mode.Children:
			UpdateBounceMovement();
			break;
		case Mode.Laser:
			UpdateLaserMovement();
			break;
		}
	}

	void UpdateBounceMovement()
	{
		var p = transform.position;
		var sideLimit = Game.GetDistanceToScreenSide();
		var topLimit = Game.GetDistanceToScreenTop();
		var floorY = PlayerShip.I.transform.position.y;

		// Both limits shrink by a tenth of the top distance, so a top of 10 and a side of 5 become
		// 9 and 4. The floor is the player ship's height.
		var delta = topLimit * 0.1f;
		topLimit -= delta;
		sideLimit -= delta;

		var oldDirection = dir;

		if (p.y > topLimit)
		{
			dir.y = -Mathf.Abs(dir.y);
		}
		
		if  (p.y < floorY)
		{
			dir.y = Mathf.Abs(dir.y);
		}
		
		if (p.x > sideLimit)
		{
			dir.x = -Mathf.Abs(dir.x);
		}
		
		if (p.x < -sideLimit)
		{
			dir.x = Mathf.Abs(dir.x);
		}
		
		if (oldDirection != dir)
		{
			SoundData.I.blackHole.Play();
		}

		p += dir * Time.deltaTime * 6;
		
		transform.position = p;
	}

	void UpdateLaserMovement()
	{
		var tpos = transform.position;
		// A t of 2 × deltaTime closes about 3% of the x gap per frame at 60 fps.
		tpos.x = Mathf.Lerp(tpos.x, PlayerShip.I.transform.position.x, Time.deltaTime * 2);
		transform.position = tpos;
	}

    void Update()
    {
        // A recorded touch becomes a kill: lightning from the toucher, an explosion, immortality,
        // and killed for AI. Clearing the field afterward makes each touch count once.
        if (whoIsTouched != null)
        {
            LightingShot.I.Show(whoIsTouched.position, transform.position);
            ExplosionParticles.Spawn(transform.position);
            SetImmortal();
            SoundData.I.blockExplosion.Play();
            killed = true;
        }

        whoIsTouched = null;

        // The loop sound starts when the UFO becomes active and is destroyed when it goes
        // inactive.
        if (isActive && sound == null)
        {
            sound = SoundData.I.ufo.PlayLoop();
        }
        else
	    {
            if (!isActive && sound != null)
            {
                sound.Destroy();
            }
	     }
        updateCallback();
    }

    [NonSerialized]
    private Action updateCallback = EmptyUpdate;
    static void EmptyUpdate() { }

    Vector3 nextPosition = Vector3.zero;

    void UpdateServer()
    {
        NetworkGame.SyncUFOPosition(transform.position);
    }

    public void SyncPosition(Vector3 pos)
    {
        this.nextPosition = pos;
    }

    void UpdateClient()
    {
        if (!Util.IsNaN(nextPosition))
        {
            // A t of 8 × deltaTime closes about 13% of the gap per frame at 60 fps; NaN targets
            // are skipped.
            transform.position = Vector3.Lerp(transform.position, nextPosition, Time.deltaTime * 8);
        }
    }
}
