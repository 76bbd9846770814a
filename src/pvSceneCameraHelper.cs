/*
 * Before each cull, also in the editor, this camera's camera-to-world and world-to-camera matrices
 * are published as global shader matrices.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
[ExecuteInEditMode]
public class pvSceneCameraHelper : MonoBehaviour
{
    public virtual void OnPreCull()
    {
        Shader.SetGlobalMatrix("_Camera2World", camera.cameraToWorldMatrix);
        Shader.SetGlobalMatrix("_World2Camera", camera.worldToCameraMatrix);
    }

    public virtual void Main()
    {}

}
