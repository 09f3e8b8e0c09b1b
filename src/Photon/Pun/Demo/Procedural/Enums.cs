/*
 * Integer-valued settings for a procedurally generated world: terrain type, world size and cluster
 * size.
 */
namespace Photon.Pun.Demo.Procedural
{
    using UnityEngine;

    public enum WorldType
    {
        Flat = 4,
        Standard = 8,
        Mountain = 16,
    }

    public enum WorldSize
    {
        Tiny = 16,
        Small = 32,
        Medium = 64,
        Large = 128
    }

    public enum ClusterSize
    {
        Small = 4,
        Medium = 16,
        Large = 64
    }
}
