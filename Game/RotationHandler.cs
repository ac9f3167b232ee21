/*
 * Runs the player comet's body. Each frame it drains or refills energy, handles death, tilts the
 * body from the horizontal input, expires timed power-ups and command inversion, animates the
 * supernova grow, shrink and flame pulse, and picks a face texture. OnTriggerEnter reacts to
 * tagged colliders by changing energy, score, substate and the shared CameraHandler speed targets,
 * and Update later undoes those effects when their timers run out. The static state, subState,
 * bubbleState and switchToSuperNova are shared with other handlers. Awake caches widths and
 * colors, LoadInGameAssets fills the textures that Init then assigns, and Clear ends a run either
 * with a fade or at once.
 */
using UnityEngine;
using System;

[Serializable]
public class RotationHandler : MonoBehaviour
{
	/// <summary>
	/// Lifecycle values for the static state. NONE is set only by Clear(true), and Update does
	/// nothing for it.
	/// </summary>
	public static int NONE = -1;

	public static int LIVE = 1;

	public static int DEAD = 2;

	public static int BORN = 0;

	/// <summary>
	/// Static, so every instance and every other handler sees the same lifecycle value.
	/// </summary>
	public static int state = NONE;

	/// <summary>
	/// These values overlap with the substate and flame constants (9, 10 and 11 appear in both
	/// sets). Compare them only against bubbleState.
	/// </summary>
	public static int BUBBLE_NONE = 9;
	public static int BUBBLE_TRAPPED = 10;
	public static int BUBBLE_JUST_FREE = 11;

	/// <summary>
	/// Current mode: NORMAL, one of the four timed power-ups, SUPERNOVA or END_SUPERNOVA. Init
	/// resets it to NORMAL.
	/// </summary>
	public static int subState;

	/// <summary>
	/// Update turns BUBBLE_JUST_FREE back into BUBBLE_NONE on the next live frame. While the value
	/// is BUBBLE_TRAPPED, the automatic face restores are skipped.
	/// </summary>
	public static int bubbleState;

	/// <summary>
	/// Kept between 0 and MAX_ENERGY, and drives the bar's y-scale as energy*0.01. At DELTA_ENERGY
	/// (13 per second), a full 100 drains in about 7.7 seconds in NORMAL.
	/// </summary>
	public float energy;

	/// <summary>
	/// Substate values. END_SUPERNOVA is the shrink-back phase between SUPERNOVA and NORMAL.
	/// </summary>
	public static int NORMAL = 3;
	public static int FIREBALL = 4;
	public static int MAGNETIZE = 5;
	public static int METALLIZE = 6;
	public static int REGENERATE = 7;
	public static int SUPERNOVA = 8;
	public static int END_SUPERNOVA = 9;

	/// <summary>
	/// Flame alpha direction (flameState) and flame y-scale direction (flameSubState) during the
	/// supernova pulse.
	/// </summary>
	public static int FADE_IN = 10;
	public static int FADE_OUT = 11;

	public static int SCALE_IN = 12;
	public static int SCALE_OUT = 13;

	public static float MAX_ENERGY = 100f;
	public static float DELTA_ENERGY = 13f;

	/// <summary>
	/// How long each face expression stays before Update restores the default face. Speed shouts
	/// and stars use twice the gnam value, which is 0.8 s.
	/// </summary>
	public static float OUCH_EXPRESSION_TTL = 1.2f;
	public static float GNAM_EXPRESSION_TTL = 0.4f;
	public static float FURY_EXPRESSION_TTL = 0.8f;

	/// <summary>
	/// Degrees of tilt per unit of rotSpeed. An input of 0.5 gives a 30 degree turn about the z
	/// axis.
	/// </summary>
	public static float MAX_ROTATION = 60f;

	/// <summary>
	/// How long a speed arrow's camera change lasts before changeSpeed returns the camera to
	/// MID_SPEED.
	/// </summary>
	public static float ARROW_DOWN_SPEED_TTL = 2f;
	public static float ARROW_UP_SPEED_TTL = 2.5f;

	/// <summary>
	/// A supernova lasts 6 s. Other power-ups last 5 s and start blinking at 3.5 s, toggling
	/// textures every 0.1 s.
	/// </summary>
	public static float SUPERNOVA_STATE_TTL = 6f;
	public static float SPECIAL_STATE_TTL_2 = 5f;
	public static float SPECIAL_STATE_TTL_1 = SPECIAL_STATE_TTL_2-1.5f;
	public static float SWITCH_TEXTURE_TTL = .1f;

	public static float COMMAND_INVERSION_TTL = 3.5f;

	/// <summary>
	/// Request flag. The next live Update clears it and enters SUPERNOVA, which resets all timers
	/// and expressions.
	/// </summary>
	public static bool switchToSuperNova = false;

	/// <summary>
	/// When true, the tilt input is mirrored. It lasts COMMAND_INVERSION_TTL, measured by
	/// commandInversionTimer.
	/// </summary>
	public bool commandInversion = false;
	private float commandInversionTimer;

	private float rotSpeed;

	/// <summary>
	/// showExpression keeps a temporary face until showExpressionTimer reaches
	/// showExpressionTimerTTL. Each new expression restarts the timer.
	/// </summary>
	private bool showExpression;
	private float showExpressionTimer;
	private float showExpressionTimerTTL;

	/// <summary>
	/// A pending camera-speed restore: after speedTimerTTL seconds, Update sends the camera back
	/// toward MID_SPEED.
	/// </summary>
	private bool changeSpeed;
	private float speedTimer;
	private float speedTimerTTL;

	/// <summary>
	/// specialStateTimer measures the current power-up or supernova. switchTextureTimer and
	/// showNormalState drive the end-of-power-up blinking.
	/// </summary>
	private float specialStateTimer;
	private float switchTextureTimer;
	private bool showNormalState;

	/// <summary>
	/// The trail width captured in Awake, and double that width, used as the supernova cap.
	/// </summary>
	private float trailNormalWidth;
	private float trailSupernovaWidth;

	/// <summary>
	/// Latches the high-speed shout so it plays once per climb past 5.4. It re-arms when the camera
	/// drops to MID_SPEED or below.
	/// </summary>
	private bool speedShout;

	private int flameState;
	private int flameSubState;

	public Color bodyColor;
	private Color faceColor;
	private Color particleColor;

	/// <summary>
	/// v1 is the z axis used for tilting. v2 offsets where energy-loss particles spawn from the
	/// body.
	/// </summary>
	Vector3 v1 = new Vector3(0,0,1f), v2 = new Vector3(0.2f,0,-0.1f), pos;
	private Vector3 supernovaScale = new Vector3(2f,2f,2f);

	/// <summary>
	/// Set by Clear(false). It makes the DEAD branch of Update fade the body, face, particles and
	/// flame.
	/// </summary>
	private bool softDeath;

