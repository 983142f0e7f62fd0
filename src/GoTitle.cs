/*
 * Clicking this object's collider logs a message and loads the Title scene.
 */
using UnityEngine;

public class GoTitle : MonoBehaviour
{
	void Start ()
	{
	
	}
	
	void Update ()
	{
	}
	
	void OnMouseUpAsButton() {
		CommonFunc.Instance().debugLog("here");
		CommonFunc.Instance().changeScene("Title");
	}
}
