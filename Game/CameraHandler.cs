/*
 * Moves the camera between fixed menu positions and, during play, scrolls it and the background
 * layers, all driven each frame by LoopHandler's main and sub states. A menu move begins from IDLE
 * only when the camera sits exactly on a known position, runs in UPDATING, and ends by snapping
 * onto its target, which lets the next move's exact-position check match. In play, Init(true)
 * starts a scroll along +x whose speed eases toward speedToReach. That same speed drives both
 * parallax texture offsets, the foregrounds and ScoreHandler.maxMeters. Clear puts everything back
 * for the next state.
 */
using UnityEngine;

[System.Serializable]
public class CameraHandler : MonoBehaviour
{
	// Indica le diverse fasi del movimento della camera. //
	public static int NONE = -1;
	public static int IDLE = 0;
	public static int UPDATING = 1;
	/// <summary>
	/// DECREASE_SPEED is a speedState value, alongside INCREASE_SPEED and CONSTANT_SPEED, not a
	/// camState, though it shares 0 with IDLE.
	/// </summary>
	public static int DECREASE_SPEED = 0;
	
	
	// VAriabili riguardanti il movimento della camera. //
	public int camState;
	
	/// <summary>
	/// Unit direction from the start position to the current target; it is fixed when a move begins
	/// and scaled by a speed each frame.
	/// </summary>
	private Vector3 dirVector;
	

	
	// Posizionamenti della camera. //
	public static Vector3 INITIAL_POS = new Vector3(0, 6, -5);
	public static Vector3 SPLASH_POS = new Vector3(0, 0, -5);
	public static Vector3 MAIN_POS = new Vector3(0, -6, -5);
	public static Vector3 OPTIONS_POS = new Vector3(8.65f, -6, -5);
	public static Vector3 STORE_POS = new Vector3(-8.65f, -6, -5);
	public static Vector3 STAGES_POS = new Vector3(0, -12, -5);
	public static Vector3 INGAME_POS = new Vector3(0, -18, -5);
	
	
	
	// Velocità della camera. //
	public static float speed;
	public static float MIN_SPEED = 2f;
	public static float MID_SPEED = 3.7f;
	public static float MAX_SPEED = 10f;
	
	public static int speedState;
	public static int CONSTANT_SPEED = 2;
	public static int INCREASE_SPEED = 1;
	
	
	public static float MIN_ACC = 2f;
	public static float MID_ACC = 4f;
	public static float MAX_ACC = 6f;
	
	/// <summary>
	/// Menu move speed in units per second. It changes by MENU_H_ACC or MENU_V_ACC once per frame,
	/// not per second, so how fast it ramps depends on frame rate.
	/// </summary>
	public static float menuSpeed;
	public static float MENU_MAX_SPEED = 18f;
	public static float MENU_MIN_SPEED = 1.3f;
	public static float MENU_V_ACC = 0.8f;
	public static float MENU_H_ACC = 0.7f;
	
	public static float acceleration;
	
	public static float speedToReach;
	
	/// <summary>
	/// Distance from a menu target inside which the camera slows down: 3 units for vertical moves
	/// and 4 for horizontal ones.
	/// </summary>
	public static float ACC_RANGE_V = 3f;
	public static float ACC_RANGE_H = 4f;
	
	
	// Gestione quelli che saranno poi i parallax effects e gli elementi presenti sullo sfondo come stelle, pianeti, satelliti, ecc.. //
	public GameObject bgMain;
	public GameObject bgMain2;
	public Renderer bgStatic;
	public Renderer bgParallax1;
	public Renderer bgParallax2;
	public static float PARALLAX_1_SPEED = 0.15f;
	public static float PARALLAX_2_SPEED = 0.1f;
	public static float FOREGROUNDS_SPEED = 4f;
	public static float foregroundsSpeed;
	public Transform uiExtraTransform;
	public Transform foregroundsTransform;
	
