/*
 * Drives one enemy bird from spawn to removal. Awake caches components, shifts the wing mesh and
 * sets collider and wing offsets per type, then leaves the object active only if needActivation
 * was already set. Becoming visible calls Init, which puts the bird in BORN; Update moves it to
 * LIVE, bobs it, flaps the wing and moves types 04 and 05 relative to the player. Clear switches
 * it to DEAD, and Update then fades it until the body alpha reaches zero and deactivates or
 * destroys it. Comet hits either start a one-second scale bounce or burn the bird and clear it.
 */
using UnityEngine;

[System.Serializable]
public class EnemyHandler : MonoBehaviour
{
	public static int ENEMY_01 = 0, ENEMY_02 = 1, ENEMY_03 = 2, ENEMY_04 = 3, ENEMY_05 = 4;
	/// <summary>
	/// Behaviour states, in order NONE, BORN, LIVE, DEAD; Update acts only on the last three.
	/// </summary>
	public static int NONE = -1, LIVE = 1, BORN = 0, DEAD = 2;
	public static int ENERGY_DISSIPATE_T01 = 15; // energia disipada al pasar por el cometa (pina)
	public static int ENERGY_DISSIPATE_T02 = 20; // energia disipada al pasar por el cometa (tiki)
	public static int ENERGY_DISSIPATE_T03 = 25; // energia disipada al pasar por el cometa (carabobo_verde)
	public static int ENERGY_DISSIPATE_T04 = 25; // energia disipada al pasar por el cometa (carabobo_azul)
	public static int ENERGY_DISSIPATE_T05 = 30; // energia disipada al pasar por el cometa (tunduque)
	public static int ENEMY_SCORE = 10;	
	public int eType; // tipo de enemigo
	private int eState = NONE; // estado de comportamiento del enemigo
	public static int FLAP_UP = 0, FLAP_DW = 1, BOUNCE = 4;
	/// <summary>
	/// P1_BOUNCE is 4π, so Bounce sweeps four half-waves of cosine in one second. P2_BOUNCE is
	/// 3π/2, which makes the cosine start at zero and the scale start at 1.
	/// </summary>
	public static float MAX_SCALE = 0.7f, P1_BOUNCE = Mathf.PI*BOUNCE, P2_BOUNCE = Mathf.PI + Mathf.PI/2;	
	private bool isVisible;
	private bool needActivation;
	private bool destroy;
	private float bodyAngleRot = Mathf.PI/2; // angulo de rotacion del cuerpo
	private float wingRot; // angulo de rotacion de las alas
	private int wingAnimState = FLAP_UP; // abriendo/cerrando alas
	public Texture2D friedFrameTex;
	public Transform eWingTransform; // transform del ala
	public MeshFilter eWingMeshFilter;
	public Transform smokeParticleEffectPrefab; // particula humo
	private float eYPos;
	private Transform playerTransform;
	private Transform enemyTransform; // componente transform
	private SphereCollider enemyCollider; // componente collider	
	private MeshRenderer enemyRenderer; // componente render
	private MeshRenderer eWingRenderer; // componente render ala
	private float t; // animacion ralentizar enemigo	
	/// <summary>
	/// Scratch vector reused by Bounce to set the scale each frame.
	/// </summary>
	private Vector3 tmpVec = new Vector3(0.0f,0.0f,0.0f); // -miscelanea-
	private Vector3 dirVector;	
	private bool needBalloonEffect;
	private bool needFriedEffect;

