using System;

/// <summary>
/// Camera distances MCScroll can switch to; FPSDistance is used while MCScroll.activateFPS is set.
/// </summary>
[Serializable]
public class ToggleDistance
{
    public float FPSDistance;
}