	public MeshRenderer meshRenderer;
	public MeshRenderer faceMeshRenderer;
	public MeshRenderer flameRenderer;
	public Rigidbody rBody;
	public PlayerHandler ph;
	public TrailRenderer tr;
	public ParticleRenderer pr;
	public ParticleEmitter pe;
	public Transform energyParticlesPrefab;
	public Transform gameTransform;
	public Transform energyBARTransform;
	public MeshFilter energyBarMeshFilter;
	public SphereCollider rotCollider;
	public SphereCollider faceCollider;

	private Transform rotationTransform;

	public Color normalColor;
	public Color fireballColor;
	public Color magnetizeColor;
	public Color metallizeColor;
	public Color regenerateColor;

	private Texture2D body_texture_normal;
	private Texture2D body_texture_metallize;
	private Texture2D body_texture_magnetize;
	private Texture2D body_texture_fireball;
	private Texture2D body_texture_regenerate;
	private Texture2D body_texture_supernova;

	private Texture2D face_texture_normal;
	private Texture2D face_texture_ouch;
	private Texture2D face_texture_dead;
	private Texture2D face_texture_exalted;
	private Texture2D face_texture_gnam;
	private Texture2D face_texture_fury;
	private Texture2D face_texture_starvation;

	/// <summary>
	/// Runs before Init, and Init relies on what it caches. Doubling the trail width here fixes the
	/// supernova trail cap at twice the original width.
	/// </summary>
	public virtual void Awake ()
	{
		rotationTransform = this.transform;

		normalColor = tr.material.GetColor("_Emission");

		trailNormalWidth = tr.startWidth;
		trailSupernovaWidth = trailNormalWidth*2;

		// Shifts every vertex of this renderer's bar mesh up by 0.11 in local y, and Update's
		// y-scale then scales that offset too. The vertex array is a copy, so it must be assigned
		// back for the change to apply.
		Mesh tmpMeshBar = energyBarMeshFilter.mesh;
		Vector3[] vertices = tmpMeshBar.vertices;
		
		for(var i=0; i<vertices.Length;i++)
			vertices[i].y += .11f;
		
		tmpMeshBar.vertices = vertices;
	}

	/// <summary>
	/// Loads every body, face, particle, trail and flame texture from Resources. With false it does
	/// nothing, and Init would then assign null textures.
	/// </summary>
	public virtual void LoadInGameAssets(bool needAllAssets)
	{
		if(needAllAssets)
		{
			body_texture_normal = (Texture2D)Resources.Load("Textures/InGame_Elements/Player/player_256");
			body_texture_metallize = (Texture2D)Resources.Load("Textures/InGame_Elements/Player/player_metallize__256");
			body_texture_magnetize = (Texture2D)Resources.Load("Textures/InGame_Elements/Player/player_magnetize__256");
			body_texture_fireball = (Texture2D)Resources.Load("Textures/InGame_Elements/Player/player_fireball__256");
			body_texture_regenerate = (Texture2D)Resources.Load("Textures/InGame_Elements/Player/player_regenerate__256");
			body_texture_supernova = (Texture2D)Resources.Load("Textures/InGame_Elements/Player/player_supernova_512");

			face_texture_normal = (Texture2D)Resources.Load("Textures/InGame_Elements/Player/player_expr_normal_128");
			face_texture_ouch = (Texture2D)Resources.Load("Textures/InGame_Elements/Player/player_expr_ouch_128");
			face_texture_dead = (Texture2D)Resources.Load("Textures/InGame_Elements/Player/player_expr_dead_128");
			face_texture_exalted = (Texture2D)Resources.Load("Textures/InGame_Elements/Player/player_expr_exalted_128");
			face_texture_gnam = (Texture2D)Resources.Load("Textures/InGame_Elements/Player/player_expr_gnam_128");
			face_texture_fury = (Texture2D)Resources.Load("Textures/InGame_Elements/Player/player_expr_fury_256");
			face_texture_starvation = (Texture2D)Resources.Load("Textures/InGame_Elements/Player/player_expr_starvation_128");

			pr.material.mainTexture = (Texture)Resources.Load("Textures/InGame_Elements/Player/player_particle_64");

			tr.material.mainTexture = (Texture)Resources.Load("Textures/InGame_Elements/Player/trailFX_256");
			flameRenderer.material.mainTexture = (Texture)Resources.Load("Textures/InGame_Elements/Player/supernova_flame_512");
		}
	}

	/// <summary>
	/// Drops the texture references and clears the material textures, mirroring LoadInGameAssets.
	/// With false it changes nothing.
	/// </summary>
	public virtual void UnloadInGameAssets(bool needAllAssets)
	{
		if(needAllAssets)
		{
			body_texture_normal = null;
			body_texture_metallize = null;
			body_texture_magnetize = null;
			body_texture_fireball = null;
			body_texture_regenerate = null;
			body_texture_supernova = null;

			face_texture_normal = null;
			face_texture_ouch = null;
			face_texture_dead = null;
			face_texture_exalted = null;
			face_texture_gnam = null;
			face_texture_fury = null;
			face_texture_starvation = null;

			meshRenderer.material.mainTexture = null;
			faceMeshRenderer.material.mainTexture = null;

			pr.material.mainTexture = null;

			tr.material.mainTexture = null;
			flameRenderer.material.mainTexture = null;
		}
	}

