/*
 * Drives one ring of a formation, which stays inert with its collider off until it is first seen
 * on screen, then becomes BORN so the manager can fade it in. A comet hit reports the ring's
 * sequence number to the manager and marks it ABSORBED. Leaving the screen unabsorbed marks it
 * DEAD, which fails the formation in the manager's Update.
 */
using UnityEngine;
using System;

[Serializable]
public class SolarRingHandler : MonoBehaviour {
#region FIELD
	public	static	int								BORN;
	public	static	int								NONE							= -1;
	public	static	int								LIVE							=  1;
	public	static	int								DEAD							=  2;
	public	static	int								ABSORBED						=  3;
	public	static	int								SOLAR_RING_SCORE				= 20;
	
	/// <summary>
	/// NONE until first seen. The manager moves BORN to LIVE once the ring is fully opaque.
	/// </summary>
	public	int										state							= NONE;
	public	int										sequenceNumber;
	
	private	bool									isVisible;
	private	bool									needActivation;
	
	public	SolarManager							solarManagerScript;
	public	MeshRenderer							meshRenderer;
	public	Transform								solarTransform;
	private	SphereCollider 							solarCollider;
#endregion
#region MAIN
	public	virtual	void 						Awake(){
		solarCollider			= (SphereCollider)(GetComponent<Collider>());
		solarCollider.enabled	= false;
		gameObject.active		= needActivation;
	}
	
	public	virtual	void 						NeedActivationOnAwake(bool b){
		needActivation				= b;
	}
	
	public	virtual	void 						Init(){
		state					= BORN;
		isVisible				= true;
		solarCollider.enabled	= true;
	}
	
	public	virtual	void 						Clear(bool needDestroy) {
		if( needDestroy ){
			state = DEAD;
			Destroy(gameObject);
		}else{
			if( state	!=	ABSORBED )
				state	= DEAD;
			if(solarCollider != null)
				Destroy(solarCollider);
		}
	}
	
	public	virtual	void						OnTriggerEnter(Collider other) {
		if(other.CompareTag(StageHandler.COMET_TAG)) {
			// A dead ring or a failed formation gives no score for the hit, but Clear(false) still
			// removes the collider, so the ring triggers at most once.
			if(state				!= DEAD && solarManagerScript.state != SolarManager.DEAD_FORMATION ){
				state				= ABSORBED;
				solarManagerScript.ComputeSequence(sequenceNumber);
				AudioManager.PlaySoundFX(AudioManager.SOLAR_RING_SUCCESS);
			}
			Clear(false);
		}
	}
	
	public	virtual	void 						OnBecameVisible() {
		// Only a ring never seen is set up; one cleared after leaving the screen stays cleared.
		if(!isVisible && state == NONE){
			Init();
		}
	}
	
	public	virtual	void 						OnBecameInvisible(){
		// An absorbed ring that leaves the screen stays ABSORBED, because Clear(false) only sets
		// DEAD for other states.
		if(isVisible && state != DEAD ){
			isVisible = false;
			Clear(false);
		}
	}
	
	public	virtual	void						Main(){}
#endregion
}
