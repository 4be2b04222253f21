/*
 * Each frame drives a radial-filled image from the Scrollbar on the same object, filling it by the
 * scrollbar value and blending its color from start to end.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Scrollbar))]
public class BindCircleForImage : MonoBehaviour {

	[SerializeField]
	private Image CircleImage;


	[SerializeField]
	private Color start;
	[SerializeField]
	private Color end;
	[SerializeField]
	private Color current;


	private Scrollbar scrollbar { get { return this.GetComponent<Scrollbar>(); } }

	/// <summary>
	/// Sets up a 360-degree radial fill starting at the bottom, which fillAmount then drives.
	/// </summary>
	void Start () {
		CircleImage.type = Image.Type.Filled;
		CircleImage.fillMethod = Image.FillMethod.Radial360;
		CircleImage.fillOrigin = (int)Image.Origin360.Bottom;
	
	}
	
	// Update is called once per frame
	void Update () {
		// A value of 0.5 fills half the circle, and the fill never drops below 0.001.
		CircleImage.fillAmount = Mathf.Max(scrollbar.value, 0.001f);
		CircleImage.color = Color.Lerp (start, end, scrollbar.value);
		current = Color.Lerp (start, end, scrollbar.value);
	}
}
