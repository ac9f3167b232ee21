/*
 * Moves an arrow back and forth along x within 0.25 units of its starting position. It drifts
 * slowly one way at 1 unit per second, then snaps back at 4 units per second. slideDir 0 drifts
 * left first and any other value mirrors this; despite their names, the two states only mark the
 * slow phase and the fast phase. For example, with slideDir 0 the arrow goes from +0.25 to −0.25
 * in 0.5 s and returns in 0.125 s.
 */
using UnityEngine;
using System;

[Serializable]
public class ButtonArrowHandler : MonoBehaviour
{
  public static int SLIDE_LEFT = 0;
  public static int SLIDE_RIGHT = 1;

  private int slideAnimState = SLIDE_LEFT;
  public int slideDir;
  public float eXPos;

  private Transform eTransform;

  void Awake()
  {
    eTransform = transform;
    // The rest position is captured once in Awake, and all limits are measured from it.
    eXPos = eTransform.position.x;
  }

  public void Init()
  {
    this.enabled = true;
  }

  void Update()
  {
    float dt = Time.deltaTime;
    float limitPos = 0;
    Vector3 pos = eTransform.position;

    if (slideAnimState == SLIDE_LEFT)
    {
      if (slideDir == 0)
      {
        limitPos = eXPos - 0.25f;
        pos.x = pos.x - dt;
        if (pos.x <= limitPos)
        {
          pos.x = limitPos;
          slideAnimState = SLIDE_RIGHT;
        }
      } else
      {
        limitPos = eXPos + 0.25f;
        pos.x = pos.x + dt;
        if (pos.x >= limitPos)
        {
          pos.x = limitPos;
          slideAnimState = SLIDE_RIGHT;
        }
      }
      eTransform.position = pos;
    } else if (slideAnimState == SLIDE_RIGHT)
    {
      if (slideDir == 0)
      {
        limitPos = eXPos + 0.25f;
        pos.x = pos.x + dt * 4;
        if (pos.x >= limitPos)
        {
          pos.x = limitPos;
          slideAnimState = SLIDE_LEFT;
        }
      } else
      {
        limitPos = eXPos - 0.25f;
        pos.x = pos.x - dt * 4;
        if (pos.x <= limitPos)
        {
          pos.x = limitPos;
          slideAnimState = SLIDE_LEFT;
        }
      }
      eTransform.position = pos;
    }
  }

  /// <summary>
  /// Clear parks the arrow at the far end of its slow phase. After Init, the next Update passes the
  /// limit at once and starts the fast return.
  /// </summary>
  public void Clear()
  {
    this.enabled = false;
    slideAnimState = SLIDE_LEFT;
    Vector3 pos = eTransform.position;
    if (slideDir == 0)
      pos.x = eXPos - 0.25f;
    else
      pos.x = eXPos + 0.25f;
    eTransform.position = pos;
  }
}
