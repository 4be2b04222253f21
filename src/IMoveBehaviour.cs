using UnityEngine;

/// <summary>
/// A way a man walks about the scene; BaseMoveBehaviour and its subclasses implement it.
/// </summary>
public interface IMoveBehaviour
{
	void InitBehaviour (GameObject manGameObject, GameObject manSprite, float moveSpeed);
}
