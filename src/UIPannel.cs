using UnityEngine;

/// <summary>
/// Marks the top UI panel of the home scene (lives, coins, bux); HomeSceneController holds it by
/// type only.
/// </summary>
public class UIPannel : MonoBehaviour
{
}
