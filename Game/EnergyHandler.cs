/*
 * Drives one collectible energy orb: a scale bounce when it appears, a vertical slide for type 02,
 * a flee or pull-in motion when the player's aura touches it, and a fade-out before it is
 * deactivated or destroyed. eState moves from NONE to BORN in Init, from BORN to LIVE when Bounce
 * finishes, and to DEAD through Clear. Update only runs while the component is enabled, so the
 * code turns enabled on to start a motion and off once nothing is left to animate. The escape and
 * converge motions share escapeAcc and dirVector, and converge hands over to escape when it
 * reaches its cap.
 */
using UnityEngine;

[System.Serializable]
public class EnergyHandler : MonoBehaviour {

	public static int ENERGY_TYPE_01 = 0;
	public static int ENERGY_TYPE_02 = 1;
	public static int ENERGY_TYPE_03 = 2;
	public static int NONE = -1;
	public static int BORN = 0;
	public static int LIVE = 1;
	public static int DEAD = 2;
	
	public static int ENERGY_RECHARGE = 25;
	public static int ENERGY_SCORE = 1;
	
	public static int SLIDE_UP = 0;
	public static int SLIDE_DW = 1;
	public static int BOUNCE = 4;
	public static float MAX_SCALE = 0.7f;
	/// <summary>
	/// With BOUNCE = 4, the phase runs from 0 to 4π over the one-second bounce, and the offset of
	/// 3π/2 turns the cosine into a sine.
	/// </summary>
	public static float P1_BOUNCE = Mathf.PI * EnergyHandler.BOUNCE;
	public static float P2_BOUNCE = Mathf.PI * 3 / 2;

	public int eType;
	/// <summary>
	/// Stays NONE until Init runs, and Update has no branch for NONE, so an orb that has never been
	/// seen does nothing per frame.
	/// </summary>
	private int eState = EnergyHandler.NONE;
	private bool isVisible = false;
	/// <summary>
	/// Read in Awake, so NeedActivationOnAwake only takes effect if it is called before Awake runs.
	/// </summary>
	private bool needActivation;
	private bool destroy = false;
	
	private float t = 0;
	private Vector3 tmpVec = new Vector3(0,0,0); 
	private int slideAnimState = EnergyHandler.SLIDE_UP;
	private float slideMinY;
	private float slideMaxY;
	private bool needEscapeEffect = false;
	private bool needConvergeEffect = false;
	private Vector3 dirVector = new Vector3(0,0,0);
	/// <summary>
	/// Speed factor for both escape and converge; it is reset to 2.0 whenever an escape ends and
	/// when a converge starts.
	/// </summary>
	private float escapeAcc = 2.0f;
	
	private Transform playerTransform;
	public Transform sparkleParticleEffectPrefab;
	public Texture2D normalFrameTex;
	public Texture2D slyFrameTex;
	private Transform energyTransform;
	private Transform energyParentTransform;
	private MeshRenderer energyRenderer;
	private SphereCollider energyCollider;

	public void Awake () {
		energyTransform = transform; 
		energyParentTransform = energyTransform.parent;
		energyRenderer = (MeshRenderer)renderer;
		energyCollider = (SphereCollider)collider;
		// The collider stays off until Init, so the orb raises no triggers before it has been
		// seen.
		energyCollider.enabled = false;
		gameObject.active = needActivation;
	}
	
	public void NeedActivationOnAwake (bool b) {
		needActivation = b;
	}
	
	public void Init () {
		eState = EnergyHandler.BORN; 
		isVisible = true;
		enabled = true;
		energyCollider.enabled = true;
		
		if(eType == EnergyHandler.ENERGY_TYPE_02) {
			float slideAnim = Random.value; // default update = 3 units/s
			if(slideAnim <= 0.5f) slideAnimState = EnergyHandler.SLIDE_DW;
			// The lower bound is picked between the spawn height and the bottom of the player
			// band, and the upper bound between the spawn height and the top.
			slideMinY = Random.Range(energyTransform.position.y,
									 CameraHandler.INGAME_POS.y - PlayerHandler.PLAYER_Y_LIMIT);
			slideMaxY = Random.Range(energyTransform.position.y,
									 CameraHandler.INGAME_POS.y + PlayerHandler.PLAYER_Y_LIMIT);

			// Widens a range narrower than one unit. Example: min 2.3 and max 2.8 give dif 0.5, so
			// max becomes 3.3 if that stays inside the band, or min becomes 1.8 otherwise; if
			// neither fits, the range stays narrow.
			float dif = slideMaxY - slideMinY;
			if(dif < 1.0f) {
				float half = 1.0f - dif;
				if(slideMaxY + half <= CameraHandler.INGAME_POS.y + PlayerHandler.PLAYER_Y_LIMIT)
					slideMaxY += half;
				else if(slideMinY - half >= CameraHandler.INGAME_POS.y - PlayerHandler.PLAYER_Y_LIMIT)
					slideMinY -= half;
			}	
		}
	}
	
