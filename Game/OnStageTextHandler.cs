/*
 * An in-stage text that, like CheckPointHandler, stays inactive unless its block sends
 * NeedActivationOnAwake. On its first appearance it can zoom from 5% to full size. Off screen it
 * is deactivated on platforms other than desktop.
 */
using UnityEngine;
using System;

[Serializable]
public class OnStageTextHandler : MonoBehaviour
{
  public bool zoomEffect = false;
  
  private bool isVisible = false;
  private bool needActivation = false;

  private Transform textTransform;

  void Awake()
  {
    // When zooming is requested, the text starts small (0.05) on x and y and grows to full size
    // later in Update.
    if (zoomEffect)
    {
      textTransform = transform;      
      textTransform.localScale = new Vector3(0.05f, 0.05f, 1.0f);
    }
    gameObject.active = needActivation;
  }

  void NeedActivationOnAwake(bool b)
  {
    needActivation = b;
  }

  public void Init()
  {
    isVisible = true;
    if (zoomEffect)
      this.enabled = true;
  }

  void Update()
  {
    if (LoopHandler.gameInPause)
      return;

    if (zoomEffect)
    {
      // The scale grows by 0.7 per second, so going from 0.05 to 1.0 takes about 1.36 s. Clearing
      // zoomEffect afterwards means a later Init never zooms again.
      float dt = Time.deltaTime * 0.7f;
      textTransform.localScale += new Vector3(dt, dt, 0.0f);
      if (textTransform.localScale.x >= 1.0f)
      {
        textTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        zoomEffect = false;
        this.enabled = false;
      }
    }
  }

  public void Clear(bool needDestroy)
  {
    if (needDestroy)
      Destroy(gameObject);
    else
      gameObject.active = false;
  }

  void OnBecameVisible()
  {  
    if (!isVisible)
      Init();
  }
  
  void OnBecameInvisible()
  {
    if (isVisible && (LoopHandler.devicePlatform != LoopHandler.PLATFORM_DESKTOP))
    {
      // isVisible is reset here, so reappearing calls Init again, and this is only possible while
      // the object is still active.
      isVisible = false;
      Clear(false);
    }
  }
}
