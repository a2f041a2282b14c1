// Stand-in for NGUI's UICenterOnChild, written for this project (not NGUI's source):
// the code only tests whether a grid has one.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
}
