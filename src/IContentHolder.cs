/// <summary>
/// A shop window content: how many elements it holds and whether it is paged with the horizontal
/// controls.
/// </summary>
public interface IContentHolder
{
    int GetItemsCount();
    bool IsShowHorizontalControlls();
}
