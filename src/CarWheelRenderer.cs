/// <summary>
/// Adds no members; its type alone marks this RendererHolder kind.
/// </summary>
public class CarWheelRenderer : RendererHolder {
	
}
