/// <summary>
/// Adds no members; only its type sets this RendererHolder apart.
/// </summary>
public class CarToneRenderer : RendererHolder {
	
}
