/*
 * Controls a collectible star that wakes when first seen, pulses in size while live, and after a
 * comet catch spins and fades before being deactivated or destroyed. Becoming visible enables its
 * collider through Init, and Update then steps BORN to LIVE and alternates the pulse. Clear moves
 * the star to DEAD and decides between fading out on screen and vanishing at once when off screen.
 * Update returns early during pause, which freezes every animation.
 */
using UnityEngine;
using System;

[Serializable]
public class StarHandler : MonoBehaviour{
#region FIELD
	public	static	int								BORN;
	public	static	int								NONE							= -1;
	public	static	int								LIVE							=  1;
	public	static	int								DEAD							=  2;
	public	static	int								STAR_SCORE						= 1000;
	
	/// <summary>
	/// BLOW_UP is 0 by default. blowAnimState flips between it and BLOW_DW at the scale limits.
	/// </summary>
	public	static	int								BLOW_UP;
	public	static	int								BLOW_DW							=  1;

	private	int										sState							= NONE;
	
	private	bool									isVisible;
	private	bool									destroy;
	private	bool									needActivation;

	private	int										blowAnimState					= BLOW_UP;
	private	Transform 								starTransform;
	private	MeshRenderer 							starRenderer;
	private	SphereCollider							starCollider;
#endregion
#region MAIN
	public	virtual	void 						Awake () {
		starTransform							= transform;
		starRenderer							= (MeshRenderer)(GetComponent<Renderer>());
		starCollider 							= (SphereCollider)(GetComponent<Collider>());
		starCollider.enabled					= false;
		// needActivation must be set through NeedActivationOnAwake before Awake runs, or the star
		// starts inactive.
		gameObject.active						= needActivation;
	}
	public	virtual	void 						NeedActivationOnAwake(bool b){
		needActivation							= b;
	}
	public	virtual	void 						Init(){
		sState 									= StarHandler.BORN;
		isVisible								= true;
		enabled									= true;
		starCollider.enabled					= true;		
	}
	public	virtual	void 						Update(){ if(LoopHandler.gameInPause)	return;
		float deltaTime = Time.deltaTime;
		
		// BORN lasts a single frame before the pulse starts.
		if( sState == StarHandler.BORN ){
			sState								= StarHandler.LIVE;
		}else if( sState == StarHandler.LIVE ){
			// X and Y grow at one unit per second up to 1.2, then shrink to 0.8 and grow again, so
			// each half of the pulse from one limit to the other takes 0.4 seconds. Z is left
			// untouched.
			if( blowAnimState == BLOW_UP ){
				Vector3 tmpVectorScale			= starTransform.localScale;
				tmpVectorScale.x				+= deltaTime;
				starTransform.localScale		= tmpVectorScale;
				
				tmpVectorScale					= starTransform.localScale;
				tmpVectorScale.y				+= deltaTime;
				starTransform.localScale		= tmpVectorScale;
				
				if( starTransform.localScale.x >= 1.2f ){
					tmpVectorScale				= starTransform.localScale;
					tmpVectorScale.x			= 1.2f;
					starTransform.localScale	= tmpVectorScale;
					
					tmpVectorScale				= starTransform.localScale;
					tmpVectorScale.y			= 1.2f;
					starTransform.localScale	= tmpVectorScale;
					blowAnimState				= BLOW_DW;
				}
			}else if( blowAnimState == BLOW_DW ){
				Vector3 tmpVectorScale			= starTransform.localScale;
				tmpVectorScale.y				-= deltaTime;
				starTransform.localScale		= tmpVectorScale;
				
				tmpVectorScale					= starTransform.localScale;
				tmpVectorScale.x				-= deltaTime;
				starTransform.localScale		= tmpVectorScale;
				
				if( starTransform.localScale.y <= 0.8f ){
					tmpVectorScale				= starTransform.localScale;
					tmpVectorScale.y			= 0.8f;
					starTransform.localScale	= tmpVectorScale;
					
					tmpVectorScale				= starTransform.localScale;
					tmpVectorScale.x			= 0.8f;
					starTransform.localScale	= tmpVectorScale;
					blowAnimState				= BLOW_UP;
				}	
			}
		}else if( sState == StarHandler.DEAD ){
			// While dead, the star loses one unit of alpha per second and spins 750 degrees per
			// second. From full opacity it is gone after about a second.
			Color tmpColor					= starRenderer.material.color;
			tmpColor.a						-= deltaTime;
			starRenderer.material.color		= tmpColor;
			
			starTransform.Rotate(0, 0, deltaTime * 750);
			if( starRenderer.material.color.a <= 0 ){
				// The destroy flag recorded by Clear decides whether the faded star is removed or
				// only deactivated.
				if( destroy )
					Destroy(gameObject);
				else
					gameObject.active	= false;
			}
		}
	}
	/// <summary>
	/// An off-screen star is removed at once, since no fade would be seen. A visible star instead
	/// loses its collider so it cannot be caught twice, and its scale resets to 1 while Update
	/// fades it.
	/// </summary>
	public	virtual	void 						Clear(bool needDestroy){
		sState 												= StarHandler.DEAD;
		destroy												= needDestroy;
		
		if( !destroy && !isVisible )
			gameObject.active 								= false;
		else if( destroy && !isVisible )
			Destroy(gameObject);
		else{
			Destroy(starCollider);
			starTransform.localScale						= new Vector3(1,1,1);
		}
	}
	
	public	virtual	void						OnBecameVisible() {
		if(!isVisible){
			Init();
		}
	}
	
	public	virtual	void 						OnBecameInvisible(){
		// Off-screen clearing is skipped on desktop, so stars there survive leaving the view.
		if(isVisible && sState != StarHandler.DEAD && LoopHandler.devicePlatform	!=	LoopHandler.PLATFORM_DESKTOP ){
			isVisible = false;
			Clear(false);
		}
	}
	
	public	virtual	void						OnTriggerEnter(Collider other) {
		// Only catches made while the player is LIVE count. A catch plays its sound and clears
		// without destroying, so the star is deactivated after its fade.
		if(PlayerHandler.state == PlayerHandler.LIVE) {
			if(other.CompareTag(StageHandler.COMET_TAG)) {
				AudioManager.PlaySoundFX(AudioManager.STAR_CATCH);
				Clear(false);
			}
		}
	}
	
	public	virtual	void						Main(){}
#endregion
}
