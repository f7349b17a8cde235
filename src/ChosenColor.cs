/// <summary>
/// Ten named colour choices, numbered 0 (Red) to 9 (Clear).
/// </summary>
public enum ChosenColor
{
	Red = 0,
	Blue = 1,
	Green = 2,
	Yellow = 3,
	Magenta = 4,
	Cyan = 5,
	Black = 6,
	Grey = 7,
	White = 8,
	Clear = 9,
}