	// Varabili di tipo transform. //
	private Transform cameraTransform;
	
	
	public CameraHandler()
	{
		camState = NONE;
	}
	
	
	public virtual void Awake()
	{
		cameraTransform = transform;
	}
	
	
	public virtual void Start()
	{
		// Positions are shifted per screen aspect ratio, in place on the static fields. On 4:3
		// every menu position moves 0.6 back in z, but INGAME_POS is left alone. The wider ratios
		// spread OPTIONS_POS and STORE_POS apart; for example, 16:9 puts them at x 9.5 and -9.5.
		if (LoopHandler.deviceScreenAR != LoopHandler.SCREEN_AR_3_2)
		{
			if (LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_4_3)
			{
				INITIAL_POS.z -= 0.6f;
				SPLASH_POS.z -= 0.6f;
				MAIN_POS.z -= 0.6f;
				OPTIONS_POS.z -= 0.6f;
				STORE_POS.z -= 0.6f;
				STAGES_POS.z -= 0.6f;
			}
			else if (LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_5_3)
			{
				OPTIONS_POS.x += 0.55f;
				STORE_POS.x -= 0.55f;
			}
			else if (LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_5_3_B)
			{
				OPTIONS_POS.x += 0.6f;
				STORE_POS.x -= 0.6f;
			}
			else if (LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_16_9)
			{
				OPTIONS_POS.x += 0.85f;
				STORE_POS.x -= 0.85f;
			}
			else if (LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_16_10)
			{
				OPTIONS_POS.x += 0.5f;
				STORE_POS.x -= 0.5f;
			}
		}
	}
	
	
	
	
	
