/// <summary>
/// Ten-row brick column layout, where 1 marks an open row, plus damage.
/// </summary>
public class StepBricks
{
	public int damage;

	private int[] cells = new int[10];

	public StepBricks(int[] _cells)
	{
		SetBricks(_cells);
	}

	public void SetBricks(int[] _cells)
	{
		cells = _cells;
	}

	public int[] GetBricks()
	{
		return cells;
	}
}
