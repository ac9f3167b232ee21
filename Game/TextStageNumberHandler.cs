/*
 * Plays a one-second bounce on the stage number's scale each time Init is called, then disables
 * itself until the next Init.
 */
using System;
using UnityEngine;

[Serializable]
public class TextStageNumberHandler : MonoBehaviour
{
	public static int BOUNCE = 2;
	public static float MAX_SCALE = 0.09f;
	public static float START_SCALE = 0.08f;
	public static float P1_BOUNCE = BOUNCE * Mathf.PI;
	public static float P2_BOUNCE = 3 * Mathf.PI / 2;
	
	private float t;
	private bool bounceDone;
	private Vector3 tmpVec = new Vector3 (0, 0, 0);
	private Transform eTransform;
	
	
	
	public virtual void Awake ()
	{
		eTransform = transform;
	}
	
	// Called at first load when menu is available, or on each restart.
	public virtual void Init ()
	{
		enabled = true;
		
		tmpVec.x = START_SCALE;
		tmpVec.y = START_SCALE;
		tmpVec.z = 1;
		eTransform.localScale = new Vector3 (tmpVec.x, tmpVec.y, 1);
		
		t = 0;
	}
	
	public virtual void Update ()
	{
		if (!bounceDone)
			Bounce ();
		else
		{
			enabled = false;
			// Resets the flag here because Init does not, so the next Init can bounce again.
			bounceDone = false;
        }
	}
	
	private void Bounce ()
	{
		t += Time.deltaTime;
		
		if (t < 1)
		{
			float v1 = TextStageNumberHandler.P1_BOUNCE*t;
			float v2 = TextStageNumberHandler.P2_BOUNCE;
			// Since cos(x + 3π/2) equals sin x, the scale is 0.08 plus |sin 2πt| times 0.09(1−t):
			// two shrinking humps, e.g. 0.08 at t = 0 and t = 0.5, and 0.08 + 0.0675 = 0.1475 at t
			// = 0.25.
			float v = Mathf.Cos (v1+v2)*(TextStageNumberHandler.MAX_SCALE*(1-t));
			if (v < 0) v = -v;
			v += TextStageNumberHandler.START_SCALE;
			tmpVec.x = v;
			tmpVec.y = v;
			tmpVec.z = 1;
			eTransform.localScale = tmpVec;
		}
		else
		{
			t = 0;
			tmpVec.x = TextStageNumberHandler.START_SCALE;
			tmpVec.y = TextStageNumberHandler.START_SCALE;
			tmpVec.z = 1;
			eTransform.localScale = tmpVec;
			bounceDone = true;
		}
	}
    
    // Dummy.
	public virtual void Main () {}
}
