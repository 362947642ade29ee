/// <summary>
/// Which phase a GameTimer counts: the plan phase or the build phase.
/// </summary>
public enum Countdown
{
    plan,
    @default
}
