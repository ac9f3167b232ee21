/*
 * Runs one brick's lifecycle. Awake caches its components and parks the body with no physics or
 * collisions. Init, run when the brick first becomes visible, turns physics and the collider on,
 * and Update moves BORN to LIVE and then switches itself off until Clear marks the brick DEAD. A
 * dead brick fades out, a glue brick by alpha and a solid one by timer, and is then deactivated or
 * destroyed. A comet trigger either clears a glue brick or pushes a solid one along +x.
 */
using UnityEngine;

[System.Serializable]
public class BrickHandler : MonoBehaviour
{
    /// <summary>
    /// Brick kinds (bType) and lifecycle states (bState) are separate sets of values, so
    /// SOLID_BRICK and BORN both being 0 never clash.
    /// </summary>
    public static int GLUE_BRICK = 1;
    public static int SOLID_BRICK = 0;
	public static int NONE = -1;
	public static int BORN = 0;
	public static int LIVE = 1;
	public static int DEAD = 2;
	
	public static int BRICK_SCORE = 5;
	
	public int bType;
	private int bState;
	
	private bool isVisible;
	private bool needActivation;
	
	private bool destroy;
	
	/// <summary>
	/// Countdown for a solid brick's death delay. It drops 0.5 per second, so from 1 it runs out
	/// after 2 seconds.
	/// </summary>
	private float solidBrickFadeTimer;
	
	public Transform dustParticleEffectPrefab;
	
	private Transform brickTransform;
	private MeshRenderer brickRenderer;
	private BoxCollider brickCollider;
	public Rigidbody bRigidBody;
	
	public BrickHandler()
	{
		bState = NONE;
		
		solidBrickFadeTimer = 1f;
	}
	
	
	public virtual void Awake()
	{
		brickTransform = transform;
		brickRenderer = (MeshRenderer) renderer;
		brickCollider = (BoxCollider) collider;
		
		if (bType == SOLID_BRICK)
		{
			bRigidBody.isKinematic = true;
			bRigidBody.useGravity = false;
			bRigidBody.detectCollisions = false;
		}
		else if (bType == GLUE_BRICK)
			bRigidBody.detectCollisions = false;
		
		brickCollider.enabled = false;
		
		bRigidBody.Sleep();
		
		// needActivation is read only here, so NeedActivationOnAwake must set it before Awake runs
		// to change whether the object starts active.
		gameObject.active = needActivation;
	}
	
	public virtual void NeedActivationOnAwake(bool b)
	{
		needActivation = b;
	}
	
	public virtual void Init()
	{
		bState = BORN;
		
		isVisible = true;
		enabled = true;
		
		if (bType == SOLID_BRICK)
		{
			bRigidBody.isKinematic = false;
			bRigidBody.useGravity = true;
			bRigidBody.detectCollisions = true;
		}
		else if (bType == GLUE_BRICK)
			bRigidBody.detectCollisions = true;
		
		brickCollider.enabled = true;
	}
	
	
	
	public virtual void Update()
	{
		if (LoopHandler.gameInPause) return;
		
		float deltaTime = Time.deltaTime;
		
		if (bState == BORN)
		{
			bState = LIVE;
			
			// Disabling the component stops Update calls for a live brick; Clear re-enables it so
			// the DEAD fade can run.
			enabled = false;
		}
		else if (bState == LIVE)
		{
			return;
		}
		else if (bState == DEAD)
		{
			if (bType == GLUE_BRICK)
			{
 				// Alpha drops 2 per second, so an alpha of 1 reaches 0 in half a second.
 				float newAlpha = brickRenderer.material.color.a - deltaTime * 2;
 				brickRenderer.material.color = new Color(
 					brickRenderer.material.color.r,
 					brickRenderer.material.color.g,
 					brickRenderer.material.color.b,
 					newAlpha
 				);
 				
 				if (brickRenderer.material.color.a <= 0)
 				{
 					if (destroy)
 						Destroy(gameObject);
 					else
 						gameObject.active = false;
 				}
 			}
 			else if (bType == SOLID_BRICK)
 			{
 				solidBrickFadeTimer -= deltaTime * 0.5f;
 				
 				if (solidBrickFadeTimer <= 0)
 				{
 					if (destroy)
 						Destroy(gameObject);
 					else
 						gameObject.active = false;
 				}
 			}
 		}
	}
	
	
	public virtual void Clear(bool needDestroy)
	{
		bState = DEAD;
		
		// An off-screen brick skips the fade and goes at once. A visible one is re-enabled so
		// Update plays the fade, and a glue brick also gets a transparent shader and a dust effect
		// parented to the brick's parent, so the effect outlives the brick.
		destroy = needDestroy;
		
		// Se voglio distruggere please distruggimelo //
		if (!destroy && !isVisible)
			gameObject.active = false;
		else if (destroy && !isVisible)
			Destroy(gameObject);
		else
		{
			
			enabled = true;
			
			if (bType == GLUE_BRICK)
			{
				brickRenderer.material.shader = Shader.Find ("Unlit/Transparent3000");
 				Vector3 breakPos = brickTransform.position + new Vector3 (0.8f, 0, -0.6f);
 				Transform breakFX = (Transform) Instantiate(dustParticleEffectPrefab, breakPos, dustParticleEffectPrefab.rotation);
 				breakFX.parent = brickTransform.parent;
 			}
		}
	}
	
	
	public virtual void OnBecameVisible()
	{
		if (!isVisible)
		{
			Init();
		}
	}
	
	public virtual void OnBecameInvisible()
	{
		if (isVisible && bState != DEAD && LoopHandler.devicePlatform != LoopHandler.PLATFORM_DESKTOP)
		{
			// isVisible is cleared before Clear so that Clear takes its off-screen path and
			// deactivates the brick immediately; on the desktop platform bricks are never cleared
			// this way.
			isVisible = false;
			
			Clear(false);
		}
	}
	
	
	// Controllo se una cometa ha impattato con un mattone. //
	public virtual void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag(StageHandler.COMET_TAG))
		{
			if (bType == GLUE_BRICK)
			{
				AudioManager.PlaySoundFX(AudioManager.BRICK_GLUE_IMPACT);
				Clear(false);
 			}
 			else if (bType == SOLID_BRICK)
 			{
	 			// In the METALLIZE, SUPERNOVA and END_SUPERNOVA substates a hit plays the metal
	 			// sound and pushes harder: the impulse is 10 normally, 20 when metallized and 30
	 			// in either supernova substate.
	 			if (RotationHandler.subState != RotationHandler.METALLIZE && RotationHandler.subState != RotationHandler.SUPERNOVA && RotationHandler.subState != RotationHandler.END_SUPERNOVA)
	 				AudioManager.PlaySoundFX(AudioManager.BRICK_SOLID_IMPACT);
	 			else
 					AudioManager.PlaySoundFX(AudioManager.METAL_IMPACT);
	 			
	 			if (RotationHandler.subState != RotationHandler.METALLIZE && RotationHandler.subState != RotationHandler.SUPERNOVA && RotationHandler.subState != RotationHandler.END_SUPERNOVA)
	 				bRigidBody.AddForce(Vector3.right * 10, ForceMode.Impulse);
	 			else if (RotationHandler.subState == RotationHandler.METALLIZE)
 					bRigidBody.AddForce(Vector3.right * 20, ForceMode.Impulse);
 				else if (RotationHandler.subState == RotationHandler.SUPERNOVA || RotationHandler.subState == RotationHandler.END_SUPERNOVA)
					bRigidBody.AddForce(Vector3.right * 30, ForceMode.Impulse);
 			}
		}
	}
}
