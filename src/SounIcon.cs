/*
 * Toggles game audio from a button: each click flips both the sound and music mute flags, and the
 * icon shows the sound flag only.
 */
using UnityEngine;
using UnityEngine.UI;

public class SounIcon : MonoBehaviour
{
	public Sprite OnSprite;
	public Sprite OffSprite;
	public Image iconImage;

	// Use this for initialization
	void Start ()
	{
		GetComponent<Button>().onClick.AddListener (OnMouseUp);
		UpdateIcon ();
	}



	private void UpdateIcon()
	{
		if (SoundManager.GetSoundMuted())
		{
			iconImage.sprite = OffSprite;
		}
		else
		{
			iconImage.sprite = OnSprite;
		}
	}

	private void OnMouseUp()
	{
		// The two flags are inverted separately, so if sound and music differ before the click
		// they still differ after it.
		SoundManager.SetSoundMuted (!SoundManager.GetSoundMuted());
		SoundManager.SetMusicMuted (!SoundManager.GetMusicMuted());
		UpdateIcon ();
	}
}
