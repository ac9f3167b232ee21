/*
 * Tints a button red when it is pressed and restores white after 0.2 seconds. buttonPressed
 * enables the component and sets the pressed state. Update counts the elapsed time, then calls
 * Clear, which disables the component again.
 */
using UnityEngine;
using System;

[Serializable]
public class ButtonStandardHandler : MonoBehaviour
{
  public static int PRESSED = 1;
  public static int RELEASED = 0;
  public static float CHANGECOLOR_TIMER_TTL = 0.2f;

  private Color baseColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
  private Color pressedColor = new Color(1.0f, 0.0f, 0.0f, 1.0f);

  private int state;
  private float changeColorTimer;

  private MeshRenderer buttonRenderer;

  void Awake()
  {
    buttonRenderer = (MeshRenderer) renderer;
  }

  public void Init()
  {
    this.enabled = true;
    changeColorTimer = 0;
    renderer.material.color = pressedColor;
  }

  void Update()
  {
    if (state == PRESSED)
    {
      float dt = Time.deltaTime;
      changeColorTimer += dt;
      // At 60 fps, 0.2 s is about 12 frames of accumulated deltaTime.
      if (changeColorTimer >= CHANGECOLOR_TIMER_TTL)
      {
        Clear();
        state = RELEASED;
      }
    }
  }

  public void buttonPressed()
  {
    Init();
    state = PRESSED;
  }

  public void Clear()
  {
    this.enabled = false;
    changeColorTimer = 0;
    renderer.material.color = baseColor;
  }
}
