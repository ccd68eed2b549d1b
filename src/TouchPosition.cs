/// <summary>
/// Named screen regions: top, middle, bottom, six side areas and HalfTop.
/// </summary>
public enum TouchPosition {
    Top,
    Middle,
    Bottom,
    TopLeft,
    TopRight,
    MiddleLeft,
    MiddleRight,
    BottomLeft,
    BottomRight,
    HalfTop
}
