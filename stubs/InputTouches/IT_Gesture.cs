// Stand-in for the InputTouches plug-in's gesture events: a static swipe event that the host raises.
using UnityEngine;

public class SwipeInfo
{
    public Vector2 startPoint;
    public Vector2 endPoint;
    public SwipeInfo(Vector2 startPoint, Vector2 endPoint) { this.startPoint = startPoint; this.endPoint = endPoint; }
}

public static class IT_Gesture
{
    public delegate void SwipingHandler(SwipeInfo sw);
    public static event SwipingHandler onSwipingE;

    /// <summary>Raises a swipe, as a drag on the screen would.</summary>
    public static void Swipe(SwipeInfo sw) { onSwipingE?.Invoke(sw); }
}
