/// <summary>
/// Carries an event to publish later, as an IDeferredAction whose ActionType is Publish.
/// </summary>
public class PublishDeferredAction : IDeferredAction
{
    public IEvent Event;

    public PublishDeferredAction(IEvent @event)
    {
        this.Event = @event;
    }

    public DeferredActions ActionType()
    {
        return DeferredActions.Publish;
    }
}
