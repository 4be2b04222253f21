/// <summary>
/// Message published on EventsBus when a circle completes or is lost.
/// </summary>
public class CircleEvent : IEvent {
	public string Type;
	public bool isResource;
	public bool isLost;
}
