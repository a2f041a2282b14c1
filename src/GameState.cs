/// <summary>
/// Base of the states that Game keeps in stateArray. Game calls Start when a state becomes current
/// and End when it is left, BackgroundUpdate on every state every frame, and the other phases on
/// the current state only. Each phase does nothing unless the state overrides it.
/// </summary>
abstract class GameState
{
    public virtual void Start() {}
    public virtual void Update() {}
    public virtual void End() {}
    public virtual void BackgroundUpdate() {}
    public virtual void PreUpdate() {}
    public virtual void PostUpdate() {}
    public virtual void PreLateUpdate() {}
    public virtual void LateUpdate() {}
    public virtual void PostLateUpdate() {}
}