	/// <summary>
	/// Resets a run to BORN with full energy, a normal look, a kinematic body and a hidden flame.
	/// Update waits in BORN until PlayerHandler reports LIVE.
	/// </summary>
	public virtual void Init ()
	{
		enabled = true;
		state = BORN;
		subState = NORMAL;		
		energy = MAX_ENERGY;

		rotationTransform.localPosition = Vector3.zero;
		rotationTransform.localRotation = Quaternion.AngleAxis(0,v1);
		rotationTransform.localScale = new Vector3(1, 1, 1);

		rotSpeed  = 0;

		showExpression = changeSpeed = false;
		showExpressionTimer = showExpressionTimerTTL = speedTimer = speedTimerTTL = specialStateTimer = switchTextureTimer = 0;

		showNormalState = true;		

		softDeath = false;
		switchToSuperNova = false;

		meshRenderer.enabled = true;
		faceMeshRenderer.enabled = true;
		
		rBody.useGravity = false;
		rBody.isKinematic = true;

		commandInversion = false;
		commandInversionTimer = 0;

		bubbleState = BUBBLE_NONE;

		tr.enabled = true;
		pe.emit = true;

		rotCollider.enabled = true;
		faceCollider.enabled = true;

		// Forces the particle emission to full alpha, because the soft-death fade may have left it
		// at zero.
		particleColor = pr.material.GetColor("_Emission");
		particleColor.a = 1f;
		pr.material.SetColor("_Emission",particleColor);

		meshRenderer.material.mainTexture = body_texture_normal;
		faceMeshRenderer.material.mainTexture = face_texture_normal;

		bodyColor = faceColor = new Color(1f,1f,1f,1f);
		meshRenderer.material.color = bodyColor;
		faceMeshRenderer.material.color = faceColor;
		
		tr.material.color = new Color(tr.material.color.r, tr.material.color.g, tr.material.color.b, 1f);
		pr.material.color= new Color(pr.material.color.r, pr.material.color.g, pr.material.color.b, 1f);

		tr.material.SetColor("_Emission",normalColor);
		pr.material.SetColor("_Emission",normalColor);

		tr.startWidth = trailNormalWidth;

		// Full energy of 100 gives a bar y-scale of 1.
		float newEnergy = energy*0.01f;

		energyBARTransform.localScale= new Vector3(energyBARTransform.localScale.x, newEnergy, energyBARTransform.localScale.z);

		flameState = FADE_IN;
		flameRenderer.material.color = new Color(flameRenderer.material.color.r,flameRenderer.material.color.g,
				flameRenderer.material.color.b,0);
		flameRenderer.enabled = false;
		flameSubState = SCALE_IN;
		flameRenderer.transform.localScale = new Vector3(flameRenderer.transform.localScale.x, 1f, flameRenderer.transform.localScale.z);

		speedShout = false;
	}

