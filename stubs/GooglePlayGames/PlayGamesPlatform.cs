// Stands in for Google Play Games, plain: activating it changes nothing, so Social sign-in stays not signed in.
namespace GooglePlayGames
{
    public static class PlayGamesPlatform
    {
        public static void Activate() { }
    }
}
