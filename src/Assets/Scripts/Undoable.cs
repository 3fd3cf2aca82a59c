/// <summary>
/// Two-method contract: implementers can be told to Record and to Undo.
/// </summary>
public interface Undoable
{
    void Record();
    void Undo();
}
