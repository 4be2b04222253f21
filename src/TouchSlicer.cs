using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Slices while the pointer is held during a lemonade round: each frame, every bubble on the stroke
/// from the last pointer position to the current one is popped once, with the stroke's direction.
/// </summary>
public class TouchSlicer : MonoBehaviour
{
	public Camera Camera;

	// The stroke is probed every STEP world units, so a fast swipe still meets the bubbles it crosses.
	private const float STEP = 0.2f;

	private bool _isSlicing;
	private bool _isSwiping;
	private Vector3 _lastPosition;

	public void LevelStart()
	{
		_isSlicing = true;
		_isSwiping = false;
	}

	public void LevelEnd()
	{
		_isSlicing = false;
	}

	void Update()
	{
		if (!_isSlicing || !Input.GetMouseButton(0))
		{
			_isSwiping = false;
			return;
		}

		Vector3 position = Camera.ScreenToWorldPoint(Input.mousePosition);
		position.z = 0;
		// A new touch starts its stroke where it lands, so a tap pops what it touches.
		if (!_isSwiping)
		{
			_lastPosition = position;
			_isSwiping = true;
		}

		Vector3 direction = position - _lastPosition;
		float distance = direction.magnitude;
		var crossed = new List<Collider2D>();
		for (float d = 0; d <= distance; d += STEP)
		{
			Collider2D hit = Physics2D.OverlapPoint(_lastPosition + direction.normalized * d);
			if (hit && !crossed.Contains(hit))
			{
				crossed.Add(hit);
			}
		}

		foreach (var hit in crossed)
		{
			// The tied bubble is a LemonadeFruitBubble too.
			var fruitBubble = hit.GetComponent<LemonadeFruitBubble>();
			if (fruitBubble)
			{
				fruitBubble.Pop(direction, distance);
			}
			var bombBubble = hit.GetComponent<LemonadeBombBubble>();
			if (bombBubble)
			{
				bombBubble.Pop(direction, distance);
			}
		}
		_lastPosition = position;
	}
}
