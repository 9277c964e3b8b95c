/// <summary>
/// A board cell. Main passes the column first and the row second, so row holds the column and col
/// the row.
/// </summary>
public class Index {
	public int row;
	public int col;

	public Index(int row, int col) {
		this.row = row;
		this.col = col;
	}
}
