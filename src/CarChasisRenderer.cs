/// <summary>
/// Adds no members; its type alone distinguishes this RendererHolder.
/// </summary>
public class CarChasisRenderer : RendererHolder {
	
}
