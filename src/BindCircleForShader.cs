/*
 * Each frame maps the value of the Scrollbar on the same object onto the material's _Angle and
 * _Color shader properties.
 */
using UnityEngine;
using UnityEngine.UI;

public class BindCircleForShader : MonoBehaviour {


	[SerializeField]
	private Color start;
	[SerializeField]
	private Color end;
	[SerializeField]
	private Material CircleMaterial;

	private Scrollbar scrollbar { get { return this.GetComponent<Scrollbar>(); } }


	// Update is called once per frame
	void Update () {
		// A value of 0 gives -3.14, 0.5 gives 0, and 1 gives 3.14.
		CircleMaterial.SetFloat ("_Angle", Mathf.Lerp (-3.14f, 3.14f, scrollbar.value));
		CircleMaterial.SetColor ("_Color", Color.Lerp( start, end, scrollbar.value));
	}
}
