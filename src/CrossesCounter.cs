using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The lost-fruit counter at the top of the lemonade and slices levels: one cross per allowed miss,
/// turned red as fruit is lost.
/// </summary>
public class CrossesCounter : MonoBehaviour
{
	public List<Image> Crosses;
	public Sprite EmptyCross;
	public Sprite LostCross;

	public void LevelStart(Camera camera)
	{
		Vector3 rightTop = camera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height));
		Vector3 leftBottom = camera.ScreenToWorldPoint(Vector3.zero);
		var rt = (RectTransform) transform;
		transform.position = new Vector3((leftBottom.x + rightTop.x) / 2, rightTop.y - rt.rect.height / 2);

		foreach (var cross in Crosses)
		{
			cross.sprite = EmptyCross;
		}
	}

	/// <summary>
	/// The first <paramref name="lost"/> crosses are red; the newest one pops from a larger scale.
	/// </summary>
	public void Show(int lost)
	{
		for (int i = 0; i < Crosses.Count; i++)
		{
			Crosses[i].sprite = i < lost ? LostCross : EmptyCross;
		}

		GameObject newest = Crosses[lost - 1].gameObject;
		newest.transform.localScale = new Vector3(1.5f, 1.5f, 1);
		iTween.ScaleTo(newest, iTween.Hash("x", 1f, "y", 1f, "time", 0.3f, "easetype", iTween.EaseType.easeOutBack));
	}
}