	public void Update () {
		if(LoopHandler.gameInPause) return;
		
		float fT = Time.deltaTime;
		
		if(eState == EnergyHandler.BORN) {
			// The bounce runs on every BORN frame, so a type 02 orb slides and bounces at the same
			// time.
			Bounce();
			
			if(eType == EnergyHandler.ENERGY_TYPE_02 && !needEscapeEffect && !needConvergeEffect) {
				if(slideAnimState == EnergyHandler.SLIDE_UP) {
					// Moves 3 units per second; at 60 fps that is 0.05 per frame. The orb is
					// clamped to the bound before it turns, so it never overshoots.
					energyTransform.position = energyTransform.position + Vector3.up * fT * 3.0f;
					if(energyTransform.position.y >= slideMaxY) {
						energyTransform.position = new Vector3(energyTransform.position.x, 
															   slideMaxY, 
															   energyTransform.position.z);
						slideAnimState = EnergyHandler.SLIDE_DW;
					}
				}
				else if(slideAnimState == EnergyHandler.SLIDE_DW) {
					energyTransform.position = energyTransform.position - Vector3.up * fT * 3.0f;
					if(energyTransform.position.y <= slideMinY) {
						energyTransform.position = new Vector3(energyTransform.position.x, 
															   slideMinY,  
															   energyTransform.position.z);
						slideAnimState = EnergyHandler.SLIDE_UP;
					}
				}
				return;
			}
			else if(needEscapeEffect) {
				// Escape slows down: escapeAcc falls by 1.5 per second from 2.0, so the motion
				// lasts about 1.33 s, and each frame's step is 2 × escapeAcc × deltaTime along
				// dirVector.
				escapeAcc -= fT * 1.5f;
				energyTransform.position = energyTransform.position + Vector3.right * dirVector.x * escapeAcc * fT * 2.0f;
				energyTransform.position = energyTransform.position + Vector3.up * dirVector.y * escapeAcc * fT * 2.0f;
				if(escapeAcc <= 0) {
					escapeAcc = 2.0f;
					enabled = false;
					needEscapeEffect = false;
					energyRenderer.material.mainTexture = normalFrameTex;
				}
				return;
			}
			else if(needConvergeEffect) {
				// During the supernova substates the pull accelerates faster (camera speed × 0.7)
				// and caps higher (8.0) than in other states (× 0.6, cap 6.5).
				float fMaxConverge = 0.0f;
				float comp = 0.0f;
				if(RotationHandler.subState == RotationHandler.SUPERNOVA
					|| RotationHandler.subState == RotationHandler.END_SUPERNOVA){
					fMaxConverge = 8.0f;
					comp = 0.7f ;
				}
				else {
					fMaxConverge = 6.5f;
					comp = 0.6f;
				}
				escapeAcc += fT * (CameraHandler.speed * comp);
				energyTransform.position = energyTransform.position + Vector3.right * dirVector.x * escapeAcc * fT * 2.0f;
				energyTransform.position = energyTransform.position + Vector3.up * dirVector.y * escapeAcc * fT * 2.0f;
				// Once the cap is reached, or the rotation dies, escape takes over starting at the
				// cap speed. dirVector still points at the player, so the orb keeps drifting
				// toward the player while it slows; from 8.0 that takes about 5.3 s.
				if(escapeAcc >= fMaxConverge || RotationHandler.state == RotationHandler.DEAD) {
					escapeAcc = fMaxConverge;
					needConvergeEffect = false;
					needEscapeEffect = true;
				}
				// The direction is recomputed after the move, so each frame steers toward the
				// player's current position. playerTransform is set in OnTriggerEnter before any
				// converge starts.
				dirVector = playerTransform.position - energyTransform.position;
				dirVector.Normalize();
				return;
			}
		}
		else if(eState == EnergyHandler.LIVE) {
			// LIVE repeats the BORN motions without the bounce.
			if(eType == EnergyHandler.ENERGY_TYPE_02 && !needEscapeEffect && !needConvergeEffect) {
				if(slideAnimState == EnergyHandler.SLIDE_UP) {
					energyTransform.position = energyTransform.position + Vector3.up * fT * 3.0f;
					if(energyTransform.position.y >= slideMaxY) {
						energyTransform.position = new Vector3(energyTransform.position.x,
															   slideMaxY, 
															   energyTransform.position.z);
						slideAnimState = EnergyHandler.SLIDE_DW;
					}
				}
				else if(slideAnimState == EnergyHandler.SLIDE_DW) {
					energyTransform.position = energyTransform.position - Vector3.up * fT * 3.0f;
					if(energyTransform.position.y <= slideMinY) {
						energyTransform.position = new Vector3(energyTransform.position.x, 
															   slideMinY,  
															   energyTransform.position.z);
						slideAnimState = EnergyHandler.SLIDE_UP;
					}
				}
				return;
			}
			else if(needEscapeEffect) {
				escapeAcc -= fT * 1.5f;
				energyTransform.position = energyTransform.position + Vector3.right * dirVector.x * escapeAcc * fT * 2.0f;
				energyTransform.position = energyTransform.position + Vector3.up * dirVector.y * escapeAcc * fT * 2.0f;
				if(escapeAcc <= 0) {
					escapeAcc = 2.0f;
					// A type 02 orb keeps Update on to go back to its slide.
					enabled = (eType == EnergyHandler.ENERGY_TYPE_02);
					needEscapeEffect = false;
					energyRenderer.material.mainTexture = normalFrameTex;
				}
				return;
			}
			else if(needConvergeEffect) {
				float fMaxConverge = 0.0f;
				float comp = 0.0f;
				if(RotationHandler.subState == RotationHandler.SUPERNOVA
					|| RotationHandler.subState == RotationHandler.END_SUPERNOVA){
					fMaxConverge = 8.0f;
					comp = 0.7f;
				}
				else {
					fMaxConverge = 6.5f;
					comp = 0.6f;
				}
				escapeAcc = escapeAcc + fT * (CameraHandler.speed * comp);
				energyTransform.position = energyTransform.position + Vector3.right * dirVector.x * escapeAcc * fT * 2.0f;
				energyTransform.position = energyTransform.position + Vector3.up * dirVector.y * escapeAcc * fT * 2.0f;
				if(escapeAcc >= fMaxConverge || RotationHandler.state == RotationHandler.DEAD) {
					escapeAcc = fMaxConverge;
					needConvergeEffect = false;
					needEscapeEffect = true;
				}
				dirVector = playerTransform.position - energyTransform.position;
				dirVector.Normalize();
				return;
			}
		}
		else if(eState == EnergyHandler.DEAD) {
			// Fades alpha by 2 per second and shrinks x and y by the same rate, so a fully opaque
			// orb is gone after 0.5 s. It is then destroyed or only deactivated, according to the
			// flag passed to Clear.
			energyRenderer.material.color = new Color(energyRenderer.material.color.r,
													  energyRenderer.material.color.g,
												      energyRenderer.material.color.b,
													  energyRenderer.material.color.a - (fT * 2.0f));
			energyTransform.localScale = energyTransform.localScale - new Vector3(fT * 2.0f, fT * 2.0f, 0.0f);
			if(energyRenderer.material.color.a <= 0) {
				if(destroy) Destroy(gameObject);
				else gameObject.active = false;
			}
		}
	}
	
