namespace Dalledex.Raid
{
	/// <summary>
	/// Render layer numbers: OBJ2D is the 2D/UI layer (Unity's layer 5) the NGUI camera draws.
	/// </summary>
	public enum render_layer
	{
		OBJ2D = 5,
	}
}
