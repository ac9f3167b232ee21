/*
 * A checkpoint that stays inactive unless the block that owns it sends NeedActivationOnAwake
 * before its Awake runs. The first time it becomes visible, its trigger collider is enabled and
 * its texture starts scrolling. When the comet touches it while the player is alive, it either
 * ends the stage or grants extra time.
 */
using UnityEngine;
using System;

[Serializable]
public class CheckPointHandler : MonoBehaviour
{
  public int timeBonus = 0;
  
  private bool isVisible = false;
  private bool needActivation = false;

  private float texOffset = 0;

  private MeshRenderer checkpointRenderer;
  private BoxCollider checkpointCollider;

  void Awake()
  {
    checkpointRenderer = (MeshRenderer) renderer;
    checkpointCollider = (BoxCollider) collider;
    // The collider is kept off until the checkpoint is first seen, so it cannot be triggered while
    // still off screen.
    checkpointCollider.enabled = false;
    gameObject.active = needActivation;
  }
        
  void NeedActivationOnAwake(bool b)
  {
    needActivation = b;
  }

  public void Init()
  {
    isVisible = true;
    this.enabled = true;
    checkpointCollider.enabled = true;
  }

  void Update()
  {
    if (LoopHandler.gameInPause)
      return;

    // The texture offset grows by 0.25 per second and is not wrapped.
    texOffset += Time.deltaTime * 0.25f;
    checkpointRenderer.material.mainTextureOffset = new Vector2(0, texOffset);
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
    // On desktop the checkpoint stays active after leaving view. On other platforms it is
    // deactivated but not destroyed.
    if (isVisible && (LoopHandler.devicePlatform != LoopHandler.PLATFORM_DESKTOP))
      Clear(false);
  }

  void OnTriggerEnter(Collider other)
	{
		if (PlayerHandler.state == PlayerHandler.LIVE && other.CompareTag(StageHandler.COMET_TAG))
    {
      AudioManager.PlaySoundFX(AudioManager.CHECK_POINT);
      // A timeBonus of 0 marks the final checkpoint and finishes the stage. Any other value adds
      // that many seconds to the checkpoint timer and asks for the bonus text to be shown.
      if (timeBonus == 0)
		    StageHandler.stageDone = true;
      else {
        LoopHandler.needTimeBonusText = timeBonus;
        StageHandler.timerCheckPoint += timeBonus;
      }
    }
	}
}
