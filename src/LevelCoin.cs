/*
 * A level coin that collects itself as soon as it is enabled. It slides the stock button into
 * view, aims at the button's shown position and tweens along a generated path for one second. When
 * the tween ends it runs the base completion and makes the stock button pulse.
 */
using UnityEngine;

public class LevelCoin : DroppableItem {

	private GameObject _stockButton;
	public Vector3 _initScale;

	void OnEnable()
	{
		Init();
		_stockButton = GameObject.FindGameObjectWithTag("StockButton");
		LevelStockBtn btn = _stockButton.GetComponent<LevelStockBtn>();
		collectPosition = new Vector3(btn.Position.x, btn.Position.y);
		btn.Show();
		_initScale = new Vector3(1.3f, 1.3f);
		Collect();
	}
	
	public override void Collect()
	{
		if(_isCollected)
		{
			return;
		}
		// The flag is set here because this override never calls the base Collect, so a second
		// call returns early.
		_isCollected = true;

		StopAllCoroutines();
		GenerateRandomPath();
		iTween.MoveTo(gameObject, iTween.Hash("path", path, "time", 1f, 
		                                      "easetype", iTween.EaseType.easeInSine, "oncomplete", "OnTweenComplete", 
		                                      "onCompleteTarget", gameObject));
		// The wobble runs alongside the path move from a 1.3 base scale: 1.5×1.1, then 1.1×1.5,
		// then 1.4×1.2, then back to 1.3.
		MakeMagic();
	}

	public void OnTweenComplete()
	{
		base.OnTweenComplete();
		_stockButton.GetComponent<LevelStockBtn>().OnFruitRecieved();
	}

	private void MakeMagic()
	{
		iTween.ScaleTo(gameObject, iTween.Hash("x", _initScale.x + 0.2f, "y", _initScale.y - 0.2f, "time", 0.1f,
		                                       "easetype", iTween.EaseType.easeInSine));
		iTween.ScaleTo(gameObject, iTween.Hash("x", _initScale.x - 0.2f, "y", _initScale.y + 0.2f, "time", 0.1f,
		                                       "easetype", iTween.EaseType.easeInSine, "delay", 0.1f));
		iTween.ScaleTo(gameObject, iTween.Hash("x", _initScale.x + 0.1f, "y", _initScale.y - 0.1f, "time", 0.1f,
		                                       "easetype", iTween.EaseType.easeInSine, "delay", 0.2f));
		iTween.ScaleTo(gameObject, iTween.Hash("x", _initScale.x, "y", _initScale.y, "time", 0.1f, "easetype",
		                                       iTween.EaseType.easeInSine, "delay", 0.3f));
	}
}
