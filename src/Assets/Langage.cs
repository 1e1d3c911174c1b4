/// <summary>
/// A language setting with a single value, JP, equal to zero.
/// </summary>
public enum Langage {
	JP = 0
}
