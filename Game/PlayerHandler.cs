/*
 * Moves the player's comet. It first slides the comet in from the left to an x position chosen by
 * screen aspect ratio, then calibrates the tilt sensor. After that the comet is steered up and
 * down by the accelerometer on mobile or by the vertical axis on desktop, and its height is
 * clamped to ±2.7. A static state field runs the cycle BORN, LIVE, DEAD, NONE, and the collider
 * radius follows RotationHandler.subState. Clear(false) only marks the comet dead. Update then
 * calls Clear(true) once nothing of it is visible, and that call disables the component and can
 * flag game over.
 */
using UnityEngine;
using System;

[Serializable]
public class PlayerHandler : MonoBehaviour {
	
	public static float DESKTOP_SPEED = 5.0f;
	public static float PLAYER_Y_LIMIT = 2.7f;

	public static int BORN = 0;
	public static int NONE = -1;
	public static int LIVE = 1;
	public static int DEAD = 2;
	
	public static Matrix4x4 calibrationMatrix;
	public static Quaternion calibrationQuaternion;

	public static float START_DELTA_X = -8.0f;
	public static float START_DELTA_Z = 4.95f;
	
	public static float SHAKING_TTL = 0.04f;
	/// <summary>
	/// This field is static, so every instance shares one life-cycle value. It stays NONE until
	/// Init is called.
	/// </summary>
	public static int state = NONE;
	
	public float ySpeed;
	public Vector3 acc;
	
	private float defaultCometXPos;
	
	private bool shaking_up;
	private float shakingTimer;
	
	public RotationHandler rh;
	public SphereCollider playerBound;
	private Transform playerTransform;
	
	public void Awake() {
		playerTransform = this.transform;
	}
	
	/// <summary>
	/// If the aspect ratio matches none of these cases, defaultCometXPos keeps its default of 0.
	/// </summary>
	public void Start() {
		if (LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_3_2) {
			defaultCometXPos = -3.0f;
		} else if (LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_4_3) {
			defaultCometXPos = -3.0f;
		} else if (LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_5_3) {
			defaultCometXPos = -3.4f;
		} else if (LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_5_3_B) {
			defaultCometXPos = -3.5f;
		} else if (LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_16_9) {
			defaultCometXPos = -3.6f;
		} else if (LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_16_10) {
			defaultCometXPos = -3.3f;
		}
	}
	
	public void Init() {
		this.enabled = true;
		state = BORN;
		// The start x of -8 lies left of every target x, so the BORN slide always runs.
		playerTransform.localPosition = new Vector3(START_DELTA_X, 0, START_DELTA_Z);
		shaking_up = true;
		shakingTimer = 0;
		rh.Init();
		playerBound.enabled = true;
		playerBound.radius = 1.0f;
	}
	
