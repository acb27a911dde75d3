/// <summary>
/// Animator state names; Dunk, Win and Free take a two-digit number ("Dunk01").
/// </summary>
public static class MyAnimationName
{
    public const string Idle = "Idle";
    public const string Run = "Run";
    public const string Sprint = "Sprint";
    public const string Hit = "Hit";
    public const string IdleWithBallL = "IdleWithBallL";
    public const string IdleWithBallR = "IdleWithBallR";
    public const string RunWithBallL = "RunWithBallL";
    public const string RunWithBallR = "RunWithBallR";
    public const string Dunk = "Dunk";
    public const string Win = "Win";
    public const string Lose = "Lose";
    public const string Free = "Free";
    public const string Fly = "Fly";
}
