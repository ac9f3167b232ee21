/*
 * Runs one collectible extra (bubble, negative energy, speed up, speed down or spike) through a
 * BORN, LIVE, DEAD state machine, with a different animation for each type in each state. Awake
 * caches components, turns the colliders off and sets the object active or inactive from
 * needActivation. OnBecameVisible calls Init, which starts BORN and turns the colliders on. A
 * comet trigger, an aura trigger, a tap or leaving the screen then leads to Clear, which switches
 * to DEAD so that Update fades the object until it is deactivated or destroyed. Play state is
 * shared through static fields of LoopHandler, PlayerHandler and RotationHandler.
 */
using UnityEngine;

[System.Serializable]
public class ExtraHandler : MonoBehaviour
{
	/// <summary>
	/// Type codes compared against eType, which is set per instance.
	/// </summary>
	public static int			EXT_BUBBLE = 0;
	public static int			EXT_NEG_ENERGY = 1;
	public static int			EXT_SPEED_UP = 2;
	public static int			EXT_SPEED_DW = 3;
	public static int			EXT_SPIKE = 4;
	
	/// <summary>
	/// Values for eState; NONE holds until the first Init.
	/// </summary>
	public static int			NONE = -1;
	public static int			BORN = 0;
	public static int			LIVE = 1;
	public static int			DEAD = 2;
	
	public static int			ENERGY_DISSIPATE = 25;
	public static int			SPIKE_SCORE = 10;
	/// <summary>
	/// Passed to ScoreHandler.ComputeScore when the player taps a live bubble.
	/// </summary>
	public static int			BUBBLE_SCORE = 5;
	
	/// <summary>
	/// Phases of the speed extras' back-and-forth slide around eXPos.
	/// </summary>
	public static int			SLIDE_LEFT = 0;
	public static int			SLIDE_RIGHT = 1;
	
	/// <summary>
	/// Phases of the live bubble's wobble, alternating a wide squash with a tall one.
	/// </summary>
	public static int			BLOW_UP = 0;
	public static int			BLOW_DW = 1;
	
	public int			eType;
	int					eState = NONE;
	/// <summary>
	/// True from Init until OnBecameInvisible; Clear reads it to decide whether to skip the fade.
	/// </summary>
	bool				isVisible = false;
	bool				needActivation = false;
	bool				destroy = false;
	/// <summary>
	/// The spike treats this as degrees: Init resets it to 0 and it rises to 90. Negative energy
	/// uses it as a phase in radians for its sway, so the starting value only affects that sway.
	/// </summary>
	float				angleRot = 90.0f * Mathf.Deg2Rad;
	/// <summary>
	/// Uniform bubble scale; it defaults to 0, so a bubble grows from nothing the first time Init
	/// applies it.
	/// </summary>
	float				scaleFactor;
	/// <summary>
	/// Set once the bubble has trapped the comet. This raises the growth target to 1.3 and replaces
	/// the wobble and tap checks with a pop timer.
	/// </summary>
	bool				needRebornOnPlayer;
	float				timerBubblePopup;
	int					slideAnimState = SLIDE_LEFT;
	int					blowAnimState = BLOW_UP;
	/// <summary>
	/// X position captured by Init; the speed extras slide between eXPos - 0.25 and eXPos + 0.25.
	/// </summary>
	float				eXPos;
	bool				needEscapeEffect;
	Vector3				dirVector = new Vector3 (0.0f, 0.0f, 0.0f);
	/// <summary>
	/// Speed factor for the escape push. It drops from 2 to 0 in one second, then is reset to 2.
	/// </summary>
	float				escapeAcc = 2.0f;

	public Texture2D			sparkleTex;
	public Transform			sparkle2ParticleEffectPrefab;
	
	Transform			extraTransform;
	MeshRenderer		extraRenderer;
	SphereCollider		extraCollider;
	
	/// <summary>
	/// A separate, larger collider (radius 0.65 for bubbles) used only for raycasts from taps and
	/// clicks.
	/// </summary>
	public SphereCollider		extraTouchCollider;

//---------------------------------------------------------

