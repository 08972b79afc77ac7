/*
 * Pressing K sets the cached UITexture material's _SecTex to tex and its _Blend to 1.
 */
using UnityEngine;

public class TempBlendTeste : MonoBehaviour {

    UITexture main;
    public Texture2D tex;

	void Start () {
        main = GetComponent<UITexture>();
        

        
	}
	
	void Update () {
        if (Input.GetKeyDown(KeyCode.K))
        {
            main.material.SetTexture("_SecTex", tex);
            main.material.SetFloat("_Blend", 1);
        }
            
	}

}
