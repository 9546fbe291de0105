/// <summary>
/// The clip speed profiles that NextClipButton switches between; AnimationControllerChange picks one with each controller.
/// </summary>
public enum Clips
{
    clipA,
    clipB,
    clipC
}
