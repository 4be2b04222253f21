/*
 * Empty component: Start and Update are defined but do nothing.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class VHSColor : MonoBehaviour 
{

	void Start () 
	{
	
	}

	void Update () 
	{
	
	}
}
