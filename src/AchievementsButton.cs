using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Signs the player in to the games service; shows LoggedInSprite once signed in.
/// </summary>
public class AchievementsButton : MonoBehaviour
{
    public Image ButtonImage;
    public Sprite LoggedInSprite;

    public void SetLoggedInSprite()
    {
        ButtonImage.sprite = LoggedInSprite;
    }

    public void OnClicked()
    {
        Social.localUser.Authenticate((bool success) =>
        {
            HomeSceneController.IsUserLoggedIn = success;
            if (success)
            {
                SetLoggedInSprite();
            }
        });
    }
}
