using UnityEngine;

/// <summary>
/// Sets the engine's frame-rate cap once from frameRateTarget on Awake.
/// </summary>
public class targetFrameRate : MonoBehaviour {
    public int frameRateTarget;
    void Awake()
    {
        Application.targetFrameRate = frameRateTarget;
    }
}
