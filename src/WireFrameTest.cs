using UnityEngine;

/// <summary>
/// Enables wireframe rendering only while this camera renders.
/// </summary>
public class WireFrameTest : MonoBehaviour
{

    void OnPreRender() {
        GL.wireframe = true;
    }

    void OnPostRender() {
        GL.wireframe = false;
    }
}