	/// <summary>
	/// Per-frame state machine. Pausing returns before any timer advances, so every countdown
	/// freezes with the game.
	/// </summary>
	public virtual void Update ()
	{
		if(LoopHandler.gameInPause)
			return;

		float delta = Time.deltaTime;

		if(state == BORN)
		{		
			if(PlayerHandler.state == PlayerHandler.LIVE)
				state = LIVE;
		}
		else
		{
			if(state == LIVE)
			{
				// Energy refills during REGENERATE and the two supernova phases. Otherwise it
				// drains, except once the stage is done.
				if(subState == REGENERATE || subState == SUPERNOVA || subState == END_SUPERNOVA)
					energy+= DELTA_ENERGY*delta;
				else if(!StageHandler.stageDone)
					energy-= DELTA_ENERGY*delta;

				// Death comes from empty energy or an expired checkpoint timer. The checkpoint
				// does not kill during either supernova phase.
				if(energy <= 0 || (StageHandler.timerCheckPoint <= 0 && subState != SUPERNOVA && subState != END_SUPERNOVA))
				{
					energy = 0;
					state = DEAD;
					PlayerHandler.state = PlayerHandler.DEAD;
					
					// Turning gravity on and kinematic off lets the physics engine drop the dead
					// body.
					rBody.useGravity = true;
					rBody.isKinematic = false;
					
					faceMeshRenderer.material.mainTexture = face_texture_dead;
					float tmpEnergyScale = 0;
					energyBARTransform.localScale= new Vector3(energyBARTransform.localScale.x, tmpEnergyScale, energyBARTransform.localScale.z);

					AudioManager.PlayVoice(AudioManager.COMET_VOICE_TYPE4);
				}
				else
				{
					if(energy > MAX_ENERGY)
						energy = MAX_ENERGY;

					float newEnergy = energy*0.01f;

					energyBARTransform.localScale= new Vector3(energyBARTransform.localScale.x, newEnergy, energyBARTransform.localScale.z);

					// Flame pulse: alpha swings between 0.4 and 0.8 at 6 per second, and y-scale
					// between 0.9 and 1.1 at 3 per second. Starting from alpha 0, reaching 0.8
					// takes about 0.13 s.
					if(subState == SUPERNOVA)
					{
						if(flameState == FADE_IN)
						{
							float alpha = flameRenderer.material.color.a + 6*delta;
							
							flameRenderer.material.color = new Color(flameRenderer.material.color.r,flameRenderer.material.color.g,
							                                         flameRenderer.material.color.b,alpha);

							if(flameRenderer.material.color.a >= .8f)
								flameState = FADE_OUT;
						}
						else if(flameState == FADE_OUT)
						{
							float alpha = flameRenderer.material.color.a - 6*delta;
							
							flameRenderer.material.color = new Color(flameRenderer.material.color.r,flameRenderer.material.color.g,
							                                         flameRenderer.material.color.b,alpha);

							if(flameRenderer.material.color.a <= .4f)
								flameState = FADE_IN;
						}

						if(flameSubState == SCALE_OUT)
						{
							if(flameRenderer.transform.localScale.y > .9f)
							{
								float scale = flameRenderer.transform.localScale.y - 3*delta;
								
								flameRenderer.transform.localScale = new Vector3(flameRenderer.transform.localScale.x, scale,flameRenderer.transform.localScale.z);
							}
							else
								flameSubState = SCALE_IN;
						}
						else if(flameSubState == SCALE_IN)
						{
							if(flameRenderer.transform.localScale.y < 1.1f)
							{
								float scale = flameRenderer.transform.localScale.y + 3*delta;
								
								flameRenderer.transform.localScale = new Vector3(flameRenderer.transform.localScale.x, 
								                                                 scale, flameRenderer.transform.localScale.z);
							}
							else
								flameSubState = SCALE_OUT;


						}
					}

					// Mirrors ph.acc.x, so an input x of 0.5 becomes -0.5, or -30 degrees. Inputs
					// within 0.01 of zero leave the previous rotation in place instead of snapping
					// back to level.
					rotSpeed = -ph.acc.x;

					if(commandInversion)
						rotSpeed = -rotSpeed;

					if(Mathf.Abs(rotSpeed) > 0.01f)
						rotationTransform.localRotation = Quaternion.AngleAxis(rotSpeed*MAX_ROTATION, v1);

					// When inversion ends, the face returns to the substate default (normal, fury
					// or exalted), but not while a bubble state is active.
					if(commandInversion)
					{
						commandInversionTimer+=delta;

						if(commandInversionTimer >= COMMAND_INVERSION_TTL)
						{
							commandInversion = false;
							commandInversionTimer = 0;

							if(bubbleState == BUBBLE_NONE)
							{
                                                        if(subState == NORMAL)
                                                                faceMeshRenderer.material.mainTexture = face_texture_normal;
                                                        else if(subState == SUPERNOVA || subState == END_SUPERNOVA)
                                                                faceMeshRenderer.material.mainTexture = face_texture_fury;
                                                        else
                                                                faceMeshRenderer.material.mainTexture = face_texture_exalted;
							}
						}
					}

					// Consumes the just-freed signal once and restores the default face, unless
					// inversion still holds the ouch face.
					if(bubbleState == BUBBLE_JUST_FREE)
					{
						bubbleState = BUBBLE_NONE;
						
						if(!commandInversion)
						{
                                                        if(subState == NORMAL)
                                                                faceMeshRenderer.material.mainTexture = face_texture_normal;
                                                        else if(subState == SUPERNOVA || subState == END_SUPERNOVA)
                                                                faceMeshRenderer.material.mainTexture = face_texture_fury;
                                                        else
                                                                faceMeshRenderer.material.mainTexture = face_texture_exalted;
						}
					}
					
					// Keeps the temporary face until the timer reaches its TTL, then restores the
					// substate default unless trapped or inverted.
					if(showExpression)
					{
						if(showExpressionTimerTTL == OUCH_EXPRESSION_TTL && faceMeshRenderer.material.mainTexture != face_texture_ouch)
							faceMeshRenderer.material.mainTexture = face_texture_ouch;
						else if(showExpressionTimer == GNAM_EXPRESSION_TTL && faceMeshRenderer.material.mainTexture != face_texture_gnam)
							faceMeshRenderer.material.mainTexture = face_texture_gnam;
						else if(showExpressionTimer == FURY_EXPRESSION_TTL && faceMeshRenderer.material.mainTexture != face_texture_fury)
							faceMeshRenderer.material.mainTexture = face_texture_fury;

						showExpressionTimer+=delta;
						
						if(showExpressionTimer >= showExpressionTimerTTL)
						{
							showExpressionTimer = 0;
							showExpression = false;

							if(bubbleState != BUBBLE_TRAPPED && !commandInversion)
							{
								if(subState == NORMAL)
									faceMeshRenderer.material.mainTexture = face_texture_normal;
								else if(subState == SUPERNOVA || subState == END_SUPERNOVA)
									faceMeshRenderer.material.mainTexture = face_texture_fury;
								else
									faceMeshRenderer.material.mainTexture = face_texture_exalted;
							}
						}
					}
					
					// Low energy (20 or less) or a checkpoint of 5 s or less forces the starvation
					// face every frame outside supernova. This overrides any expression set
					// earlier this frame.
					if((energy <= 20 || StageHandler.timerCheckPoint <= 5f) && subState != SUPERNOVA && subState != END_SUPERNOVA)
					{
                                        	faceMeshRenderer.material.mainTexture = face_texture_starvation;
					}
					else if(!showExpression && bubbleState != BUBBLE_TRAPPED)
					{
						// With no expression running, this keeps the face in line with the
						// substate. Inversion in NORMAL shows ouch. Supernova faces are not
						// touched here.
						if(subState == NORMAL && !commandInversion && faceMeshRenderer.material.mainTexture != face_texture_normal)
							faceMeshRenderer.material.mainTexture = face_texture_normal;
						else if(subState == NORMAL && commandInversion &&
                                        	        faceMeshRenderer.material.mainTexture != face_texture_ouch)
                                        	        faceMeshRenderer.material.mainTexture = face_texture_ouch;
						else if(subState != NORMAL && !commandInversion && subState != SUPERNOVA && subState != END_SUPERNOVA &&
							faceMeshRenderer.material.mainTexture != face_texture_exalted)
							faceMeshRenderer.material.mainTexture = face_texture_exalted;
					}

					// When the timer expires, the camera heads back to MID_SPEED, decreasing or
					// increasing depending on which side of it the current speed is.
					if(changeSpeed)
					{
						speedTimer+=delta;

						if(speedTimer >= speedTimerTTL)
						{
							changeSpeed = false;
							speedTimer = 0;

							if(CameraHandler.speed >= CameraHandler.MID_SPEED)
								CameraHandler.speedState = CameraHandler.DECREASE_SPEED;
							else
								CameraHandler.speedState = CameraHandler.INCREASE_SPEED;

							CameraHandler.speedToReach = CameraHandler.MID_SPEED;
							CameraHandler.acceleration = CameraHandler.MID_ACC;
						}
					}

	                                // Entering supernova cancels expressions, inversion and bubble
	                                // state. It restarts the flame pulse from zero alpha, sends
	                                // the camera to MAX_SPEED, and sets the same 6 s as the
	                                // supernova timer for the speed restore.
	                                if(switchToSuperNova)
	                                {
		                                switchToSuperNova = false;

						subState = SUPERNOVA;
						flameRenderer.enabled = true;
						flameRenderer.material.color = new Color(flameRenderer.material.color.r,flameRenderer.material.color.g,
                                                                         flameRenderer.material.color.b,0);
						flameState = FADE_IN;
						flameSubState = SCALE_IN;
                                                meshRenderer.material.mainTexture = body_texture_supernova;
                                                faceMeshRenderer.material.mainTexture = face_texture_fury;

                                                tr.material.SetColor("_Emission",normalColor);
                                                pr.material.SetColor("_Emission",normalColor);
						
						CameraHandler.speedState = CameraHandler.INCREASE_SPEED;
						CameraHandler.speedToReach = CameraHandler.MAX_SPEED;
						CameraHandler.acceleration = CameraHandler.MAX_ACC;
						
						changeSpeed = true;
						specialStateTimer = 0;
						speedTimer = 0;
						speedTimerTTL = SUPERNOVA_STATE_TTL;
						showExpressionTimer = 0;
						showExpression = false;
						commandInversion = false;
						commandInversionTimer = 0;
						bubbleState = BUBBLE_NONE;

						ph.playerBound.radius = 0.3f;

						AudioManager.PlaySoundFX(AudioManager.COMET_SUPERNOVA);
                	                }

					// Grows all three axes together at 2 per second and clamps at supernovaScale.
					// From 1 to 2 takes 0.5 s. Once the value is clamped to exactly 2, the
					// inequality stops further growth.
					if(subState == SUPERNOVA)
					{
						if(rotationTransform.localScale.x != supernovaScale.x)
						{
							float scale = delta*2f;

							rotationTransform.localScale = new Vector3(rotationTransform.localScale.x+scale, rotationTransform.localScale.y, rotationTransform.localScale.z);

							float s1 = rotationTransform.localScale.x;

							rotationTransform.localScale = new Vector3(rotationTransform.localScale.x, rotationTransform.localScale.y, s1);
							
							rotationTransform.localScale = new Vector3(rotationTransform.localScale.x, s1, rotationTransform.localScale.z);
							
							rotationTransform.localScale = new Vector3(s1, rotationTransform.localScale.y, rotationTransform.localScale.z);

							if(rotationTransform.localScale.x > supernovaScale.x)
							{
								float s = supernovaScale.x;
								
								rotationTransform.localScale = new Vector3(rotationTransform.localScale.x, rotationTransform.localScale.y, s);
								
								rotationTransform.localScale = new Vector3(rotationTransform.localScale.x, s, rotationTransform.localScale.z);
								
								rotationTransform.localScale = new Vector3(s, rotationTransform.localScale.y, rotationTransform.localScale.z);

							}

							// The trail widens by the same step, capped at double its normal
							// width.
							tr.startWidth+= scale;

							if(tr.startWidth > trailSupernovaWidth)
								tr.startWidth = trailSupernovaWidth;
						}
					}
					else if(subState == END_SUPERNOVA)
					{
						// Starts a single slowdown to the current speed minus 4. Later frames see
						// DECREASE_SPEED and do not lower the target again.
						if(CameraHandler.speedState != CameraHandler.DECREASE_SPEED)
						{
							CameraHandler.speedState = CameraHandler.DECREASE_SPEED;
							CameraHandler.speedToReach = CameraHandler.speed -4f;
							CameraHandler.acceleration = CameraHandler.MAX_ACC;
						}

						// Shrinks all axes at 1.8 per second, from 2 to 1 in about 0.56 s, while
						// fading and flattening the flame. The trail narrows by the same step but
						// stays at or above its normal width.
						if(rotationTransform.localScale.x > 1)
						{
							float scale = delta*1.8f;

							rotationTransform.localScale = new Vector3(rotationTransform.localScale.x-scale, rotationTransform.localScale.y, rotationTransform.localScale.z);

							float s = rotationTransform.localScale.x;

							rotationTransform.localScale = new Vector3(rotationTransform.localScale.x, rotationTransform.localScale.y, s);
							
							rotationTransform.localScale = new Vector3(rotationTransform.localScale.x, s, rotationTransform.localScale.z);
							
							rotationTransform.localScale = new Vector3(s, rotationTransform.localScale.y, rotationTransform.localScale.z);

							tr.startWidth-= scale;

							float alpha = flameRenderer.material.color.a - 4 * delta;

							flameRenderer.material.color = new Color(flameRenderer.material.color.r,flameRenderer.material.color.g,
	                                                                         flameRenderer.material.color.b,alpha);

							float scale2 = flameRenderer.transform.localScale.y - 3*delta;
							
							flameRenderer.transform.localScale = new Vector3(flameRenderer.transform.localScale.x, scale2,
							                                                 flameRenderer.transform.localScale.z);

							if(tr.startWidth < trailNormalWidth)
								tr.startWidth = trailNormalWidth;
						}
						else
						{
							// Once the scale reaches 1 or less, it snaps exactly to 1, restores
							// the normal textures, hides and resets the flame, and ends in NORMAL.
							float s = 1;

			                                rotationTransform.localScale = new Vector3(rotationTransform.localScale.x, rotationTransform.localScale.y, s);
							
							rotationTransform.localScale = new Vector3(rotationTransform.localScale.x, s, rotationTransform.localScale.z);
							
							rotationTransform.localScale = new Vector3(s, rotationTransform.localScale.y, rotationTransform.localScale.z);

							tr.startWidth = trailNormalWidth;

							meshRenderer.material.mainTexture = body_texture_normal;
                                                	faceMeshRenderer.material.mainTexture = face_texture_normal;

							flameRenderer.enabled = false;
                                                	flameRenderer.material.color = new Color(flameRenderer.material.color.r,flameRenderer.material.color.g,
                                                                         flameRenderer.material.color.b,0);
							flameState = FADE_IN;
							flameSubState = SCALE_IN;
							flameRenderer.transform.localScale = new Vector3(flameRenderer.transform.localScale.x, 1f, flameRenderer.transform.localScale.z);
							subState = NORMAL;
						}
					}

					// Timed power-ups last SPECIAL_STATE_TTL_2 (5 s). From 3.5 s they toggle
					// between normal and power-up visuals every 0.1 s. The first toggle shows the
					// power-up look, because showNormalState starts true.
					if(subState != NORMAL && subState != SUPERNOVA && subState != END_SUPERNOVA)
					{
						specialStateTimer+=delta;
						
						if(specialStateTimer >= SPECIAL_STATE_TTL_1)
						{
							switchTextureTimer+=delta;

							if(switchTextureTimer >= SWITCH_TEXTURE_TTL)
							{
								showNormalState=!showNormalState;
								switchTextureTimer = 0;

								if(showNormalState)
								{
									meshRenderer.material.mainTexture = body_texture_normal;
									
									tr.material.SetColor("_Emission",normalColor);
									pr.material.SetColor("_Emission",normalColor);
								}
								else if(subState == FIREBALL)
								{
									meshRenderer.material.mainTexture = body_texture_fireball;
									
									tr.material.SetColor("_Emission",fireballColor);
									pr.material.SetColor("_Emission",fireballColor);
								}
								else if(subState == MAGNETIZE)
								{
									meshRenderer.material.mainTexture = body_texture_magnetize;
									
									tr.material.SetColor("_Emission",magnetizeColor);
									pr.material.SetColor("_Emission",magnetizeColor);
								}
								else if(subState == METALLIZE)
								{
									meshRenderer.material.mainTexture = body_texture_metallize;
									
									tr.material.SetColor("_Emission",metallizeColor);
									pr.material.SetColor("_Emission",metallizeColor);
								}
								else if(subState == REGENERATE)
								{
									meshRenderer.material.mainTexture = body_texture_regenerate;
									
									tr.material.SetColor("_Emission",regenerateColor);
									pr.material.SetColor("_Emission",regenerateColor);
								}
							}
						}

						// When the power-up expires, the visuals return to normal. The face is
						// reset unless ouch is showing while inversion or a bubble trap holds it.
						if(specialStateTimer >= SPECIAL_STATE_TTL_2)
						{
							specialStateTimer = 0;
							switchTextureTimer = 0;
							showNormalState = true;
							subState = NORMAL;

                                                        meshRenderer.material.mainTexture = body_texture_normal;

                                                        tr.material.SetColor("_Emission",normalColor);
                                                        pr.material.SetColor("_Emission",normalColor);

							if((!commandInversion && bubbleState != BUBBLE_TRAPPED) || faceMeshRenderer.material.mainTexture != face_texture_ouch)
								faceMeshRenderer.material.mainTexture = face_texture_normal;
						}
					}
					else if(subState == SUPERNOVA)
					{
						// After 6 s, SUPERNOVA becomes END_SUPERNOVA, and the shrink code above
						// finishes the return to NORMAL.
						specialStateTimer+=delta;
						
						if(specialStateTimer >= SUPERNOVA_STATE_TTL)
						{
							specialStateTimer = 0;
							subState = END_SUPERNOVA;
						}
					}

					// Shouts once when the camera reaches 5.4 outside supernova. The gnam face and
					// voice are skipped if ouch, dead or starvation is showing, but the latch is
					// still set.
					if(CameraHandler.speed >= 5.4f && !speedShout)
					{
						if(subState != SUPERNOVA && subState != END_SUPERNOVA)
						{
							speedShout = true;

							if(faceMeshRenderer.material.mainTexture != face_texture_ouch && faceMeshRenderer.material.mainTexture != face_texture_dead && faceMeshRenderer.material.mainTexture != face_texture_starvation)						{
								AudioManager.PlayVoice(AudioManager.COMET_VOICE_TYPE2);
								faceMeshRenderer.material.mainTexture = face_texture_gnam;
								showExpression = true;
								showExpressionTimer = 0;
								showExpressionTimerTTL = 2*GNAM_EXPRESSION_TTL;
							}
						}
					}
					else if(CameraHandler.speed <= CameraHandler.MID_SPEED)
						speedShout = false;
				}
			}
			else if(state == DEAD)
			{
				// A dead body's trail fades at 0.5 alpha per second, so a full trail is gone in 2
				// s.
				tr.material.color = new Color(tr.material.color.r, tr.material.color.g, tr.material.color.b, tr.material.color.a - delta*.5f);
	
				// The soft fade lowers particles, flame, body and face together at 1 alpha per
				// second. Body and face copy the particle alpha, so all three reach zero together.
				if(softDeath)
				{
					particleColor.a = particleColor.a-delta;
					flameRenderer.material.color = new Color(flameRenderer.material.color.r,flameRenderer.material.color.g,
		        		                                         flameRenderer.material.color.b,
					                                         flameRenderer.material.color.a - delta);
					bodyColor.a = faceColor.a = particleColor.a;
					
					pr.material.SetColor("_Emission",particleColor);
					meshRenderer.material.color = bodyColor;
					faceMeshRenderer.material.color = faceColor;
					
				}
			}
		}
	}

