/*
 * Shows the pies-sold count and the current league place, with a heart sprite and text styling
 * chosen by bakery grade, and pulses each field when its value changes. Awake subscribes to
 * PiesUpdateEvent, fills both texts and applies the grade styling. Each event refreshes the texts
 * either at once or after a one-second delay. The displayed text doubles as the previous value: a
 * mismatch with the new value is what triggers the animations. Clicking opens the ratings popup
 * once the tutorial has reached step 10.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BakeryRatingUIScript : MonoBehaviour
{
    public Text PiesText;
    public Text CurrentLevelText;
    public Button RatingButton;

    public List<Sprite> HearSprites;
    public Image Heart;

    /// <summary>
    /// Cache filled lazily by Instance() from the first matching object in the scene.
    /// </summary>
    public static BakeryRatingUIScript _instance;

    /// <summary>
    /// Resting scale, captured in Awake before any tween, so AnimNewRating always returns to the
    /// original size.
    /// </summary>
    Vector3 _initScale;

    public static BakeryRatingUIScript Instance()
    {
        if (!_instance)
        {
            _instance = FindObjectOfType<BakeryRatingUIScript>();
        }

        return _instance;
    }

    void Awake()
    {
        _initScale = gameObject.transform.localScale;
        EventsBus.AddEventListener(typeof(PiesUpdateEvent), OnPiesSoldCountUpdated);
        UpdatePiesSoldCount();
        UpdateGradePlace();
        // Called with a null event to apply the heart sprite and grade styling on startup and to
        // schedule the delayed refresh.
        OnPiesSoldCountUpdated(null);
        RatingButton.onClick.AddListener(OnClicked);
    }

    public void OnPiesSoldCountUpdated(IEvent e)
    {
        int placeUpdated = BakeryRatingController.Instance().GetCurrentLeaguePlace();
        if (placeUpdated.ToString() != CurrentLevelText.text)
        {
            // When the place has changed to 1, 3, 5 or 7, the texts update at once. Other places
            // wait for the delayed Invoke below, which also runs again after an immediate update;
            // by then the text matches, so nothing animates a second time.
            if ( placeUpdated == 1 || placeUpdated == 3 || placeUpdated == 5 || placeUpdated == 7 )
            {
                UpdatePiesSoldCount();
                UpdateGradePlace();
                
            }
        }

        // Invoke finds the methods by their string names, so renaming either method stops these
        // delayed updates without a compile error.
        Invoke("UpdatePiesSoldCount", 1.0f);
        Invoke("UpdateGradePlace", 1.0f);

        // Grades are 1-based: grade 1 uses sprite index 0, so the list needs at least as many
        // sprites as the highest grade.
        Heart.sprite = HearSprites[SaveLoadController.GetBakeryGrade() - 1];

        if (SaveLoadController.GetBakeryGrade() > 2)
        {
            CurrentLevelText.color = new Color32(255, 0, 0, 255);
        }

        if (SaveLoadController.GetBakeryGrade() == 5)
        {
            // The two-argument Vector3 keeps x, sets y to 0.9 and sets z to 0.
            CurrentLevelText.gameObject.transform.localPosition = new Vector3(CurrentLevelText.gameObject.transform.localPosition.x, 0.9f);
        }
    }

    private void UpdateGradePlace()
    {
        string oldRating = CurrentLevelText.text;
        if ( oldRating != BakeryRatingController.Instance().GetCurrentLeaguePlace().ToString() )
        {
            AnimNewRating();
        }

        CurrentLevelText.text = BakeryRatingController.Instance().GetCurrentLeaguePlace().ToString();
    }

    private void UpdatePiesSoldCount()
    {
        int piesSold = SaveLoadController.GetPiesSoldCount();
        if (PiesText.text != piesSold.ToString())
        {
            // Absolute scale targets: the text grows to 0.05 and settles at 0.03 after 0.2 s,
            // which assumes 0.03 is its resting scale.
            iTween.ScaleTo(PiesText.gameObject, iTween.Hash("x", 0.05f, "y", 0.05f, "time", 0.2f, "easetype", iTween.EaseType.easeOutElastic));
            iTween.ScaleTo(PiesText.gameObject, iTween.Hash("x", 0.03f, "y", 0.03f, "delay", 0.2f, "time", 0.2f, "easetype", iTween.EaseType.easeOutElastic));

        }

        PiesText.text = piesSold.ToString();
    }

    public void OnClicked()
    {
        if (TutorialController.GetTutorialStep() < 10)
        {
            return;
        }

        BakeriesRatingPopup.Instance().Show();
    }


    public void AnimNewRating()
    {
        // Four chained 0.1 s tweens, started at delays 0, 0.1, 0.2 and 0.3 s: +0.2, then -0.2,
        // then +0.1, then back to the initial scale, giving a 0.4 s wobble.
        iTween.ScaleTo(gameObject, iTween.Hash("x", _initScale.x + 0.2f,
                                               "y", _initScale.y + 0.2f,
                                                    "time", 0.1f,
                                                    "easetype", iTween.EaseType.easeOutElastic));

        iTween.ScaleTo(gameObject, iTween.Hash("x", _initScale.x - 0.2f,
                                               "y", _initScale.y - 0.2f,
                                            "time", 0.1f,
                                            "easetype", iTween.EaseType.easeOutElastic,
                                            "delay", 0.1f));

        iTween.ScaleTo(gameObject, iTween.Hash("x", _initScale.x + 0.1f,
                                               "y", _initScale.y + 0.1f,
                                                    "time", 0.1f,
                                                    "easetype", iTween.EaseType.easeOutElastic,
                                                    "delay", 0.2f));

        iTween.ScaleTo(gameObject, iTween.Hash("x", _initScale.x,
                                                "y", _initScale.y,
                                            "time", 0.1f,
                                            "easetype", iTween.EaseType.easeOutElastic,
                                            "delay", 0.30f));
    }
}
