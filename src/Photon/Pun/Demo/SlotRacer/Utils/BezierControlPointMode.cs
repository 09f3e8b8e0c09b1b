/*
 * The three ways a Bezier curve's control points can be constrained.
 */
namespace Photon.Pun.Demo.SlotRacer.Utils
{
    using UnityEngine;

    public enum BezierControlPointMode
    {
        Free,
        Aligned,
        Mirrored,
    }
}
