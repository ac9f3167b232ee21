/*
 * On start, immediately loads the scene at build index 1.
 */
using System;
using UnityEngine;

[Serializable]
public class GameLoader : MonoBehaviour
{
    public virtual void Start()
    {
        Application.LoadLevel(1);
    }

    public virtual void Main()
    {
    }
}
