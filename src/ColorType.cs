/// <summary>
/// Block colours as Block.colorType holds them: 0 to 4 are the five colours of
/// Main.GetRandomBlock, 5 the stone.
/// </summary>
public class ColorType {
	public const int COLOR_STONE = 5;
}
