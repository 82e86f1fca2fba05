/*
 * Pushes the same global shader values every frame, in the editor as well as in play mode, because
 * of ExecuteInEditMode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ShaderManager : MonoBehaviour
{
	public static float Curvature = 0.0003f;

    void Start()
    {

    }

    void Update()
    {
        // In play mode the curvature comes from the public static Curvature, which other code may
        // change at runtime; in the editor it stays at 0.0003.
        if (Application.isPlaying)
        {
            Shader.SetGlobalFloat("_Dist", 0.03f);
            Shader.SetGlobalVector("_NearCurve", new Vector4(0, 10000, 10000, 0));
            Shader.SetGlobalVector("_FarCurve", new Vector4(0, -10000000, 10020.3f, 0));
            Shader.SetGlobalFloat("_Curvature", ShaderManager.Curvature);
		}
        else
        {
            Shader.SetGlobalFloat("_Dist", 0.03f);
            Shader.SetGlobalVector("_NearCurve", new Vector4(0, 10000, 10000, 0));
            Shader.SetGlobalVector("_FarCurve", new Vector4(0, -10000000, 10020.3f, 0));
            Shader.SetGlobalFloat("_Curvature", 0.0003f);
        }
    }
}
