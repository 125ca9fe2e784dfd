// Part of the headless Unity engine stand-in. Stands in for Unity's Standard Assets image effects
// (UnityStandardAssets.ImageEffects): a camera effect that can be switched on and off; nothing is drawn.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class PostEffectsBase : MonoBehaviour { }

    public class BloomOptimized : PostEffectsBase { }
}
