/*
 * Declares an empty component with no fields, methods or behaviour.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class playVideo : MonoBehaviour
{
    public playVideo()
    {
    }
}
