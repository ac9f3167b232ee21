/*
 * A single shooting star appears at a random x between -4 and 4 at height -3 and moves down and to
 * the right while growing more opaque. Once it drops to -4 or leaves view it switches to DEAD,
 * fades out and destroys itself. Init caches the transform and renderer, so it has to run before
 * the first Update; the generator calls it right after instantiating.
 */
using System;
using UnityEngine;

[Serializable]
public class ShootingStarHandler : MonoBehaviour
{
	public static float MAX_Y_POS = -3f;
	public static float MIN_Y_POS = -4f;
	public static float MAX_X_POS = 4f;
	public static float MIN_X_POS = -4f;
	public static int LIVE = 0;
	public static int DEAD = 1;
	public static float SPEED = 5f;
	public static float BASE_ACCELERATION = 0f;
	public static float DELTA_ACCELERATION = 0.1f;
	
	private Vector3 starDir = new Vector3 (0.5f, -0.5f, 0);
	private float speed;
	private int state;
	private float acceleration;
	
	private Transform shootingStarTransform;
	private MeshRenderer shootingStarRenderer;
	public TrailRenderer tr;
	
	
	
	// Called at first load when menu is available, or on each restart.
	public virtual void Init ()
	{
		state = LIVE;
		speed = ShootingStarHandler.SPEED;
		acceleration = ShootingStarHandler.BASE_ACCELERATION;
		
		shootingStarTransform = transform;
		shootingStarRenderer = (MeshRenderer)renderer;
		
		Color tempColor = shootingStarRenderer.material.color;
		tempColor.a = 0.5f;
		shootingStarRenderer.material.color = tempColor;
		
		tempColor = tr.material.color;
		tempColor.a = 0.5f;
		tr.material.color = tempColor;
		
		Vector3 temp1 = shootingStarTransform.position;
		temp1.x = UnityEngine.Random.Range (ShootingStarHandler.MIN_X_POS,
		                                    ShootingStarHandler.MAX_X_POS);
		shootingStarTransform.position = temp1;
		
		Vector3 temp2 = shootingStarTransform.position;
		temp2.y = ShootingStarHandler.MAX_Y_POS;
		shootingStarTransform.position = temp2;
	}
	
	public virtual void Update ()
	{
		float dt = Time.deltaTime;
		
		if (state == LIVE)
		{
			// Movement scales with acceleration, which starts at 0 and gains 0.1 each frame after
			// this step, so the star stands still on its first frame and moves at full SPEED by
			// its eleventh.
			shootingStarTransform.position += starDir*dt*ShootingStarHandler.SPEED*acceleration;
			if (shootingStarTransform.position.y <= ShootingStarHandler.MIN_Y_POS)
				state = DEAD;
			
			// Starting from 0.5 in Init, alpha gains 1 per second, so the star and its trail reach
			// full opacity after about half a second.
			if (shootingStarRenderer.material.color.a != 1)
			{
				Color starColor = shootingStarRenderer.material.color;
				starColor.a += dt;
				shootingStarRenderer.material.color = starColor;
				if (shootingStarRenderer.material.color.a > 1f)
				{
					starColor = shootingStarRenderer.material.color;
					starColor.a = 1f;
					shootingStarRenderer.material.color = starColor;
				}
				
				Color trailColor = tr.material.color;
				trailColor.a = shootingStarRenderer.material.color.a;
				tr.material.color = trailColor;
            }
		}
		else if (state == DEAD)
		{
			// A dead star keeps moving while it fades, losing 1 of alpha per second.
			shootingStarTransform.position += starDir*dt*ShootingStarHandler.SPEED*acceleration;
			
			Color starColor = shootingStarRenderer.material.color;
			starColor.a -= dt;
			shootingStarRenderer.material.color = starColor;
			
			// Destroy takes effect at the end of the frame, so the trail update below still runs
			// this frame.
			if (shootingStarRenderer.material.color.a <= 0)
				Clear (true);
			
			Color trailColor = tr.material.color;
			trailColor.a = shootingStarRenderer.material.color.a;
			tr.material.color = trailColor;
        }
		
		acceleration += DELTA_ACCELERATION;
	}
	
	public virtual void Clear (bool needDestroy)
	{
		if (needDestroy)
		{
			// The copies of the materials that Init made go with the star.
			Destroy (shootingStarRenderer.material);
			Destroy (tr.material);
			Destroy (this.gameObject);
		}
		else state = ShootingStarHandler.DEAD;
	}
	
	/// <summary>
	/// Leaving every camera's view only starts the fade; the star is destroyed when its alpha
	/// reaches 0.
	/// </summary>
	public virtual void OnBecameInvisible()
	{
		Clear (false);
	}
    
    // Dummy.
	public virtual void Main () {}
}
