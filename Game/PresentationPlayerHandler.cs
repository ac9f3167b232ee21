/*
 * Drives the menu's player character: a body that fades in, bobs up and down and plays a face
 * animation, with particles switched on once the body is fully visible. LoadMenuAssets must run
 * before Init, because Init starts the face loop at the first loaded texture. Update follows
 * state: LIVE fades in and animates, but only while the camera handler reports IDLE, and FADE_OUT
 * fades body and face to transparent. Clear either starts that fade or deactivates the objects,
 * which Init reactivates.
 */
using System;
using UnityEngine;

[Serializable]
public class PresentationPlayerHandler : MonoBehaviour
{
	public static int LIVE = 0;
	public static int FADE_OUT = 1;
	
	public CameraHandler ch;
	public GameObject particleObject;
	public ParticleEmitter pe;
	public Renderer faceRenderer;
	private Transform cometTransform;
	private MeshRenderer cometRenderer;
	private Texture2D currentTexture;
	private Texture2D face_anim_1;
	private Texture2D face_anim_2;
	private Texture2D face_anim_3;
	private Vector3 startPosition;
	private float bodyAngleRot = 0f;
	private int state;
	private int animState = 0;
	
	private float animationTimer = 0f;
	private float animationTimerTTL = 0.1f;
	
	
	
	// Called at game start.
	public virtual void Awake ()
	{
		cometTransform = transform;
		cometRenderer = (MeshRenderer)renderer;
		startPosition = cometTransform.position;
		
		// Until Init runs, Update treats the character as leaving, so any visible alpha fades to
		// zero.
		state = FADE_OUT;
		animState = 0; // Loop.
	}
	
	// Called when main menu is loaded.
	public virtual void LoadMenuAssets ()
	{
		face_anim_1 = (Texture2D)Resources.Load ("Textures/UI_Menu/player_expr_nostalgic_1_256");
		face_anim_2 = (Texture2D)Resources.Load ("Textures/UI_Menu/player_expr_nostalgic_2_256");
		face_anim_3 = (Texture2D)Resources.Load ("Textures/UI_Menu/player_expr_nostalgic_3_256");
		
		faceRenderer.material.mainTexture = face_anim_1;
		
		Texture2D tex = (Texture2D)Resources.Load ("Textures/InGame_Elements/particleFX_64");
		particleObject.renderer.material.mainTexture = tex;
	}
	
	// Called when leaving main menu --i.e. game begins.
	public virtual void UnloadMenuAssets ()
	{
		face_anim_1 = null;
		face_anim_2 = null;
		face_anim_3 = null;
		faceRenderer.material.mainTexture = null;
		particleObject.renderer.material.mainTexture = null;
	}

	// Called at first load when menu is available, or on each restart.
	public virtual void Init ()
	{
		// Reactivates what Clear(true) switched off and resets alpha to zero, so each restart
		// fades in from nothing.
		gameObject.active = true;
		faceRenderer.gameObject.active = true;
		particleObject.active = true;
		cometTransform.position = startPosition;
		
		Color tempColor = cometRenderer.material.color;
		
		tempColor.a = 0;
		cometRenderer.material.color = tempColor;
		
		tempColor = faceRenderer.material.color;
		tempColor.a = 0;
		faceRenderer.material.color = tempColor;
		
		bodyAngleRot = 0f;
		state = LIVE;
		
		animationTimer = 0f;
		currentTexture = face_anim_1;
	}
	
	public virtual void Update ()
	{
		float dt = Time.deltaTime;
		
		// Intro. Fade-in.
		if (state == LIVE && ch.camState == CameraHandler.IDLE)
		{
			// Tested before this frame's fade step, so emission starts the frame after alpha
			// reaches 1; the clamp below makes it land on exactly 1.
			if (cometRenderer.material.color.a == 1f && !pe.emit)
				pe.emit = true;
			
			if (cometRenderer.material.color.a < 1)
			{
				Color bodyColor = cometRenderer.material.color;
				// Alpha rises 3 per second, so a fade from 0 takes about a third of a second.
				bodyColor.a += dt*3;
				cometRenderer.material.color = bodyColor;
				if (cometRenderer.material.color.a > 1)
				{
					bodyColor = cometRenderer.material.color;
					bodyColor.a = 1f;
					cometRenderer.material.color = bodyColor;
				}
				
				// Face should appear at same time/speed as body.
				Color faceColor = faceRenderer.material.color;
				faceColor.a = cometRenderer.material.color.a;
				faceRenderer.material.color = faceColor;
			}
			
			// Body floating animation.
			
			Vector3 bodyPosition = cometTransform.position;
			// Bobs 0.05 above and below the start height; at 2.5 radians per second one full swing
			// takes about 2.5 seconds.
			bodyPosition.y = startPosition.y + Mathf.Cos (bodyAngleRot)*0.05f;
			cometTransform.position = bodyPosition;
			
			bodyAngleRot += dt*2.5f;
			if (bodyAngleRot > 2*Mathf.PI)
				bodyAngleRot = 0;
			
			// Texture animation.
			animationTimer += dt;
			// Every 0.1 s the face steps 1, 2, 3, 2, 1, 2, 3 and so on: animState 0 moves up until
			// it reaches 3, animState 1 moves down until it reaches 1, and each hands over to the
			// other on its last frame.
			if (animationTimer >= animationTimerTTL)
			{
				// '0' is looping type.
				if (animState == 0)
				{
					if (currentTexture == face_anim_1)
					{
						currentTexture = face_anim_2;
					}
					else if (currentTexture == face_anim_2)
					{
						currentTexture = face_anim_3;
					}
					else if (currentTexture == face_anim_3)
					{
						currentTexture = face_anim_2;
						animState = 1;
					}
				}
				// '1' is ping-pong type.
				else if (animState == 1)
				{
					if (currentTexture == face_anim_1)
					{
						currentTexture = face_anim_2;
						animState = 0;
					}
					else if (currentTexture == face_anim_2)
					{
						currentTexture = face_anim_1;
					}
				}
				
				// Apply texture.
				faceRenderer.material.mainTexture = currentTexture;
				
				animationTimer = 0f;
			}
		}
		// Outro.
		else if (state == FADE_OUT)
		{
			// Runs whatever the camera state, at the same rate of 3 per second as the fade-in.
			if (cometRenderer.material.color.a > 0)
			{
				Color bodyColor = cometRenderer.material.color;
				bodyColor.a -= dt*3;
				cometRenderer.material.color = bodyColor;
				if (cometRenderer.material.color.a < 0)
				{
					bodyColor = cometRenderer.material.color;
					bodyColor.a = 0;
					cometRenderer.material.color = bodyColor;
				}
				
				// Face should disappear at same time/speed as body.
				Color faceColor = faceRenderer.material.color;
				faceColor.a = cometRenderer.material.color.a;
				faceRenderer.material.color = faceColor;
			}
		}
	}
	
	/// <summary>
	/// Passing false only starts the fade and stops new particles, leaving the objects active;
	/// passing true hides body, face and particles at once.
	/// </summary>
	public virtual void Clear (bool total)
	{
		if (!total)
		{
			state = FADE_OUT;
			pe.emit = false;
		}
		else
		{
			gameObject.active = false;
			faceRenderer.gameObject.active = false;
			particleObject.active = false;
			pe.emit = false;
		}
	}
	
	public virtual void Main () {}
}
