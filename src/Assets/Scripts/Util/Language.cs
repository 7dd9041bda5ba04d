/// <summary>
/// Four languages, then max, whose value 4 equals their count.
/// </summary>
public enum Language
{
	korean, english, japanese, chinese, max
}
