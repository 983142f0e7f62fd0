/*
 * Clicking this object's collider switches to the SandBox scene.
 */
using UnityEngine;

public class GoSandBox : MonoBehaviour
{
	void Start ()
	{
	
	}
	
	void Update ()
	{
	
	}
	
	void OnMouseUpAsButton() {
		CommonFunc.Instance().changeScene("SandBox");
	}

}
