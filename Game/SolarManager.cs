/*
 * Runs a formation of rings that a comet must pass through in sequence order. While the formation
 * is live, Update fades in visible newborn rings, fades and shrinks absorbed ones, and fails the
 * formation if any ring has died. Ring trigger hits call ComputeSequence, which either advances
 * the expected number or fails the formation. Reaching the ring count awards a bonus and sets the
 * supernova switch. Once the formation has failed or finished, Update fades every ring out, and
 * when all of them are transparent, Clear destroys the rings and this object.
 */
using UnityEngine;
using System;

[Serializable]
public class SolarManager : MonoBehaviour {
#region FIELD
	/// <summary>
	/// LIVE_FORMATION has no initializer, so it is 0. After Awake, state only ever holds this or
	/// DEAD_FORMATION (1).
	/// </summary>
	public	static	int								LIVE_FORMATION;
	public	static	int								NONE							= -1;
	public	static	int								DEAD_FORMATION					=  1;
	public	static	int								SOLAR_FORMATION_SCORE			=  100;
	
	public	int										state							= NONE;
	public	int										nextSequenceNumber;
	/// <summary>
	/// Set in Awake to the ring count. With nextSequenceNumber at its default 0, completion
	/// therefore takes one in-order hit per ring.
	/// </summary>
	public	int										lastSequenceNumber;
	private	bool									needActivation;
	