	// Awake is called when the script instance is being loaded
	public void Awake()
	{
		extraTransform = transform;
		extraRenderer = (MeshRenderer)renderer;
		extraCollider = (SphereCollider)collider;
		
		// Kept off until Init, so the extra cannot trigger before it has appeared on screen.
		extraCollider.enabled = false;
		
		if (eType == EXT_BUBBLE)
			extraTouchCollider.enabled = false;
		
		if (eType == EXT_BUBBLE)
			extraTouchCollider.radius = 0.65f;
		else if (eType == EXT_NEG_ENERGY)
			extraCollider.radius = 0.25f;
		
		// An object created without NeedActivationOnAwake(true) starts inactive.
		gameObject.active = needActivation;
	}


	// Each ExtraHandler is created from another script: we only need to know if at runtime the ExtraHandler must set as active
	public void NeedActivationOnAwake (bool b)
	{
		needActivation = b;
	}
	

	// Initialize this Extra each time it goes on scene
	public void Init ()
	{
		eState = BORN;
		isVisible = true;		
		eXPos = extraTransform.position.x;
		// Re-enables Update; the spike turns Update off again once its rise ends.
		enabled = true;
		
		extraCollider.enabled = true;
		
		if (eType == EXT_BUBBLE)
			extraTouchCollider.enabled = true;
		
		// The spike starts flat so it can rise, and the bubble takes its current scaleFactor
		// before growing.
		if (eType == EXT_SPIKE)
			angleRot = 0;
		else if (eType == EXT_BUBBLE)
			extraTransform.localScale = new Vector3 (scaleFactor, scaleFactor, scaleFactor);
	}


