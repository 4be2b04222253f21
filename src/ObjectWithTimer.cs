/*
 * A base countdown with three string states. Activate resumes it after loading, and StartTimer
 * runs a coroutine that drains SecondsLeft and empties the timer image. OnTimerEnded then marks
 * the task completed, and subclasses override these hooks. _timerImage is optional, and every
 * image call skips when it is null.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ObjectWithTimer : MonoBehaviour
{
	public const string EmptyState = "EMPTY";
	public const string WorkingState = "WORKING";
	public const string TaskCompletedState = "COMPLETED";

	protected bool _needToResetTimer;
	protected string CurrentState = EmptyState;

	private float _secondsLeft;
	private float _secondsTotal = 1.7f;
	protected Image _timerImage;

	/// <summary>
	/// Reads and writes are clamped to zero, so a negative remainder never escapes.
	/// </summary>
	public float SecondsLeft
	{
		get
		{
			if (_secondsLeft < 0f)
			{
				return 0f;
			}

			return _secondsLeft;
		}
		set { _secondsLeft = value > 0f ? value : 0f; }
	}

	public float SecondsTotal
	{
		get { return _secondsTotal; }
		set { _secondsTotal = value; }
	}


	public bool NeedToResetTimer
	{
		get { return _needToResetTimer; }
	}

	public virtual string State
	{
		get { return CurrentState; }
		set { CurrentState = value; }
	}

	public void Activate()
	{
		ActivateTimerImage(false);

		if (string.IsNullOrEmpty(CurrentState))
		{
			State = EmptyState;
		}

		if (SecondsLeft > 0.1f)
		{
			StartTimer();
		}
		else
		{
			// An object still working with no time left finished while closed, so it completes
			// with that flag.
			if (CurrentState == WorkingState)
			{
				OnTimerEnded(true);
			}

			// A pending reset restarts a full SecondsTotal countdown and clears the flag.
			if (_needToResetTimer)
			{
				SecondsLeft = _secondsTotal;
				_needToResetTimer = false;
				StartTimer();
			}
		}
	}

	protected virtual void StartTimer()
	{
		State = WorkingState;
		ActivateTimerImage(true);
		StopAllCoroutines();
		StartCoroutine(CalculateTimerProgress(SecondsLeft));
	}

	/// <summary>
	/// Progress advances by deltaTime / SecondsTotal, separately from SecondsLeft. With 1.7 s total
	/// and 0.85 s left, it starts at 0.5 and the image fill at 0.5.
	/// </summary>
	protected IEnumerator CalculateTimerProgress(float secondsLeft)
	{
		var rate = 1.0f / SecondsTotal;
		var percentCompleted = 1.0f - secondsLeft / SecondsTotal;

		while (percentCompleted < 1.0f)
		{
			SecondsLeft -= Time.deltaTime;

			if (SecondsLeft <= 0.1f)
			{
				StopAllCoroutines();
				OnTimerEnded();
			}

			percentCompleted += Time.deltaTime * rate;

			SetTimerImageProgress(percentCompleted);

			yield return 0;
		}
	}

	protected virtual void OnTimerEnded(bool endedWhileWasClosed = false)
	{
		ActivateTimerImage(false);
		State = TaskCompletedState;
		SecondsLeft = 0f;
	}

	private void ActivateTimerImage(bool activate)
	{
		if (_timerImage == null)
		{
			return;
		}

		_timerImage.enabled = activate;
	}

	protected virtual void SetTimerImageProgress(float percentCompleted)
	{
		if (_timerImage == null)
		{
			return;
		}

		_timerImage.fillAmount = 1 - percentCompleted;
	}
}
