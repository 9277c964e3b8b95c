/// <summary>
/// A touch point in screen pixels.
/// </summary>
public class Finger {
	public float x;
	public float y;
}
