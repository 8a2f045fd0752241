// Stand-in for the Spine runtime for Unity, which is not on this machine: SkeletonAnimation only holds
// the animation, loop and skin that the scripts set, and nothing is animated or drawn.
public class SkeletonAnimation : UnityEngine.MonoBehaviour
{
    public string AnimationName;
    public bool loop;
    public string initialSkinName;
}

namespace Spine
{
    public class AnimationState
    {
    }
}