	public void Awake()
	{
		enemyTransform = transform; // referencias a componentes del enemigo	
		enemyCollider = (SphereCollider)collider;
		enemyRenderer = (MeshRenderer)renderer;
		eWingRenderer = (MeshRenderer)eWingTransform.renderer;	
		// The collider stays off until Init, so no trigger fires before the bird has been seen.
		enemyCollider.enabled = false; // desactivar collider
		
		// Only types 04 and 05 read playerTransform in Update, so other types never look up the
		// player.
		if(eType == ENEMY_04 || eType == ENEMY_05) { playerTransform = GameObject.Find("Player").transform; }

		// reajuste de las alas
		Mesh m = eWingMeshFilter.mesh;
		// Every wing vertex is shifted by a fixed offset for the type, and the whole array is
		// written back at once.
		Vector3[] vertices = m.vertices;
		for (int i=0;i<vertices.Length;i++) {
			if(eType == ENEMY_01) {
				vertices[i].x -= 0.04f;
				vertices[i].y -= 0.15f;
			}
			else if(eType == ENEMY_02) {
				vertices[i].x += 0.04f;
				vertices[i].y -= 0.2f;				
			}
			else if(eType == ENEMY_03) {
				vertices[i].x -= 0.03f;
				vertices[i].y -= 0.19f;			
			}
			else if(eType == ENEMY_04) {
				vertices[i].x += 0.17f;
				vertices[i].y -= 0.28f;			
			}
			else if(eType == ENEMY_05) {
				vertices[i].x += 0.02f;
				vertices[i].y -= 0.2f;			
			}			
		}
		m.vertices = vertices;
		
		// reajuste de la hitbox de colision y ala
		if(eType == ENEMY_01) {
			enemyCollider.radius = 0.28f;
			enemyCollider.center = new Vector3(-0.06f,0.072f,0);
			eWingRenderer.transform.localPosition = new Vector3(-0.12f,0.04f,0);
		}
		else if(eType == ENEMY_02) {
			enemyCollider.radius = 0.4f;
			enemyCollider.center = new Vector3(0,0,0);
			eWingRenderer.transform.localPosition = new Vector3(-0.077f,0.033f,0);
		}
		else if(eType == ENEMY_03) {
			enemyCollider.radius = 0.325f;
			enemyCollider.center = new Vector3(0,0.09f,0);
			eWingRenderer.transform.localPosition = new Vector3(-0.115f,0.04f,0);					
		}
		else if(eType == ENEMY_04) {
			enemyCollider.radius = 0.3f;
			enemyCollider.center = new Vector3(0.18f,0,0);
			eWingRenderer.transform.localPosition = new Vector3(0.0318f,-0.131f,0);
		}
		else if(eType == ENEMY_05) {
			enemyCollider.radius = 0.35f;
			enemyCollider.center = new Vector3(0,0,0);
			eWingRenderer.transform.localPosition = new Vector3(-0.14f,0.075f,0);
		}
		// Stays inactive unless NeedActivationOnAwake(true) ran before this point.
		gameObject.active = needActivation;
	}
	
	public void NeedActivationOnAwake(bool b)
	{
		needActivation = b;
	}
		
	public void Init()
	{		
		eState = BORN;
		isVisible = true;
		eYPos = enemyTransform.position.y;
		enabled = true; // activar update
		enemyCollider.enabled = true; // activar collider
		
		// iniciar orientacion lateral del cuerpo
		float rd = Random.value;
		// Half the birds start at phase 3π/2 instead of π/2. Cosine then rises rather than falls,
		// so the bob goes up first, and the wing starts in the down phase.
		if(rd<=0.5f) { bodyAngleRot = Mathf.PI/2 + Mathf.PI; wingAnimState = FLAP_DW; }
		
		// si es tipo 2 nace pequeño y crece hasta su tamaño normal
		if(eType == ENEMY_02) {
			// Starts at 0.35 scale. Update adds dt per second, so reaching 1 takes about 0.65 s.
			enemyTransform.localScale = new Vector3(0.35f,0.35f,1.0f);
			AudioManager.PlayVoice(AudioManager.ENEMY_BIRD_VOICE_TYPE2);			
		}
	}
	
