/// <summary>
/// Holds an input layout name, which defaults to the Touch layout, and a string array.
/// </summary>
public class Settings
{
    public string inputLayout = InputLayout.Touch.ToString();
    public string[] strings;
}
