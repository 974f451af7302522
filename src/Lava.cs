/*
 * Scrolls the material's main texture by adding speed × deltaTime to its y offset each frame.
 */
using UnityEngine;

public class Lava : MonoBehaviour {

	int matID;
	public Material mat;
	Vector2 offset;
	public float speed = 1;

    void Start () {
		matID = Shader.PropertyToID("_MainTex");
    }
    
    void Update () {
		offset.y += Time.deltaTime * speed;
		mat.SetTextureOffset(matID, offset);
    }
}
