/// <summary>
/// Defines the game event kinds and GameEvent, which pairs one kind with up to two untyped
/// arguments.
/// </summary>
public enum GameEventType
{
    WaveStart,

    XJumpStart,
    YJumpStart,
    XJumpKill,
    YJumpKill,
    YFail,

    GameEndByDestroyCar,
    GameEndByHpZero,
    GameEnd,
    GameQuit,
    GameEndStoryChat
}

public class GameEvent
{
    public GameEventType type;
    /// <summary>
    /// Always two slots; an argument that is not passed stays null.
    /// </summary>
    public object[] args = new object[2];

    public GameEvent(GameEventType type, object arg0 = null, object arg1 = null)
    {
        this.type = type;
        args[0] = arg0;
        args[1] = arg1;
    }
}
