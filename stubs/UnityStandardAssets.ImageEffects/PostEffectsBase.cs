// Stands in for Unity Standard Assets' image effects, plain: the base of the camera effects; nothing is drawn.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class PostEffectsBase : MonoBehaviour { }
}