	public	SolarRingHandler[]						ringList;
#endregion	

#region MAIN
	/// <summary>
	/// Awake copies needActivation into the object's active flag, so NeedActivationOnAwake must run
	/// before it. If it has not run, the flag is false and the formation starts deactivated.
	/// </summary>
	public	virtual	void 						Awake(){
		state						= LIVE_FORMATION;
		lastSequenceNumber			= ringList.Length;
		gameObject.active			= needActivation;
	}
	public	virtual	void 						NeedActivationOnAwake(bool b){
		needActivation				= b;
	}
	/// <summary>
	/// Nothing advances while paused, so fades and shrinks resume from where they stopped.
	/// </summary>
	public	virtual	void 						Update () {	if(LoopHandler.gameInPause)	return;
		float deltaTime				= Time.deltaTime;
		
		if( state			== LIVE_FORMATION ){
			for(int i = 0; i < ringList.Length; i++){
			
				// A newborn ring that is on screen gains alpha at one unit per second. From alpha
				// 0 it becomes LIVE after about a second.
				if( ringList[i].renderer.isVisible && ringList[i].state == SolarRingHandler.BORN ){
					Color tmpColor									= ringList[i].meshRenderer.material.color;
					tmpColor.a										+= deltaTime;
									ringList[i].meshRenderer.material.color				= tmpColor;
					
					if( ringList[i].meshRenderer.material.color.a >= 1 )
						ringList[i].state						= SolarRingHandler.LIVE;
				}else		
					if( ringList[i].state	== SolarRingHandler.ABSORBED ){
						// An absorbed ring fades at one unit per second and shrinks at two, with
						// both clamped at zero. For example, starting from alpha 1 and scale 1,
						// after half a second the scale is 0 while alpha is still 0.5.
						if( ringList[i].meshRenderer.material.color.a > 0 ){
							Color tmpColor								= ringList[i].meshRenderer.material.color;
							tmpColor.a									-= deltaTime;
									ringList[i].meshRenderer.material.color		= tmpColor;
							
							if( ringList[i].meshRenderer.material.color.a <= 0 ){
								tmpColor									= ringList[i].meshRenderer.material.color;
								tmpColor.a									= 0f;
								ringList[i].meshRenderer.material.color		= tmpColor;
							}
							
							
							if( ringList[i].solarTransform.localScale.x > 0 ){
								Vector3 tmpVectorScale						= ringList[i].solarTransform.localScale;
								tmpVectorScale.x							-= deltaTime * 2;
								ringList[i].solarTransform.localScale		= tmpVectorScale;
								
								// Y and Z are copied from the shrunk X, so the ring shrinks
								// uniformly whatever Y and Z were before.
								float tmpZY									= ringList[i].solarTransform.localScale.x;
								tmpVectorScale								= ringList[i].solarTransform.localScale;
								tmpVectorScale.z							= tmpZY;
								ringList[i].solarTransform.localScale		= tmpVectorScale;
								
								tmpVectorScale								= ringList[i].solarTransform.localScale;
								tmpVectorScale.y							= tmpZY;
								ringList[i].solarTransform.localScale		= tmpVectorScale;
								
								if( ringList[i].solarTransform.localScale.x <= 0 ){
									tmpVectorScale								= ringList[i].solarTransform.localScale;
									tmpVectorScale.z							= 0f;
									ringList[i].solarTransform.localScale		= tmpVectorScale;
									tmpVectorScale								= ringList[i].solarTransform.localScale;
									tmpVectorScale.y							= 0f;
									ringList[i].solarTransform.localScale		= tmpVectorScale;
									tmpVectorScale								= ringList[i].solarTransform.localScale;
									tmpVectorScale.x							= 0f;
									ringList[i].solarTransform.localScale		= tmpVectorScale;
								}
							}
						}
					}else
						if(ringList[i].state == SolarRingHandler.DEAD ){
							// One dead ring fails the whole formation. The state change sends the
							// next frame into the fade-out branch.
							state				= DEAD_FORMATION;
							AudioManager.PlaySoundFX(AudioManager.SOLAR_FORMATION_FAILURE);
						}
			}
			// This check runs after the scan, so a ring death found in the same frame prevents the
			// bonus. The award happens once because state turns DEAD_FORMATION. For example, 5
			// rings earn 100 × 5 = 500.
			if(nextSequenceNumber == lastSequenceNumber){
				if( state	!=	DEAD_FORMATION	){
					state				= DEAD_FORMATION;
					RotationHandler.switchToSuperNova = true;
					ScoreHandler.ComputeScore(SOLAR_FORMATION_SCORE * lastSequenceNumber, false, false);
				}
			}
		}else if(state == DEAD_FORMATION	){
			// Stays true only if every ring ends this frame fully transparent. Absorbed rings keep
			// fading and shrinking; all others just lose alpha at one unit per second.
			bool	clearSolar	= true;
			for(int i = 0; i < ringList.Length; i++){
				
				if(ringList[i].state == SolarRingHandler.ABSORBED	){
					if(ringList[i].meshRenderer.material.color.a > 0){
						Color tmpColor												= ringList[i].meshRenderer.material.color;
						tmpColor.a													-= deltaTime;
							 ringList[i].meshRenderer.material.color				= tmpColor;
						if( ringList[i].meshRenderer.material.color.a <= 0 ){
							tmpColor												= ringList[i].meshRenderer.material.color;
							tmpColor.a												= 0f;
							ringList[i].meshRenderer.material.color					= tmpColor;
						}
						
						
						if( ringList[i].solarTransform.localScale.x > 0){
							Vector3 tmpVectorScale								= ringList[i].solarTransform.localScale;
							tmpVectorScale.x									-= deltaTime * 2;
							ringList[i].solarTransform.localScale				= tmpVectorScale;
							
							float tmpZY											= ringList[i].solarTransform.localScale.x;
							tmpVectorScale										= ringList[i].solarTransform.localScale;
							tmpVectorScale.z									= tmpZY;
							ringList[i].solarTransform.localScale				= tmpVectorScale;
							
							tmpVectorScale										= ringList[i].solarTransform.localScale;
							tmpVectorScale.y									= tmpZY;
							ringList[i].solarTransform.localScale				= tmpVectorScale;
							if(ringList[i].solarTransform.localScale.x <= 0){
								tmpVectorScale									= ringList[i].solarTransform.localScale;
								tmpVectorScale.z								= 0f;
								ringList[i].solarTransform.localScale			= tmpVectorScale;
								tmpVectorScale									= ringList[i].solarTransform.localScale;
								tmpVectorScale.y								= 0f;
								ringList[i].solarTransform.localScale			= tmpVectorScale;
								tmpVectorScale									= ringList[i].solarTransform.localScale;
								tmpVectorScale.x								= 0f;
								ringList[i].solarTransform.localScale			= tmpVectorScale;
							}
						}
					}	
				}else{	
					Color tmpColor													= ringList[i].meshRenderer.material.color;
					tmpColor.a														-= deltaTime;
							ringList[i].meshRenderer.material.color					= tmpColor;
				}
				
				if( ringList[i].meshRenderer.material.color.a > 0 )
					clearSolar													= false;
			}
			
			if( clearSolar )
				Clear();
		}
	}
	public	virtual	void 						Clear(){
		for(int i = 0; i < ringList.Length; i++){
			ringList[i].Clear(true);
		}
		Destroy(gameObject);
	}
	/// <summary>
	/// Called from a ring's trigger with that ring's number. The expected number scores
	/// SOLAR_RING_SCORE and advances the counter. Any other number fails the formation, for example
	/// hitting ring 2 while ring 1 is expected.
	/// </summary>
	public	virtual	void 						ComputeSequence(int sequenceNumber){
		if(sequenceNumber == nextSequenceNumber){
			nextSequenceNumber++;
			ScoreHandler.ComputeScore(SolarRingHandler.SOLAR_RING_SCORE,false, false);
		}else{
			state			= DEAD_FORMATION;	
		}
	}
	
	public	virtual	void						Main(){}
#endregion
}
