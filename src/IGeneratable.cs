/// <summary>
/// Implemented by spawned items that want to know when RandomItemGenerator has created them.
/// </summary>
public interface IGeneratable
{
    void OnGenerated();
}
