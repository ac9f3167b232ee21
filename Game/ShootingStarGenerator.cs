using System;
using UnityEngine;

[Serializable]
public class ShootingStarGenerator : MonoBehaviour
{
	public static float GENERATION_MAX_TIME = 2.5f;
	public static float GENERATION_MIN_TIME = 1f;
	
	private float genTimer = 0f;
	/// <summary>
	/// The first star appears after GENERATION_MIN_TIME (1 s).
	/// </summary>
	private float genTTL = ShootingStarGenerator.GENERATION_MIN_TIME;
	private Transform ssgTransform;
	
	private Transform shootingStarPrefab;
	
	
	public virtual void Awake ()
	{
		ssgTransform = transform;
	}
	
	// Called when main menu is loaded.
	public virtual void LoadMenuAssets ()
	{
		GameObject starObj = (GameObject)Resources.Load ("Prefabs/UI/ShootingStar");
		shootingStarPrefab = starObj.transform;
	}
	
	// Called when leaving main menu --i.e. game begins.
	public virtual void UnloadMenuAssets ()
	{
		shootingStarPrefab = null;
	}

	public virtual void Init ()
	{
		enabled = true;
	}
	
	public virtual void Update ()
	{
		float dt = Time.deltaTime;
		
		genTimer += dt;
		if (genTimer >= genTTL)
		{
			genTimer = 0;
			// Each later gap is drawn between 1 and 2.5 s.
			genTTL = UnityEngine.Random.Range (ShootingStarGenerator.GENERATION_MIN_TIME,
			                                   ShootingStarGenerator.GENERATION_MAX_TIME);
			// Requires LoadMenuAssets first; after UnloadMenuAssets the prefab is null.
			Transform o = (Transform)Instantiate (shootingStarPrefab,
			                                      ssgTransform.position,
			                                      shootingStarPrefab.rotation);
			// The star becomes a sibling of the generator, not its child.
			o.parent = ssgTransform.parent;
			ShootingStarHandler script = (ShootingStarHandler)o.GetComponent (typeof(ShootingStarHandler));
			script.Init ();
		}
	}
	
	
	
	// To 'destroy' the object.
	// Basically stops all internal events, clear it from screen, etc.
	// But doesn't erase it from memory (i.e. doesn't call 'Destroy' at all).
	public virtual void Clear ()
	{
		// Stars already spawned keep running; this only stops new ones.
		enabled = false;
		
		genTimer = 0;
		genTTL = ShootingStarGenerator.GENERATION_MIN_TIME;
	}
	
	// Dummy.
	public virtual void Main () {}
}
