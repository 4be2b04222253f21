using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A fruit under a balloon marked with a sign. It rises until its sign is drawn: then the balloon
/// pops and the fruit is sliced half a second later. One that rises past the top is lost.
/// </summary>
public class SliceFruitBaloon : MonoBehaviour {
    public SpriteRenderer BaloonSpriteRenderer;
    public SpriteRenderer SignSpriteRenderer;
    public SpriteRenderer FruitSpriteRenderer;
    public string Sign;
    public bool IsPopped = false;

    private bool _isTutor;
    private float _speed;
    // Seconds to rise from the bottom to the top, by difficulty 0 to 3.
    private List<float> predefinedRiseTime = new List<float>() { 9.0f, 8.0f, 7.0f, 6.0f };

    public void Init(string sign, int difficulty, bool isTutor) {
        Sign = sign;
        _isTutor = isTutor;
        _speed = (SecondLevelSceneHelper.GetLeftTopY() - SecondLevelSceneHelper.RightBottomY()) / predefinedRiseTime[difficulty];

        // An unknown ID keeps the plum.
        string resourceType = "PlumResource";
        switch (SlicesLevelController.Instance().SliceID) {
            case "slice1": resourceType = "CranberryResource"; break;
            case "slice2": resourceType = "CarrotResource"; break;
        }
        FruitSpriteRenderer.sprite = Resources.Load<Sprite>("LevelPopupIcons/" + resourceType);
        SignSpriteRenderer.sprite = Resources.Load<Sprite>("SliceSigns/" + sign);
        StartCoroutine("SmoothMovement");
    }

    private IEnumerator SmoothMovement() {
        while (transform.position.y < SecondLevelSceneHelper.GetLeftTopY()) {
            // A tutor's fruit stops in the middle of the screen and waits for its sign.
            if (!_isTutor || transform.position.y < SecondLevelSceneHelper.GetCenter().y) {
                transform.position = new Vector3(transform.position.x, transform.position.y + _speed * Time.deltaTime);
            }
            yield return null;
        }
        SlicesLevelController.Instance().OnFruitLost();
        Destroy(gameObject);
    }

    public void Pop() {
        if (IsPopped) {
            return;
        }
        IsPopped = true;
        StopCoroutine("SmoothMovement");
        BaloonSpriteRenderer.enabled = false;
        SignSpriteRenderer.enabled = false;
        SlicesLevelController.Instance().OnBaloonPopped(Sign);
        Invoke("Slice", 0.5f);
    }

    private void Slice() {
        if (_isTutor) {
            SlicesLevelController.Instance().OnTutorFruitSliced(Sign);
        }
        else {
            SlicesLevelController.Instance().OnFruitSliced();
        }
        iTween.ScaleTo(FruitSpriteRenderer.gameObject, iTween.Hash("x", 1.2f, "y", 1.2f, "time", 0.2f, "easetype", iTween.EaseType.linear));
        HideAndStop();
        Destroy(gameObject, 0.2f);
    }

    public void HideAndStop() {
        StopCoroutine("SmoothMovement");
        CancelInvoke("Slice");
        iTween.ColorTo(gameObject, iTween.Hash("alpha", 0, "time", 0.2f, "easetype", iTween.EaseType.easeInOutCubic));
    }
}
