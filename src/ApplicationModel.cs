/// <summary>
/// Values that one scene hands on to the next.
/// </summary>
public static class ApplicationModel
{
    public static string nextScene;
    public static bool showExperienceAd;
}