	public void Update()
	{				
		// While paused nothing advances, including the death fade.
		if(LoopHandler.gameInPause) return;
		
   		float dt = Time.deltaTime;		
		if(eState == BORN) {			
			if(eType == ENEMY_02) { // aumentar el tamaño hasta 1
				Vector3 add = new Vector3(dt,dt,0);
				enemyTransform.localScale += add;
				if(enemyTransform.localScale.x >= 1) {
					enemyTransform.localScale = new Vector3(1.0f,1.0f,1.0f);
					eState = LIVE;
				}
			}			
			else if(eType == ENEMY_04) {
				// The aim at the player is taken once, on the first frame, and dirVector is then
				// kept for the whole flight.
				dirVector = playerTransform.position - enemyTransform.position;
				dirVector.Normalize();
				
				float angle = ComputeOrientedAngleFast(dirVector, enemyTransform.up);
				enemyTransform.Rotate(0,0,-angle+90);
				AudioManager.PlayVoice(AudioManager.ENEMY_BIRD_VOICE_TYPE3);				
				eState = LIVE;			
			}
			else {
				if(eType == ENEMY_05) { AudioManager.PlayVoice(AudioManager.ENEMY_BIRD_VOICE_TYPE2); }
				else { AudioManager.PlayVoice(AudioManager.ENEMY_BIRD_VOICE_TYPE1); }
				eState = LIVE;
			}
		}
		else if(eState == LIVE) {
			// movimiento vertical lateral del enemigo
			if(eType == ENEMY_03) {
				Vector3 v = enemyTransform.position;
				// Type 03 bobs ±0.6 around eYPos at 3.5 rad/s; other types bob ±0.2 at 5 rad/s.
				v.y = eYPos + Mathf.Cos(bodyAngleRot)*.6f;
				enemyTransform.position = v;
				bodyAngleRot += dt*3.5f;
				// Wraps the phase back to zero once it passes 2π, so the angle stays bounded.
				if(bodyAngleRot > Mathf.PI*2) { bodyAngleRot = 0; }
			}
			else if(eType != ENEMY_04) {
				// movimiento vertical lateral del enemigo
				Vector3 v = enemyTransform.position;
				v.y = eYPos + Mathf.Cos(bodyAngleRot)*.2f;
				enemyTransform.position = v;
				bodyAngleRot += dt*5.0f;
				if(bodyAngleRot > Mathf.PI*2) { bodyAngleRot = 0; }
			}
						
			// animacion del ala
			if(wingAnimState == FLAP_UP) {				
				float degree = 0.0f;
				if(eType != ENEMY_04) degree = 70; else degree = 120;
				
				// The wing opens at 250 deg/s up to 70° (120° for type 04), about 0.28 s or 0.48
				// s. It closes at 400 deg/s back to 0.
				wingRot += dt*250;
				if(wingRot >= degree) {
					wingAnimState = FLAP_DW;
					wingRot = degree;
					// Snaps the euler angle to the limit: 290 is -70 and 240 is -120, matching the
					// negative-x rotation used while opening.
					if(degree == 70)
						eWingTransform.localEulerAngles = new Vector3(290,0,0);					
					else					
						eWingTransform.localEulerAngles = new Vector3(240,0,0);					
				}
				eWingTransform.Rotate(-dt*250,0,0);
			}
			else if(wingAnimState == FLAP_DW) {
				wingRot -= dt*400;
				if(wingRot <= 0) {
					wingAnimState = FLAP_UP;
					wingRot = 0;
					eWingTransform.localEulerAngles = new Vector3(0,0,0);					
				}
				eWingTransform.Rotate(dt*400,0,0);	
			}
			
			// movimiento enemigo tipo 4
			if(eType == ENEMY_04) {
				//animacion de vuelo
				Vector3 v1 = enemyTransform.position;
				// Type 04 flies straight along its stored direction at 2 units/s in x and 5
				// units/s in y.
				v1.x += dirVector.x*dt*2;
				enemyTransform.position = v1;								
				
				Vector3 v2 = enemyTransform.position;
				v2.y += dirVector.y*dt*5;
				enemyTransform.position = v2;
			}		
			else if(eType == ENEMY_05) {
				// Type 05 drifts its bob centre toward the player's height at 1 unit/s. The ±0.1
				// dead zone stops it jittering once level.
				if(playerTransform.position.y > enemyTransform.position.y + 0.1f) eYPos += dt;
				else if(playerTransform.position.y < enemyTransform.position.y - 0.1f) eYPos -= dt;						
			}			
			// animacion el enemigo cuando entra en contacto con el cometa				
			if(needBalloonEffect) { Bounce(); }
		}
		else if(eState == DEAD) { // muerto
			// A normal death fades body and wing alpha by 1 per second, so from alpha 1 it lasts
			// one second.
			if(!needFriedEffect) {
				Color c = enemyRenderer.material.color;
				c.a -= dt;
				enemyRenderer.material.color = c;
				Color c2 = eWingRenderer.material.color;
				c2.a -= dt;
				eWingRenderer.material.color = c2;			
			}
			else {
				// fade out
				Color c = enemyRenderer.material.color;
				// A burnt bird fades at half speed, about two seconds. It drifts 0.75 right and
				// 1.5 down per second and spins at 300 deg/s.
				c.a -= dt*0.5f;
				enemyRenderer.material.color = c;
				// caida
				Vector3 v1 = enemyTransform.position;
				v1.x += dt*0.75f;
				enemyTransform.position = v1;
				Vector3 v2 = enemyTransform.position;
				v2.y -= dt*1.5f;
				enemyTransform.position = v2;
				// rotando
				float rot = enemyTransform.localEulerAngles.z + dt*300;
				Vector3 v3 = new Vector3(enemyTransform.localEulerAngles.x,enemyTransform.localEulerAngles.y, rot);
				enemyTransform.localEulerAngles = v3;
			}			
			
			// Only the body alpha decides the end; the wing is hidden together with the object.
			if(enemyRenderer.material.color.a <= 0) {
				if(destroy) { Destroy(gameObject); }
				else {
					gameObject.active = false; eWingRenderer.gameObject.active = false; // ala				
				}
			}			
		}
	}
	
	public void Clear(bool needDestroy)
	{
		eState = DEAD;
		destroy = needDestroy;
		// Off screen there is nothing to fade, so the object is deactivated or destroyed at once.
		// On screen, the collider is removed so it cannot be hit again, and Update carries out the
		// fade.
		if(!destroy && !isVisible) { gameObject.active = false; }
		else if(destroy && !isVisible) { Destroy(gameObject); }
		else {
			Destroy(enemyCollider);
			if(needFriedEffect) {
				// The smoke is placed at a fixed offset from the bird and parented to the bird's
				// parent, so it survives the bird's removal.
				Vector3 pos = enemyTransform.position + new Vector3(1.2f,-0.3f,-0.2f);
				Transform smoke = (Transform)Instantiate(smokeParticleEffectPrefab, pos, smokeParticleEffectPrefab.rotation);		
				smoke.parent = enemyTransform.parent;
			}
		}
	}
	
