namespace Assets.Scripts.levelScene.Controllers
{
    /// <summary>
    /// A circle's size state, as CircleScript.SpriteState counts it.
    /// </summary>
    public enum FruitiStates
    {
        Smallest,
        Middle,
        Strongest
    }
}
