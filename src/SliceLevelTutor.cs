using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The slices level's tutorial over the screen: a hint text and one hand animation for each sign
/// ("i", "-", "v"), switched by SlicesLevelController.
/// </summary>
public class SliceLevelTutor : MonoBehaviour {
    public GameObject Tutor1Anim;
    public GameObject Tutor2Anim;
    public GameObject Tutor3Anim;
    public Text TextField;
}