	/// <summary>
	/// With false, the body fades out through the DEAD branch of Update. Re-reading the particle
	/// color first makes the fade start from the current emission. With true, the body stops at
	/// once: state NONE, component disabled, everything hidden, and kinematic again.
	/// </summary>
	public virtual void Clear(bool immediate)
	{	
		if(!immediate)
		{
			particleColor=pr.material.GetColor("_Emission");
			meshRenderer.material.color = bodyColor;
			faceMeshRenderer.material.color = faceColor;
			softDeath = true;
			state = DEAD;
		}
		else
		{
			state = NONE;
			enabled = false;
			tr.enabled = false;
			pe.emit = false;
			rotCollider.enabled = false;
			faceCollider.enabled = false;
			meshRenderer.enabled = false;
			faceMeshRenderer.enabled = false;
			
			rBody.useGravity = false;
			rBody.isKinematic = true;

			flameRenderer.enabled = false;
			flameRenderer.material.color = new Color(flameRenderer.material.color.r,flameRenderer.material.color.g,
	                                                                         flameRenderer.material.color.b,0);
			flameState = FADE_IN;
			flameSubState = SCALE_IN;
			flameRenderer.transform.localScale = new Vector3(flameRenderer.transform.localScale.x, 1f, flameRenderer.transform.localScale.z);
		}
	}

