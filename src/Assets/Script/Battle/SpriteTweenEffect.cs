/// <summary>
/// Adds no members of its own and behaves exactly as EffectAnimationControl.
/// </summary>
public class SpriteTweenEffect : EffectAnimationControl {}