	public void Update() {
		if (LoopHandler.gameInPause)
			return;
		var delta = Time.deltaTime;
		
		var rndY = 0f;
		
		if (state == BORN) {
			// The comet moves at 4 units per second, so going from -8 to -3.6 takes 1.1 s. Any
			// overshoot is snapped back, and calibration takes the device pose held at the moment
			// the comet arrives.
			if (playerTransform.localPosition.x < defaultCometXPos) {
				playerTransform.localPosition += new Vector3(4.0f * delta, 0, 0);
				if (playerTransform.localPosition.x >= defaultCometXPos) {
					playerTransform.localPosition = new Vector3(defaultCometXPos, playerTransform.localPosition.y, playerTransform.localPosition.z);
					CalibrateAccelerometer();
					state = LIVE;
				}
			}
		} else if (state == LIVE) {
			if (RotationHandler.subState == RotationHandler.MAGNETIZE) {
				if (playerBound.radius != 1.6f)
					playerBound.radius = 1.6f;
			} else if (RotationHandler.subState == RotationHandler.SUPERNOVA) {
				// The radius grows by 7 per second up to a cap of 3.2; starting from 1.0, it takes
				// about 0.31 s. A value above 3.2 is snapped back down.
				if (playerBound.radius < 3.2f)
					playerBound.radius += 7.0f*delta;
				else if (playerBound.radius > 3.2f)
					playerBound.radius = 3.2f;
			} else if (RotationHandler.subState == RotationHandler.END_SUPERNOVA) {
				if (playerBound.radius != 2.2f)
					playerBound.radius = 2.2f;
			} else {
				if (playerBound.radius != 1.0f)
					playerBound.radius = 1.0f;
			}
			if (LoopHandler.devicePlatform == LoopHandler.PLATFORM_IOS || LoopHandler.devicePlatform == LoopHandler.PLATFORM_ANDROID) {
				// The calibrated x tilt has a dead zone of 0.01. For example, acc.x of 0.2 with a
				// delta of 0.02 moves the comet 0.2 × 15 × 0.02 = 0.06.
				acc = FixAcceleration(Input.acceleration);
				ySpeed = acc.x;
				if (rh.commandInversion)
					ySpeed = -ySpeed;
				if (Mathf.Abs(ySpeed) > 0.01f) {
					ySpeed *= 15.0f * delta;
					playerTransform.localPosition += new Vector3(0, ySpeed, 0);
				}
			} else if (LoopHandler.devicePlatform == LoopHandler.PLATFORM_DESKTOP) {
				// With the axis at 1 and a delta of 0.02, the comet moves 1 × 0.02 × 5 = 0.1 per
				// frame.
				ySpeed = Input.GetAxis("Vertical") * delta * DESKTOP_SPEED;
				if (rh.commandInversion)
					ySpeed = -ySpeed;
				playerTransform.localPosition += new Vector3(0, ySpeed, 0);
			}
			// While commands are inverted, every 0.04 s the comet jitters by a random 0.02 to
			// 0.06, alternating up and down. The jitter runs before the clamp, so it cannot push
			// the comet past the limit.
			if (rh.commandInversion) {
				shakingTimer += delta;
				if (shakingTimer >= SHAKING_TTL) {
					rndY = UnityEngine.Random.Range(0.02f, 0.06f);
					if (shaking_up) {
						playerTransform.localPosition += new Vector3(0, rndY, 0);
					} else {
						playerTransform.localPosition -= new Vector3(0, rndY, 0);
					}
					shaking_up = !shaking_up;
					shakingTimer = 0;
				}
			}
			if (playerTransform.localPosition.y >= PLAYER_Y_LIMIT) {
				playerTransform.localPosition = new Vector3(playerTransform.localPosition.x, PLAYER_Y_LIMIT, playerTransform.localPosition.z);
			} else if (playerTransform.localPosition.y <= -PLAYER_Y_LIMIT) {
				playerTransform.localPosition = new Vector3(playerTransform.localPosition.x, -PLAYER_Y_LIMIT, playerTransform.localPosition.z);
			}
		} else if (state == DEAD) {
			// The dead comet is still seen while its body shows (in view and not faded) or its trail does.
			if ((rh.meshRenderer.isVisible && rh.bodyColor.a > 0) || rh.tr.material.color.a > 0.0f)
				return;
			Clear(true);
		}
	}
	
	public void Clear(bool immediate) {
		if (immediate == false) {
			state = DEAD;
			rh.Clear(immediate);
		} else {
			state = NONE;
			rh.Clear(immediate);
			this.enabled = false;
			playerBound.enabled = false;
			// Game over is raised only while the game is in play and updating, so clearing the
			// comet from any other state stays silent.
			if (LoopHandler.loopMainState == LoopHandler.INGAME_STATE && LoopHandler.loopSubState == LoopHandler.UPDATE_STATE) {
				LoopHandler.needGameOverState = true;
				AudioManager.PlaySoundFX(AudioManager.GAME_OVER);
			}
		}
	}
	
	/// <summary>
	/// Stores the inverse of the rotation that maps (0, 0, -1) onto the current reading. Because it
	/// is static, the stored value is shared by every instance.
	/// </summary>
	public static void CalibrateAccelerometer(){
		Vector3 acceleration = Input.acceleration;
		Quaternion rotateQuaternion = Quaternion.FromToRotation(new Vector3(0.0f, 0.0f, -1.0f), acceleration);
		calibrationQuaternion = Quaternion.Inverse(rotateQuaternion);
	}
	
	/// <summary>
	/// Rotates a raw reading into the calibrated frame. A device held in the calibration pose reads
	/// as pointing along -z, with x near 0, so the comet does not move.
	/// </summary>
	public Vector3 FixAcceleration(Vector3 acceleration) {
		return calibrationQuaternion * acceleration;
	}
	
}