	/// <summary>
	/// An orb that is not visible is removed at once with no fade. A visible one turns Update on so
	/// the DEAD branch can fade it, loses its collider so no more triggers arrive, and spawns a
	/// sparkle.
	/// </summary>
	public void Clear (bool needDestroy) {
		eState = EnergyHandler.DEAD;
		destroy = needDestroy;
		
		if(!destroy && !isVisible) gameObject.active = false;
		else if(destroy && !isVisible) Destroy(gameObject);
		else {
			enabled = true;
			Destroy(energyCollider);
			
			Vector3 pos = energyTransform.position + new Vector3(0.8f, 0.0f, -0.2f);
			Transform obj;
			// The sparkle is placed 0.8 to the right of the orb and 0.2 toward the camera on z. It
			// is parented to the orb's parent, not to the orb, so it is not removed with the orb.
			obj = (Transform)Instantiate(sparkleParticleEffectPrefab, pos, sparkleParticleEffectPrefab.rotation);
			obj.parent = energyParentTransform;
		}
	}

	public void OnBecameVisible () {
		// Init only runs when isVisible is false, which is the first time the orb is seen or after
		// OnBecameInvisible has cleared the flag.
		if(!isVisible) Init(); 
	}
	
	public void OnBecameInvisible () {
		// Only on non-desktop platforms. isVisible is cleared before Clear is called, so Clear
		// takes its invisible path and deactivates the orb without a fade.
		if(isVisible && eState != EnergyHandler.DEAD 
		   && LoopHandler.devicePlatform != LoopHandler.PLATFORM_DESKTOP) {
			isVisible = false;
			Clear(false);
		}
	}

