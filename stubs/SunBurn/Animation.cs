// Stand-in for SunBurn's SynapseGaming.LightingSystem.Animation namespace: the game names only
// AnimationCollection (as the target of a using alias), so the type is empty.
namespace SynapseGaming.LightingSystem.Animation
{
    public class AnimationCollection
    {
    }
}