	public void OnBecameVisible()
	{
		if(!isVisible) { 
			// The isVisible check means a bird already running is not re-initialised when it comes
			// back into view.
			Init(); 
		}
	}	
	
	public void OnBecameInvisible()
	{          
		// Not applied on desktop. Type 02 is cleared only after it has reached LIVE, so a bird
		// still growing can leave the view without being removed.
		if(isVisible && eState != DEAD && eType != ENEMY_02 && LoopHandler.devicePlatform != LoopHandler.PLATFORM_DESKTOP) {
			isVisible = false;
			Clear(false);
		}
		else if(isVisible && eState == LIVE && eType == ENEMY_02 && 
				LoopHandler.devicePlatform != LoopHandler.PLATFORM_DESKTOP) {
			isVisible = false;
			Clear(false);			
		}
	}
	
	public void OnTriggerEnter(Collider other)
	{
		// Collisions count only while the player is alive.
		if(PlayerHandler.state != PlayerHandler.LIVE) return;
		if (other.CompareTag (StageHandler.COMET_TAG)) {
			// comet vs enemy bounce			
			if(RotationHandler.subState != RotationHandler.FIREBALL && 
				RotationHandler.subState != RotationHandler.SUPERNOVA && 
				RotationHandler.subState != RotationHandler.END_SUPERNOVA)
			{
				// The flag makes a second hit during a bounce neither restart it nor replay the
				// cry.
				if(!needBalloonEffect) { 
					needBalloonEffect = true; 
					if(eType == ENEMY_01 || eType == ENEMY_03) AudioManager.PlayVoice(AudioManager.ENEMY_BIRD_VOICE_TYPE1);
					else if(eType == ENEMY_02 || eType == ENEMY_05) AudioManager.PlayVoice(AudioManager.ENEMY_BIRD_VOICE_TYPE2);
					else if(eType == ENEMY_04) AudioManager.PlayVoice(AudioManager.ENEMY_BIRD_VOICE_TYPE3);					
				}		
			} // comet vs enemy fried
			else {
				// During fireball or supernova substates the comet burns the bird: it swaps in the
				// fried texture, hides the wing and clears it with the slow falling fade.
				needFriedEffect = true;
				enemyRenderer.material.mainTexture = friedFrameTex;
				eWingRenderer.enabled = false;
				AudioManager.PlaySoundFX(AudioManager.ENEMY_BURNING);				
				Clear(false);	
			}
		}
	}
		
	private void Bounce()
	{		
		t += Time.deltaTime;
		if(t < 1) {
			float p1 = P1_BOUNCE*t;
			float p2 = P2_BOUNCE;
			// v = |cos(4πt + 3π/2)|·0.7·(1-t) + 1. At t=0 this is 1; at t=0.125 it is 1 +
			// 0.7·0.875 ≈ 1.61. Each pulse is smaller than the last until the scale returns to 1
			// at t=1.
			float v = Mathf.Cos(p1+p2) * (MAX_SCALE * (1-t));
			if(v < 0) v = -v; v += 1; // positive
			float w = v;
			// Type 04 has a base y scale of 0.5, so its height is offset by -0.5 throughout and
			// restored to 0.5 at the end.
			if(eType == ENEMY_04) w -= 0.5f;
			tmpVec.x = v;
			tmpVec.y = w;
			tmpVec.z = 1;
			enemyTransform.localScale = tmpVec;
		}
		else {
			t = 0;
			tmpVec.x = 1; 
			if(eType == ENEMY_04) tmpVec.y = 0.5f; else tmpVec.y = 1; 
			tmpVec.z = 1;
			enemyTransform.localScale = tmpVec;
			needBalloonEffect = false;
		}
	}
	
	private float ComputeOrientedAngleFast(Vector3 v1, Vector3 v2) {	
		// Expects unit vectors. Acos of the dot product gives 0 to 180 degrees, and the z of the
		// cross product gives the sign. For example, dir (1,0,0) against up (0,1,0) gives 90, and
		// the cross product z is -1, so the result is -90 and the caller rotates by 180.
		float new_angle = 57.29578f * Mathf.Acos(Vector3.Dot(v1,v2));		
		if(Mathf.Abs(new_angle) > 0.001f) { // float precision error		
			Vector3 cross = Vector3.Cross(v2, v1);
			return (cross.z >= 0) ? new_angle : -new_angle;
		}
		else{
			return 0;
		}
	}
	
	public void Main() { }
}
