/// <summary>
/// Six ad placements: top or bottom, each left, center or right.
/// </summary>
public enum AdPosition
{
	topLeft, topCenter, topRight, bottomLeft, bottomCenter, bottomRight
}
