/*
 * Sets up one level block when it loads and wakes it up once it reaches the screen. Awake walks
 * the child objects and removes how-to texts that are not needed. It also picks the leftmost and
 * rightmost children that have a renderer and hides most plain children. Update turns every
 * collected child back on when the leftmost one first becomes visible. IsBlockDone then reports
 * the block as finished once the rightmost child has come into view and left it again.
 */
using UnityEngine;
using System;

[Serializable]
public class BlockHandler : MonoBehaviour
{
  private Renderer firstElement;
  private Renderer lastElement;
  private GameObject[] gameObjects;
  private bool lastElementShowed = false;
  
  void Awake()
  {
    float firstX = transform.position.x;
    float lastX = firstX;
    // The list includes this object's own transform, which the loop skips. Skipped and destroyed
    // entries leave null slots in gameObjects, and Update and Clear step over those slots.
    var gameObjectsList = GetComponentsInChildren(typeof(Transform));
    gameObjects = new GameObject[gameObjectsList.Length];
    for (int i = 0; i < gameObjects.Length; ++i)
    {
      GameObject gameObject = gameObjectsList[i].gameObject;
      if (gameObject == this.gameObject)
        continue;

      HowToTextHandler howToTextHandler = (HowToTextHandler) gameObject.GetComponent(typeof(HowToTextHandler));
      if (howToTextHandler != null)
      {
        // A how-to text is removed when the tutorial is off, or when its id is already marked as
        // shown.
        if (LoopHandler.enableHowToPlay == 0 || LoopHandler.howToTextsNeededList[howToTextHandler.id])
          Destroy(gameObject);
      }
      else
      {
        float gameObjectPos = gameObject.transform.position.x;
        Renderer gameObjectRenderer = gameObject.renderer;
        // The search starts from the block's own x, so a child becomes first only if it sits at or
        // left of the block's origin; ties go to the later child.
        if ((gameObjectPos <= firstX) && gameObjectRenderer != null)
        {
          firstElement = gameObjectRenderer;
          firstX = gameObjectPos;
        } else {
          // A child without its own script that fails either extreme test is deactivated, so
          // middle children start hidden. Scripted children manage their own activation instead.
          MonoBehaviour gameObjectScript = (MonoBehaviour) gameObject.GetComponent(typeof(MonoBehaviour));
          if (gameObjectScript == null)
            gameObject.active = false;
        }
        if ((gameObjectPos >= lastX) && gameObjectRenderer != null)
        {
          lastElement = gameObjectRenderer;
          lastX = gameObjectPos;
        } else {
          MonoBehaviour gameObjectScript = (MonoBehaviour) gameObject.GetComponent(typeof(MonoBehaviour));
          if (gameObjectScript == null)
            gameObject.active = false;
        }
        gameObjects[i] = gameObject;
      }
    }
    firstElement.enabled = true;

    // A scripted first element gets NeedActivationOnAwake(true), which sets needActivation on
    // handlers such as CheckPointHandler and OnStageTextHandler that define that method. A plain
    // element is simply switched on.
    MonoBehaviour firstElementScript = (MonoBehaviour) firstElement.GetComponent(typeof(MonoBehaviour));
    if (firstElementScript != null)
      firstElement.SendMessage("NeedActivationOnAwake", true);
    else
      firstElement.gameObject.active = true;

    lastElement.enabled = true;

    MonoBehaviour lastElementScript = (MonoBehaviour) lastElement.GetComponent(typeof(MonoBehaviour));
    if (lastElementScript != null)
      lastElement.SendMessage("NeedActivationOnAwake", true);
    else
      lastElement.gameObject.active = true;
  }

  void Update()
  {
    if (LoopHandler.gameInPause)
      return;

    // This runs once: clearing firstElement and disabling the component stops any further checks.
    if ((firstElement != null) && firstElement.isVisible)
    {
      for (int i = 0; i < gameObjects.Length; ++i)
      {
        GameObject gameObject = gameObjects[i];
        if (gameObject != null)
          gameObject.active = true;
      }
      this.enabled = false;
      firstElement = null;
    }
  }

  /// <summary>
  /// Clear reveals every remaining child just as Update does, then drops all references. After
  /// that, IsBlockDone returns true.
  /// </summary>
  public void Clear()
  {
    for (int i = 0; i < gameObjects.Length; ++i)
    {
      GameObject gameObject = gameObjects[i];
      if (gameObject != null)
        gameObject.active = true;
    }
    this.enabled = false;
    firstElement = null;
    lastElement = null;
    gameObjects = null;
  }

  /// <summary>
  /// IsBlockDone has two phases and should be polled. The first call that sees the last element
  /// visible records that and still returns false. Once the element is no longer visible, the next
  /// call returns true and clears the reference, so every later call returns true.
  /// </summary>
  public bool IsBlockDone()
  {
    if (lastElement == null)
      return true;

    if (lastElement.isVisible && !lastElementShowed)
    {
      lastElementShowed = true;
      return false;
    } if (!lastElement.isVisible && lastElementShowed)
    {
      lastElement = null;
      return true;
    }
    return false;
  }
}
