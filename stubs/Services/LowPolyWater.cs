// Stand-in for the LowPolyWater asset-store component: holds its material.
using UnityEngine;

public class LowPolyWater : MonoBehaviour
{
    public Material material;
}
