/// <summary>
/// In the order of GameManager.CameraPos and moveButtons.
/// </summary>
public enum CameraPosition
{
    Left,
    Center,
    Right
}
