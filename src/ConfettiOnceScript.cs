/*
 * Confetti variant that turns itself off once it reaches the bottom.
 */
using UnityEngine;

public class ConfettiOnceScript : ConfettiScript 
{
	protected override void onBottomReached()
	{
		TurnOff();
	}
}
