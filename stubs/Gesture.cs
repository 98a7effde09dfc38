// Stand-in for the touch-gesture plug-in's Gesture, the input of a device that is not here: what the
// host hands to On_SwipeEnd and On_TouchStart.
public class Gesture {
	public enum Swipe { Left, Right, Up, Down }
	public Swipe swipe;
	public UnityEngine.GameObject pickObject;
}
