/*
 * Event payloads for the level-end flow: one carries the player's continue choice (replay or
 * exit), the other the outcome, attempts and won resources.
 */
using System.Collections.Generic;

namespace Assets.Scripts.levelScene.Events
{
public class ContinueClickedEvent : IEvent
    {
        public bool Replay;
        public bool Exit;
    }

public class ShowPopupEvent : IEvent
{
    public int LevelId { get; set; }
    public int RecourcesCount {get;set;}
    public int AttepmsLeft { get; set; }
    public bool Win;
    public bool Lost;
    public bool Flawless;
    public Dictionary<string, int> WonResources;
}
}
