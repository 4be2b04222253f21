/*
 * Event payload of flags for a level's outcome: won, lost, exit or replay.
 */
using Assets.Scripts.levelScene.Events;

public class LevelEvent : IEvent
{
    public bool LevelWon;
    public bool LevelLost;
    public bool Exit;
    public bool Replay;
}