	/* Funzioni per l'inizializzazione delle variabili di movimento della camera. */
	public virtual void Init(bool inGame)
 	{
 		// Play starts at MID_SPEED with no easing, because speedState is CONSTANT_SPEED and
 		// acceleration is zero. The menu path parks the camera at INITIAL_POS, which the splash
 		// branch of Update waits for before starting its descent.
 		if (inGame)
 		{
			camState = UPDATING;
			cameraTransform.position = INGAME_POS;
			speed = speedToReach = MID_SPEED;
			speedState = CONSTANT_SPEED;
			// Accelerazione.
			acceleration = 0;
			// Velocita' foregrounds
			foregroundsSpeed = 0;
		}
		else
		{
			camState = IDLE;
			cameraTransform.position = INITIAL_POS;
			// Velocita' menu'.
			menuSpeed = 0;
		}
 	}
 	
 	
 	
 	
 	/* Funzioni per aggiornare la posizione della camera, gestire il movimento del background, dei parallax e degli effetti del background. */
 	public virtual void Update()
	{
		if (LoopHandler.gameInPause) return;
		
		float deltaTime = Time.deltaTime;
		// Capping the step at 0.033 s keeps a slow frame from moving the camera or layers further
		// than one roughly 30 fps frame would.
		if (deltaTime > 0.033f) deltaTime = 0.033f;
		
		if (LoopHandler.loopMainState == LoopHandler.SPLASH_STATE)
		{
			if (camState == IDLE)
			{
				// The splash descent runs from y 6 to y 0 at 2 units per second, so it takes about
				// 3 seconds.
				if (cameraTransform.position == INITIAL_POS)
				{
 					camState = UPDATING;
 					dirVector = SPLASH_POS - cameraTransform.position;
 					dirVector.Normalize();
 				}
 			}
 			else if (camState == UPDATING)
 			{
 				if (cameraTransform.position != SPLASH_POS)
 				{
 					cameraTransform.position += dirVector * deltaTime * 2f;
 					// The step can overshoot, so the arrival check decides when to stop, and then y
 					// is snapped onto the target; a step that lands on it stops below.
 					if (cameraTransform.position.y <= SPLASH_POS.y)
 					{
 						camState = IDLE;
 						cameraTransform.position = new Vector3(cameraTransform.position.x,
							SPLASH_POS.y,
							cameraTransform.position.z);
 					}
 				}
 				else
 					camState = IDLE;
 			}
		}
		else if (LoopHandler.loopMainState == LoopHandler.MAIN_STATE)
		{
			// The return starts only from an idle camera resting exactly on one of these
			// positions; loopPrevState then picks which leg is run.
			if (camState == IDLE &&
				(cameraTransform.position == SPLASH_POS ||
				cameraTransform.position == OPTIONS_POS ||
				cameraTransform.position == STORE_POS ||
				cameraTransform.position == STAGES_POS))
			{
 				camState = UPDATING;
 				dirVector = MAIN_POS - cameraTransform.position;
 				dirVector.Normalize();
 			}
 			else if (camState == UPDATING && cameraTransform.position != MAIN_POS)
 			{
				if (LoopHandler.loopPrevState == LoopHandler.SPLASH_STATE)
				{
					// Coming from the splash, the move runs at a fixed 2 units per second. On
					// arrival, bgMain and bgMain2 are reparented under uiExtraTransform.
					if (cameraTransform.position.y <= MAIN_POS.y &&
						LoopHandler.loopPrevState == LoopHandler.SPLASH_STATE)
					{
						camState = IDLE;
						cameraTransform.position = new Vector3(cameraTransform.position.x,
							MAIN_POS.y,
							cameraTransform.position.z);
						
						bgMain.transform.parent = uiExtraTransform;
						bgMain2.transform.parent = uiExtraTransform;
						
					}
					else
 						cameraTransform.position += dirVector * deltaTime * 2f;
				}
				else if (LoopHandler.loopPrevState == LoopHandler.STORE_STATE)
				{
					// Every eased leg has the same shape. Outside ACC_RANGE of the target,
					// menuSpeed climbs one step per frame: from 0 it goes 0.7, 1.4 and so on up to
					// 18.2, then is held at 18. Inside the range it drops one step per frame to no
					// less than 1.3. Once the camera passes the target, that axis is snapped and
					// menuSpeed is reset to 0. This store leg accelerates while x is at most
					// MAIN_POS.x - 4.
					if (cameraTransform.position.x <= MAIN_POS.x - ACC_RANGE_H)
					{
						if (menuSpeed <= MENU_MAX_SPEED)
							menuSpeed += MENU_H_ACC;
						else
							menuSpeed = MENU_MAX_SPEED;
 					
 						cameraTransform.position += dirVector * deltaTime * menuSpeed;
 					}
 					else
 					{
						// Being past the target (x above MAIN_POS.x) is the only arrival test, so
						// the final step can overshoot before the snap pulls x back.
						if (cameraTransform.position.x <= MAIN_POS.x)
						{
							if (cameraTransform.position.x > MAIN_POS.x - ACC_RANGE_H)
							{
								if (menuSpeed > MENU_MIN_SPEED)
									menuSpeed -= MENU_H_ACC;
								else
									menuSpeed = MENU_MIN_SPEED;
	 						
 								cameraTransform.position += dirVector * deltaTime * menuSpeed;
 							}
						}
						else
						{
							camState = IDLE;
							cameraTransform.position = new Vector3(
								MAIN_POS.x,
								cameraTransform.position.y,
								cameraTransform.position.z);
							
							menuSpeed = 0;
						}
					}
				}
				else if (LoopHandler.loopPrevState == LoopHandler.OPTIONS_STATE)
				{
					// Mirror of the store leg. The camera moves toward -x, so the tests are
					// flipped and it speeds up while x is at least MAIN_POS.x + 4.
					if (cameraTransform.position.x >= MAIN_POS.x + ACC_RANGE_H)
					{
						if (menuSpeed <= MENU_MAX_SPEED)
							menuSpeed += MENU_H_ACC;
						else
							menuSpeed = MENU_MAX_SPEED;
 					
 						cameraTransform.position += dirVector * deltaTime * menuSpeed;
 					}
 					else
 					{
						if (cameraTransform.position.x >= MAIN_POS.x)
						{
							if (cameraTransform.position.x < MAIN_POS.x + ACC_RANGE_H)
							{
								if (menuSpeed > MENU_MIN_SPEED)
									menuSpeed -= MENU_H_ACC;
								else
									menuSpeed = MENU_MIN_SPEED;
	 						
 								cameraTransform.position += dirVector * deltaTime * menuSpeed;
 							}
						}
						else
						{
							camState = IDLE;
							cameraTransform.position = new Vector3(
								MAIN_POS.x,
								cameraTransform.position.y,
								cameraTransform.position.z);
							
							menuSpeed = 0;
						}
					}
				}
				else if (LoopHandler.loopPrevState == LoopHandler.STAGES_STATE)
				{
					// From STAGES_POS the camera climbs in y. It accelerates by MENU_V_ACC while y
					// is at most MAIN_POS.y - 3 and slows over the last 3 units.
					if (cameraTransform.position.y <= MAIN_POS.y - ACC_RANGE_V)
					{
						if (menuSpeed <= MENU_MAX_SPEED)
							menuSpeed += MENU_V_ACC;
						else
							menuSpeed = MENU_MAX_SPEED;
 					
 						cameraTransform.position += dirVector * deltaTime * menuSpeed;
 					}
 					else
 					{
						if (cameraTransform.position.y <= MAIN_POS.y)
						{
							if (cameraTransform.position.y > MAIN_POS.y - ACC_RANGE_V)
							{
								if (menuSpeed > MENU_MIN_SPEED)
									menuSpeed -= MENU_V_ACC;
								else
									menuSpeed = MENU_MIN_SPEED;
	 						
 								cameraTransform.position += dirVector * deltaTime * menuSpeed;
 							}
						}
						else
						{
							camState = IDLE;
							cameraTransform.position = new Vector3(cameraTransform.position.x,
								MAIN_POS.y,
								cameraTransform.position.z);
							
							menuSpeed = 0;
						}
					}
				}
 			}
 			else if (cameraTransform.position == MAIN_POS)
 				camState = IDLE;
		}
		else if (LoopHandler.loopMainState == LoopHandler.OPTIONS_STATE)
		{
			if (camState == IDLE && cameraTransform.position == MAIN_POS)
			{
 				camState = UPDATING;
 				dirVector = OPTIONS_POS - cameraTransform.position;
 				dirVector.Normalize();
 			}
 			else if (camState == UPDATING && cameraTransform.position != OPTIONS_POS)
 			{
				// From x 0 to OPTIONS_POS at x 8.65, the camera speeds up until x passes 4.65 and
				// slows over the last 4 units.
				if (cameraTransform.position.x <= OPTIONS_POS.x - ACC_RANGE_H)
				{
					if (menuSpeed <= MENU_MAX_SPEED)
						menuSpeed += MENU_H_ACC;
					else
						menuSpeed = MENU_MAX_SPEED;
 					
 					cameraTransform.position += dirVector * deltaTime * menuSpeed;
 				}
 				else
 				{
					if (cameraTransform.position.x <= OPTIONS_POS.x)
					{
						if (cameraTransform.position.x > OPTIONS_POS.x - ACC_RANGE_H)
						{
							if (menuSpeed > MENU_MIN_SPEED)
								menuSpeed -= MENU_H_ACC;
							else
								menuSpeed = MENU_MIN_SPEED;
	 						
 							cameraTransform.position += dirVector * deltaTime * menuSpeed;
 						}
					}
					else
					{
						camState = IDLE;
						cameraTransform.position = new Vector3(
							OPTIONS_POS.x,
							cameraTransform.position.y,
							cameraTransform.position.z);
						
						menuSpeed = 0;
					}
				}
 			}
 			else if (cameraTransform.position == OPTIONS_POS)
 				camState = IDLE;
		}
		else if (LoopHandler.loopMainState == LoopHandler.STORE_STATE)
		{
			if (camState == IDLE && cameraTransform.position == MAIN_POS)
			{
 				camState = UPDATING;
 				dirVector = STORE_POS - cameraTransform.position;
 				dirVector.Normalize();
 			}
 			else if (camState == UPDATING && cameraTransform.position != STORE_POS)
 			{
				// Moving toward -x, this leg speeds up while x is at least STORE_POS.x + 4 and
				// snaps once x drops below STORE_POS.x.
				if (cameraTransform.position.x >= STORE_POS.x + ACC_RANGE_H)
				{
					if (menuSpeed <= MENU_MAX_SPEED)
						menuSpeed += MENU_H_ACC;
					else
						menuSpeed = MENU_MAX_SPEED;
 					
 					cameraTransform.position += dirVector * deltaTime * menuSpeed;
 				}
 				else
 				{
					if (cameraTransform.position.x >= STORE_POS.x)
					{
						if (cameraTransform.position.x < STORE_POS.x + ACC_RANGE_H)
						{
							if (menuSpeed > MENU_MIN_SPEED)
								menuSpeed -= MENU_H_ACC;
							else
								menuSpeed = MENU_MIN_SPEED;
	 						
 							cameraTransform.position += dirVector * deltaTime * menuSpeed;
 						}
					}
					else
					{
						camState = IDLE;
						cameraTransform.position = new Vector3(
							STORE_POS.x,
							cameraTransform.position.y,
							cameraTransform.position.z);
						
						menuSpeed = 0;
					}
				}
 			}
 			else if (cameraTransform.position == STORE_POS)
 				camState = IDLE;
		}
		else if (LoopHandler.loopMainState == LoopHandler.STAGES_STATE)
		{
			if (camState == IDLE && cameraTransform.position == MAIN_POS)
			{
 				camState = UPDATING;
 				dirVector = STAGES_POS - cameraTransform.position;
 				dirVector.Normalize();
 			}
 			else if (camState == UPDATING && cameraTransform.position != STAGES_POS)
 			{
				// This downward leg runs from y -6 to y -12. It accelerates while y is at least
				// -9, slows below that, and snaps once y falls under -12.
				if (cameraTransform.position.y >= STAGES_POS.y + ACC_RANGE_V)
				{
					if (menuSpeed <= MENU_MAX_SPEED)
						menuSpeed += MENU_V_ACC;
					else
						menuSpeed = MENU_MAX_SPEED;
 					
 					cameraTransform.position += dirVector * deltaTime * menuSpeed;
 				}
 				else
 				{
					if (cameraTransform.position.y >= STAGES_POS.y)
					{
						if (cameraTransform.position.y < STAGES_POS.y + ACC_RANGE_V)
						{
							if (menuSpeed > MENU_MIN_SPEED)
								menuSpeed -= MENU_V_ACC;
							else
								menuSpeed = MENU_MIN_SPEED;
	 						
 							cameraTransform.position += dirVector * deltaTime * menuSpeed;
 						}
					}
					else
					{
						camState = IDLE;
						cameraTransform.position = new Vector3(cameraTransform.position.x,
							STAGES_POS.y,
							cameraTransform.position.z);
						
						menuSpeed = 0;
					}
				}
 			}
 			else if (cameraTransform.position == STAGES_POS)
 				camState = IDLE;
		}
		else if (LoopHandler.loopMainState == LoopHandler.INGAME_STATE)
		{
			// Init(true) sets camState to UPDATING, so this entry branch runs once per entry,
			// until Clear sets IDLE again.
			if (LoopHandler.loopSubState == LoopHandler.ENTER_STATE && camState == IDLE)
			{
				Init(true);
				
				bgStatic.enabled = true;
				bgParallax1.enabled = true;
				bgParallax2.enabled = true;
			}
			else if (LoopHandler.loopSubState == LoopHandler.UPDATE_STATE && camState == UPDATING)
			{
				// Controllo se la velocita' corrente e' compresa tra il valore minimo e il valore massimo. //
				if (speed < MIN_SPEED)
					speed = MIN_SPEED;
				else if (speed > MAX_SPEED)
					speed = MAX_SPEED;
 				else
 				{
					// Easing runs only when speed was already within MIN_SPEED..MAX_SPEED; a speed
					// outside that range is pulled to the bound and not eased that frame.
					// CONSTANT_SPEED matches neither branch, so the speed then stays put.
					if (speedState == DECREASE_SPEED)
					{
 						// Speed moves toward speedToReach by acceleration per second. Once it
 						// reaches or crosses that value it is snapped there and acceleration is
 						// cleared, so any later change must set acceleration again.
 						if (speed > speedToReach)
 							speed -= acceleration * deltaTime;
 						else
 						{
 							acceleration = 0;
 							speed = speedToReach;
 						}
 					}
 					else if (speedState == INCREASE_SPEED)
 					{
 						if (speed < speedToReach)
 							speed += acceleration * deltaTime;
 						else
 						{
 							acceleration = 0;
 							speed = speedToReach;
 						}
 					}
 				}
 				
 				// Calcolo la velocita' dei parallax a seconda di quella del camera.
 				float bgParallax1Speed = PARALLAX_1_SPEED * speed/MID_SPEED;
 				float bgParallax2Speed = PARALLAX_2_SPEED * speed/MID_SPEED;
 				foregroundsSpeed = FOREGROUNDS_SPEED * speed/MID_SPEED;
 				
 				// Distance covered this frame: for example, speed 3.7 over 0.02 s gives 0.074. It
 				// is added both to the score distance and to the camera's x.
 				float posDisplacement = speed * deltaTime;
 				
 				ScoreHandler.maxMeters += posDisplacement;
 				 				
 				// Separo la distanza aggiunta ogni frame in vari componenti e le sommo singolarmente cosi' da far muovere
 				// singolarmente ogni elemento (Camera, foregrounds, background, parallax 1, parallax 2).
 				cameraTransform.position = new Vector3(
 					(
 						cameraTransform.position.x + posDisplacement
 					),
 					cameraTransform.position.y,
 					cameraTransform.position.z
 				);
 				
 				bgParallax1.material.mainTextureOffset = new Vector2(
 					(
 						(bgParallax1.material.mainTextureOffset.x + deltaTime * bgParallax1Speed)
 					),
 					bgParallax1.material.mainTextureOffset.y
 				);
 				
 				bgParallax2.material.mainTextureOffset = new Vector2(
 					(
 						(bgParallax2.material.mainTextureOffset.x + deltaTime * bgParallax2Speed)
 					),
 					bgParallax2.material.mainTextureOffset.y
 				);
 				
 				// The foregrounds move toward -x while the camera moves toward +x, so on screen
 				// they pass faster than the camera's own motion.
 				foregroundsTransform.position = new Vector3(
 					(
 						(foregroundsTransform.position.x - deltaTime * foregroundsSpeed)
 					),
 					foregroundsTransform.position.y,
 					foregroundsTransform.position.z
 				);
			}
		}
	}
	
	
	public virtual void Clear()
	{
		// Positions are set only for MAIN_STATE and INGAME_STATE; for any other new state the
		// camera stays where it is. Leaving camState IDLE lets the next in-game entry call
		// Init(true) again.
		camState = IDLE;
		if (LoopHandler.loopNewState == LoopHandler.MAIN_STATE)
			cameraTransform.position = MAIN_POS;
		else if (LoopHandler.loopNewState == LoopHandler.INGAME_STATE)
			cameraTransform.position = INGAME_POS;
		
		bgStatic.enabled = false;
		bgParallax1.enabled = false;
		bgParallax2.enabled = false;
		
		// Both parallax offsets restart at x 1 and the foregrounds at x 0, ready for the next run.
		bgParallax1.material.mainTextureOffset = new Vector2(
			1f,
			bgParallax1.material.mainTextureOffset.y
		);
		
		bgParallax2.material.mainTextureOffset = new Vector2(
			1f,
			bgParallax2.material.mainTextureOffset.y
		);
		
		foregroundsTransform.position = new Vector3(
			0,
			foregroundsTransform.position.y,
			foregroundsTransform.position.z
		);
	}
}
