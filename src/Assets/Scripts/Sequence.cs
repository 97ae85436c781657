/// <summary>
/// A named animation of an AnimationUVController: the frames of the texture sheet, in the order they are played.
/// </summary>
[System.Serializable]
public class Sequence
{
	public string seqName;
	public int[] order;
}
