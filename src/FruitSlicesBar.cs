/*
 * Slides a bar of three juice bags in from the left screen edge when a bag receives fruit, and
 * slides it back out 2.5 seconds later. LevelStart must run first, because it computes the shown
 * and hidden positions from the camera's world-space screen corners. Show then forwards the bag
 * state to one of the three SlicesBagInBar children.
 */
using UnityEngine;
using System.Collections;

public class FruitSlicesBar : MonoBehaviour {
    private float _height;
    private float _width;
    private Vector3 _rightTopWordPos;
    private Vector3 _leftBottomWordPos;
    public Vector3 _initScale;
    private Vector3 ShownPosition;
    private Vector3 _hiddenPosition;
    public SlicesBagInBar Bag1;
    public SlicesBagInBar Bag2;
    public SlicesBagInBar Bag3;
    public Vector3 Position {
        get {
            return ShownPosition;
        }
    }
    void Awake() {
        RectTransform rectTransform = (RectTransform)this.transform;
        _height = rectTransform.rect.height;
        _width = rectTransform.rect.width;
        _initScale = gameObject.transform.localScale;
    }

    public void LevelStart(Camera camera) {
        _rightTopWordPos = camera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height));
        _leftBottomWordPos = camera.ScreenToWorldPoint(Vector3.zero);
        
        // The shown position puts the bar's centre half its width right of the left edge, flush
        // with the top-left corner. The hidden position puts it half a width left of the edge,
        // fully off screen.
        ShownPosition = new Vector3(_leftBottomWordPos.x + _width / 2, _rightTopWordPos.y - _height/2);
        _hiddenPosition = new Vector3(_leftBottomWordPos.x - _width/2, _rightTopWordPos.y - _height / 2);
        
        // The bar starts each level hidden.
        transform.position = _hiddenPosition;

        Bag1.LevelEnd();
        Bag2.LevelEnd();
        Bag3.LevelEnd();
    }

    public void Show(int bagId, int state) {
        // Cancelling pending invokes restarts the hide timer, so slices that come within 2.5 s of
        // each other keep the bar visible.
        CancelInvoke();
        iTween.MoveTo(gameObject, iTween.Hash("x", ShownPosition.x, "time", 0.3f, "easetype", iTween.EaseType.linear));
        switch (bagId) {
            case 1: Bag1.JuiceRecieved(state); break;
            case 2: Bag2.JuiceRecieved(state); break;
            case 3: Bag3.JuiceRecieved(state); break;
            // Bag ids outside 1 to 3 still move the bar in, but no bag changes.
            default: break;
        }
        Invoke("Hide", 2.5f);
    }

    private void Hide() {
        iTween.MoveTo(gameObject, iTween.Hash("x", _hiddenPosition.x, "time", 0.3f, "easetype", iTween.EaseType.linear));
    }

    public void LevelEnd() {
        Hide();
        Bag1.LevelEnd();
        Bag2.LevelEnd();
        Bag3.LevelEnd();
    }

    public Vector3 GetBagPosition(int bagId) {
        switch (bagId) {
            case 1: return Bag1.transform.position;
            case 2: return Bag2.transform.position;
            case 3: return Bag3.transform.position;
            // An unknown bag id returns the origin.
            default: return new Vector3();
        }
    }
}
