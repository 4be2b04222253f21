/*
 * Adds a per-finger start position and the time spent in the current phase to Unity's touch input,
 * kept in a static dictionary keyed by finger id. ForeachTouch and Touches both go through
 * ProcessTouches, which updates those records only on the first call in a frame, so repeated calls
 * in one frame share data without adding deltaTime twice. Each touch reaches the caller as a
 * TouchInfo snapshot.
 */
using UnityEngine;

public static class InputUtils
{
    public class TouchInfo
    {
        public Vector2 Position;
        public TouchPhase Phase;
        public int FingerId;
        public Vector2 DeltaPosition;

        public Vector2 StartPosition;
        public float PhaseTime;

        public TouchInfo(Vector2 position, TouchPhase phase, int fingerId, Vector2 deltaPosition,
            Vector2 startPosition, float phaseTime)
        {
            Position = position;
            Phase = phase;
            FingerId = fingerId;
            DeltaPosition = deltaPosition;
            StartPosition = startPosition;
            PhaseTime = phaseTime;
        }

        public TouchInfo(Touch touch, TouchAdditional additional) : this(touch.position, touch.phase, touch.fingerId,
            touch.deltaPosition, additional.StartPosition, additional.PhaseTime)
        {
        }

        public float Distance
        {
            get { return Vector2.Distance(StartPosition, Position); }
        }

        /// <summary>
        /// Degrees from the start position, in (-180, 180]; a purely vertical move gives ±90
        /// directly, and no movement at all gives -90.
        /// </summary>
        public float Angle
        {
            get
            {
                float dx = Position.x - StartPosition.x;
                float dy = Position.y - StartPosition.y;
                if (dx == 0)
                {
                    return dy > 0 ? 90 : -90;
                }

                return Mathf.Atan2(dy, dx)*Mathf.Rad2Deg;
            }
        }

        public Vector2 TotalDeltaPosition
        {
            get { return Position - StartPosition; }
        }

        /// <summary>
        /// Angles of exactly ±45 or ±135 match no range and fall through to Left, e.g. 45 gives
        /// Left while 60 gives Top.
        /// </summary>
        public TouchDirection Direction
        {
            get
            {
                var angle = Angle;
                if (angle > -45 && angle < 45)
                    return TouchDirection.Right;

                if (angle > 45 && angle < 135)
                    return TouchDirection.Top;

                if (angle < -45 && angle > -135)
                    return TouchDirection.Bottom;

                return TouchDirection.Left;
            }
        }
    }

    public class TouchAdditional
    {
        public Vector2 StartPosition;
        public float PhaseTime;

        /// <summary>
        /// Phase seen on the previous update, compared with the new one to decide whether PhaseTime
        /// grows or restarts.
        /// </summary>
        public TouchPhase LastPhase;
    }

    private static int _lastFrameCount;
    private static readonly System.Collections.Generic.Dictionary<int, TouchAdditional> _touchAdditionals =
        new System.Collections.Generic.Dictionary<int, TouchAdditional>();

    public enum TouchDirection
    {
        Left,
        Right,
        Top,
        Bottom,
    }

    /// <summary>
    /// Entries are created on first sight and never removed, and a finger first seen in a phase
    /// other than Began keeps a zero start position. PhaseTime restarts on Began or any phase
    /// change and otherwise adds the frame's deltaTime, so Began then three Moved frames of 0.02 s
    /// give 0, 0, 0.02, 0.04.
    /// </summary>
    private static void ProcessTouchAdditionals(int fingerId, TouchPhase phase, Vector2 position)
    {
        if (!_touchAdditionals.ContainsKey(fingerId))
            _touchAdditionals.Add(fingerId, new TouchAdditional());

        if (phase == TouchPhase.Began)
        {
            _touchAdditionals[fingerId].StartPosition = position;
            _touchAdditionals[fingerId].LastPhase = phase;
            _touchAdditionals[fingerId].PhaseTime = 0;
        }
        else if (phase == _touchAdditionals[fingerId].LastPhase)
        {
            _touchAdditionals[fingerId].PhaseTime += Time.deltaTime;
        }
        else
        {
            _touchAdditionals[fingerId].LastPhase = phase;
            _touchAdditionals[fingerId].PhaseTime = 0;
        }
    }

    private static void ProcessTouches(OnTouch onTouch)
    {
        foreach (var touch in Input.touches)
        {
            // The frame counter is set only after the loop, so every touch in the first call of a
            // frame gets updated.
            if (_lastFrameCount != Time.frameCount)
                ProcessTouchAdditionals(touch.fingerId, touch.phase, touch.position);

            onTouch(new TouchInfo(touch, _touchAdditionals[touch.fingerId]));
        }

        _lastFrameCount = Time.frameCount;
    }

    public delegate void OnTouch(TouchInfo touch);

    public static void ForeachTouch(OnTouch onTouch)
    {
        ProcessTouches(onTouch);
    }

    public static TouchInfo[] Touches()
    {
        var result = new System.Collections.Generic.List<TouchInfo>();
        // The list's Add serves as the callback that collects each snapshot.
        ForeachTouch(result.Add);
        return result.ToArray();
    }
}
