/// <summary>
/// The field level's grass, stretched across the level camera's width.
/// </summary>
public class GrassUtilLevel : GrassUtil
{
}
