/// <summary>
/// Состояние всплывающего окна
/// </summary>
public enum PopupStateEnum
{
    /// <summary>
    /// Окно закрыто
    /// </summary>
    Closed,

    /// <summary>
    /// Окно открыто
    /// </summary>
    Open,

    /// <summary>
    /// Окно закрывается
    /// </summary>
    Closing
}
