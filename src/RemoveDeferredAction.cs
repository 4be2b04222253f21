/// <summary>
/// Carries an EventsBus handler to remove later, as an IDeferredAction whose ActionType is Remove.
/// </summary>
public class RemoveDeferredAction : IDeferredAction
{
    public EventsBus.Handler HandlerToRemove;

    public RemoveDeferredAction(EventsBus.Handler handlerToRemove)
    {
        this.HandlerToRemove = handlerToRemove;
    }

    public DeferredActions ActionType()
    {
        return DeferredActions.Remove;
    }
}
