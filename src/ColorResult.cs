/// <summary>
/// A route tile's colour when the level ends; the default colours nothing.
/// </summary>
public enum ColorResult
{
    @default,
    green,
    red
}
