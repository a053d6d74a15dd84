// Stand-in for SepiaToneEffect, the image effect of Unity's standard assets: nothing is rendered here, so
// it is a behaviour that is only switched on and off.
using UnityEngine;

public class SepiaToneEffect : MonoBehaviour
{
}
