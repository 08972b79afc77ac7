/*
 * On Start, looks up the shader named shaderName and assigns it to every material on this object's
 * Renderer.
 */
using UnityEngine;

public class ReplaceShader : MonoBehaviour {
    public string shaderName;
	// Use this for initialization
	void Start () {
        Renderer renderer = GetComponent<Renderer>();
        var shader = Shader.Find(shaderName);
        foreach(var material in renderer.materials)
        {
            material.shader = shader;
        }
	}
}
