/// <summary>
/// One row of adventure_level.csv.
/// </summary>
public class Adventure_level
{
	/// <summary>
	/// CSVReader.Read keeps every cell as a string under its heading, so each numeric field here
	/// has to be parsed from such a row before it is set.
	/// </summary>
	public int LEVEL;
	public float SPEED;
	public int RANGE;

	public int B_EASY;
	public int B_MIDDLE;
	public int B_HARD;
	public int B_DAMAGE;

	public int CE_DISTANCE;
	public int CE_EASY;
	public int CE_MIDDLE;
	public int CE_HARD;
	public int CE_DAMAGE;

	public float LE_TIME;
	public int LE_CHANCE;
	public float LE_SPEED;
	public int LE_DAMAGE;

	public int P_HEART;
	public int P_LEAF;
	public int LEVELUP_DISTANCE;
}
