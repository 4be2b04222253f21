using UnityEngine;

/// <summary>
/// The lemonade level's first-round tutor over the screen: a hint to wait for the fruit to ripen,
/// the hand that shows the swipe, and the explanation after the first slice. LemonadeLevelController
/// and LemonadeFruit switch them.
/// </summary>
public class OnLevelTutor : MonoBehaviour
{
    public GameObject Anim;
    public GameObject Explanation;
    public GameObject Wait;
}
