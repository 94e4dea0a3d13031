/// <summary>
/// A state parameter name with integer codes for idle, running and dead.
/// </summary>
public static class PlayerAnimationHelper
{
    public const string StateName = "PlayerState";

    public static class StateValue
    {
        public const int Idel = 0;
        public const int Run = 1;
        public const int Died= 2;
    }
}