	// Update is called once per frame
	public void Update ()
	{	
		// While paused, every animation, timer and tap check is frozen.
		if (LoopHandler.gameInPause)
			return;
		
		float	dt = Time.deltaTime;
		
		if (eState == BORN)
		{
			if (eType == EXT_SPIKE)
			{
				// At 150 degrees per second the spike rises from 0 to 90 in 0.6 s. It then
				// disables itself, because it has no LIVE animation.
				angleRot += dt * 150;
				if (angleRot >= 90) 
				{
					angleRot = 90;
					eState = LIVE;
					enabled = false;
				}
				
				Vector3 v = extraTransform.localEulerAngles;
				// Z goes from 270 to 360 during the rise.
				v.z = 270 + angleRot;
				extraTransform.localEulerAngles = v;
			}
			else if (eType == EXT_BUBBLE)
			{
				// Grows 2 units per second: a free bubble reaches 1.0 in 0.5 s and a trapped one
				// reaches 1.3 in 0.65 s.
				scaleFactor += dt*2;
				extraTransform.localScale = new Vector3 (scaleFactor, scaleFactor, scaleFactor);
				if (scaleFactor >= 1.0f && !needRebornOnPlayer)
				{
					scaleFactor = 1.0f;
					extraTransform.localScale = new Vector3 (scaleFactor, scaleFactor, scaleFactor);
					
					eState = LIVE;
				}
				else if (scaleFactor >= 1.3f && needRebornOnPlayer)		// FOR THE BUBBLE BORN ON PLAYER
				{
					scaleFactor = 1.3f;
					extraTransform.localScale = new Vector3 (scaleFactor, scaleFactor, scaleFactor);
					
					eState = LIVE;
				}
			}
			else
				eState = LIVE;
		}		
		else if (eState == LIVE)
		{
			if (eType == EXT_NEG_ENERGY)
			{
				// A phase of 8 rad/s makes the tilt swing between -8 and +8 degrees, with a period
				// of about 0.79 s.
				angleRot += dt*8;
				if (angleRot >= 2 * Mathf.PI) angleRot = 0;
				
				Vector3 v = extraTransform.localEulerAngles;
				v.z = Mathf.Cos (angleRot) * 8;
				extraTransform.localEulerAngles = v;
				
				if (needEscapeEffect)
				{
					// Over the one second that escapeAcc takes to fall from 2 to 0, the summed
					// displacement is 3 * (average 1) = 3 units along the x and y of dirVector.
					escapeAcc -= dt*2.0f;

					Vector3 vv = extraTransform.position;
					vv.x += dirVector.x * escapeAcc * dt * 3.0f;
					extraTransform.position = vv;
					
					Vector3 vvv = extraTransform.position;
					vvv.y += dirVector.y * escapeAcc * dt * 3.0f;
					extraTransform.position = vvv;
					
					if (escapeAcc <= 0)
					{
						escapeAcc = 2.0f;
						needEscapeEffect = false;
					}
				}
			}
			else if (eType == EXT_BUBBLE)
			{
				// A trapped bubble pops after 5 s, when the player dies, or when bubbleState is
				// changed elsewhere, as PowerUpHandler does. Because it is parented to the comet,
				// Clear(true) destroys it rather than keeping it.
				if (needRebornOnPlayer)
				{
					timerBubblePopup += dt;
					
					if (timerBubblePopup >= 5.0f || PlayerHandler.state == PlayerHandler.DEAD || RotationHandler.bubbleState != RotationHandler.BUBBLE_TRAPPED)		// IT'LL POP ON ITS OWN BY THEMSELF
					{
						RotationHandler.bubbleState = RotationHandler.BUBBLE_JUST_FREE;
						AudioManager.PlaySoundFX (AudioManager.EXTRA_BUBBLE_POP);
						
						Clear (true);
					}
				}
				else
				{
					// X grows and Y shrinks at 1 unit/s until X is 1.2 and Y is 0.8, then the
					// phase reverses. From a scale of 1 the first swing takes 0.2 s and each later
					// one takes 0.4 s.
					if (blowAnimState == BLOW_UP)
					{
						Vector3 xv = extraTransform.localScale;
						xv.x += dt;
						extraTransform.localScale = xv;
						
						Vector3 yv = extraTransform.localScale;
						yv.y -= dt;
						extraTransform.localScale = yv;
						
						if (extraTransform.localScale.x >= 1.2f)
						{
							Vector3 xv2 = extraTransform.localScale;
							xv2.x = 1.2f;
							extraTransform.localScale = xv2;
							
							Vector3 yv2 = extraTransform.localScale;
							yv2.y = 0.8f;
							extraTransform.localScale = yv2;
							
							blowAnimState = BLOW_DW;
						}
					}
					else if (blowAnimState == BLOW_DW)
					{
						Vector3 yv = extraTransform.localScale;
						yv.y += dt;
						extraTransform.localScale = yv;
						
						Vector3 xv = extraTransform.localScale;
						xv.x -= dt;
						extraTransform.localScale = xv;
						
						if (extraTransform.localScale.y >= 1.2f)
						{
							Vector3 yv2 = extraTransform.localScale;
							yv2.y = 1.2f;
							extraTransform.localScale = yv2;
							
							Vector3 xv2 = extraTransform.localScale;
							xv2.x = 0.8f;
							extraTransform.localScale = xv2;
							
							blowAnimState = BLOW_UP;
						}
					}
				}
				
				// WE TOUCH THE BUBBLE
				if (LoopHandler.devicePlatform == LoopHandler.PLATFORM_IOS || LoopHandler.devicePlatform == LoopHandler.PLATFORM_ANDROID)
				{
					// Only the first touch that has not ended is tested; the break stops the loop
					// whether it hit or not.
					foreach (Touch t in Input.touches)
					{
						if (t.phase != TouchPhase.Ended)
						{
							RaycastHit	hit = new RaycastHit ();
							Ray		ray = Camera.main.ScreenPointToRay (t.position);
							
							// Raycast limited to 20 units against the touch collider only.
							if (extraTouchCollider != null && extraTouchCollider.Raycast(ray, out hit, 20)) {
								if (SocialGaming.state == SocialGaming.CONNECTED)		// WE REPORT ACHIEVEMENT IF OK
									SocialGaming.totalBubbles += 1;

								ScoreHandler.ComputeScore (BUBBLE_SCORE, false, false);
								AudioManager.PlaySoundFX (AudioManager.EXTRA_BUBBLE_POP);
								
								// false means the bubble is deactivated after its fade instead of
								// destroyed.
								Clear (false);
							}
							break;
						}
					}
				}
				else if (LoopHandler.devicePlatform == LoopHandler.PLATFORM_DESKTOP)
				{
					// GetMouseButton is true for every frame the button is held, so dragging over
					// a bubble also pops it.
					if (Input.GetMouseButton (0))
					{	
						Ray		ray = Camera.main.ScreenPointToRay (Input.mousePosition);
						RaycastHit	hit = new RaycastHit ();
					
						if (extraTouchCollider != null && extraTouchCollider.Raycast(ray, out hit, 20)) {
							if (SocialGaming.state == SocialGaming.CONNECTED)		// WE REPORT ACHIEVEMENT IF OK
								SocialGaming.totalBubbles += 1;
							
							ScoreHandler.ComputeScore (BUBBLE_SCORE, false, false);
							AudioManager.PlaySoundFX (AudioManager.EXTRA_BUBBLE_POP);
							
							Clear (false);
						}
					}
				}
			}
			else if (eType == EXT_SPEED_UP)
			{
				// Slow left at 1 unit/s takes 0.5 s to cross the 0.5-unit span; fast right at 6
				// units/s takes about 0.083 s.
				if (slideAnimState == SLIDE_LEFT)
				{
					Vector3 xv = extraTransform.position;
					xv.x -= dt;
					extraTransform.position = xv;
					
					// Clamping to the exact edge keeps any overshoot from shifting the centre of
					// the slide.
					if (extraTransform.position.x <= eXPos - 0.25f)
					{
						Vector3 xv2 = extraTransform.position;
						xv2.x = eXPos - 0.25f;
						extraTransform.position = xv2;
						
						slideAnimState = SLIDE_RIGHT;
					}
				}				
				else if (slideAnimState == SLIDE_RIGHT)
				{
					Vector3 xv = extraTransform.position;
					xv.x += dt*6; // FAST RIGHT
					extraTransform.position = xv;
					
					if (extraTransform.position.x >= eXPos + 0.25f)
					{
						Vector3 xv2 = extraTransform.position;
						xv2.x = eXPos + 0.25f;
						extraTransform.position = xv2;
							
						slideAnimState = SLIDE_LEFT;
					}
				}
			}
			else if (eType == EXT_SPEED_DW)
			{
				// Mirror of the speed-up slide: fast to the left, slow to the right.
				if (slideAnimState == SLIDE_LEFT)
				{
					Vector3 xv = extraTransform.position;
					xv.x -= dt*6; // FAST LEFT
					extraTransform.position = xv;
					
					if (extraTransform.position.x <= eXPos - 0.25f)
					{
						Vector3 xv2 = extraTransform.position;
						xv2.x = eXPos - 0.25f;
						extraTransform.position = xv2;
						
						slideAnimState = SLIDE_RIGHT;
					}
				}				
				else if (slideAnimState == SLIDE_RIGHT)
				{
					Vector3 xv = extraTransform.position;
					xv.x += dt;
					extraTransform.position = xv;
					
					if (extraTransform.position.x >= eXPos + 0.25f)
					{
						Vector3 xv2 = extraTransform.position;
						xv2.x = eXPos + 0.25f;
						extraTransform.position = xv2;
							
						slideAnimState = SLIDE_LEFT;
					}
				}
			}
		}
		else if (eState == DEAD)
		{
			if (eType == EXT_BUBBLE)
			{
				// Alpha falls 2 per second, so a full-alpha fade lasts 0.5 s, while the bubble
				// shrinks from the 1.5 that Clear set to 0.5.
				scaleFactor -= dt*2;
				extraTransform.localScale = new Vector3 (scaleFactor, scaleFactor, scaleFactor);
				
				Color c = extraRenderer.material.color;
				c.a -= dt*2;
				extraRenderer.material.color = c;

				// The needDestroy value given to Clear decides here between removal and
				// deactivation.
				if (extraRenderer.material.color.a <= 0)
					if (destroy)
						Destroy (gameObject);
					else
						gameObject.active = false;
			}
			else if (eType == EXT_SPIKE)
			{
				// The spike folds back from 90 to 0 degrees, so z goes from 0 to -90.
				angleRot -= dt*150;
				if (angleRot <= 0) angleRot = 0;
				
				Vector3 v = extraTransform.localEulerAngles;
				v.z = angleRot - 90;
				extraTransform.localEulerAngles = v;
				
				Color c = extraRenderer.material.color;
				c.a -= dt*2;
				extraRenderer.material.color = c;
				
				if (extraRenderer.material.color.a <= 0)
					if (destroy)
						Destroy (gameObject);
					else
						gameObject.active = false;
			}
			else
			{		
				Color c = extraRenderer.material.color;
				c.a -= dt*2;
				extraRenderer.material.color = c;
				
				if (extraRenderer.material.color.a <= 0)
					if (destroy)
						Destroy (gameObject);
					else
						gameObject.active = false;
			}
		}
	}
	
	
	// This Extra is about to be destroyed
	public void Clear (bool needDestroy)
	{
		eState = DEAD;
		destroy = needDestroy;
		
		// We don't even activate the Extra if we are not going to use it anymore
		if (!destroy && !isVisible)
			gameObject.active = false;
		else if (destroy && !isVisible)
			Destroy (gameObject);
		else
		{	
			// Turns Update back on, since the spike may have disabled it, so the DEAD fade can
			// run.
			enabled = true;
			
			// The collider components are removed, so a dying extra cannot be touched or triggered
			// again.
			if (extraCollider != null)
				Destroy (extraCollider);
			
			if (extraTouchCollider != null)
				Destroy (extraTouchCollider);
			
			// NEGATIVE ENERGY EXTRA HANDLE
			if (eType == EXT_NEG_ENERGY)
			{
				// The sparkle is offset by 0.8 on x and -0.2 on z and placed under the extra's
				// parent, so it outlives the extra.
				Vector3		pos = extraTransform.position + new Vector3 (0.8f, 0.0f, -0.2f);
				Transform		sparkle2Particle = Instantiate (sparkle2ParticleEffectPrefab, pos, sparkle2ParticleEffectPrefab.rotation) as Transform;
				sparkle2Particle.parent = extraTransform.parent;
			}
			else if  (eType == EXT_BUBBLE)
			{
				// The bubble bursts to a scale of 1.5 with the sparkle texture, then shrinks and
				// fades in DEAD.
				scaleFactor = 1.5f;
				extraTransform.localScale = new Vector3 (scaleFactor, scaleFactor, scaleFactor);
				extraRenderer.material.mainTexture = sparkleTex;
			}
			else	// SPEED UP AND DOWN IMPLIES SIMPLY CHANGING COLORS
			{
				// Speed extras only get a reddish or bluish tint before fading.
				if (eType == EXT_SPEED_UP)
					extraRenderer.material.color = new Color (0.8f, 0.4f, 0.4f, 1.0f);
				else if (eType == EXT_SPEED_DW)
					extraRenderer.material.color = new Color (0.4f, 0.4f, 0.8f, 1.0f);
			}
		}
	}
	
	
	// Check if the Extras is visible in order to understand if re-Initialize it
	public void OnBecameVisible()
	{		
		// The guard stops Init from restarting an extra that is still on screen.
		if (!isVisible)
			Init ();
	}
	
	
	public void OnBecameInvisible()
	{	
		// Applies only off desktop. isVisible is cleared first so that Clear skips the fade.
		// Bubbles are cleared only when LIVE, so one that is still growing, including a trapped
		// one, is left alone.
		if (isVisible && eState != DEAD && eType != EXT_BUBBLE && LoopHandler.devicePlatform != LoopHandler.PLATFORM_DESKTOP)
		{
			isVisible = false;
			Clear (false);
		}
		else if (isVisible && eState == LIVE && eType == EXT_BUBBLE && LoopHandler.devicePlatform != LoopHandler.PLATFORM_DESKTOP) // EXTRAHANDLE NEED TO BE LIVE BEFORE CHANGING THIS
		{
			isVisible = false;
			Clear (false);
		}
	}
	
	
	public void OnTriggerEnter (Collider other)
	{
		// Triggers count only while the player is alive.
		if (PlayerHandler.state == PlayerHandler.LIVE)		// OUR COMET TOUCH US
		{ 
			if (other.CompareTag (StageHandler.COMET_TAG)) 
			{
				if (eType != EXT_BUBBLE) 
				{
					// The else belongs to the inner if: the metal sound plays under METALLIZE,
					// SUPERNOVA or END_SUPERNOVA, and the spike sound plays otherwise.
					if (eType == EXT_SPIKE)
						if (RotationHandler.subState != RotationHandler.METALLIZE && RotationHandler.subState != RotationHandler.SUPERNOVA && RotationHandler.subState != RotationHandler.END_SUPERNOVA)
							AudioManager.PlaySoundFX (AudioManager.EXTRA_SPIKE_IMPACT);
						else
							AudioManager.PlaySoundFX (AudioManager.METAL_IMPACT);
					else if (eType == EXT_NEG_ENERGY)
					{
						// Negative energy is absorbed silently during supernova.
						if (RotationHandler.subState != RotationHandler.SUPERNOVA && RotationHandler.subState != RotationHandler.END_SUPERNOVA)
							AudioManager.PlaySoundFX (AudioManager.EXTRA_NEG_ENERGY_ABSORB);
					}
					else if (eType == EXT_SPEED_UP)
						AudioManager.PlaySoundFX (AudioManager.EXTRA_SPEED_UP);
					else if (eType == EXT_SPEED_DW)
						AudioManager.PlaySoundFX (AudioManager.EXTRA_SPEED_DW);
						
					Clear (false);
				}
				else if (eType == EXT_BUBBLE && !needRebornOnPlayer)
				{
					// Traps the comet only if no bubble is already trapped and it is not in
					// fireball or supernova. The bubble becomes a child of the comet at local
					// origin and scale 0, then re-enters BORN to grow to 1.3.
					if (RotationHandler.bubbleState == RotationHandler.BUBBLE_NONE && RotationHandler.subState != RotationHandler.FIREBALL && RotationHandler.subState != RotationHandler.SUPERNOVA && RotationHandler.subState != RotationHandler.END_SUPERNOVA)
					{
						eState = BORN;
						needRebornOnPlayer = true;
						Destroy (extraCollider);
						Destroy (extraTouchCollider);
						extraTransform.parent = other.transform;
						scaleFactor = 0;
						extraTransform.localScale = new Vector3 (scaleFactor, scaleFactor, scaleFactor);
						extraTransform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);
						RotationHandler.bubbleState = RotationHandler.BUBBLE_TRAPPED;
						AudioManager.PlaySoundFX (AudioManager.EXTRA_BUBBLE_PUMP);
					}
					else if (RotationHandler.bubbleState == RotationHandler.BUBBLE_TRAPPED || RotationHandler.subState == RotationHandler.FIREBALL || RotationHandler.subState == RotationHandler.SUPERNOVA || RotationHandler.subState == RotationHandler.END_SUPERNOVA)
					{
						AudioManager.PlaySoundFX (AudioManager.EXTRA_BUBBLE_POP);
						Clear (false);
					}
				}
			}
			else if (other.CompareTag (StageHandler.COMET_AURA_TAG))
			{
				// The needEscapeEffect guard means the aura starts at most one push until the
				// current one ends.
				if (eType == EXT_NEG_ENERGY)
					if ((RotationHandler.subState == RotationHandler.MAGNETIZE || RotationHandler.subState == RotationHandler.SUPERNOVA || RotationHandler.subState == RotationHandler.END_SUPERNOVA) && !needEscapeEffect)
					{
						needEscapeEffect = true;
						// Points from the comet's aura to the extra, so the push moves the extra
						// away from it.
						dirVector = extraTransform.position - other.transform.position;
						dirVector.Normalize ();
					}
			}
		}
	}
}
