/*
 * Tracks whether a foreground element is on screen, using a small state machine driven by
 * visibility callbacks. Init sets BORN and Clear sets DEAD. Each of those also enables the
 * component for exactly one Update, which moves BORN to LIVE or DEAD to NONE and then disables it
 * again.
 */
using UnityEngine;
using System;

[Serializable]
public class FgElementHandler : MonoBehaviour
{
  public static int NONE = -1;
  public static int BORN = 0;
  public static int LIVE = 1;
  public static int DEAD = 2;

  public int eState = NONE;
  public bool isVisible = false;

  public Vector3 originalPos;
  public Vector2 originalScale;

  public void Init()
  {
    eState = BORN;
    isVisible = true;
    this.enabled = true;
  }

  void Update()
  {
    if (eState == BORN)
    {
      eState = LIVE;
      this.enabled = false;
    } else if (eState == LIVE) {
      /* nothing to do */
    } else if (eState == DEAD)
    {
      eState = NONE;
      this.enabled = false;
    }
  }

  public void Clear()
  {
    eState = DEAD;
    isVisible = false;
    // The component is enabled here so that the next Update can finish the move from DEAD to NONE.
    this.enabled = true;
  }

  void OnBecameVisible()
  {  
    if (!isVisible)
      Init();
  }
  
  void OnBecameInvisible()
  {
    if (isVisible)
      Clear();
  }
}