	public void OnTriggerEnter (Collider other) {
		// Any contact is ignored unless the player is LIVE. The comet tag absorbs the orb, and the
		// aura tag may start a flee or a pull.
		if(PlayerHandler.state == PlayerHandler.LIVE) {
			if(other.CompareTag(StageHandler.COMET_TAG)) {
				AudioManager.PlaySoundFX(AudioManager.ENERGY_ABSORB);
				Clear(false);
			}
			else if(other.CompareTag(StageHandler.COMET_AURA_TAG)) {
				if(playerTransform == null) playerTransform = other.transform;
					
				// Only type 03 orbs react to the aura, or any orb while the bubble is trapped.
				if(eType == EnergyHandler.ENERGY_TYPE_03 || 
					RotationHandler.bubbleState == RotationHandler.BUBBLE_TRAPPED) {		
					// Outside the magnetize and supernova substates, an idle orb flees straight
					// away from the player and switches to the sly texture.
					if(!needEscapeEffect && !needConvergeEffect 
						&& RotationHandler.subState != RotationHandler.MAGNETIZE
						&& RotationHandler.subState != RotationHandler.SUPERNOVA
						&& RotationHandler.subState != RotationHandler.END_SUPERNOVA){
						enabled = true;
						needEscapeEffect = true;
						energyRenderer.material.mainTexture = slyFrameTex;
						dirVector = energyTransform.position - playerTransform.position;
						dirVector.Normalize();
						AudioManager.PlayVoice(AudioManager.ENERGY_VOICE_TYPE1);
						return;
					}
					else if(!needConvergeEffect && 
					        (RotationHandler.subState == RotationHandler.MAGNETIZE
					        || RotationHandler.subState == RotationHandler.SUPERNOVA
							|| RotationHandler.subState == RotationHandler.END_SUPERNOVA)) {
						enabled = true;
						needConvergeEffect = true;
						dirVector = playerTransform.position - energyTransform.position;
						dirVector.Normalize();
						needEscapeEffect = false;
						escapeAcc = 2.0f;
						if(eType == EnergyHandler.ENERGY_TYPE_03) 
							energyRenderer.material.mainTexture = normalFrameTex;
					}
				}					 
			}
		}
	}

	/// <summary>
	/// Scale is 1 + |sin(4πt)| × 0.7 × (1 − t), giving four shrinking pulses. Example: at t =
	/// 0.125, sin(π/2) = 1, so the scale is 1 + 0.7 × 0.875 = 1.6125.
	/// </summary>
	private void Bounce() {
		t += Time.deltaTime;
		if(t < 1) {
			float p1 = EnergyHandler.P1_BOUNCE * t;
			float p2 = EnergyHandler.P2_BOUNCE;
			float cosf = Mathf.Cos(p1 + p2) * (MAX_SCALE * (1-t));
			if(cosf < 0) cosf = -cosf;
			cosf += 1;
			tmpVec.x = cosf; tmpVec.y = cosf; tmpVec.z = 1;
			energyTransform.localScale = tmpVec;
		}
		else {
			// At t ≥ 1 the scale snaps back to 1 and the orb turns LIVE. Idle type 01 and type 03
			// orbs turn Update off, while type 02 keeps it on so it can go on sliding.
			t = 0;
			tmpVec.x = 1; tmpVec.y = 1; tmpVec.z = 1;
			energyTransform.localScale = tmpVec;
			eState = EnergyHandler.LIVE;
			if((eType == EnergyHandler.ENERGY_TYPE_01 ||
			   eType == EnergyHandler.ENERGY_TYPE_03) && 
			   !needEscapeEffect && !needConvergeEffect) {
				enabled = false;	
			}
			else if(eType == EnergyHandler.ENERGY_TYPE_02 && 
			   		!needEscapeEffect && !needConvergeEffect) {
				enabled = true;
			}
		}
	}
}
