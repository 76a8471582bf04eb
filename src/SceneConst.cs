/// <summary>
/// The roots that ViewController shows; each value is the key of its master row.
/// </summary>
public static class SceneConst
{
    public enum RootName
    {
        TITLE,
        HOME
    }
}
