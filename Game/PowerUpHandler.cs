using UnityEngine;

[System.Serializable]
public class PowerUpHandler : MonoBehaviour
{
	public static int			POW_MAGNET = 1;
	public static int			POW_METAL = 2;
	public static int			POW_REGEN = 3;
	public static int			POW_FIREBALL = 0;
	
	public static int			NONE = -1;
	public static int			BORN = 0;
	public static int			LIVE = 1;
	public static int			DEAD = 2;
	
	public static int			POW_SCORE = 3;
	
	public int		pType;
	int				pState = NONE;
	bool			isVisible = false;
	bool			needActivation = false;
	bool			destroy = false;
	
	Transform		powTransform;
	MeshRenderer	powRenderer;
	SphereCollider	powCollider;


//---------------------------------------------------------

	// Awake is called when the script instance is being loaded
	public void Awake()
	{		
		powTransform = transform;
		powRenderer = (MeshRenderer)renderer;
		powCollider = (SphereCollider)collider;
		
		// The collider stays off until Init, so a power-up can only be picked up after it has
		// appeared on screen.
		powCollider.enabled = false;
		
		gameObject.active = needActivation;
	}
	
	
	// Each PowerUpHandler is created from another script: we only need to know if at runtime the PowerUp must be active
	public void NeedActivationOnAwake (bool b)
	{
		needActivation = b;
	}
	
	
	// Initialize this PowerUp each time it goes on scene
	public void Init ()
	{
		pState = BORN;
		isVisible = true;
		enabled = true;
		
		powCollider.enabled = true;
	}


	// Update is called once per frame
	public void Update ()
	{	
		if (LoopHandler.gameInPause)
			return;
		
		float	dt = Time.deltaTime;
		
		// BORN lasts one frame; after that Update is disabled until Clear turns it on again for
		// the fade.
		if (pState == BORN)
		{
			pState = LIVE;
			enabled = false;
		} 
		else if (pState == LIVE)
		{
			return;
		}
		else if (pState == DEAD)
		{
			// The fade takes about 0.5 s at 2 alpha per second, while spinning at 500 degrees per
			// second.
			Color c = powRenderer.material.color;
			c.a -= dt*2;
			powRenderer.material.color = c;
			
			powTransform.Rotate (0, 0, dt*500);
			
			if (powRenderer.material.color.a <= 0)
				if (destroy)
					Destroy (gameObject);
				else
					gameObject.active = false;
		}		
	}
	
	
	// This PowerUp is about to be destroyed
	public void Clear (bool needDestroy)
	{
		pState = DEAD;
		destroy = needDestroy;
		
		// We don't even activate the PowerUpHandler if we are not going to use it anymore
		if (!destroy && !isVisible)
			gameObject.active = false;
		else if (destroy && !isVisible)
			Destroy (gameObject);
		else
		{
			enabled = true;
			
			// Removing the collider stops the comet from picking up the same power-up twice while
			// it fades.
			Destroy (powCollider);
		}
	}
	
	
	// Check if the PowerUps is visible in order to understand if re-Initialize it
	public void OnBecameVisible()
	{		
		if (!isVisible)
			Init ();
	}
	
	
	public void OnBecameInvisible()
	{	
		// Unlike extras, power-ups are cleared whenever they leave the screen in any state except
		// DEAD, though never on desktop.
		if (isVisible && pState != DEAD && LoopHandler.devicePlatform != LoopHandler.PLATFORM_DESKTOP)
		{
			isVisible = false;
			Clear (false);
		}
	}
	
	
	public void OnTriggerEnter (Collider other)
	{
		if (PlayerHandler.state == PlayerHandler.LIVE)		// OUR COMET TOUCH US
		{
			if (other.CompareTag (StageHandler.COMET_TAG)) 
			{
				// WE REBORN THE BUBBLE BEFORE DEAD
				if (RotationHandler.bubbleState == RotationHandler.BUBBLE_TRAPPED)
					RotationHandler.bubbleState = RotationHandler.BUBBLE_JUST_FREE;
				
				if (pType == POW_FIREBALL)
					AudioManager.PlaySoundFX (AudioManager.POW_BURNING);
				else if (pType == POW_MAGNET)
					AudioManager.PlaySoundFX (AudioManager.POW_MAGNETIZE);		
				else if (pType == POW_METAL)
					AudioManager.PlaySoundFX (AudioManager.POW_METALLIZE);
				else if (pType == POW_REGEN)
					AudioManager.PlaySoundFX (AudioManager.POW_REGENERATE);
				
				Clear (false);
			}
		}
	}
}
