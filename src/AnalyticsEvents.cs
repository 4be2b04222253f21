/// <summary>
/// Parts of the GameAnalytics design event ids. Callers join them, and the numbers they add, into
/// "Category:Action:Value" ids, e.g. BUX_SPENT + TO_DOUBLE gives "BuxSpent:ToDouble".
/// </summary>
public static class AnalyticsEvents
{
    /// <summary>
    /// A category prefix ending in a colon, completed by the two parts below, e.g. VIRAL +
    /// CLICK_RATE gives "Viral:ClickRate".
    /// </summary>
    public const string VIRAL = "Viral:";
    public const string CLICK_RATE = "ClickRate";
    public const string SHARED_NEW_RES = "SharedNewResource";

    /// <summary>
    /// Prefix for the purchase parts below, e.g. SHOP + BUY_55BUX gives "Shop:Buy55Bux".
    /// </summary>
    public const string SHOP = "Shop:";
    public const string BUY_10BUX = "Buy10Bux";
    public const string BUY_55BUX = "Buy55Bux";
    public const string BUY_120BUX = "Buy120Bux";
    public const string BUY_150BUX = "Buy150Bux";
    public const string BUY_700BUX = "Buy700Bux";
    public const string BUY_FLOUR = "BuyFlour";
    public const string BUY_STARTING_PACK = "BuyStartingPack";

    /// <summary>
    /// Both prefixes end in a colon and the TO_ parts below have none, so either prefix can take
    /// one, e.g. "AdClicked:ToGetSun".
    /// </summary>
    public const string AD_CLICKED = "AdClicked:";
    public const string BUX_SPENT = "BuxSpent:";
    public const string TO_GET_RESOURCE = "ToGetResource";
    public const string TO_GET_SUN = "ToGetSun";
    public const string TO_DOUBLE = "ToDouble";
    public const string TO_DOUBLE_FAIR = "ToDoubleFair";
    public const string TO_BUY_BUILDING = "ToBuyBuilding";
    public const string TO_BUY_VEHICLE = "ToBuyVehicle";

    public const string GAME_ENDED = "GameEnded:";
    public const string SUNS = "Suns:";
    /// <summary>
    /// These already hold category and action and end in a colon, so only the value is added, e.g.
    /// LEVEL_WON + 3 gives "Level:Won:3".
    /// </summary>
    public const string LEVEL_WON = "Level:Won:";
    public const string LEVEL_FAILED = "Level:Failed:";
    public const string RATING_REACHED = "Rating:Reached:";
    public const string FRUIT_OPENED = "Fruit:Opened:";
    public const string BUILDING__OPENED = "Building:Opened:";
    public const string TRANSPORT_OPENED = "Transport:Opened:";

    // Lemonade level: after the level kind (TIED_LEVEL, BOMB_LEVEL or the lemonade id).
    public const string TIED_LEVEL = "TiedLevel";
    public const string BOMB_LEVEL = "BombLevel";
    /// <summary>
    /// Starts with a colon because it follows the level kind directly: TIED_LEVEL + LEMONADES_WON +
    /// 3 gives "TiedLevel:Won:3".
    /// </summary>
    public const string LEMONADES_WON = ":Won:";
    /// <summary>
    /// The three lost parts are the same string, so only the kind before them tells the ids apart.
    /// </summary>
    public const string LEMONADES_LEVEL_LOST = ":Lost";
    public const string TIED_LEVEL_LOST = ":Lost";
    public const string BOMB_LEVEL_LOST = ":Lost";
    public const string LEMONADES_TUTORIAL_STARTED = "LemonadesTutorial:Started";
    public const string LEMONADES_TUTORIAL_WON = "LemonadesTutorial:Won:";
    /// <summary>
    /// The lost tutorial ids end without a colon, so unlike the won ones nothing is added after
    /// them.
    /// </summary>
    public const string LEMONADES_TUTORIAL_LOST = "LemonadesTutorial:Lost";
    public const string TIED_TUTORIAL_WON = "TiedTutorial:Won:";
    public const string TIED_TUTORIAL_LOST = "TiedTutorial:Lost";

    public const string SLICES_WON = "Slices:Won:";
    /// <summary>
    /// Unlike SLICES_TUTORIAL_LOST, this ends in a colon, so a lost slices level takes a value too.
    /// </summary>
    public const string SLICES_LOST = "Slices:Lost:";
    public const string SLICES_TUTORIAL_WON = "SlicesTutorial:Won:";
    public const string SLICES_TUTORIAL_LOST = "SlicesTutorial:Lost";
}
