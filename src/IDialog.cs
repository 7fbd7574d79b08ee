/// <summary>
/// A panel that ApplicationManager opens and closes.
/// </summary>
public interface IDialog
{
    void EnableHud();
    void DisableHud();
}
