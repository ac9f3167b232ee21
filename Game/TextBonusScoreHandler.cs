/*
 * Moves a bonus score text upward each frame and destroys its object once a travel counter reaches
 * MAX_Y_DIST.
 */
using System;
using UnityEngine;

[Serializable]
public class TextBonusScoreHandler : MonoBehaviour
{
    [NonSerialized] public static float MAX_Y_DIST = 12;

    private float distOnY;

    public Transform textTransform;
    private MeshRenderer textRenderer;

    // Use this for initialization
    public virtual void Awake()
    {
        textRenderer = (MeshRenderer)textTransform.renderer;
    }

    public virtual void Start()
    {
    }

    // Update is called once per frame
    public virtual void Update()
    {
        float distMove = Time.deltaTime;

        // Caps the step at 0.0625 so a long frame cannot jump the text far.
        if (distMove > 0.0625f)
            distMove = 0.0625f;

        // The counter grows five times the real rise, so with MAX_Y_DIST at 12 the text rises 2.4
        // units.
        distOnY += distMove * 15;
        Vector3 position = textTransform.position;
        position.y += distMove * 3;
        textTransform.position = position;

        if (distOnY >= MAX_Y_DIST)
            Destroy(gameObject);
    }

    public virtual void Main()
    {
    }
}
