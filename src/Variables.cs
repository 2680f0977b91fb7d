/// <summary>
/// State that outlives a scene reload.
/// </summary>
public static class Variables
{
    public static bool StartGameDirectly;
}