	/// <summary>
	/// Collisions are ignored before the player is live and after death. Each tag is matched in
	/// order, and only the first match acts.
	/// </summary>
	public virtual void OnTriggerEnter (Collider other)
	{
		if (state == BORN || state == DEAD)
			return;		
		
		Transform instance = null;

		if (other.CompareTag (StageHandler.ENEMY_TAG)) 
		{
			// Outside FIREBALL and supernova, an enemy costs energy by type and spawns energy
			// particles. An unknown type costs nothing. Inside those modes it is killed for score
			// instead.
			if(subState != FIREBALL && subState != SUPERNOVA && subState != END_SUPERNOVA)
			{
				pos = rotationTransform.position + v2;
				instance = (Transform)Instantiate (energyParticlesPrefab, pos, energyParticlesPrefab.rotation);
				instance.parent = gameTransform;

				EnemyHandler tmpEnemy = (EnemyHandler)other.GetComponent(typeof(EnemyHandler));
				
				if(tmpEnemy.eType == EnemyHandler.ENEMY_01)
					energy-= EnemyHandler.ENERGY_DISSIPATE_T01;
				else if(tmpEnemy.eType == EnemyHandler.ENEMY_02)
					energy-= EnemyHandler.ENERGY_DISSIPATE_T02;
				else if(tmpEnemy.eType == EnemyHandler.ENEMY_03)
					energy-= EnemyHandler.ENERGY_DISSIPATE_T03;
				else if(tmpEnemy.eType == EnemyHandler.ENEMY_04)
					energy-= EnemyHandler.ENERGY_DISSIPATE_T04;
			    	else if(tmpEnemy.eType == EnemyHandler.ENEMY_05)
					energy-= EnemyHandler.ENERGY_DISSIPATE_T05;

				// Death repeats the Update death path: zero energy, physics fall, dead face, empty
				// bar and the death voice.
				if(energy <= 0)
				{
					energy = 0;
					state = DEAD;
					PlayerHandler.state = PlayerHandler.DEAD;
					
					rBody.useGravity = true;
					rBody.isKinematic = false;
					
					faceMeshRenderer.material.mainTexture = face_texture_dead;

					float tmpEnergyScale = 0;
					energyBARTransform.localScale= new Vector3(energyBARTransform.localScale.x, tmpEnergyScale, energyBARTransform.localScale.z);

					AudioManager.PlayVoice(AudioManager.COMET_VOICE_TYPE4);
				}
				else
				{
					faceMeshRenderer.material.mainTexture = face_texture_ouch;
						
					showExpression = true;
					showExpressionTimer = 0;
					showExpressionTimerTTL = OUCH_EXPRESSION_TTL;
				}
			}
			else
			{
				ScoreHandler.ComputeScore(EnemyHandler.ENEMY_SCORE,false,false);
				ScoreHandler.numKills++;

				if(SocialGaming.state == SocialGaming.CONNECTED)
					SocialGaming.totalKills++;

				// The fury face does not replace ouch or starvation. The same guard appears for
				// bricks and bubbles.
				if(faceMeshRenderer.material.mainTexture != face_texture_ouch && faceMeshRenderer.material.mainTexture != face_texture_starvation)
				{
					faceMeshRenderer.material.mainTexture = face_texture_fury;
					showExpression = true;
					showExpressionTimer = 0;
					showExpressionTimerTTL = FURY_EXPRESSION_TTL;
				}
			}
		} 
		else if (other.CompareTag (StageHandler.BRICK_SOLID_TAG))
		{
			// Without METALLIZE or supernova, a solid brick hurts. It slows the camera target to 5
			// below the current speed for 1.2 s, after which Update returns it to MID_SPEED.
			if(subState != METALLIZE && subState != SUPERNOVA && subState != END_SUPERNOVA)
			{
				faceMeshRenderer.material.mainTexture = face_texture_ouch;
					
				showExpression = true;
				showExpressionTimer = 0;
				showExpressionTimerTTL = OUCH_EXPRESSION_TTL;

				CameraHandler.speedState = CameraHandler.DECREASE_SPEED;
				CameraHandler.speedToReach = CameraHandler.speed - 5f;
				CameraHandler.acceleration = CameraHandler.MAX_ACC;
				
				changeSpeed = true;
				speedTimer = 0;
				speedTimerTTL = OUCH_EXPRESSION_TTL;
			}
			else
			{
				ScoreHandler.ComputeScore(BrickHandler.BRICK_SCORE,false,false);

				if(faceMeshRenderer.material.mainTexture != face_texture_ouch && faceMeshRenderer.material.mainTexture != face_texture_starvation)
				{
					faceMeshRenderer.material.mainTexture = face_texture_fury;
					showExpression = true;
					showExpressionTimer = 0;
					showExpressionTimerTTL = FURY_EXPRESSION_TTL;
				}

				if(SocialGaming.state == SocialGaming.CONNECTED)
					SocialGaming.totalDestruction++;
			}
		} 
		else if(other.CompareTag (StageHandler.BRICK_GLUE_TAG))
			ScoreHandler.ComputeScore(BrickHandler.BRICK_SCORE,false,false);
		else if (other.CompareTag (StageHandler.ENERGY_TAG))
		{
			// A pickup adds ENERGY_RECHARGE, clamped to MAX_ENERGY, so picking up near full energy
			// wastes the excess.
			energy+= EnergyHandler.ENERGY_RECHARGE;
			
			if(energy > MAX_ENERGY)
				energy = MAX_ENERGY;

			if(faceMeshRenderer.material.mainTexture != face_texture_ouch && 
				faceMeshRenderer.material.mainTexture != face_texture_starvation && subState != SUPERNOVA && subState != END_SUPERNOVA)
			{
				faceMeshRenderer.material.mainTexture = face_texture_gnam;
				
				showExpression = true;
				showExpressionTimer = 0;
				showExpressionTimerTTL = GNAM_EXPRESSION_TTL;
			}

			ScoreHandler.ComputeScore(EnergyHandler.ENERGY_SCORE,true,false);

			if(SocialGaming.state == SocialGaming.CONNECTED)
				SocialGaming.totalEnergy++;
		}
		else if (other.CompareTag (StageHandler.FIREBALL_TAG))
		{
			// Each power-up pickup is ignored during supernova. Otherwise it replaces the current
			// substate, restarts the 5 s timer and blinking, and scores. The same pattern repeats
			// for magnet, metal and regen.
			if(subState != SUPERNOVA && subState != END_SUPERNOVA)
			{
				subState = FIREBALL;
				
				meshRenderer.material.mainTexture = body_texture_fireball;
				
				if(faceMeshRenderer.material.mainTexture != face_texture_ouch && 
                                   faceMeshRenderer.material.mainTexture != face_texture_gnam)
                                	faceMeshRenderer.material.mainTexture = face_texture_exalted;

				tr.material.SetColor("_Emission",fireballColor);
				pr.material.SetColor("_Emission",fireballColor);
				
				specialStateTimer = 0;
				switchTextureTimer = 0;
				showNormalState = true;

				ScoreHandler.ComputeScore(PowerUpHandler.POW_SCORE,false,false);
			}
		}
		else if (other.CompareTag (StageHandler.MAGNET_TAG))
		{
			if(subState != SUPERNOVA && subState != END_SUPERNOVA)
			{
				subState = MAGNETIZE;
				
				meshRenderer.material.mainTexture = body_texture_magnetize;
				
				if(faceMeshRenderer.material.mainTexture != face_texture_ouch && 
				   faceMeshRenderer.material.mainTexture != face_texture_gnam)
					faceMeshRenderer.material.mainTexture = face_texture_exalted;

				tr.material.SetColor("_Emission",magnetizeColor);
				pr.material.SetColor("_Emission",magnetizeColor);
				
				specialStateTimer = 0;
				switchTextureTimer = 0;
				showNormalState = true;
				
				ScoreHandler.ComputeScore(PowerUpHandler.POW_SCORE,false,false);
			}
		}
		else if (other.CompareTag (StageHandler.METAL_TAG))
		{
			if(subState != SUPERNOVA && subState != END_SUPERNOVA)
			{
				subState = METALLIZE;
				
				meshRenderer.material.mainTexture = body_texture_metallize;
				
				if(faceMeshRenderer.material.mainTexture != face_texture_ouch && 
				   faceMeshRenderer.material.mainTexture != face_texture_gnam)
					faceMeshRenderer.material.mainTexture = face_texture_exalted;

				tr.material.SetColor("_Emission",metallizeColor);
				pr.material.SetColor("_Emission",metallizeColor);
				
				specialStateTimer = 0;
				switchTextureTimer = 0;
				showNormalState = true;
				
				ScoreHandler.ComputeScore(PowerUpHandler.POW_SCORE,false,false);
			}
		}
		else if (other.CompareTag (StageHandler.REGEN_TAG))
		{
			if(subState != SUPERNOVA && subState != END_SUPERNOVA)
			{
				subState = REGENERATE;
				
				meshRenderer.material.mainTexture = body_texture_regenerate;
				
				if(faceMeshRenderer.material.mainTexture != face_texture_ouch && 
				   faceMeshRenderer.material.mainTexture != face_texture_gnam)
					faceMeshRenderer.material.mainTexture = face_texture_exalted;
			
				tr.material.SetColor("_Emission",regenerateColor);
				pr.material.SetColor("_Emission",regenerateColor);
			     
				specialStateTimer = 0;
				switchTextureTimer = 0;
				showNormalState = true;
				
				ScoreHandler.ComputeScore(PowerUpHandler.POW_SCORE,false,false);
			}
		}
		else if (other.CompareTag (StageHandler.SPIKE_TAG))
		{
			// Without supernova or METALLIZE, spikes act like a solid brick plus an enemy hit: a
			// slowdown, particles and ExtraHandler.ENERGY_DISSIPATE energy lost. Otherwise they
			// are destroyed for score.
			if(subState != SUPERNOVA && subState != END_SUPERNOVA && subState != METALLIZE)
			{
				faceMeshRenderer.material.mainTexture = face_texture_ouch;

				pos = rotationTransform.position + v2;
				instance = (Transform)Instantiate (energyParticlesPrefab, pos, energyParticlesPrefab.rotation);
				instance.parent = gameTransform;

				showExpression = true;
				showExpressionTimer = 0;
				showExpressionTimerTTL = OUCH_EXPRESSION_TTL;
				CameraHandler.speedState = CameraHandler.DECREASE_SPEED;
				CameraHandler.speedToReach = CameraHandler.speed - 5f;
				CameraHandler.acceleration = CameraHandler.MAX_ACC;
				
				changeSpeed = true;
				speedTimer = 0;
				speedTimerTTL = OUCH_EXPRESSION_TTL;

				energy-= ExtraHandler.ENERGY_DISSIPATE;
				
				if(energy <= 0)
				{
					energy = 0;
					state = DEAD;
					PlayerHandler.state = PlayerHandler.DEAD;
					
					rBody.useGravity = true;
					rBody.isKinematic = false;
					
					faceMeshRenderer.material.mainTexture = face_texture_dead;

					float tmpEnergyScale = 0;
					energyBARTransform.localScale= new Vector3(energyBARTransform.localScale.x, tmpEnergyScale, energyBARTransform.localScale.z);

					AudioManager.PlayVoice(AudioManager.COMET_VOICE_TYPE4);
				}
				else
				{
                                        faceMeshRenderer.material.mainTexture = face_texture_ouch;

                                        showExpression = true;
                                        showExpressionTimer = 0;
                                        showExpressionTimerTTL = OUCH_EXPRESSION_TTL;
				}
			}
			else
			{
				ScoreHandler.ComputeScore(ExtraHandler.SPIKE_SCORE,false,false);


				if(SocialGaming.state == SocialGaming.CONNECTED)
					SocialGaming.totalDestruction++;
			}
		}
		else if (other.CompareTag (StageHandler.SPEED_UP_TAG))
		{
			if(subState != SUPERNOVA && subState != END_SUPERNOVA)
			{
				CameraHandler.speedState = CameraHandler.INCREASE_SPEED;

				// The tier is chosen from the current target but added to the current speed. For
				// example, a target of 5.5 with speed 5.2 becomes 5.9. A target of 8 or more is
				// left as is.
				if(CameraHandler.speedToReach >= 8)
				{
					// Nothing varies according the following rules.
				}
				else if(CameraHandler.speedToReach >= 7)
					CameraHandler.speedToReach = CameraHandler.speed + 0.5f;
				else if(CameraHandler.speedToReach >= 6)
					CameraHandler.speedToReach = CameraHandler.speed + 0.6f;
				else if(CameraHandler.speedToReach >= 5)
					CameraHandler.speedToReach = CameraHandler.speed + 0.7f;
				else 
					CameraHandler.speedToReach = CameraHandler.speed + 1.7f;
				CameraHandler.acceleration = CameraHandler.MAX_ACC;
				
				changeSpeed = true;
				speedTimer = 0;
				speedTimerTTL = ARROW_UP_SPEED_TTL;
				
				// A speed-up past 5.4 triggers the gnam shout directly, unless ouch, dead or
				// starvation is showing.
				if(CameraHandler.speed > 5.4f && faceMeshRenderer.material.mainTexture != face_texture_ouch 
				   && faceMeshRenderer.material.mainTexture != face_texture_dead && faceMeshRenderer.material.mainTexture != face_texture_starvation)
				{
					AudioManager.PlayVoice(AudioManager.COMET_VOICE_TYPE2);
					faceMeshRenderer.material.mainTexture = face_texture_gnam;
					showExpression = true;
					showExpressionTimer = 0;
					showExpressionTimerTTL = 2*GNAM_EXPRESSION_TTL;
				}
			}
		}
		else if (other.CompareTag (StageHandler.SPEED_DW_TAG))
		{
			// Slows the target to 2 below the current speed for 2 s.
			if(subState != SUPERNOVA && subState != END_SUPERNOVA)
			{
				CameraHandler.speedState = CameraHandler.DECREASE_SPEED;
				CameraHandler.speedToReach = CameraHandler.speed - 2f;
				CameraHandler.acceleration = CameraHandler.MAX_ACC;
				
				changeSpeed = true;
				speedTimer = 0;
				speedTimerTTL = ARROW_DOWN_SPEED_TTL;
			}
		}
		else if (other.CompareTag (StageHandler.NEG_ENERGY_TAG))
		{			
			// Each hit restarts the 3.5 s inversion. Update then mirrors the tilt and later
			// restores the face.
			if(subState != SUPERNOVA && subState != END_SUPERNOVA)
			{
				commandInversion = true;
				commandInversionTimer = 0;

				faceMeshRenderer.material.mainTexture = face_texture_ouch;
			}
		}
		else if (other.CompareTag (StageHandler.BUBBLE_TAG))
		{
			// Outside supernova and FIREBALL, a bubble cancels any power-up back to NORMAL and
			// shows ouch. Inside those modes it is popped for score.
			if(subState != SUPERNOVA && subState != END_SUPERNOVA && subState != FIREBALL)
			{
				specialStateTimer = 0;
				switchTextureTimer = 0;
				showNormalState = true;
				subState = NORMAL;

				meshRenderer.material.mainTexture = body_texture_normal;
				
				tr.material.SetColor("_Emission",normalColor);
				pr.material.SetColor("_Emission",normalColor);

				faceMeshRenderer.material.mainTexture = face_texture_ouch;
			}
			else
			{
				ScoreHandler.ComputeScore(ExtraHandler.BUBBLE_SCORE,false,false);

				if(SocialGaming.state == SocialGaming.CONNECTED)
					SocialGaming.totalBubbles++;
				
				if(faceMeshRenderer.material.mainTexture != face_texture_ouch && faceMeshRenderer.material.mainTexture != face_texture_starvation)
				{
					faceMeshRenderer.material.mainTexture = face_texture_fury;
					showExpression = true;
					showExpressionTimer = 0;
					showExpressionTimerTTL = FURY_EXPRESSION_TTL;
				}
			}
		}
		else if(other.CompareTag (StageHandler.STAR_TAG))
		{
			// Stars always score. The gnam face and voice appear only outside supernova, and not
			// over ouch or starvation.
			if(faceMeshRenderer.material.mainTexture != face_texture_ouch && 
				faceMeshRenderer.material.mainTexture != face_texture_starvation && subState != SUPERNOVA && subState != END_SUPERNOVA)
			{
				faceMeshRenderer.material.mainTexture = face_texture_gnam;
				
				showExpression = true;
				showExpressionTimer = 0;
				showExpressionTimerTTL = 2*GNAM_EXPRESSION_TTL;

				AudioManager.PlayVoice(AudioManager.COMET_VOICE_TYPE1);
			}
			
			ScoreHandler.ComputeScore(StarHandler.STAR_SCORE,false,true);
		}
	}

	/// <summary>
	/// Rotates a raw acceleration vector by PlayerHandler's calibration quaternion, so input is
	/// measured relative to the calibrated rest orientation.
	/// </summary>
	public static Vector3 FixAcceleration (Vector3 acceleration)
	{		
		return PlayerHandler.calibrationQuaternion*acceleration;
	}
}
