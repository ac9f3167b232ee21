/*
 * A tutorial text that appears when the comet first reaches it. It asks for a how-to pause,
 * records its id as shown both in the shared list and in PlayerPrefs, and plays a one-second
 * bounce. Texts already shown are removed by BlockHandler. The text destroys itself when it leaves
 * the screen on non-desktop platforms.
 */
using UnityEngine;
using System;

[Serializable]
public class HowToTextHandler : MonoBehaviour
{
  public static int BOUNCE = 2;
  public static float MAX_SCALE = 0.5f;
  public static float P1_BOUNCE = Mathf.PI * BOUNCE;
  public static float P2_BOUNCE = Mathf.PI * 1.5f;

  public int id;

  private float t;
  private bool bounceDone = false;

  private Vector3 tmpVec = new Vector3(0, 0, 0);
  private Transform textTransform;
  private MeshRenderer textRenderer;

  void Awake()
  {
    textTransform = transform;
    textRenderer = (MeshRenderer) renderer;

    // The smaller character size is applied only to texts that are still pending and only on 4:3
    // screens.
    if (LoopHandler.enableHowToPlay != 0 && !LoopHandler.howToTextsNeededList[id])
    {
      if (LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_4_3)
      {
        TextMesh textMesh = (TextMesh) textTransform.GetComponent(typeof(TextMesh));
        textMesh.characterSize = 0.06f;
      }
    }
  }

  public void Init()
  {
    this.enabled = true;
    textRenderer.enabled = true;
  }

  void Update()
  {
    if(!bounceDone)
      Bounce();
  }

  public void Clear()
  {
    Destroy(gameObject);
  }

  void OnBecameInvisible()
  {
    if (LoopHandler.devicePlatform != LoopHandler.PLATFORM_DESKTOP)
      Clear();
  }

	void OnTriggerEnter(Collider other)
	{
		if (PlayerHandler.state == PlayerHandler.LIVE && other.CompareTag(StageHandler.COMET_TAG) &&
				LoopHandler.enableHowToPlay != 0 && !LoopHandler.howToTextsNeededList[id])
    {
      Init();
      LoopHandler.needHowToPlayPause = true;
      LoopHandler.howToTextsNeededList[id] = true;
      // For example, id 0 stores the key "howTo1-show", so the PlayerPrefs key is one-based while
      // the list index is zero-based.
      PlayerPrefs.SetInt("howTo" + (id + 1) + "-show", 1);
    }
  }

  private void Bounce()
  {
    t += Time.deltaTime;
    if (t < 1.0f)
    {
      /* bounce animation */
      float p1 = P1_BOUNCE * t;
      float p2 = P2_BOUNCE;
      // The scale is 1 + |cos(2πt + 1.5π)| · 0.5 · (1 − t), which gives two bounces that fade out.
      // At t = 0 the cosine is 0, so the scale is 1. At t = 0.25 it is 1 + 0.5 · 0.75 = 1.375. At
      // t = 0.5 it is 1 + 0.25 = 1.25.
      float tmpScale = Mathf.Cos(p1 + p2) * (MAX_SCALE * (1 - t));
      if (tmpScale < 0)
        tmpScale = -tmpScale;
      tmpScale += 1.0f;
      tmpVec.x = tmpScale;
      tmpVec.y = tmpScale;
      tmpVec.z = 1.0f;
      textTransform.localScale = tmpVec;
    } else
    {
      /* go back to initial scale */
      t = 0;
      tmpVec.x = 1.0f;
      tmpVec.y = 1.0f;
      tmpVec.z = 1.0f;
      textTransform.localScale = tmpVec;
      bounceDone = true;
    }
  }
}
